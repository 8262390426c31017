using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

using EmbeddedHttpServer.Constants;
using EmbeddedHttpServer.Core;

namespace EmbeddedHttpServer
{
	/// <summary>
	/// Connexion d'un client, traitée sur son propre thread : lit les requêtes HTTP/1.1 l'une après l'autre (keep-alive),
	/// les fait servir par les ressources du serveur et écrit les réponses, puis rend son slot au serveur.
	/// </summary>
	internal class HttpClientSlot
	{
		/// <summary>
		/// Longueur maximale d'une ligne de requête ou d'entête, et nombre maximal d'entêtes
		/// </summary>
		const int MaxLineLength = 16384;
		const int MaxHeaders = 200;
		/// <summary>
		/// Taille maximale du contenu d'une requête
		/// </summary>
		const int MaxBodyLength = 32 * 1024 * 1024;

		readonly HttpVirtualSlot _Slot;
		readonly TcpClient _Client;
		Thread _Thread = null;

		Stream _Stream = null;
		readonly byte[] _Buffer = new byte[8192];
		int _BufferPos = 0;
		int _BufferLen = 0;

		public HttpClientSlot(HttpVirtualSlot slot, TcpClient client)
		{
			_Slot = slot;
			_Client = client;
		}

		/// <summary>
		/// Démarre le traitement de la connexion
		/// </summary>
		public void Start()
		{
			_Slot._State = HttpVirtualSlotStates.queueing;
			Thread thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Name = "EmbeddedHttpServer client";
			_Thread = thread;
			thread.Start();
		}

