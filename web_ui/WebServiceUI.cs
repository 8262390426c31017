/*
 * Hosts the web UI on top of the embedded web service. After start it publishes the embedded CSS,
 * font, image and script resources, the favicon and the loader page, then binds the dynamic
 * endpoints. A user's UI state lives in a WSession stored in the server session's OtherDatas. The
 * root request creates that session and its WPage. The workspace, refresh and UI endpoints look
 * objects up in it by the 'id' query value and answer 404 when nothing is found. Every response is
 * written through an HTMLRenderer created for that response and disposed when the handler
 * finishes.
 */
using EmbeddedHttpServer;
using EmbeddedHttpServer.Core;
using Constants = EmbeddedHttpServer.Constants;

using RepGestionBase;

using WebServiceCore;

using web_ui.Base;
using web_ui.Containers;
using web_ui.Controls;

namespace web_ui
{
    public abstract class WebServiceUI : RensarenWebService
    {
        public WebServiceUI(string ConfigPath, bool Embedded = true) : base(ConfigPath, Embedded) { }

        protected override void OnAfterStart()
        {
            // The base start completes before any UI resource is registered.
            base.OnAfterStart();

            // Each manifest name prefix is served under the matching /iw path, e.g.
            // web_ui.Resources.css under /iw/css.
            AddResourcesFromManifest("/iw/css", "web_ui.Resources.css");

            AddResourcesFromManifest("/iw/fonts", "web_ui.Resources.fonts");

            AddResourcesFromManifest("/iw/imgs", "web_ui.Resources.imgs");

            AddResourcesFromManifest("/iw/js", "web_ui.Resources.js");

            AddResource(new HttpResourceFromManifest("/iw/favicon.ico", "web_ui.Resources.favicon.ico"));

            AddResource(new HttpResourceFromManifest("/loader.html", "web_ui.Resources.loader.html"));

            // The root uses WebUIRootRequest, whose no-session case serves the loader page instead
            // of calling OnUIRootRequest.
            AddResource(new WebUIRootRequest("/", OnUIRootRequest));

            // /login is bound to OnLogoutRequest, while its no-session case serves the login page
            // through WebUILoginRequest.
            AddResource(new WebUILoginRequest("/login", OnLogoutRequest));
            // These three paths use HttpAuthDynRequest directly, and their handlers read the UI
            // session from the server session.
            AddResource(new HttpAuthDynRequest("/iw/workspace", OnUIWorkspace));

            AddResource(new HttpAuthDynRequest("/iw/rc", OnUIRefreshContent));

            AddResource(new HttpAuthDynRequest("/iw/ui", OnUIRequest));
        }

        private void OnUIWorkspace(HttpResponse Response, ContexteMetier Context, WebServiceSession Session)
        {
            // Direct cast: if OtherDatas holds another type this throws, unlike the as-casts in
            // the other handlers.
            WSession webUISession = (WSession)Session.OtherDatas;

            // With no UI session the handler returns without setting any response code.
            if (webUISession == null)
                return;

            // A request without an id gets 404 without any lookup.
            if (Response.Request.QueryData["id"] != null)
            {
                WWorkspace wsp = webUISession.FindWorkspace(Response.Request.QueryData["id"]);

                if (wsp != null)
                    using (HTMLRenderer doc = HTMLRenderer.CreateAndUse(Response, Context, webUISession))
                    {
                        // The workspace writes its whole HTML into the response through this
                        // renderer.
                        wsp.Render(doc);
                    }
                else
                    Response.ResponseCode = Constants.HttpResponseCode.NotFound;
            }
            else
                Response.ResponseCode = Constants.HttpResponseCode.NotFound;
        }

        private void OnUIRequest(HttpResponse Response, ContexteMetier Context, WebServiceSession Session)
        {
            WSession webUISession = Session.OtherDatas as WSession;

            if (webUISession != null)
            {
                WElement el = webUISession.FindElement(Response.Request.QueryData["id"]);

                if (el != null)
                {
                    // OnRequest lets the element answer the request itself, while
                    // OnUIRefreshContent re-renders the element instead.
                    using (HTMLRenderer doc = HTMLRenderer.CreateAndUse(Response, Context, webUISession))
                        el.OnRequest(doc);
                }
                else
                    Response.ResponseCode = Constants.HttpResponseCode.NotFound;
            }
            else
                Response.ResponseCode = Constants.HttpResponseCode.NotFound;
        }

        private void OnUIRefreshContent(HttpResponse Response, ContexteMetier Context, WebServiceSession Session)
        {
            WSession webUISession = Session.OtherDatas as WSession;

            if (webUISession != null)
            {
                WElement el = webUISession.FindElement(Response.Request.QueryData["id"]);

                if (el != null)
                    using (HTMLRenderer doc = HTMLRenderer.CreateAndUse(Response, Context, webUISession))
                    {
                        // Re-renders only the element found by id, not the whole page.
                        el.Render(doc);
                    }
                else
                    Response.ResponseCode = Constants.HttpResponseCode.NotFound;
            }
            else
                Response.ResponseCode = Constants.HttpResponseCode.NotFound;
        }
        public void OnLogoutRequest(HttpResponse Response, ContexteMetier Context, WebServiceSession Session)
        {
            // Ends the server session, then redirects the browser to the root path.
            Session.WebService.Logout(Session);
            Response.ResponseCode = Constants.HttpResponseCode.Redirect;
            Response.Location = "/";
        }
        public void OnUIRootRequest(HttpResponse Response, ContexteMetier Context, WebServiceSession Session)
        {
            WSession webUISession = (WSession)Session.OtherDatas;
            // Created before the renderer because CreateAndUse needs the UI session.
            if (webUISession == null)
                webUISession = new WSession(this, Session, Response, Context);

            using (HTMLRenderer doc = HTMLRenderer.CreateAndUse(Response, Context, webUISession))
            {
                // OtherDatas, not webUISession, marks a first visit, since webUISession is never
                // null at this point.
                if (Session.OtherDatas == null)
                {
                    Session.OtherDatas = webUISession;
                    // On a first visit the session is stored, the page is built from this
                    // renderer, and expandMenu() is queued to run at load before the first render.
                    webUISession.Page = new WPage(doc);
                    doc.Renderer.JS_AtLoad("expandMenu();");
                    webUISession.Page.Render(doc);
                }
                else
                {
                    // Later visits render the page already stored in the session.
                    webUISession.Page.Render(doc);
                }
            }
        }
    }
}
