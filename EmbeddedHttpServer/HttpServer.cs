using System;

using System.Collections.Concurrent;
using System.Collections.Generic;

using System.IO;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Reflection;

using EmbeddedHttpServer.Constants;
using EmbeddedHttpServer.Core;

namespace EmbeddedHttpServer
{
	/// <summary>
	/// Représente une session de paramètres standard pour un serveur HTTP
	/// </summary>
	public abstract class HttpServer
	{
		#region Configuration
		/// <summary>
		/// Stocke la configuration du serveur http
		/// </summary>
		internal HttpConfig _Configuration = new HttpConfig();
		/// <summary>
		/// Accède à la configuration du serveur http
		/// </summary>
		public HttpConfig Configuration
		{
			set
			{
				// A null configuration is refused so every later read of _Configuration can skip a
				// null check.
				if(value == null) throw new ArgumentNullException();
				_Configuration = value;
			}
			get { return _Configuration; }
		}
		/// <summary>
		/// Retourne le nom du serveur utilisé pour les requêtes HTTP
		/// </summary>
		/// <value>valeur "techniquement lisible" par défaut</value>
		public virtual string ServerTag { get { return "HTTP Embedded Server/1.0"; } }
		#endregion

		#region Les entrées du serveur
		/// <summary>
		/// Null means the server is stopped; Start and Stop test this field to know whether
		/// listeners exist.
		/// </summary>
		HttpServerSlot[]				_AccessPoints = null;
		HttpVirtualSlot[]		_EndPoints = null;
		/// <summary>
		/// Holds the slots ready to take a connection; always locked before use, and also used as
		/// the lock when scanning _EndPoints during Stop.
		/// </summary>
		readonly Queue<HttpVirtualSlot>	_FreeEndPoints = new Queue<HttpVirtualSlot>();
		/// <summary>
		/// Starts signalled so the first wait after Start does not block; set again each time a
		/// slot is returned.
		/// </summary>
		readonly AutoResetEvent					_FreeEndChanges = new AutoResetEvent(true);
		readonly object					_StartStopSyncObject = new object();
		#endregion

		#region Cache
		/// <summary>
		/// Accède aux informations du gestionnaire de cache
		/// </summary>
		public readonly HttpCacheManager CacheManager = new HttpCacheManager();
		#endregion

		#region Resources
		internal readonly ConcurrentDictionary<string, HttpResource> _Resources = new ConcurrentDictionary<string, HttpResource>();
		#endregion

		#region Sessions
		/// <summary>
		/// Critère de sélection des sessions
		/// </summary>
		public delegate bool SessionsSelector(IHttpSessionData session);
		/// <summary>
		/// Stocke les sessions en cours
		/// </summary>
		ConcurrentDictionary<string, HttpSession> _Sessions = new ConcurrentDictionary<string, HttpSession>();
		#endregion

		#region Methodes
		/// <summary>
		/// Initialise l'objet HttpServer, prêt à fonctionner.
		/// </summary>
		public HttpServer()
		{
		}

		#region Gestion des ressources
		/// <summary>
		/// Ajout une ressource au serveur, ou remplace celle qui est servie depuis le même chemin.
		/// </summary>
		public void AddResource(HttpResource resource)
		{
			if(_Resources.ContainsKey(resource.Path))
				DebugLog("Remplacement de la ressource {0}, par une nouvelle source servie depuis {1}", resource, resource.Path);
			else
				DebugLog("Ajout de la ressource {0}, servie depuis {1}", resource, resource.Path);
			// AddOrUpdate makes the last resource added for a path win, even if another thread
			// adds the same path in between.
			_Resources.AddOrUpdate(resource.Path, resource, (key, oldValue) => resource);
		}

