namespace EmbeddedHttpServer.Core
{
	/// <summary>
	/// Ressource dont la réponse est construite à chaque requête par une fonction de rappel
	/// </summary>
	public abstract class HttpDynamicResource<TypeHandler> : HttpResource where TypeHandler : class
	{
		protected readonly TypeHandler _Callback;

		public HttpDynamicResource(string path, TypeHandler callback, string contentType = null) : base(path, contentType)
		{
			_Callback = callback;
		}

		internal override void Serve(HttpResponse response)
		{
			if (_ContentType != null)
				response.ContentType = _ContentType;
			response.Request.HttpServer.OnRequest(response);
			OnServeResponse(response);
		}

		public override string ToString()
		{
			return "(dynamic) " + _Path;
		}
	}

	/// <summary>
	/// Ressource dynamique simple : la fonction de rappel reçoit la réponse à construire
	/// </summary>
	public class HttpDynamicResource : HttpDynamicResource<DynamicResourceEventHandler>
	{
		public HttpDynamicResource(string path, DynamicResourceEventHandler callback, string contentType = null) : base(path, callback, contentType)
		{
		}

		protected override void OnServeResponse(HttpResponse response)
		{
			_Callback(response);
		}
	}
}
