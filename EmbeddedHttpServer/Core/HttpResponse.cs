using System;
using System.IO;
using System.IO.Compression;
using System.Text;

using EmbeddedHttpServer.Constants;

namespace EmbeddedHttpServer.Core
{
	/// <summary>
	/// Réponse HTTP en cours de construction : le contenu écrit est gardé en mémoire, puis envoyé avec ses entêtes
	/// (code, type, longueur, compression, cookie de session) une fois la requête traitée.
	/// </summary>
	public class HttpResponse : Stream
	{
		/// <summary>
		/// En dessous de cette taille le contenu n'est pas compressé
		/// </summary>
		const int MinCompressedLength = 256;

		/// <summary>
		/// Requête à laquelle on répond
		/// </summary>
		public readonly HttpRequest Request;

		readonly MemoryStream _Body = new MemoryStream();
		HttpResponseCode _ResponseCode = HttpResponseCode.OK;
		string _ContentType = "text/html; charset=utf-8";
		string _Location = null;
		int _MaxAge = -1;
		DateTime? _LastModified = null;
		bool _HeaderSent = false;

		HttpSession _HttpSession = null;
		bool _SessionChanged = false;

		internal HttpResponse(HttpRequest request)
		{
			Request = request;
			string sessionId = request.Cookies[HttpSession.CookieName];
			if (sessionId != null)
				_HttpSession = request.HttpServer.SearchSession(sessionId);
		}

		#region Entêtes
		public HttpResponseCode ResponseCode
		{
			get { return _ResponseCode; }
			set { _ResponseCode = value; }
		}

		public string ContentType
		{
			get { return _ContentType; }
			set { _ContentType = value; }
		}

		/// <summary>
		/// Adresse de redirection (entête Location)
		/// </summary>
		public string Location
		{
			get { return _Location; }
			set { _Location = value; }
		}

		/// <summary>
		/// Durée en secondes pendant laquelle le client peut garder la réponse en cache ; sans valeur la réponse n'est pas mise en cache
		/// </summary>
		public int MaxAge
		{
			get { return _MaxAge; }
			set { _MaxAge = value; }
		}

		/// <summary>
		/// Date de dernière modification du contenu (entête Last-Modified)
		/// </summary>
		public DateTime LastModified
		{
			get { return _LastModified ?? DateTime.MinValue; }
			set { _LastModified = value; }
		}

		/// <summary>
		/// Vrai une fois les entêtes envoyés au client
		/// </summary>
		public bool HeaderSent
		{
			get { return _HeaderSent; }
		}

		/// <summary>
		/// Données de la session du client ; l'affectation crée la session (et son cookie) si besoin, null la détruit.
		/// </summary>
		public IHttpSessionData Session
		{
			get
			{
				HttpSession session = _HttpSession;
				return session == null ? null : session.SessionData;
			}
			set
			{
				if (value == null)
				{
					if (_HttpSession != null)
					{
						Request.HttpServer.DestroySession(_HttpSession.Id);
						_HttpSession = null;
						_SessionChanged = true;
					}
				}
				else
				{
					// A session destroyed meanwhile (for instance by a login that replaces it) is not reused.
					if (_HttpSession == null || Request.HttpServer.SearchSession(_HttpSession.Id) != _HttpSession)
					{
						_HttpSession = Request.HttpServer.CreateNewSession();
						_SessionChanged = true;
					}
					_HttpSession.SessionData = value;
				}
			}
		}
		#endregion

		#region Contenu
		public void Write(string text)
		{
			if (string.IsNullOrEmpty(text))
				return;
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			_Body.Write(bytes, 0, bytes.Length);
		}

		public void Write(string format, params object[] args)
		{
			Write(string.Format(format, args));
		}

		/// <summary>
		/// Ajoute tout le contenu d'un flux à la réponse
		/// </summary>
		public void WriteFromStream(Stream stream)
		{
			stream.CopyTo(_Body);
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { return _Body.Length; } }
		public override long Position
		{
			get { return _Body.Length; }
			set { throw new NotSupportedException(); }
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			_Body.Write(buffer, offset, count);
		}

