/*
 * HTTP dynamic resource that calls its handler only for requests carrying a web-service session,
 * handing it a context created from that session together with the session itself.
 */
using EmbeddedHttpServer.Constants;
using EmbeddedHttpServer.Core;

namespace WebServiceCore
{
    public class HttpAuthDynRequest : HttpDynamicResource<HttpAuthDynRequestEventHandler>
    {
        public HttpAuthDynRequest(string path, HttpAuthDynRequestEventHandler callback, string contentType = null) : base(path, callback, contentType)
        { }

        protected virtual void OnNoSession(HttpResponse response)
        {
            // Without a session the server builds its generic error page with 403 Forbidden.
            response.Request.HttpServer.OnBuildGenericErrorPage(response, HttpResponseCode.Forbidden);
        }

        public override string ToString()
        {
            return "(auth. dynamic) " + _Path;
        }

        protected override void OnServeResponse(HttpResponse response)
        {
            WebServiceSession wsSession = (WebServiceSession)response.Session;
            if (wsSession == null)
            {
                OnNoSession(response);
            }
            else
            {
                RepGestionSQL.SqlConnectionsPool sqlPool = wsSession.WebService._SqlPool;
                // While the pool is null, before the replication service has been reached, the
                // request returns without calling the handler and without building an error page.
                if (sqlPool == null)
                {
                    return;
                }
                _Callback(response, wsSession.CreateContext(null, null), wsSession);
            }
        }
    }
}
