using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;

using LoadResources;

using TemplateObjet.API;

using WebServiceCore;

using web_ui.Base;

namespace web_ui
{
    internal class WebUIRootRequest : HttpAuthDynRequest
    {
        public WebUIRootRequest(string path, HttpAuthDynRequestEventHandler callback, string contentType = null) : base(path, callback, contentType) { }

        protected override void OnNoSession(HttpResponse response)
        {
            response.ContentType = "text/html";

#if DEBUG
            if (response.Request.QueryData["autologin"] != "" && response.Request.QueryData["autologin"] != null)
            {
                LString error = null;
                response.Session = (response.Request.HttpServer as RensarenWebService).Login(response.Request.HttpServer, "admin", "AUTOLOGIN_PASSWORD_PLACEHOLDER", false, out error, null);

                if (response.Session != null)
                {
                    response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.Redirect;

                    StringBuilder query = new StringBuilder();
                    foreach (KeyValuePair<string, string> pair in response.Request.QueryData)
                    {
                        query.Append("&");
                        query.Append(pair.Key);
                        query.Append("=");
                        query.Append(pair.Value);
                    }

                    response.Location = "/?" + query.ToString();
                    return;
                }
            }
#endif

            response.Request.HttpServer.CacheManager.SendToResponse(response, "loader.html", args => WriteLoader(response, args), LoadPack.CurrentCulture);
        }

        private static void WriteLoader(HttpResponse response, HttpCacheManager.RetrieveDataEventArgs args)
        {
            StringBuilder scripts = new StringBuilder();
            scripts.AppendLine();

            foreach (string jsFile in WPage.ListJSFiles(response.Request))
            {
                scripts.Append("\t\tresources[totalStep++] = '");
                scripts.Append(jsFile);
                scripts.AppendLine("';");
            }

            using (StreamWriter writer = new StreamWriter(args.OutStream))
            using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("web_ui.Resources.loader.html")))
            {
                string html = reader.ReadToEnd();
                html = html.Replace("// DO NOT REMOVE THIS -- AUTO INCLUDE JS HERE", scripts.ToString());
                html = html.Replace("[[PRODUCT_NAME]]", FormatString.Escape(LoadPack.ProductName, false, false, true));
                html = html.Replace("[[LOADING_MSG]]", FormatString.Escape(LoadPack.Translate(args.Culture, "Chargement, veuillez patienter...."), false, false, true));
                writer.WriteLine(html);
            }
        }
    }
}
