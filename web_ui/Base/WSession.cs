/*
 * Holds one user's web session: the user's cached parameters, the shared element library, and the
 * registries of live WElements and WWorkspaces. Elements and workspaces draw numeric ids from one
 * counter and keep them in concurrent dictionaries. The client sees each id as a string made by
 * IdBaseConverter, and FindElement and FindWorkspace decode that string to look the object up.
 * Building the session loads the profile's element rights through a pooled connection. GetAvatar
 * turns a profile number into a photo URL, or into a default image URL when the profile has no
 * usable photo.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Utils;
using LoadResources;
using ManagedReports.Elements;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using web_ui.Connectors;
using web_ui.Containers;
using web_ui.Controls;
using web_ui.Forms;
using WebServiceCore;

namespace web_ui.Base
{
    /// <summary>
    /// Contains info about user session
    /// </summary>
    public class WSession : IHttpSessionData, IDisposable
    {
        public readonly WebServiceSession InternalSession;

        /// <summary>
        /// Owner process declared a WProgressBar ?
        /// </summary>
        public WProgressBar ProgressBar = null;

        //Mise en cache des infos utilisateur
        public IParamsValues UserParams;
        internal WPage Page;
        public readonly ManagedReports.Elements.EMElementLibrary ElementsLibrary;

        /// <summary>
        /// Elements and workspaces share this counter, so an id identifies at most one object
        /// across both dictionaries. It is only read and incremented under the lock on _UsedIds.
        /// </summary>
        uint _CurrentId = 0;
        readonly ConcurrentDictionary<uint, WElement> _UsedIds = new ConcurrentDictionary<uint, WElement>();
        readonly ConcurrentDictionary<uint, WWorkspace> _Workspaces = new ConcurrentDictionary<uint, WWorkspace>();
        private readonly BaseConverter IdBaseConverter;

        internal WSession(WebServiceUI service, WebServiceCore.WebServiceSession internalSession, HttpResponse response, ContexteMetier context)
        {
            UserParams = context.UserParam;

            InternalSession = internalSession;

            IdBaseConverter = new BaseConverter("0123456789abcdefghijklmnopqrstuvwxyz", "e");

            //Referentiel du portail
            ElementsLibrary = service.ElementsLibrary;

            //Chargement des droits utilisateur
            var conn = context.Pool.GetConnection(context.ProgressTraitment);
            try
            {
                service.ElementsRightsCatalog.LoadFromBdd(context.ProgressTraitment, conn, UserParams.No_Profil);
            }
            finally
            {
                context.Pool.Delock(conn);
            }

        }

        public void Dispose()
        {
        }

        public string RegisterElement(WElement Element)
        {
            uint ID;

            // The lock is needed because ++ is not atomic, and the concurrent dictionary does not
            // protect this counter. In an unchecked context the counter wraps to 0 after
            // uint.MaxValue, and TryAdd below then throws if that id is still registered.
            lock (_UsedIds)
                ID = _CurrentId++;

            // TryAdd fails only when the id is already a key, so this exception can only follow a
            // counter collision.
            if (!_UsedIds.TryAdd(ID, Element))
                throw new Exception(LoadPack.Translate("Impossible de générer un nouvel identifiant pour un élément"));

            return IdBaseConverter.Encode(ID);
        }

        public void UnRegisterElement(WElement Element)
        {
            WElement x;
            // The element's string id is decoded back to its number. Removing an element that is
            // not registered does nothing.
            _UsedIds.TryRemove(IdBaseConverter.Decode(Element._ID), out x);
        }

        public WElement FindElement(string Id)
        {
            // Null and empty ids return null without calling the decoder.
            if (Id == null || Id == "")
                return null;
            // If the decoder rejects a malformed string, the catch treats it the same as an
            // unknown id and the method returns null.
            try
            {
                WElement result;
                var id = IdBaseConverter.Decode(Id);
                if (_UsedIds.TryGetValue(id, out result))
                {
                    return result;
                }
            }
            catch { }
            return null;
        }

        public WWorkspace FindWorkspace(string WorkspaceId)
        {
            if (WorkspaceId == null || WorkspaceId == "")
                return null;
            try
            {
                WWorkspace result;
                var id = IdBaseConverter.Decode(WorkspaceId);
                if (_Workspaces.TryGetValue(id, out result))
                    return result;
            }
            catch { }
            return null;
        }

        public void CloseWorkspace(HTMLRenderer HTMLDoc, WWorkspace Workspace)
        {
            // A workspace can only be closed once its current form is gone; otherwise this throws
            // and nothing is removed.
            if (Workspace.CurrentForm != null) throw new LException("Impossible de fermer un workspace qui contient une fenêtre");
            WWorkspace x;
            _Workspaces.TryRemove(Workspace.Id, out x);
            // Tells the browser to close the workspace, using the same encoded id the client knows
            // it by.
            HTMLDoc.Renderer.WriteLine("closeWS('" + Workspace.EncodedId + "');");
        }

        public WWorkspace CreateNewWorkspace(HTMLRenderer HTTMLDoc)
        {
            uint ID;

            WWorkspace Newone;
            // Takes the id from the same locked counter as RegisterElement, so a workspace id
            // never equals an element id.
            lock (_UsedIds)
                ID = _CurrentId++;
            Newone = new WWorkspace(ID, this);

            if (!_Workspaces.TryAdd(ID, Newone))
                throw new LException("Impossible de générer un nouveau workspace");

            return Newone;
        }

        public WWorkspace GetFirstWorkspace()
        {
            // Returns whatever the concurrent dictionary enumerates first. That is not necessarily
            // the earliest workspace created, and it is null when there are none.
            foreach (WWorkspace W in _Workspaces.Values)
                return W;
            return null;
        }

        public WWorkspace[] GetWorkspaces()
        {
            return _Workspaces.Values.ToArray();
        }

        public string EncodeId(uint Id)
        {
            return IdBaseConverter.Encode(Id);
        }

        public void BeforeDestroying()
        {
        }

        /// <summary>
        /// Get the profil picture
        /// </summary>
        /// <returns></returns>
        public string GetAvatar(HTTPContext context, string no_profil, IDbConnection useConnection = null, string variant = "original", int variantSize = 0)
        {
            //SQL requete pour recuperer la photo du user
            string req = string.Format("SELECT ls.no_photo FROM profil AS p " +
                    "LEFT JOIN listesequencephoto AS ls ON (ls.no_sequencephoto = p.no_sequencephoto) " +
                    "LEFT JOIN photo AS ph ON (ph.no_photo = ls.no_photo) " +
                    "WHERE p.no_profil = '{0}' AND ph.quarantaine = 0 ORDER BY index LIMIT 1", FormatString.SqlEscape(no_profil));

            string pic;
            // Uses the caller's open connection when one is given; otherwise the query runs
            // against the context's connection pool.
            if (useConnection == null)
                pic = Convert.ToString(RepGestionSQL.SQLDirectReader.Scalar(context.MetierEnv.ProgressTraitment, context.MetierEnv.Pool, req));
            else
                pic = Convert.ToString(RepGestionSQL.SQLDirectReader.Scalar(context.MetierEnv.ProgressTraitment, useConnection, req));
            // Profiles with no photo row, or whose photo is in quarantine, get the default image.
            // The size query is appended only when variantSize is positive, so 64 yields
            // "/iw/imgs/no-profil-picture.png?size=64".
            if (pic == "" || pic == null)
            {
                if (variantSize > 0)
                    return "/iw/imgs/no-profil-picture.png?size=" + variantSize.ToString();
                else
                    return "/iw/imgs/no-profil-picture.png";
            }
            // The query's ORDER BY index LIMIT 1 picks the photo number sent here, and variant
            // selects the rendition type.
            return "/core/photo?id=" + pic + "&isDiapo=faux&type=" + variant;
        }
    }
}