		/// <summary>
		/// Le contenu part en une fois à la fin de la requête, il n'y a rien à vider avant.
		/// </summary>
		public override void Flush()
		{
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Envoi
		static string ReasonPhrase(HttpResponseCode code)
		{
			switch (code)
			{
				case HttpResponseCode.OK: return "OK";
				case HttpResponseCode.PermanentRedirect: return "Moved Permanently";
				case HttpResponseCode.Redirect: return "Found";
				case HttpResponseCode.NotModified: return "Not Modified";
				case HttpResponseCode.Forbidden: return "Forbidden";
				case HttpResponseCode.NotFound: return "Not Found";
				case HttpResponseCode.InternalServerError: return "Internal Server Error";
				case HttpResponseCode.NotImplemented: return "Not Implemented";
				default: return code.ToString();
			}
		}

		/// <summary>
		/// Le texte se compresse bien, les images et archives le sont déjà.
		/// </summary>
		bool IsCompressible()
		{
			string type = _ContentType ?? "";
			return type.StartsWith("text/") || type.StartsWith("application/json") || type.StartsWith("application/javascript")
				|| type.StartsWith("application/xml") || type.StartsWith("image/svg");
		}

		/// <summary>
		/// Envoie les entêtes puis le contenu (compressé si le client l'accepte)
		/// </summary>
		internal void Send(Stream output, bool keepAlive, bool withBody)
		{
			byte[] body = _Body.ToArray();
			string contentEncoding = null;

			if (_ResponseCode == HttpResponseCode.NotModified)
				body = new byte[0];
			else if (body.Length >= MinCompressedLength && IsCompressible())
			{
				HttpCompressionMethod accepted = Request.AcceptedCompression;
				if ((accepted & HttpCompressionMethod.gzip) != 0)
				{
					body = Compress(body, HttpCompressionMethod.gzip);
					contentEncoding = "gzip";
				}
				else if ((accepted & HttpCompressionMethod.deflate) != 0)
				{
					body = Compress(body, HttpCompressionMethod.deflate);
					contentEncoding = "deflate";
				}
			}

			StringBuilder headers = new StringBuilder();
			headers.Append("HTTP/1.1 ").Append((int)_ResponseCode).Append(' ').Append(ReasonPhrase(_ResponseCode)).Append("\r\n");
			headers.Append("Server: ").Append(Request.HttpServer.ServerTag).Append("\r\n");
			headers.Append("Date: ").Append(DateTime.UtcNow.ToString("r")).Append("\r\n");
			if (_ResponseCode != HttpResponseCode.NotModified && _ContentType != null)
				headers.Append("Content-Type: ").Append(_ContentType).Append("\r\n");
			headers.Append("Content-Length: ").Append(body.Length).Append("\r\n");
			if (contentEncoding != null)
			{
				headers.Append("Content-Encoding: ").Append(contentEncoding).Append("\r\n");
				headers.Append("Vary: Accept-Encoding\r\n");
			}
			if (_Location != null)
				headers.Append("Location: ").Append(_Location).Append("\r\n");
			if (_LastModified != null)
				headers.Append("Last-Modified: ").Append(_LastModified.Value.ToUniversalTime().ToString("r")).Append("\r\n");
			if (_MaxAge >= 0)
				headers.Append("Cache-Control: max-age=").Append(_MaxAge).Append("\r\n");
			else
				headers.Append("Cache-Control: no-cache\r\n");
			if (_SessionChanged)
			{
				if (_HttpSession != null)
					headers.Append("Set-Cookie: ").Append(HttpSession.CookieName).Append('=').Append(_HttpSession.Id).Append("; path=/; HttpOnly\r\n");
				else
					headers.Append("Set-Cookie: ").Append(HttpSession.CookieName).Append("=; path=/; expires=Thu, 01 Jan 1970 00:00:00 GMT\r\n");
			}
			headers.Append(keepAlive ? "Connection: keep-alive\r\n" : "Connection: close\r\n");
			headers.Append("\r\n");

			byte[] head = Encoding.UTF8.GetBytes(headers.ToString());
			output.Write(head, 0, head.Length);
			_HeaderSent = true;
			if (withBody && body.Length > 0)
				output.Write(body, 0, body.Length);
			output.Flush();
		}

		/// <summary>
		/// gzip, ou "deflate" au sens HTTP : le format zlib (entête, données deflate, somme Adler-32)
		/// </summary>
		static byte[] Compress(byte[] data, HttpCompressionMethod method)
		{
			using (MemoryStream compressed = new MemoryStream())
			{
				if (method == HttpCompressionMethod.gzip)
				{
					using (GZipStream zip = new GZipStream(compressed, CompressionMode.Compress, true))
						zip.Write(data, 0, data.Length);
				}
				else
				{
					compressed.WriteByte(0x78);
					compressed.WriteByte(0x9C);
					using (DeflateStream zip = new DeflateStream(compressed, CompressionMode.Compress, true))
						zip.Write(data, 0, data.Length);
					uint a = 1, b = 0;
					foreach (byte d in data)
					{
						a = (a + d) % 65521;
						b = (b + a) % 65521;
					}
					uint adler = (b << 16) | a;
					compressed.WriteByte((byte)(adler >> 24));
					compressed.WriteByte((byte)(adler >> 16));
					compressed.WriteByte((byte)(adler >> 8));
					compressed.WriteByte((byte)adler);
				}
				return compressed.ToArray();
			}
		}
		#endregion
	}
}
