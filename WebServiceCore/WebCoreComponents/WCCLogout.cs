/*
 * Serves /core/logout by handing the session bound to the response to the web service's Logout,
 * then answering "ok" in plain text. No session is required to reach this call.
 */
using EmbeddedHttpServer.Core;
using LoadResources;

namespace WebServiceCore.WebCoreComponents
{
    class WCCLogout : WebCoreComponent
    {
        protected override string GetPath()
        {
            return "/core/logout";
        }
        protected override LString GetDescription()
        {
            return "Déconnecte l'utilisateur courant du système, libère les jetons et les ressources qu'il consomme. Ne fait rien si aucun utilisateur n'est connecté.".ToLString();
        }
        protected override bool NeedSession()
        {
            return false;
        }
        protected override bool GetIfSerializedData()
        {
            return false;
        }
        protected override WebCoreComponentArg[] GetArgs()
        {
            return null;
        }

        public WCCLogout(RensarenWebService service)
            : base(service)
        {
        }
        protected override void OnServe(HttpResponse response, RepGestionBase.ContexteMetier context, WebServiceSession session)
        {
            this._WebService.Logout((WebServiceSession)response.Session);
            // "ok" is written whatever session the request carried.
            response.Write("ok");
        }
    }
}
