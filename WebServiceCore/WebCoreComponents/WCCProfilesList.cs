/*
 * Serves /core/profiles-list. It builds a profiles_list of every non-quarantined profile with work
 * = 1, ordered by user name. Each entry carries a display name, a type code and its label, an
 * Outside flag, and the picture numbers of the profile's slideshow. The list is then serialized.
 * The query runs only when the request comes from a loopback address; other callers receive the
 * serialization of an empty list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using IOLicence;
using EmbeddedHttpServer.Core;
using EmbeddedHttpServer.Constants;

namespace WebServiceCore.WebCoreComponents
{
    /// <summary>
    /// Serializable payload. Profiles starts empty, so a call from a remote address still yields a
    /// valid object.
    /// </summary>
    [Serializable]
    public class profiles_list
    {
        [Serializable]
        public class profile
        {
            public string Id = "";
            public string Username = "";
            public int TProfil = 0;
            public string TProfilStr = "";
            public bool Outside = false;

            public string[] PictId = new string[0];
        }

        public List<profile> Profiles = new List<profile>();

        public profiles_list()
        {
        }
    }

    class WCCProfilesList : WebCoreComponent
    {
        protected override string GetPath()
        {
            return "/core/profiles-list";
        }
        protected override LString GetDescription()
        {
            return "Retourne la liste des profils qui sont acceptés sur ce système. Attention, cet appel n'est autorisé que pour les liens locaux et ne retournera rien à distance.".ToLString();
        }
        protected override bool NeedSession()
        {
            return false;
        }
        protected override WebCoreComponentArg[] GetArgs()
        {
            return null;
        }

        public WCCProfilesList(RensarenWebService service)
            : base(service)
        {
        }
        protected override void OnServe(HttpResponse response, RepGestionBase.ContexteMetier context, WebServiceSession session)
        {
            profiles_list profiles = new profiles_list();
            SQLDirectReader reader = new SQLDirectReader(_WebService._SqlPool,
               "SELECT no_profil, utilisateur, type_prog, Outside_Allowed, WorkHourStart, WorkHourEnd, WorkStrDays, WorkStrMonths, no_magasin, (SELECT ARRAY_ACCUM(tp.no_photo) FROM (SELECT ls.no_photo::VARCHAR FROM listesequencephoto AS ls LEFT JOIN photo AS ph ON (ph.no_photo = ls.no_photo) WHERE ls.no_sequencephoto = p.no_sequencephoto AND ph.quarantaine = 0 ORDER BY index) AS tp) FROM profil AS p WHERE quarantaine = 0 AND work = 1 ORDER BY utilisateur");
            reader.DatasTraitment +=
                delegate(SQLDirectReader r, SQLReaderResult result)
                {
                    while (result.DataReader.Read())
                    {
                        profiles_list.profile prof = new profiles_list.profile();
                        prof.Id = result.DataReader.GetString(0);
                        // UcWords reformats the stored user name for display.
                        prof.Username = FormatString.UcWords(result.DataReader.GetString(1));
                        prof.TProfil = result.DataReader.GetInt32(2);
                        // Outside is true when the profile's shop number (column 8) differs from
                        // the shop number of the service this instance is connected to.
                        prof.Outside = _WebService._RepServiceConnector.ServiceInformation.NoMagasin != result.DataReader.GetString(8);
                        // The numeric type is cast to TokenKind to look up its description text.
                        prof.TProfilStr = EnumDescription.ReturnDescription((TokenKind)prof.TProfil);
                        // Column 9 is the ordered array of the profile's non-quarantined picture
                        // numbers. A value that is not a string array, such as a database null,
                        // leaves PictId null.
                        prof.PictId = result.DataReader.GetValue(9) as string[];
                        profiles.Profiles.Add(prof);
                    }
                };
            if (IPAddress.IsLoopback(response.Request.RemoteEndpoint.Address))
                reader.Execute(_WebService._GeneralTraitment);
            this.SerializeAndSend(response, profiles);
        }
    }
}
