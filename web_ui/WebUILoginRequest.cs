/*
 * Serves the login page to requests that arrive without a session. The page goes through the
 * server's cache manager under the key login-internal.html for the current culture, with
 * WriteLoginPage as its generator. WriteLoginPage writes three parts. First comes the shared page
 * header with three login stylesheets. Then comes the embedded login template, with its [[...]]
 * placeholders replaced by escaped translated texts, the licence name and the product name and
 * release. The shared footer comes last.
 */
using System;
using System.IO;
using System.Reflection;

using EmbeddedHttpServer.Core;

using IOLicence;

using LoadResources;

using TemplateObjet.API;

using WebServiceCore;

using web_ui.Base;

namespace web_ui
{
    internal class WebUILoginRequest : HttpAuthDynRequest
    {
        /// <summary>
        /// Licence option whose value fills the [[LICENCE_NAME]] placeholder.
        /// </summary>
        private const IOLicenceOptions LicenceNameOption = (IOLicenceOptions)4;

        public WebUILoginRequest(string path, HttpAuthDynRequestEventHandler callback, string contentType = null) : base(path, callback, contentType) { }

        protected override void OnNoSession(HttpResponse response)
        {
            response.ContentType = "text/html";
            response.Request.HttpServer.CacheManager.SendToResponse(response, "login-internal.html", args => WriteLoginPage(response, args), LoadPack.CurrentCulture);
        }

        private static void WriteLoginPage(HttpResponse response, HttpCacheManager.RetrieveDataEventArgs args)
        {
            // Disposing the writer at the end flushes it and closes args.OutStream.
            using (StreamWriter writer = new StreamWriter(args.OutStream))
            {
                // Stylesheets are split by media query: the base one always applies, the large one
                // from 60em wide, the small one below that width.
                writer.WriteLine(WPage.BuildHeader(response.Request, args.Culture, LoadPack.Translate(args.Culture, "Connexion"), new WPage.CSS[]
                {
                    new WPage.CSS("/iw/css/login.css", null),
                    new WPage.CSS("/iw/css/login-large.css", "screen and (min-width: 60em)"),
                    new WPage.CSS("/iw/css/login-small.css", "screen and (width < 60em)")
                }));

                using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("web_ui.Resources.login-internal.html")))
                {
                    string html = reader.ReadToEnd();

                    // Stays empty when the server is not a RensarenWebService, so the licence
                    // placeholder is replaced by nothing.
                    string licenceName = "";
                    RensarenWebService service = response.Request.HttpServer as RensarenWebService;
                    if (service != null)
                        licenceName = service.Licence.GetOption(LicenceNameOption);

                    // Each text is translated for the requested culture, escaped, then replaced at
                    // every occurrence in the template.
                    html = html.Replace("[[WELCOME]]", FormatString.Escape(LoadPack.Translate(args.Culture, "Bienvenue"), false, false, true));
                    html = html.Replace("[[CONNECTING]]", FormatString.Escape(LoadPack.Translate(args.Culture, "Connexion en cours, veuillez patienter..."), false, false, true));
                    html = html.Replace("[[CONTINUE]]", FormatString.Escape(LoadPack.Translate(args.Culture, "Continuer"), false, false, true));
                    // This message is escaped with the first flag set, unlike the other texts.
                    html = html.Replace("[[SERVER_ERROR]]", FormatString.Escape(LoadPack.Translate(args.Culture, "Une erreur s'est produite sur le serveur, merci de réessayer ultérieurement."), true, false, true));
                    html = html.Replace("[[LICENCE_NAME]]", FormatString.Escape(licenceName, false, false, true));
                    // Example: with product name P and release R, the translated pattern '{0}
                    // version {1}' gives 'P version R', which is then escaped.
                    html = html.Replace("[[COMPLETE_PRODUCT_NAME]]", FormatString.Escape(LoadPack.StringLangFormat(args.Culture, "{0} version {1}", new object[] { LoadPack.ProductName, LoadPack.ProductRelease }), false, false, true));
                    html = html.Replace("[[LABEL_SAISIE_MDP]]", FormatString.Escape(LoadPack.Translate(args.Culture, "Saisissez votre mot de passe pour vous connecter\u00A0:"), false, false, true));
                    html = html.Replace("[[SHOW_ALL_PROFILES]]", FormatString.Escape(LoadPack.Translate(args.Culture, "Montrer tous les profils"), false, false, true));
                    html = html.Replace("[[SHOW_INSIDE_PROFILES]]", FormatString.Escape(LoadPack.Translate(args.Culture, "Ne montrer que les profils locaux"), false, false, true));

                    writer.WriteLine(html);
                }

                writer.WriteLine(WPage.BuildFooter(response.Request, args.Culture));
            }
        }
    }
}
