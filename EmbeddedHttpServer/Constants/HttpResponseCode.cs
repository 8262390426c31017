namespace EmbeddedHttpServer.Constants
{
	/// <summary>
	/// Code de réponse HTTP utilisé
	/// </summary>
	public enum HttpResponseCode
	{
		/// <summary>
		/// The numbers are the HTTP status codes sent to the client.
		/// </summary>
		OK = 200,
		PermanentRedirect = 301,
		Redirect = 302,
		NotModified = 304,
		Forbidden = 403,
		NotFound = 404,
		InternalServerError = 500,
		NotImplemented = 501
	}
}