		/// <summary>
		/// Ajoute les ressources qui sont embarquées dans l'assemblage en cours, ressources qui se trouvent sous un espace de nom bien déterminé, et les sert sous un chemin de base bien déterminé
		/// </summary>
		/// <param name="path"></param>
		/// <param name="nameSpace"></param>
		public void AddResourcesFromManifest(string path, string nameSpace, Assembly assembly = null, string contentType = null)
		{
			DebugLog("Ajout des ressources présentes sur {0}", nameSpace);
			// GetCallingAssembly is read here, so a default assembly means the assembly of the
			// direct caller.
			if(assembly == null) assembly = Assembly.GetCallingAssembly();

			// The dot is added so that a namespace "A.B" does not also match resources under
			// "A.BC".
			string strNameSpace = nameSpace + '.';
			string strPath = path;
			// A trailing slash keeps the base path and the resource name apart, e.g. "/res" plus
			// "x.js" gives "/res/x.js".
			if(!strPath.EndsWith("/"))
				strPath += '/';

			foreach(string resourceName in assembly.GetManifestResourceNames())
			{
				if(resourceName.StartsWith(strNameSpace))
				{
					AddResource(new HttpResourceFromManifest(
						strPath + resourceName.Substring(strNameSpace.Length),
						resourceName,
						assembly,
						contentType));
				}
			}
		}
		#endregion

		#region Gestion des sessions
		/// <summary>
		/// Créé une nouvelle session et la place dans la liste des sessions en cours.
		/// </summary>
		/// <returns>La session fraichement créée.</returns>
		internal HttpSession CreateNewSession()
		{
			HttpSession session = new HttpSession();
			// TryAdd fails only on a duplicate Id, so a new Id is drawn until the key is unique.
			while (!_Sessions.TryAdd(session.Id, session))
				// génére une nouvelle valeur d'ID tant qu'il n'est pas possible de l'ajouter
				session.RegenId();
			return session;
		}

		internal HttpSession SearchSession(string sessionId)
		{
			HttpSession session;
			if (_Sessions.TryGetValue(sessionId, out session))
				return session;
			return null;
		}

		/// <summary>
		/// Détruit une session
		/// </summary>
		/// <param name="sessionId"></param>
		public void DestroySession(string sessionId)
		{
			HttpSession session;
			// The session is removed before its data is disposed, so no lookup can return a
			// session whose data is being disposed.
			if (_Sessions.TryRemove(sessionId, out session))
			{
				if (session != null)
				{
					IHttpSessionData data = session.SessionData;
					if (data != null)
					{
						data.Dispose();
						session.SessionData = null;
					}
				}
			}
		}

		/// <summary>
		/// Retire une session à l'aide de ses données de session
		/// </summary>
		/// <param name="session"></param>
		public void DestroySession(IHttpSessionData session)
		{
			string idSession = null;
			// ToArray takes a snapshot, so sessions added or removed during the scan do not break
			// the loop; only the first match is destroyed.
			foreach(KeyValuePair<string, HttpSession> s in _Sessions.ToArray())
			{
				if (s.Value.SessionData != null && s.Value.SessionData == session)
				{
					idSession = s.Key;
					break;
				}
			}
			if(idSession != null) DestroySession(idSession);
		}

		/// <summary>
		/// Permet de lister la liste des sessions, peut servir à des purges depuis d'autres thread,
		/// ou le traitement de sessions spécifiques.
		/// </summary>
		/// <param name="predicate"></param>
		/// <returns>Retourne la liste des sessions répondant au critère de sélection</returns>
		public KeyValuePair<string, IHttpSessionData>[] SessionsMatch(SessionsSelector predicate)
		{
			List<KeyValuePair<string, IHttpSessionData>> sessions = new List<KeyValuePair<string, IHttpSessionData>>();
			foreach (var kv in _Sessions.ToArray())
			{
				HttpSession session = kv.Value;
				// Sessions without data are skipped and the predicate is never called with null.
				if(session.SessionData != null && predicate(session.SessionData))
					sessions.Add(new KeyValuePair<string, IHttpSessionData>(kv.Key, session.SessionData));
			}
			return sessions.ToArray();
		}
		#endregion


		/// <summary>
		/// Peut être redéfinie, cette fonction est appelée juste avant que le serveur ne démarre pour de bon
		/// </summary>
		protected virtual void OnBeforeStart() { }

		/// <summary>
		/// Peut être redéfinie, cette fonction est appelée juste aprés que le serveur a démarré
		/// </summary>
		protected virtual void OnAfterStart() { }

		/// <summary>
		/// Nettoie les fichiers de resources temporaires crées par la création de ressources temporaires
		/// </summary>
		void CleanResourcesTmpDir()
		{
			string dirTmp = _Configuration.GetTmpPathDir();
			// Only files with this prefix are deleted; other files in the temporary folder are
			// left alone.
			foreach(string tmpFile in Directory.GetFiles(dirTmp, "embeddedhttpServerTmpFile-*"))
				File.Delete(tmpFile);
		}

