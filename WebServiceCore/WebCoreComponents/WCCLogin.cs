/*
 * Serves /core/login. It first closes any session already bound to the response, then asks the web
 * service to log in with the username and password from the query string, and binds the returned
 * session. The reply is plain text: "ok" on success, or the translated error with 403 Forbidden.
 */
using EmbeddedHttpServer.Core;
using LoadResources;

namespace WebServiceCore.WebCoreComponents
{
    class WCCLogin : WebCoreComponent
    {
        #region Config
        protected override string GetPath()
        {
            return "/core/login";
        }
        protected override LString GetDescription()
        {
            return "Procède à la connexion sur le système.".ToLString();
        }
        protected override WebCoreComponentArg[] GetArgs()
        {
            return new WebCoreComponentArg[] 
            { 
                new WebCoreComponentArg("username", "Nom de l'utilisateur à connecter".ToLString(), null, false), 
                new WebCoreComponentArg("password", "Mot de passe de l'utilisateur".ToLString(), null, false) 
            };
        }
        protected override bool NeedSession()
        {
            return false;
        }
        protected override bool GetIfSerializedData()
        {
            return false;
        }
        #endregion

        public WCCLogin(RensarenWebService service) 
            : base(service)
        {
        }
        protected override void OnServe(HttpResponse response, RepGestionBase.ContexteMetier context, WebServiceSession session)
        {
            // Logging out first means a client that logs in twice does not keep its previous
            // session open alongside the new one.
            if (response.Session != null)
            {
                this._WebService.Logout((WebServiceSession)response.Session);
                response.Session = null;
            }
            LString error;
            // Login reports failure through the out parameter, so the check below looks at error
            // rather than at the returned session.
            response.Session = this._WebService.Login(response.Request.HttpServer, response.Request.QueryData["username"], response.Request.QueryData["password"], false, out error, null);
            if (error != null)
            {
                response.ResponseCode = EmbeddedHttpServer.Constants.HttpResponseCode.Forbidden;
                response.Write(error.Translate());
            }
            else
                response.Write("ok");
        }
    }
}
