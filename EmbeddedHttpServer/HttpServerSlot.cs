using System.Net.Sockets;

namespace EmbeddedHttpServer
{
	/// <summary>
	/// Point d'écoute du serveur : un TcpListener sur une adresse et un port, en clair ou en SSL
	/// </summary>
	internal class HttpServerSlot
	{
		public readonly HttpServer Server;
		public readonly TcpListener TcpListener;
		public readonly bool IsSSL;
		/// <summary>
		/// Passe à vrai quand le serveur arrête ce point d'écoute
		/// </summary>
		public volatile bool IsClosed = false;

		public HttpServerSlot(HttpServer server, TcpListener tcpListener, bool isSSL)
		{
			Server = server;
			TcpListener = tcpListener;
			IsSSL = isSSL;
		}

		public override string ToString()
		{
			return (IsSSL ? "https://" : "http://") + TcpListener.LocalEndpoint;
		}
	}
}
