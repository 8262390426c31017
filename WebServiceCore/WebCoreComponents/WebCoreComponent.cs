/*
 * Base of one HTTP API endpoint. A derived class supplies its path, description, parameter list
 * and serving code, and this base validates the query string before calling OnServe. The
 * constructor calls the abstract getters and adds an optional format parameter (xml or json) when
 * the endpoint returns serialized data. It then builds the HTTP resource, which is authenticated
 * when a session is needed. Each request goes through CheckArgs: a help parameter or any failing
 * parameter produces an HTML help page instead of the service; otherwise OnServe runs, usually
 * ending with SerializeAndSend in the requested format.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using EmbeddedHttpServer.Core;
using System.Web.Script.Serialization;
using LoadResources;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using ManagedReports;
using VReport.Formaters;
using InfosReaders;
using RepGestionBase;

namespace WebServiceCore.WebCoreComponents
{
    abstract class WebCoreComponent
    {
        #region Objets
        /// <summary>
        /// Describes one query-string parameter and checks its value; its description, default and
        /// allowed values also fill the help page.
        /// </summary>
        public class WebCoreComponentArg
        {
            public readonly string Name;
            public readonly bool IsOptional;
            public readonly bool IsId;
            public readonly string DefaultValue;
            public readonly LString Description;
            public readonly string[] CorrectValues;
            /// <summary>
            /// Parameters are optional by default. This class uses the default value only for
            /// display on the help page; it is never put into the query.
            /// </summary>
            public WebCoreComponentArg(string name, LString description, string defaultValue = null, bool isOptional = true, bool isId = false, string[] correctValues = null)
            {
                this.Name = name;
                this.Description = description;
                this.DefaultValue = defaultValue;
                this.IsOptional = isOptional;
                this.IsId = isId;
                this.CorrectValues = correctValues;
            }

            public bool Check(HttpResponse response)
            {
                // A parameter missing from the query reads as null.
                string value = response.Request.QueryData[Name];
                // An absent optional parameter passes every check; only a required parameter fails
                // when absent.
                if (!IsOptional && value == null)
                    return false;
                if (IsId && value != null)
                {
                    long v = 0;
                    // An identifier must parse as a 64-bit integer: '42' passes, while '4a', or a
                    // number beyond the long range, fails.
                    if (!long.TryParse(value, out v))
                        return false;
                }
                // Allowed values are compared exactly and case-sensitively, so format=XML fails
                // while format=xml passes.
                if (CorrectValues != null && value != null)
                {
                    bool good = false;
                    foreach (var correct in CorrectValues)
                    {
                        if (correct == value)
                        {
                            good = true;
                            break;
                        }
                    }
                    if (!good)
                        return false;
                }
                return true;
            }
        }
        #endregion

        #region Variables locales
        protected readonly RensarenWebService _WebService;
        public readonly string Path; 
        public readonly LString Description; 
        public readonly HttpResource Resource;
        /// <summary>
        /// Parameter list including the added format parameter; null when the endpoint declares
        /// none and returns no serialized data.
        /// </summary>
        private readonly WebCoreComponentArg[] _Args;
        #endregion

        protected abstract string GetPath();
        protected abstract LString GetDescription();
        protected abstract WebCoreComponentArg[] GetArgs();
        protected abstract void OnServe(HttpResponse response, ContexteMetier context, WebServiceSession session);
        protected virtual bool GetIfSerializedData()
        {
            return true;
        }
        protected virtual bool NeedSession()
        {
            return true;
        }

        public WebCoreComponent(RensarenWebService webService)
        {
            _WebService = webService;

            // The abstract getters run inside this base constructor, before any derived
            // constructor body, so they must not depend on fields that body sets.
            Path = GetPath();
            Description = GetDescription();
            _Args = GetArgs();

            if (GetIfSerializedData())
            {
                List<WebCoreComponentArg> arr = new List<WebCoreComponentArg>();
                if (_Args != null)
                    arr.AddRange(_Args);
                // format is optional, shows json as its default, and is restricted to xml or json.
                arr.Add(new WebCoreComponentArg("format", "Format d'exportation des données.".ToLString(), "json", true, false, new string[] { "xml", "json" }));
                _Args = arr.ToArray();
            }

            Resource = GetHttpResource();

        }

        #region Methodes
        /// <summary>
        /// Virtual, so an endpoint can supply its own resource. By default, needing a session
        /// selects an authenticated request; otherwise a plain dynamic resource is used.
        /// </summary>
        protected virtual HttpResource GetHttpResource()
        {
            if (NeedSession())
                return new HttpAuthDynRequest(Path, AutoServe);
            else
                return new HttpDynamicResource(Path, AutoServe, null);
        }
        protected void SerializeAndSend(HttpResponse response, object data)
        {
            // A missing format means json. The error branch below can only be reached when the
            // endpoint declares no format parameter, because a declared one restricts values to
            // xml or json before OnServe runs.
            string format = response.Request.QueryData["format"];
            if (format == null || format == "json")
            {
                response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.OK;
                response.ContentType = "text/json; charset=utf-8";
                var s = new JavaScriptSerializer();
                response.Write(s.Serialize(data));
            }
            else if (format == "xml")
            {
                response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.OK;
                response.ContentType = "text/xml; charset=utf-8";
                // The XmlSerializer is built on the runtime type of the data and writes into the
                // response.
                var s = new XmlSerializer(data.GetType());
                s.Serialize(response, data);
            }
            else
            {
                response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.InternalServerError;
                response.ContentType = "text/plain; charset=utf-8";
                response.Write(LoadPack.StringFormat("Format de transmission des données non gérée ({0})", format));
            }
        }
        private void DisplayHelp(HttpResponse response)
        {
            response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.OK;
            response.ContentType = "text/html; charset=utf-8";
            response.Write("<head><title>");
            response.Write("API/Aide [");
            response.Write(Path);
            response.Write("]</title>");
            response.Write("<style>");
            response.Write("body { font-family: arial; font-size: 11pt; margin: 2ex 2em; } ");
            response.Write("h1 { border-bottom: 1px dotted black; } ");
            response.Write("a { color: darkorange; } ");
            response.Write("</style>");
            response.Write("</head>");
            response.Write("<body>");
            response.Write("<h1>");
            response.Write("Aide API pour la directive : ");
            response.Write(Path);
            response.Write("</h1>");


            response.Write("<h2>{0}</h2>", "Résumé");
            response.Write("<p>{0}</p>", Description.Translate());



            response.Write("<h2>{0}</h2>", "Paramètres");

            if (_Args != null && _Args.Length > 0)
            {
                response.Write("<ul>");
                foreach (var arg in _Args)
                {
                    response.Write("<li>");
                    response.Write("<strong>{0}</strong>&nbsp;: {1}", arg.Name, arg.Description);
                    if (arg.IsId)
                    {
                        response.Write("<br/>");
                        response.Write("Doit être un identifiant (numérique seulement)");
                    }
                    if (arg.CorrectValues != null && arg.CorrectValues.Length > 0)
                    {
                        response.Write("<br/>");
                        response.Write("Doit être une valeur parmis : ");
                        int i = 0;
                        foreach (var asset in arg.CorrectValues)
                        {
                            if (i > 0)
                                response.Write(" | ");
                            response.Write("<strong>{0}</strong>", asset);
                            i++;
                        }
                    }
                    if (arg.IsOptional)
                    {
                        response.Write("<br/>");
                        response.Write("(optionel, valeur par défaut: '{0}')", arg.DefaultValue == null ? "null" : arg.DefaultValue);
                    }
                    response.Write("</li>");
                }
                response.Write("</ul>");
            }
            else
            {
                response.Write("<p>");
                response.Write("Aucun paramètre.");
                response.Write("</p>");
            }

            // Without help, the page was reached through a failed check, so every parameter is
            // checked again to list each one that is missing or incorrect.
            if (response.Request.QueryData["help"] == null)
            {
                List<string> missing = new List<string>();
                if (_Args != null)
                {
                    foreach (var arg in _Args)
                    {
                        if (!arg.Check(response))
                            missing.Add(arg.Name);
                    }
                }
                response.Write("<h2>{0}</h2>", "Mauvais appel de l'API");
                response.Write("<p>{0}</p>", "Les paramètres suivants sont manquants ou incorrects dans votre appel : ");
                response.Write("<ul>");
                foreach (var m in missing)
                    response.Write("<li>{0}</li>", m);
                response.Write("</ul>");
            }
            response.Write("<p>&larr;&nbsp;<a href=\"/core/help\">Liste des API</a></p>");
        }
        private bool CheckArgs(HttpResponse response)
        {
            // help takes precedence: its presence with any value shows the page and skips serving.
            if (response.Request.QueryData["help"] != null)
            {
                DisplayHelp(response);
                return false;
            }
            if (_Args != null)
            {
                foreach (var arg in _Args)
                {
                    // Stops at the first failing parameter; the help page then lists all failing
                    // ones.
                    if (!arg.Check(response))
                    {
                        DisplayHelp(response);
                        return false;
                    }
                }
            }
            return true;
        }
        void AutoServe(HttpResponse response)
        {
            if (!CheckArgs(response))
                return;
            // This overload has no context or session, so OnServe receives null for both.
            OnServe(response, null, null);
        }
        void AutoServe(HttpResponse response, ContexteMetier context, WebServiceSession session)
        {
            if (!CheckArgs(response))
                return;
            OnServe(response, context, session);
        }
        #endregion
    }
}
