namespace web_ui.Base
{
    using Controls;
    using EmbeddedHttpServer.Core;
    using ManagedReports.Elements;
    using RepGestionBase;
    using LoadResources;
    using WebServiceCore;

    public class HTTPContext
    {
        public readonly ContexteMetier MetierEnv;
        /// <summary>
        /// Rights come from the profile of the session user; null when there is no session or the
        /// server is not a RensarenWebService.
        /// </summary>
        public EMElementsRightsCatalog.EMElementsRights ElementRights
        {
            get
            {
                if (Session != null)
                {
                    RensarenWebService WS = Request.HttpServer as RensarenWebService;
                    if (WS != null)
                    {
                        return WS.ElementsRightsCatalog.GetRightsForProfil(Session.UserParams.No_Profil);
                    }
                }
                return null;
            }
        }
        public readonly WSession Session = null;
        public readonly HttpRequest Request = null;
        public HTTPContext(WSession session, HttpRequest request, ContexteMetier metierEnv)
        {
            Session = session;
            Request = request;
            MetierEnv = metierEnv;
        }
    }
}
