/*
 * Callback signature that receives the HttpResponse it should write to.
 */
namespace EmbeddedHttpServer.Core
{
	public delegate void DynamicResourceEventHandler(HttpResponse response);
}
