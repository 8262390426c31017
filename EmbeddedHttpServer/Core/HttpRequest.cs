using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

using EmbeddedHttpServer.Constants;

namespace EmbeddedHttpServer.Core
{
	/// <summary>
	/// Requête HTTP reçue par le serveur
	/// </summary>
	public class HttpRequest
	{
		/// <summary>
		/// Serveur qui traite la requête
		/// </summary>
		public readonly HttpServer HttpServer;
		/// <summary>
		/// Adresse du client
		/// </summary>
		public readonly IPEndPoint RemoteEndpoint;
		/// <summary>
		/// Arguments de l'URL, complétés par ceux d'un formulaire posté (application/x-www-form-urlencoded)
		/// </summary>
		public readonly HttpValues QueryData = new HttpValues();

		internal readonly string Method;
		internal readonly string Url;
		internal readonly string Path;
		internal readonly string Version;
		internal readonly Dictionary<string, string> Headers;
		internal readonly HttpValues Cookies = new HttpValues();

		internal HttpRequest(HttpServer httpServer, IPEndPoint remoteEndpoint, string method, string url, string version, Dictionary<string, string> headers, byte[] body)
		{
			HttpServer = httpServer;
			RemoteEndpoint = remoteEndpoint;
			Method = method;
			Url = url;
			Version = version;
			Headers = headers;

			int idx = url.IndexOf('?');
			Path = Uri.UnescapeDataString(idx < 0 ? url : url.Substring(0, idx));
			if (idx >= 0)
				QueryData.AddEncoded(url.Substring(idx + 1));

			string contentType = GetHeader("Content-Type");
			if (body != null && body.Length > 0 && contentType != null && contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
				QueryData.AddEncoded(Encoding.UTF8.GetString(body));

			string cookies = GetHeader("Cookie");
			if (cookies != null)
			{
				foreach (string cookie in cookies.Split(';'))
				{
					int eq = cookie.IndexOf('=');
					if (eq > 0)
						Cookies.Set(cookie.Substring(0, eq).Trim(), cookie.Substring(eq + 1).Trim());
				}
			}
		}

		/// <summary>
		/// Valeur d'un entête, null si absent
		/// </summary>
		internal string GetHeader(string name)
		{
			string value;
			if (Headers.TryGetValue(name, out value))
				return value;
			return null;
		}

		/// <summary>
		/// Date de l'entête If-Modified-Since (UTC, à la seconde), null si absente ou illisible
		/// </summary>
		public DateTime? IfModifiedSince
		{
			get
			{
				string value = GetHeader("If-Modified-Since");
				DateTime date;
				if (value != null && DateTime.TryParseExact(value.Split(';')[0].Trim(), "r", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
					return DateTime.SpecifyKind(date, DateTimeKind.Utc);
				return null;
			}
		}

		/// <summary>
		/// La connexion reste-t-elle ouverte après la réponse (par défaut en HTTP/1.1, sur demande en HTTP/1.0)
		/// </summary>
		internal bool KeepAlive
		{
			get
			{
				string connection = GetHeader("Connection");
				if (connection != null)
				{
					if (connection.IndexOf("close", StringComparison.OrdinalIgnoreCase) >= 0)
						return false;
					if (connection.IndexOf("keep-alive", StringComparison.OrdinalIgnoreCase) >= 0)
						return true;
				}
				return Version == "HTTP/1.1";
			}
		}

		/// <summary>
		/// Compressions acceptées par le client (entête Accept-Encoding)
		/// </summary>
		internal HttpCompressionMethod AcceptedCompression
		{
			get
			{
				HttpCompressionMethod methods = HttpCompressionMethod.none;
				string accept = GetHeader("Accept-Encoding");
				if (accept != null)
				{
					foreach (string part in accept.Split(','))
					{
						string[] items = part.Split(';');
						string name = items[0].Trim().ToLowerInvariant();
						// "gzip;q=0" means the client refuses gzip
						bool refused = items.Length > 1 && items[1].Replace(" ", "") == "q=0";
						if (refused)
							continue;
						if (name == "gzip")
							methods |= HttpCompressionMethod.gzip;
						else if (name == "deflate")
							methods |= HttpCompressionMethod.deflate;
					}
				}
				return methods;
			}
		}

		public override string ToString()
		{
			return Method + " " + Url;
		}
	}
}