		/// <summary>
		/// Ferme la connexion ; une lecture en attente se termine alors en erreur et le thread s'arrête
		/// </summary>
		public void Close()
		{
			try
			{
				_Client.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Ferme la connexion et interrompt le thread qui la traite
		/// </summary>
		public void Abort()
		{
			Close();
			Thread thread = _Thread;
			if (thread != null && thread != Thread.CurrentThread)
			{
				try
				{
					thread.Abort();
				}
				catch (Exception)
				{
				}
			}
		}

		void Run()
		{
			HttpServerSlot accessPoint = _Slot._AccessPoint;
			HttpServer server = accessPoint.Server;
			IPEndPoint remote = null;
			try
			{
				HttpConfig configuration = server._Configuration;
				remote = (IPEndPoint)_Client.Client.RemoteEndPoint;
				_Client.ReceiveTimeout = configuration.KeepAliveTimeout * 1000;
				Stream stream = _Client.GetStream();
				if (accessPoint.IsSSL)
				{
					X509Certificate2 certificate = LoadCertificate(configuration);
					if (certificate == null)
					{
						server.Log(LogLevel.WARN, "aucun certificat configuré, connexion https de {0} refusée", remote);
						return;
					}
					SslStream sslStream = new SslStream(stream, false);
					sslStream.AuthenticateAsServer(certificate, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
					stream = sslStream;
				}
				_Stream = stream;

				bool keepAlive = true;
				while (keepAlive)
				{
					_Slot._State = HttpVirtualSlotStates.waiting;
					string requestLine = ReadLine();
					if (requestLine == null)
						break;
					// Empty lines before a request line are allowed by HTTP/1.1.
					if (requestLine == "")
						continue;

					_Slot._State = HttpVirtualSlotStates.reading;
					HttpRequest request = ReadRequest(server, remote, requestLine);
					if (request == null)
						break;

					_Slot._State = HttpVirtualSlotStates.executing;
					HttpResponse response = new HttpResponse(request);
					Serve(server, request, response);

					_Slot._State = HttpVirtualSlotStates.writing;
					keepAlive = request.KeepAlive;
					response.Send(_Stream, keepAlive, request.Method != "HEAD");
				}
			}
			catch (ThreadAbortException)
			{
				Thread.ResetAbort();
			}
			catch (IOException)
			{
				// connexion fermée par le client, ou délai d'attente dépassé
			}
			catch (ObjectDisposedException)
			{
				// connexion fermée par le serveur
			}
			catch (SocketException)
			{
			}
			catch (Exception ex)
			{
				server.Log(LogLevel.ERR, "erreur sur la connexion de {0}", ex, remote);
			}
			finally
			{
				Close();
				_Thread = null;
				server.SetFree(_Slot);
			}
		}

		static X509Certificate2 LoadCertificate(HttpConfig configuration)
		{
			if (string.IsNullOrEmpty(configuration.CertificateFile) || !File.Exists(configuration.CertificateFile))
				return null;
			return new X509Certificate2(configuration.CertificateFile, configuration.CertificatePassword);
		}

		/// <summary>
		/// Lit les entêtes et le contenu qui suivent la ligne de requête ; null si la requête est illisible
		/// </summary>
		HttpRequest ReadRequest(HttpServer server, IPEndPoint remote, string requestLine)
		{
			string[] parts = requestLine.Split(' ');
			if (parts.Length != 3 || !parts[2].StartsWith("HTTP/"))
				return null;

			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string line;
			while ((line = ReadLine()) != null && line != "")
			{
				int idx = line.IndexOf(':');
				if (idx <= 0 || headers.Count >= MaxHeaders)
					return null;
				string name = line.Substring(0, idx).Trim();
				string value = line.Substring(idx + 1).Trim();
				string previous;
				if (headers.TryGetValue(name, out previous))
					headers[name] = previous + ", " + value;
				else
					headers[name] = value;
			}
			if (line == null)
				return null;

			byte[] body = null;
			string transferEncoding;
			if (headers.TryGetValue("Transfer-Encoding", out transferEncoding) && !transferEncoding.Equals("identity", StringComparison.OrdinalIgnoreCase))
				return null;
			string contentLength;
			if (headers.TryGetValue("Content-Length", out contentLength))
			{
				int length;
				if (!int.TryParse(contentLength, out length) || length < 0 || length > MaxBodyLength)
					return null;
				string expect;
				if (headers.TryGetValue("Expect", out expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
				{
					byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
					_Stream.Write(cont, 0, cont.Length);
					_Stream.Flush();
				}
				body = ReadBytes(length);
				if (body == null)
					return null;
			}

			return new HttpRequest(server, remote, parts[0].ToUpperInvariant(), parts[1], parts[2], headers, body);
		}

		/// <summary>
		/// Fait construire la réponse par la ressource du chemin demandé, ou par les pages d'erreur du serveur
		/// </summary>
		static void Serve(HttpServer server, HttpRequest request, HttpResponse response)
		{
			try
			{
				if (request.Method != "GET" && request.Method != "HEAD" && request.Method != "POST")
					server.OnBuildGenericErrorPage(response, HttpResponseCode.NotImplemented);
				else
				{
					HttpResource resource;
					if (server._Resources.TryGetValue(request.Path, out resource))
						resource.Serve(response);
					else
						server.OnBuildGenericErrorPage(response, HttpResponseCode.NotFound);
				}
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception ex)
			{
				server.Log(LogLevel.ERR, "erreur lors du traitement de {0}", ex, request);
				server.OnBuildExceptionPage(response, ex);
			}
		}

		#region Lecture
		bool FillBuffer()
		{
			_BufferPos = 0;
			_BufferLen = _Stream.Read(_Buffer, 0, _Buffer.Length);
			return _BufferLen > 0;
		}

		/// <summary>
		/// Lit une ligne terminée par CRLF (ou LF) ; null en fin de flux ou si la ligne est trop longue
		/// </summary>
		string ReadLine()
		{
			StringBuilder line = new StringBuilder();
			while (true)
			{
				if (_BufferPos >= _BufferLen && !FillBuffer())
					return null;
				char c = (char)_Buffer[_BufferPos++];
				if (c == '\n')
				{
					if (line.Length > 0 && line[line.Length - 1] == '\r')
						line.Length--;
					return line.ToString();
				}
				if (line.Length >= MaxLineLength)
					return null;
				line.Append(c);
			}
		}

		/// <summary>
		/// Lit exactement count octets ; null si le flux se termine avant
		/// </summary>
		byte[] ReadBytes(int count)
		{
			byte[] data = new byte[count];
			int read = 0;
			while (read < count)
			{
				if (_BufferPos >= _BufferLen && !FillBuffer())
					return null;
				int n = Math.Min(count - read, _BufferLen - _BufferPos);
				Buffer.BlockCopy(_Buffer, _BufferPos, data, read, n);
				_BufferPos += n;
				read += n;
			}
			return data;
		}
		#endregion
	}
}
