/*
 * Fetches a replication service's server information over TCP as a Traitment job. The caller sets
 * Url and Port, runs the job and then reads ParentServiceInfos. connection_TraitementProc sends
 * "hello", checks the reply codes, sends "serverinfos" and loads the XML reply into
 * RepServerInfos, then sends "bye". A one-minute WinForms timer cancels the job if it has not
 * finished. Cancel closes the socket, so a blocked read fails.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO;

using RepClient.RepMessaging;
using TemplateObjet;

namespace SetupRensaren.Utilitaire {
	/// <summary>
	/// Connexion TCP sur un réplicateur pour distribution du certificat d'authenticité
	/// </summary>
	public class RetribReplicateur : Traitment {
		#region Constants
		/// <summary>
		/// In the encoding handled by DecodeMsg, this sequence followed by 'r' stands for CR and
		/// followed by 'n' stands for LF, so multi-line XML arrives on one line.
		/// </summary>
		private const string EscapeSequence = "&~/:";
		#endregion Constants

		#region Private Variables
		private Timer timer1;
		#endregion Private variables

		#region Public Variables
		public string Url;
		public int Port;
		public RepServerInfos ParentServiceInfos = null;
		#endregion Public Variables

		#region Private Variables
		private bool _finish = false;
		private TcpClient _tcpLink = null;
		#endregion Private Variables

		#region Constructors
		public RetribReplicateur() {
			_finish = false;
			// The timer starts in the constructor, not when the job starts, so the 60000 ms count
			// begins at construction.
			timer1 = new System.Windows.Forms.Timer();
			timer1.Enabled = true;
			timer1.Interval = 60000;
			timer1.Tick += new EventHandler(timer1_Tick);
			this.TraitementComplete += new TraitementProcEventErrorHandler(connection_TraitementComplete);
			this.TraitementProc += new TraitementProcEventHandler(connection_TraitementProc);
		}
		#endregion Constructors

		#region Methodes
		public override void ExecuteAndWait(Form ParentWindow) {
            pb.Title = Utils.Translate("Authentification service de réplication");
            pb.Description = Utils.Translate("Le programme d'installation se connecte au service de réplication superviseur indiqué pour en extraire son certificat d'authenticité. Cette opération peut prendre un peu de temps, merci de bien vouloir patienter...");
			base.ExecuteAndWait(ParentWindow);
		}

		#region Private Methodes
		private string DecodeMsg(string raw) {
			return (raw.Replace(EscapeSequence + 'r', "\r").Replace(EscapeSequence + 'n', "\n"));
		}
		#endregion Private Methodes

		/// <summary>
		/// Cancel le Thread et donc annule le message d'authentification
		/// </summary>
		public override void Cancel() {
			base.Cancel();
			TcpClient x = _tcpLink;
			if (x != null) x.Close();
		}
		
		/// <summary>
		/// Only for Timeout Socket (local) ?
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e) {
			// Runs on the UI thread. If the job has not finished, cancelling and closing the
			// socket ends any read that is blocked.
			if (!_finish) {
				this.Cancel();
				if (_tcpLink != null) _tcpLink.Close();
			}
		}

		/// <summary>
		/// Stops the timeout, and marks the job finished when it completes without an error.
		/// </summary>
		private void connection_TraitementComplete(Traitment Source, Exception ex) {
			timer1.Stop();
			if (_finish || ex != null) {
				throw ex;
			} else {
				_finish = true;
			}
		}
		
		private void connection_TraitementProc(Traitment Source) {
            pb.Operation = Utils.Translate("Connexion...");
			_tcpLink = new TcpClient();
			try {
				_tcpLink.Connect(this.Url, this.Port);
				CancelCheck();
				StreamWriter sw = new StreamWriter(_tcpLink.GetStream());
				StreamReader sr = new StreamReader(_tcpLink.GetStream());

				sw.AutoFlush = true;
				pb.Operation = Utils.Translate("Connecté!");
				// Mode automatique
				sw.WriteLine("hello 1,zipping=\"disable\"");
				// Message d'accueil
				string strres = DecodeMsg(sr.ReadLine() ?? "");
				// A null read becomes "", so a connection closed by the server gives this error.
				if (!strres.StartsWith("=200 - Hello"))
					throw new Exception(Utils.Translate("Le service indiqué n'est pas un service de réplication"));
				// Any further "=200 - " lines are skipped without decoding. The next line must
				// start with "=250 - "; a "=506 - " line means the service is not yet installed.
				while (strres.StartsWith("=200 - "))
					strres = sr.ReadLine() ?? "";
				if (strres.StartsWith("=506 - ")) {
					throw new Exception(Utils.Translate("Le service indiqué n'est pas installé. Finissez l'installation en vous connectant dessus avec un terminal d'accès."));
				}
				if (!strres.StartsWith("=250 - ")) {
					throw new Exception(Utils.Translate("Le service indiqué n'est pas disposé à distribuer son authenticité, il y a une erreur."));
				}
				CancelCheck();
				pb.Operation = Utils.Translate("Recherche certificat...");

				// Recherche serverinfos pour prendre certificat
				sw.WriteLine("serverinfos");
				strres = DecodeMsg(sr.ReadLine() ?? "");
				// Substring(7) removes the 7-character "=200 - " prefix, leaving the decoded XML.
				// On any other reply, ParentServiceInfos keeps its earlier value, which is null by
				// default.
				if (strres.StartsWith("=200 - "))
					ParentServiceInfos = TemplateObjet.SerializableXml<RepServerInfos>.LoadFromXML(strres.Substring(7));
				// On s'emmerede pas avec ce qui arrive de pas normal (pourquoi serait on arrivé ici, coté réplicateur, si ça 
				// marche pas).
				while (strres.StartsWith("=200 - "))
					strres = sr.ReadLine() ?? "";

				CancelCheck();
				pb.Operation = Utils.Translate("Déconnexion...");
				sw.WriteLine("bye");
				sr.Close();
				sw.Close();
			} finally {
				// Closes the socket on both success and error, which also ends any stream still
				// open.
				_tcpLink.Close();
			}
		}
		#endregion Methodes
	}
}
