/*
 * Wraps FtpWebRequest to list, delete, upload and download files under the folder given by URL,
 * optionally through a proxy. Every operation builds its request in CreateRequest, which escapes
 * the path, applies credentials, SSL, passive and binary settings, and records the URI so Close
 * can later shut this client's connections. GetResponse turns a 421 reply into
 * ServiceFullException. Downloads go into a temporary file, optionally registered with
 * ResumePoint, before replacing the local file. Both directions copy through Copy, which checks
 * cancellation per block and raises progress events. URL must be set before any request.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using logger;
using TemplateObjet;

namespace NetworkLayer.Utilitaires
{
	/// <summary>
	/// Client FTP des tâches (envoi, réception, liste et suppression de fichiers) sur System.Net.FtpWebRequest.
	/// Protocoles de l'URL : ftp, ftps (SSL), pftp et pftps (mode passif).
	/// Les noms distants sont relatifs au chemin de l'URL, sauf s'ils le contiennent déjà.
	/// </summary>
	public class FtpClient
	{
		#region Evenements
		/// <summary>
		/// Used only by Download when no resume job exists; leaving TmpFilename empty makes
		/// Download fall back to Path.GetTempFileName.
		/// </summary>
		public class GetTmpFileEventArgs : EventArgs
		{
			/// <summary>
			/// Nom du fichier temporaire choisi par l'abonné ; vide pour un fichier temporaire du système.
			/// </summary>
			public string TmpFilename = "";
		}
		public delegate void GetTmpFileEventHandler(Object Source, GetTmpFileEventArgs Args);
		public event GetTmpFileEventHandler GetTmpFileEvent;

		public class DownloadProgressEventArgs : EventArgs
		{
			public readonly string RemoteFileName;
			public readonly int PercentProgress;
			public DownloadProgressEventArgs(string RemoteFileName, int PercentProgress)
			{
				this.RemoteFileName = RemoteFileName;
				this.PercentProgress = PercentProgress;
			}
		}
		public delegate void DownloadProgressEventHandler(FtpClient Sender, DownloadProgressEventArgs Args);
		public event DownloadProgressEventHandler DownloadProgress;

		public class UploadProgressEventArgs : EventArgs
		{
			public readonly string RemoteFileName;
			public readonly int PercentProgress;
			public UploadProgressEventArgs(string RemoteFileName, int PercentProgress)
			{
				this.RemoteFileName = RemoteFileName;
				this.PercentProgress = PercentProgress;
			}
		}
		public delegate void UploadProgressEventHandler(FtpClient Sender, UploadProgressEventArgs Args);
		public event UploadProgressEventHandler UploadProgress;

		/// <summary>
		/// Le serveur refuse la connexion (421 : service non disponible, trop de connexions).
		/// </summary>
		public class ServiceFullException : Exception
		{
			/// <summary>
			/// The inner exception must not be null, because its Message is read here.
			/// </summary>
			public ServiceFullException(Exception inner) : base(inner.Message, inner) { }
		}
		#endregion

		/// <summary>
		/// Bytes read per block in Copy; cancellation is checked once per block.
		/// </summary>
		private const int TailleBloc = 32768;

		private readonly VLogger _Logs;
		private readonly VNWURL _Proxy;
		/// <summary>
		/// A name unique to this instance, so kept-alive connections are grouped per client and
		/// Close shuts only this client's connections.
		/// </summary>
		private readonly string _ConnectionGroup = Guid.NewGuid().ToString("N");
		/// <summary>
		/// Every distinct URI requested, kept so Close can find each service point; access is under
		/// a lock.
		/// </summary>
		private readonly List<Uri> _UsedUris = new List<Uri>();

		/// <summary>
		/// URL du serveur (protocole, utilisateur, mot de passe, hôte, port et dossier distant)
		/// </summary>
		public VNWURL URL = null;
		/// <summary>
		/// Transfert en binaire (sinon ASCII)
		/// </summary>
		public bool BinaryMode = true;
		/// <summary>
		/// Reprise des téléchargements interrompus ; null : pas de reprise
		/// </summary>
		public ResumeTransfertCapability ResumePoint = null;

		public FtpClient(VNWURL Proxy) : this(RensarenLogs.logs, Proxy)
		{
		}

		public FtpClient(VLogger Logs, VNWURL Proxy)
		{
			_Logs = Logs;
			_Proxy = Proxy;
		}

		#region Requêtes
		/// <summary>
		/// Joins the URL folder and the name, leaving names that already start with the folder
		/// unchanged. With Path "/in/": "a.txt" gives "in/a.txt", "in/a.txt" stays "in/a.txt", and
		/// "" gives "in".
		/// </summary>
		private string RemotePath(string RemoteName)
		{
			string Dossier = URL.Path == null ? "" : URL.Path.Trim('/');
			string Nom = RemoteName == null ? "" : RemoteName.Replace('\\', '/').TrimStart('/');
			if (Dossier == "" || Nom == Dossier || Nom.StartsWith(Dossier + "/")) return Nom;
			if (Nom == "") return Dossier;
			return Dossier + "/" + Nom;
		}

		private Uri RemoteUri(string RemoteName)
		{
			// A host containing ':' is treated as an IPv6 address and wrapped in brackets so the
			// port separator stays unambiguous.
			string Host = URL.Host.IndexOf(':') >= 0 ? "[" + URL.Host + "]" : URL.Host;
			// The scheme is always ftp; the protocol in URL only selects SSL and passive mode in
			// CreateRequest.
			string Uri = "ftp://" + Host + (URL.Port > 0 ? ":" + URL.Port : "") + "/";
			// Each segment is escaped on its own, so spaces or '#' in names survive while '/'
			// remains a separator.
			foreach (string Part in RemotePath(RemoteName).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
				Uri += System.Uri.EscapeDataString(Part) + "/";
			if (RemoteName != null && RemoteName != "") Uri = Uri.TrimEnd('/');
			return new Uri(Uri);
		}

		private FtpWebRequest CreateRequest(ProgressTraitment Traitment, string RemoteName, string Method)
		{
			if (URL == null) throw new InvalidOperationException("URL");
			// Cancellation is checked before every request, not only during copies.
			if (Traitment != null) Traitment.CancelCheck();

			Uri Uri = RemoteUri(RemoteName);
			string Protocol = (URL.Protocol ?? "ftp").ToLower();
			FtpWebRequest Request = (FtpWebRequest)WebRequest.Create(Uri);
			Request.Method = Method;
			// An empty user logs in as anonymous; a null password becomes empty.
			Request.Credentials = new NetworkCredential(URL.User == null || URL.User == "" ? "anonymous" : URL.User, URL.Password ?? "");
			// "ftps" and "pftps" enable SSL; "pftp" and "pftps" enable passive mode; plain "ftp"
			// uses neither.
			Request.EnableSsl = Protocol.EndsWith("s");
			Request.UsePassive = Protocol.StartsWith("p");
			Request.UseBinary = BinaryMode;
			Request.KeepAlive = true;
			Request.ConnectionGroupName = _ConnectionGroup;
			Request.Proxy = _Proxy == null || _Proxy.IsEmpty ? null : _Proxy.CreateProxyFromURL();
			lock (_UsedUris) if (!_UsedUris.Contains(Uri)) _UsedUris.Add(Uri);
			return Request;
		}

		private FtpWebResponse GetResponse(FtpWebRequest Request)
		{
			try
			{
				return (FtpWebResponse)Request.GetResponse();
			}
			catch (WebException ex)
			{
				FtpWebResponse Response = ex.Response as FtpWebResponse;
				// Only a 421 reply is rewrapped; any other failure is rethrown unchanged with its
				// stack.
				if (Response != null && Response.StatusCode == FtpStatusCode.ServiceNotAvailable) throw new ServiceFullException(ex);
				throw;
			}
		}
		#endregion

		/// <summary>
		/// Ouvre la session : vérifie l'accès au dossier de l'URL.
		/// </summary>
		public void Login(ProgressTraitment Traitment)
		{
			// Sends PWD on the URL folder, so a bad login or missing folder fails here.
			FtpWebRequest Request = CreateRequest(Traitment, "", WebRequestMethods.Ftp.PrintWorkingDirectory);
			using (FtpWebResponse Response = GetResponse(Request))
			{
				if (_Logs != null) _Logs.AddDebugMsg("FTP " + URL.ToSecureString() + " : " + Response.WelcomeMessage);
			}
		}

		/// <summary>
		/// Ferme les connexions ouvertes par ce client.
		/// </summary>
		public void Close()
		{
			lock (_UsedUris)
			{
				foreach (Uri Uri in _UsedUris)
					ServicePointManager.FindServicePoint(Uri).CloseConnectionGroup(_ConnectionGroup);
				_UsedUris.Clear();
			}
		}

		/// <summary>
		/// Noms des fichiers du dossier de l'URL
		/// </summary>
		public string[] GetFileList(ProgressTraitment Traitment)
		{
			List<string> Result = new List<string>();
			FtpWebRequest Request = CreateRequest(Traitment, "", WebRequestMethods.Ftp.ListDirectory);
			using (FtpWebResponse Response = GetResponse(Request))
			using (StreamReader Reader = new StreamReader(Response.GetResponseStream()))
			{
				string Line;
				while ((Line = Reader.ReadLine()) != null)
				{
					Line = Line.Trim();
					if (Line == "") continue;
					// Some servers list full paths, so only the part after the last slash is kept.
					int Slash = Line.LastIndexOf('/');
					Result.Add(Slash >= 0 ? Line.Substring(Slash + 1) : Line);
				}
			}
			return Result.ToArray();
		}

		public void DeleteRemoteFile(ProgressTraitment Traitment, string RemoteName)
		{
			FtpWebRequest Request = CreateRequest(Traitment, RemoteName, WebRequestMethods.Ftp.DeleteFile);
			using (GetResponse(Request)) { }
		}

		/// <summary>
		/// Télécharge un fichier distant. Le fichier est reçu dans un fichier temporaire (GetTmpFileEvent) puis
		/// déplacé vers LocalName ; avec ResumePoint, un téléchargement interrompu reprend là où il s'est arrêté.
		/// </summary>
		public void Download(ProgressTraitment Traitment, string RemoteName, string LocalName)
		{
			// The full URI is the resume key, so a later download of the same remote file from the
			// same URL finds the partial file.
			string JobName = RemoteUri(RemoteName).ToString();
			string TmpFile = ResumePoint != null ? ResumePoint.GetCurrentJob(JobName) : "";
			long Offset = 0;
			// The partial file's length is where the transfer restarts.
			if (TmpFile != "") Offset = new FileInfo(TmpFile).Length;
			else
			{
				if (GetTmpFileEvent != null)
				{
					GetTmpFileEventArgs e = new GetTmpFileEventArgs();
					GetTmpFileEvent(this, e);
					TmpFile = e.TmpFilename;
				}
				if (TmpFile == "") TmpFile = Path.GetTempFileName();
				if (ResumePoint != null) ResumePoint.RegisterJob(JobName, TmpFile);
			}

			long Size = -1;
			try
			{
				// A failed size query leaves Size at -1, so progress stays at 0; a 421 is still
				// rethrown.
				using (FtpWebResponse SizeResponse = GetResponse(CreateRequest(Traitment, RemoteName, WebRequestMethods.Ftp.GetFileSize)))
					Size = SizeResponse.ContentLength;
			}
			catch (ServiceFullException) { throw; }
			catch (WebException) { }

			FtpWebRequest Request = CreateRequest(Traitment, RemoteName, WebRequestMethods.Ftp.DownloadFile);
			// The server restarts at Offset and the file is opened in Append mode, so the two
			// parts join.
			Request.ContentOffset = Offset;
			using (FtpWebResponse Response = GetResponse(Request))
			using (Stream Source = Response.GetResponseStream())
			using (FileStream Dest = new FileStream(TmpFile, Offset > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
			{
				// Offset is passed as bytes already done, so the percentage counts the earlier
				// part: Offset 500, Size 1000, then 250 read gives 75.
				Copy(Traitment, Source, Dest, Offset, Size, RemoteName, true);
			}

			// The job is unregistered only after the move, so a failure before it leaves the
			// partial file for the next resume.
			if (File.Exists(LocalName)) File.Delete(LocalName);
			File.Move(TmpFile, LocalName);
			if (ResumePoint != null) ResumePoint.UnregisterJob(JobName);
		}

		public void Upload(ProgressTraitment Traitment, string LocalName, string RemoteName)
		{
			using (FileStream Source = new FileStream(LocalName, FileMode.Open, FileAccess.Read))
				Upload(Traitment, Source, RemoteName);
		}

		public void Upload(ProgressTraitment Traitment, Stream Source, string RemoteName)
		{
			FtpWebRequest Request = CreateRequest(Traitment, RemoteName, WebRequestMethods.Ftp.UploadFile);
			// Only the bytes from the current position are counted; a non-seekable stream gets no
			// ContentLength and reports 0 percent.
			long Size = Source.CanSeek ? Source.Length - Source.Position : -1;
			if (Size >= 0) Request.ContentLength = Size;
			using (Stream Dest = Request.GetRequestStream())
				Copy(Traitment, Source, Dest, 0, Size, RemoteName, false);
			// Reading the response after the request stream closes completes the upload and raises
			// server errors.
			using (GetResponse(Request)) { }
		}

		private void Copy(ProgressTraitment Traitment, Stream Source, Stream Dest, long Done, long Size, string RemoteName, bool Download)
		{
			byte[] Buffer = new byte[TailleBloc];
			int Read;
			int LastPercent = -1;
			while ((Read = Source.Read(Buffer, 0, Buffer.Length)) > 0)
			{
				if (Traitment != null) Traitment.CancelCheck();
				Dest.Write(Buffer, 0, Read);
				Done += Read;
				// Math.Min caps the percentage at 100 when more arrives than the reported size; an
				// unknown or zero size gives 0.
				int Percent = Size > 0 ? (int)Math.Min(100, Done * 100 / Size) : 0;
				// Events fire only when the whole percentage changes, not for every block.
				if (Percent != LastPercent)
				{
					LastPercent = Percent;
					if (Download && DownloadProgress != null) DownloadProgress(this, new DownloadProgressEventArgs(RemoteName, Percent));
					if (!Download && UploadProgress != null) UploadProgress(this, new UploadProgressEventArgs(RemoteName, Percent));
				}
			}
		}
	}
}