		/// <summary>
		/// Permet le démarrage d'un serveur http local
		/// </summary>
		public virtual void Start()
		{
			Log(LogLevel.INFO, "démarrage du service httpd");

			lock (_StartStopSyncObject)
			{
				// Calling Start while running first stops the old listeners and waits for active
				// requests, so ports are free to bind again.
				if (_AccessPoints != null)
					Stop(true);

				OnBeforeStart();

				HttpConfig configuration = _Configuration;

				// MaxConcurrentRequests sets the slot count; with zero, every accepted connection
				// waits forever for a free slot.
				_EndPoints = new HttpVirtualSlot[configuration.MaxConcurrentRequests];
				lock (_FreeEndPoints)
				{
					_FreeEndPoints.Clear();
					for (int index = 0; index < _EndPoints.Length; index++)
					{
						HttpVirtualSlot endpoint = new HttpVirtualSlot();
						_EndPoints[index] = endpoint;
						_FreeEndPoints.Enqueue(endpoint);
					}
				}
				// Wakes any accept callback still waiting from before, now that the queue has been
				// refilled.
				_FreeEndChanges.Set();
				CleanResourcesTmpDir();

				IPAddress[] ips = configuration.BindAddresses;
				List<HttpServerSlot> accessList = new List<HttpServerSlot>();

				// Each address gets two listeners, one plain HTTP on Port and one HTTPS on
				// PortSSL; a bind failure stops Start partway, after earlier listeners are already
				// running.
				try
				{
				foreach (IPAddress ip in ips)
				{
					IPEndPoint endpoint = new IPEndPoint(ip, configuration.Port);
					Log(LogLevel.INFO, "démarrage de l'écoute sur {0}", endpoint);
					HttpServerSlot server = new HttpServerSlot(this, new TcpListener(endpoint), false);
					server.TcpListener.Start();
					server.TcpListener.BeginAcceptTcpClient(OnNewConnection, server);
					accessList.Add(server);

					endpoint = new IPEndPoint(ip, configuration.PortSSL);
					Log(LogLevel.INFO, "démarrage de l'écoute sur {0}", endpoint);
					server = new HttpServerSlot(this, new TcpListener(endpoint), true);
					server.TcpListener.Start();
					server.TcpListener.BeginAcceptTcpClient(OnNewConnection, server);
					accessList.Add(server);
				}
				}
				catch
				{
					foreach (HttpServerSlot started in accessList)
					{
						started.IsClosed = true;
						started.TcpListener.Stop();
					}
					throw;
				}

				_AccessPoints = accessList.ToArray();

				OnAfterStart();
			}
		}

		/// <summary>
		/// Permet l'arrêt du serveur
		/// </summary>
		public void Stop()
		{
			Stop(true, 30);
		}

		/// <summary>
		/// Permet l'aret du serveur
		/// </summary>
		/// <param name="waitForTermination">true pour attendre que tous les clients aient arrêtés leurs taches</param>
		public void Stop(bool waitForTermination)
		{
			Stop(waitForTermination, 30);
		}

		/// <summary>
		/// Peut être redéfinie, cette fonction est appelée juste avant que le serveur ne s'arrête
		/// </summary>
		protected virtual void OnBeforeStopped() { }

		/// <summary>
		/// Peut être redéfinie, cette fonction est appelée juste aprés que le serveur s'est arrêté
		/// </summary>
		protected virtual void OnAfterStopped() { }

