using System;
using System.Security.Cryptography;
using System.Text;

namespace EmbeddedHttpServer
{
	/// <summary>
	/// Session HTTP, retrouvée par son identifiant transmis au client dans un cookie
	/// </summary>
	internal class HttpSession
	{
		/// <summary>
		/// Nom du cookie qui porte l'identifiant de session
		/// </summary>
		internal const string CookieName = "ehssid";

		static readonly RandomNumberGenerator _Random = RandomNumberGenerator.Create();

		string _Id;

		/// <summary>
		/// Identifiant de la session
		/// </summary>
		public string Id { get { return _Id; } }

		/// <summary>
		/// Données de l'application attachées à la session
		/// </summary>
		public IHttpSessionData SessionData = null;

		public HttpSession()
		{
			RegenId();
		}

		/// <summary>
		/// Tire un nouvel identifiant aléatoire (128 bits en hexadécimal)
		/// </summary>
		public void RegenId()
		{
			byte[] bytes = new byte[16];
			lock (_Random)
				_Random.GetBytes(bytes);
			StringBuilder id = new StringBuilder(32);
			foreach (byte b in bytes)
				id.Append(b.ToString("x2"));
			_Id = id.ToString();
		}
	}
}
