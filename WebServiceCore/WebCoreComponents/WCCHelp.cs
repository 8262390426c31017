/*
 * Serves /core/help as a hand-written HTML page rather than serialized data. The page lists every
 * component registered in the web service, each with a link to its path plus a ?help query and its
 * translated description. No session is needed, so the page is reachable before login.
 */
using EmbeddedHttpServer.Core;
using LoadResources;

namespace WebServiceCore.WebCoreComponents
{
    class WCCHelp : WebCoreComponent
    {
        protected override string GetPath()
        {
            return "/core/help";
        }
        protected override LString GetDescription()
        {
            return "Liste des appels API disponibles sur ce système".ToLString();
        }
        protected override bool NeedSession()
        {
            return false;
        }
        /// <summary>
        /// False here because OnServe writes the HTML itself instead of handing an object to
        /// SerializeAndSend.
        /// </summary>
        protected override bool GetIfSerializedData()
        {
            return false;
        }
        protected override WebCoreComponentArg[] GetArgs()
        {
            return null;
        }

        public WCCHelp(RensarenWebService service)
            : base(service)
        {
        }
        protected override void OnServe(HttpResponse response, RepGestionBase.ContexteMetier context, WebServiceSession session)
        {
            response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.OK;
            // A UTF-8 charset is declared because the descriptions are French text with accented
            // characters.
            response.ContentType = "text/html;charset=utf-8";
            response.Write("<head><title>");
            response.Write("API/Aide");
            response.Write("</title>");
            response.Write("<style>");
            response.Write("body { font-family: arial; font-size: 11pt; margin: 2ex 2em; } ");
            response.Write("h1 { border-bottom: 1px dotted black; } ");
            response.Write("a { color: darkorange; } ");
            response.Write("</style>");
            response.Write("</head>");
            response.Write("<body>");
            response.Write("<h1>");
            // The component's own description doubles as the page heading.
            response.Write(GetDescription().Translate());
            response.Write("</h1>");
            response.Write("<ul>");
            foreach (var component in _WebService._Components)
            {
                // The {0} placeholder puts the component path both in the href and in the link
                // text.
                response.Write("<li><strong><a href=\"{0}?help\">{0}</a></strong> : ", component.Path);
                response.Write(component.Description.Translate());
                response.Write("</li>");
            }
            response.Write("</ul>");
        }
    }
}