		/// <summary>
		/// Permet l'aret du serveur
		/// </summary>
		/// <param name="waitForTermination">true pour attendre que tous les clients aient arrêtés leurs taches</param>
		public virtual void Stop(bool waitForTermination, int timeout)
		{
			// Read outside the lock only to log; the real check is made again inside the lock.
			if (_AccessPoints != null)
				Log(LogLevel.INFO, "demande d'arrêt du service httpd");

			lock (_StartStopSyncObject)
			{
				HttpServerSlot[] accessPoints = _AccessPoints;
				if (accessPoints != null)
				{
					Log(LogLevel.INFO, "arrêt du service httpd");

					OnBeforeStopped();

					// Cleared before the listeners stop, so a Start that runs afterward does not
					// try to stop them again.
					_AccessPoints = null;
					foreach (HttpServerSlot accessPoint in accessPoints)
					{
						// IsClosed is set before Stop so that the accept callback fired by
						// stopping the listener does not log an error or listen again.
						accessPoint.IsClosed = true;
						accessPoint.TcpListener.Stop();
					}

					if (waitForTermination)
					{
						DebugLog("attente de l'arrêt");

						DateTime startWFT = DateTime.UtcNow;

						bool isOk = false;
						while (!isOk)
						{
							// Each pass asks busy slots to stop if idle and checks again about
							// once a second, until all are free or timeout seconds pass.
							isOk = true;
							lock (_FreeEndPoints)
								foreach (HttpVirtualSlot endpoint in _EndPoints)
									if (endpoint._State != HttpVirtualSlotStates.free)
									{
										endpoint.StopIfInactive();
										isOk = false;
									}

							if (!isOk)
							{
								TimeSpan span = DateTime.UtcNow - startWFT;
								if (span.TotalSeconds >= timeout)
								{
									// Once the timeout is reached, slots still busy are killed so
									// that Stop always returns.
									lock (_FreeEndPoints)
										foreach (HttpVirtualSlot endpoint in _EndPoints)
											if (endpoint._State != HttpVirtualSlotStates.free)
												endpoint.Kill();
									break;
								}
								Thread.Sleep(1000);
							}
						}
					}

					OnAfterStopped();
				}
			}
		}

		/// <summary>
		/// Autorise le point d'écoute à accepter d'autres connexions, maintenant que la précédente a été fermée
		/// </summary>
		/// <param name="usedSlot"></param>
		internal void SetFree(HttpVirtualSlot usedSlot)
		{
			// vide le slot de travail
			usedSlot._State = HttpVirtualSlotStates.free;
			// The slot is cleared before it is queued, so a slot taken from the queue never still
			// holds the old client.
			usedSlot._ClientSlot = null;

			// libère le slot pour qu'il soit dispo de nouveau
			lock (_FreeEndPoints)
				_FreeEndPoints.Enqueue(usedSlot);
			// Set after the enqueue so a waiting accept callback finds the slot on its next try.
			_FreeEndChanges.Set();
		}
		#endregion

		#region Traitement des connexions
		/// <summary>
		/// Permet de traiter le démarrage d'une connexion, ce démarrage peut s'effectuer à la suite d'une requéte sur le support ou simplement dû à un problème quelconque
		/// </summary>
		/// <param name="ar"></param>
		private void OnNewConnection(IAsyncResult ar)
		{
			HttpServerSlot accessPoint = (HttpServerSlot)ar.AsyncState;

			// A callback can still fire after the listener stops; once closed, no accept or new
			// listen is attempted.
			if (!accessPoint.IsClosed)
			{
				try
				{
					// accepte la connexion du client
					TcpClient client = accessPoint.TcpListener.EndAcceptTcpClient(ar);

					// recherche en endpoint libre (attente si il n'y a pas possibilité dans l'immédiat)
					HttpVirtualSlot endpoint = null;
					// With no free slot, this thread blocks on _FreeEndChanges, so no new
					// connection is accepted on this listener until a request ends.
					while (endpoint == null)
					{
						lock (_FreeEndPoints)
							if (_FreeEndPoints.Count > 0)
							{
								endpoint = _FreeEndPoints.Dequeue();
								if (_FreeEndPoints.Count > 0)
									_FreeEndChanges.Set();
							}

						if (endpoint == null)
							_FreeEndChanges.WaitOne();
					}

					// affecte le slot pour traiter cette connexion
					endpoint._AccessPoint = accessPoint;
					endpoint._ClientSlot = new HttpClientSlot(endpoint, client);
					endpoint._ClientSlot.Start();
				}
				catch (Exception ex)
				{
					if (!accessPoint.IsClosed)
					{
						Log(LogLevel.ERR, "impossible d'accepter une nouvelle connexion", ex);
					}
				}
				// Listening again happens even when the accept failed, so one bad connection does
				// not end listening on this access point.
				try
				{
					// écoute une connexion sur le même access point
					accessPoint.TcpListener.BeginAcceptTcpClient(OnNewConnection, accessPoint);
				}
				catch (Exception ex)
				{
					if (!accessPoint.IsClosed)
					{
						Log(LogLevel.ERR, "impossible d'écouter sur le support {0}", ex, accessPoint);
					}
				}
			}
		}
		#endregion

		#region Logging

		public const string DebugLogIdent = "EmbeddedHttpServer";

		/// <summary>
		/// Calls to DebugLog, including the evaluation of their arguments, are removed from builds
		/// without DEBUG.
		/// </summary>
		[Conditional("DEBUG")]
		public void DebugLog(string strLog, params object[] infos)
		{
			string finalLog = strLog;
			if (infos != null)
				finalLog = string.Format(strLog, infos);
			Debug.WriteLine(finalLog, DebugLogIdent);
		}
		[Conditional("DEBUG")]
		public void DebugLog(string strLog, Exception exception, params object[] infos)
		{
			StringBuilder finalLog = new StringBuilder();
			if (infos == null)
				finalLog.Append(strLog);
			else
				finalLog.AppendFormat(strLog, infos);
			finalLog.Append(" : ");
			finalLog.Append(exception.Message);
			DebugLog(finalLog.ToString());
		}

		/// <summary>
		/// logLevel is not used; every level goes to the same debug output.
		/// </summary>
		public void Log(LogLevel logLevel, string strLog, params object[] infos)
		{
			string finalLog = strLog;
			if (infos != null)
				finalLog = string.Format(strLog, infos);
			Debug.WriteLine(finalLog, DebugLogIdent);
		}

		public void Log(LogLevel logLevel, string strLog, Exception exception, params object[] infos)
		{
			StringBuilder finalLog = new StringBuilder();
			if (infos == null)
				finalLog.Append(strLog);
			else
				finalLog.AppendFormat(strLog, infos);
			finalLog.Append(" : ");
			finalLog.Append(exception.Message);
			Log(logLevel, "{0}", finalLog.ToString());
		}
		#endregion

		#region Réponses par défaut du serveur
		/// <summary>
		/// Construit une page d'exception HTML
		/// </summary>
		/// <param name="response"></param>
		/// <param name="error"></param>
		public virtual void OnBuildExceptionPage(HttpResponse response, Exception error)
		{
			// Once headers are sent, the status and type can no longer change, so the error is
			// added to the content already begun.
			if (!response.HeaderSent)
			{
				response.ResponseCode = HttpResponseCode.InternalServerError;
				response.ContentType = "text/html; charset=utf-8";
			}

			List<Exception> errors = new List<Exception>();
			// Inserting at the front lists the innermost exception first and the outermost last.
			for (; error != null; error = error.InnerException)
			{
				errors.Insert(0, error);
			}

			bool isHTML = response.ContentType.StartsWith("text/html");

			// This marker is written in both formats, so the error can be found in a reply that
			// was already partly sent.
			response.Write("<!-- ##!! ERROR !!## -->");
			if (isHTML)
			{
				response.Write("<div class='fatal-error'>");
				foreach (Exception err in errors)
				{
					response.Write("<div class='fe-encapsulated'>");
					response.Write("<p class='fe-titre'>");
					response.Write(WebUtility.HtmlEncode(err.Message));
					response.Write("</p>");
					response.Write("<ul class='fe-ss'><li>");
					response.Write(WebUtility.HtmlEncode(err.StackTrace ?? "").Replace("\r", "").Replace("\n", "</li><li>"));
					response.Write("</li></ul>");
				}
				// One closing div for each opened fe-encapsulated block, so they nest from
				// innermost to outermost.
				foreach (Exception err in errors)
				{
					response.Write("</div>");
				}
				response.Write("</div>");
			}
			else
			{
				foreach (Exception err in errors)
				{
					response.Write("* ");
					response.Write(err.Message);
					response.Write("\r\n\t");
					// Lines after the first are indented with a tab to line up under the message.
					response.Write((err.StackTrace ?? "").Replace("\n", "\n\t"));
					response.Write("\r\n");
				}
			}
		}

		/// <summary>
		/// Construit une page générique pour un code d'erreur http
		/// </summary>
		/// <param name="response"></param>
		/// <param name="errorCode"></param>
		public virtual void OnBuildGenericErrorPage(HttpResponse response, HttpResponseCode errorCode)
		{
			response.ResponseCode = errorCode;
			response.ContentType = "text/html; charset=utf-8";
			response.Write(errorCode.ToString()); // defaut
		}

		/// <summary>
		/// Appelé à chaque fois pour envoyer la réponse des ressources dynamiques
		/// </summary>
		/// <param name="response"></param>
		public virtual void OnRequest(HttpResponse response)
		{
		}
		#endregion
	}
}
