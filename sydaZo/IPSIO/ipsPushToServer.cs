/*
 * Replicates local database tables to a set of remote sites over HTTP, driven by one background
 * thread. The constructor fixes an ordered list of pushers, one per data type. _PushThread reloads
 * the si_site configuration whenever the _ConfigFlush counter differs from the loaded value, then
 * _PushWork walks every site and, for each pusher, sends the revisions the site lacks until the
 * site's recorded revision equals the pusher's maximum. Invalidate, InvalidateConfig and
 * InvalidateSqlBase mark per-site statuses or bump _ConfigFlush, then wake the thread through an
 * auto-reset event. ResetException unwinds to the thread loop to restart a pass, and a site in
 * sync mode moves through SyncStep bands 10-19, 20-29 and 30-39 before returning to 0.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LoadResources;
using logger;
using sydaZo.IPSIO.ipsPushers;
using RepGestionBase;
using RepGestionSQL;
using RepGestionBase.Replication;
using DalvaFen.Utilitaires;
using NetworkLayer.Comm;
using TemplateObjet;


namespace sydaZo.IPSIO {
	/// <summary>
	/// Classe interne de réplication vers les sites
	/// </summary>
   public class ipsPushToServer {
		#region INTERNE : les Exceptions

		/// <summary>
		/// Interruption (normale) pour réinitialisation
		/// </summary>
		public class ResetException : Exception {
			/// <summary>
			/// Constructeur standard
			/// </summary>
			public ResetException() : base(LoadPack.Translate("Réinitialisation demandée")) { }
		}

		/// <summary>
		/// Interruption (normale) pour réessai
		/// </summary>
		public class RetryException : Exception {
			/// <summary>
			/// Détails de l'interruption
			/// </summary>
			public readonly string Reason;
			/// <summary>
			/// Constructeur standard
			/// </summary>
			/// <param name="Reason">Détails de l'interruption</param>
			public RetryException(string Reason) {
				// The reason is passed to ParentDaemon.Information by _PushWork, which then runs
				// the same site again instead of moving to the next one; the base message is left
				// at its default.
				this.Reason = Reason;
			}
		}

		/// <summary>
		/// Erreur de réponse du site
		/// </summary>
		public class PushException : Exception {
			/// <summary>
			/// Nom de l'erreur fournie par l'IPS
			/// </summary>
			public readonly string ErrCode;
			/// <summary>
			/// Détail éeventuel de l'erreur
			/// </summary>
			public readonly string ErrStr;

			/// <summary>
			/// Constructeur standard
			/// </summary>
			/// <param name="ErrCode">Code d'erreur fourni par le site</param>
			/// <param name="ErrStr">Détail (facultatif) de l'erreur fourni par le site</param>
			public PushException(string ErrCode, string ErrStr)
				: base("Le serveur du site a répondu de manière inattendue : " + ErrCode + "/" + ErrStr) {
				// ErrCode holds the site's reply word whenever it was not an expected one, and
				// ErrStr holds the text returned with it. _PushWork tests ErrStr for " IS CLOSED "
				// and _PushThread tests it for " IS CLOSED " and "BAD DECODE", so both fields must
				// be kept as received.
				this.ErrCode = ErrCode;
				this.ErrStr = ErrStr;
			}

			/// <summary>
			/// Constructeur standard rajoutant le détail de l'action qui s'effectuait pendant l'erreur
			/// </summary>
			/// <param name="ErrCode">Code d'erreur fourni par le site</param>
			/// <param name="ErrStr">Détail (facultatif) de l'erreur fourni par le site</param>
			/// <param name="Action">Détail de l'action qui s'effectuait pendant l'erreur</param>
			public PushException(string ErrCode, string ErrStr, string Action)
				: base("Erreur pendant «" + Action + "» : le serveur du site a répondu de manière inattendue : " + ErrCode + "/" + ErrStr) {
				// This overload only builds a longer message, with the action named first; it
				// stores the same two fields, so handlers reading ErrCode and ErrStr treat both
				// overloads alike.
				this.ErrCode = ErrCode;
				this.ErrStr = ErrStr;
			}
		}

		#endregion
		/// <summary>Assure un mode d'envoi unique pour éviter les instabilités</summary>
		public static bool Active = false;

		#region INTERNE : les membres

		/// <summary>Décision du démarrage du thread d'envoi de données vers les sites</summary>
		private bool _Started = false;

		/// <summary>Chargement de la configuration des sites</summary>
		private void _LoadConfig(ProgressTraitment LoadTraitment) {
			// Builds the new site list in a local list and swaps it into _Config only after every
			// query has run. If anything throws, _Config and _ConfigFlushed stay as they were, so
			// _PushThread attempts the load again on its next pass.
			TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
			LogMe.Enter(true, "Rechargement de la configuration des sites IPS");
			try {
				LogMe.ChangeStep("Attente base");
				// This one pooled connection serves every query in the method and is handed back
				// to the pool in the finally block below, whatever happens.
				IDbConnection SqlConnection = ParentDaemon.SqlPool.GetConnection(LoadTraitment);
				try {
				  List<ipsSite> newSites;
				  int newFlush;
				  LogMe.ChangeStep("Chargement");
				  newSites = new List<ipsSite>();
					SQLDirectReader Reader = new SQLDirectReader(SqlConnection
						, "SELECT s.no_si_site, s.main_domain_name, s.auth_id, s.ips_sync, s.no_magasin, s.stock_method, s.stock_differe, m.no_monnaies, m.no_pays " +
						"FROM si_site AS s " +
						"LEFT JOIN magasin AS m ON (m.no_magasin = s.no_magasin) " +
						"WHERE s.main_domain_name <> '' AND s.quarantaine = 0");
					// The handler runs once per result set and adds one site per row; the stores,
					// currency and country come from a LEFT JOIN on magasin, so a site whose store
					// row is absent has no values in those columns: its store and currency are
					// then "0", as an empty store list below, so its SQL stays valid.
					Reader.DatasTraitment += delegate(SQLDirectReader Sender, SQLReaderResult SqlDataResult) {
						while (SqlDataResult.DataReader.Read()) {
							// Each site gets its own cipher object in CBC mode, keyed from its
							// AuthID. An AuthID shorter than 16 characters throws here, before any
							// key bytes are extracted.
							ipsSite site = new ipsSite(ParentDaemon);
							site.NoSiSite = SqlDataResult.DataReader.GetString(0);
							site.SiteName = SqlDataResult.DataReader.GetString(1);
							site.URL = "http://" + SqlDataResult.DataReader.GetString(1) + "/core/io/";
							site.AuthID = SqlDataResult.DataReader.GetString(2);
							site.AESProvider = System.Security.Cryptography.Rijndael.Create();
							site.AESProvider.Mode = System.Security.Cryptography.CipherMode.CBC;
							if (site.AuthID.Length < 16)
								throw new Exception(LoadPack.Translate("Aucune clé d'identification valide n'a été fournie pour ce site !"));
							site.AESProvider.Key = site.ExtractBytes(site.AuthID, 16);
							// The site's puller is created here but is not started until the new
							// list has replaced _Config, further below.
							site.POP = new ipsPopFromServer(ParentDaemon, site);
							// SyncStep comes from ips_sync. A value from 10 to 39 makes _PushWork
							// run the full-sync sequence for this site; 0 means normal incremental
							// pushing.
							site.SyncStep = SqlDataResult.DataReader.GetInt32(3);
							site.NoMagasin = SqlDataResult.DataReader.GetString(4) ?? "0";
							site.StockMethod = (Parametrage.StockMethod)SqlDataResult.DataReader.GetInt32(5);
							site.StockDiffere = SqlDataResult.DataReader.GetInt32(6);
							site.NoMonnaie = SqlDataResult.DataReader.GetString(7) ?? "0";
							site.NoPays = SqlDataResult.DataReader.GetString(8);
							ipsSiteStatus StatusConfig;
							// One new status object per pusher is registered under both the pusher
							// ID and the table name. LoadRevisions and _PushWork then reach the
							// same object by ID that _Invalidate reaches by table name.
							// Dictionary.Add throws on a duplicate key, so IDs and table names
							// must be unique across pushers.
							foreach (ipsPusher Pusher in _Pushers) {
								StatusConfig = new ipsSiteStatus();
								site.StatusByPusherId.Add(Pusher.ID, StatusConfig);
								site.StatusByTableName.Add(Pusher.TableName, StatusConfig);
							}
							newSites.Add(site);
						}
					};
					// The flush value is captured before reading. If InvalidateConfig runs during
					// the load, _ConfigFlush ends up ahead of the value stored in _ConfigFlushed,
					// and the next pass reloads again.
					newFlush = _ConfigFlush;
					Reader.Execute(LoadTraitment);

					// Builds three comma-separated store lists per site: immediate stock, deferred
					// stock, and PV. Each entry is appended as ", n", and the leading separator is
					// stripped at the end.
					foreach (ipsSite site in newSites) {
						string sqlFilterStat = "";
						// All and DoNotHandle take every non-quarantined store. OnlyInternetMag
						// uses only the site's own store and runs no query. OnlyNotPublished and
						// OnlyPublished filter stores by si_magasin.published for this site, where
						// a missing row counts as not published. Any other value leaves the query
						// empty, so only the defaults below apply.
						switch (site.StockMethod) {
							case Parametrage.StockMethod.All:
							case Parametrage.StockMethod.DoNotHandle:
								// The second column is the result of comparing each store's
								// currency with the site's currency; the reader below converts it
								// to a number.
								sqlFilterStat = string.Format("SELECT m.no_magasin, m.no_monnaies = {0} FROM magasin AS m WHERE m.quarantaine = 0", site.NoMonnaie);
								break;
							case Parametrage.StockMethod.OnlyInternetMag:
								site.NoMagasinsStockImm = site.NoMagasin;
								site.NoMagasinsStockDiff = "";
								site.NoMagasinsPV = site.NoMagasin;
								break;
							case Parametrage.StockMethod.OnlyNotPublished:
								sqlFilterStat = string.Format("SELECT m.no_magasin, m.no_monnaies = {0} FROM magasin AS m "+
									"LEFT JOIN si_magasin AS si ON (si.no_magasin = m.no_magasin AND si.no_si_site = {1}) "+
									"WHERE m.quarantaine = 0 AND (si.published = 0 OR si.published IS NULL)", site.NoMonnaie, site.NoSiSite);
								break;
							case Parametrage.StockMethod.OnlyPublished:
								sqlFilterStat = string.Format("SELECT m.no_magasin, m.no_monnaies = {0} FROM magasin AS m "+
									"LEFT JOIN si_magasin AS si ON (si.no_magasin = m.no_magasin AND si.no_si_site = {1}) "+
									"WHERE m.quarantaine = 0 AND si.published IS NOT NULL AND si.published > 0", site.NoMonnaie, site.NoSiSite);
								break;
						}
						if (sqlFilterStat != "") {
							Reader = new SQLDirectReader(SqlConnection, sqlFilterStat);
							Reader.DatasTraitment += delegate(SQLDirectReader Sender, SQLReaderResult SqlDataResult) {
								while (SqlDataResult.DataReader.Read()) {
									// With StockDiffere at 0, every returned store is immediate.
									// Otherwise only the site's own store is immediate and the
									// rest are deferred. For example, with site store 5 and stores
									// 5 and 7 returned, the immediate list is ", 5" and the
									// deferred list is ", 7".
									if (site.StockDiffere == 0) site.NoMagasinsStockImm += ", " + SqlDataResult.DataReader.GetString(0);
									else {
										if (SqlDataResult.DataReader.GetString(0) == site.NoMagasin)
											site.NoMagasinsStockImm += ", " + SqlDataResult.DataReader.GetString(0);
										else
											site.NoMagasinsStockDiff += ", " + SqlDataResult.DataReader.GetString(0);
									}
									// A store joins the PV list when the second column converts to
									// a non-negative Int64.
									if (Convert.ToInt64(SqlDataResult.DataReader.GetValue(1)) >= 0) site.NoMagasinsPV += ", " + SqlDataResult.DataReader.GetString(0);
								}
							};
							Reader.Execute(LoadTraitment);
						}
						// Defaults are applied before the leading ", " is stripped. An empty
						// deferred or immediate list becomes "0", and an empty PV list falls back
						// to the site's own store. For example, ", 3, 4" becomes "3, 4".
						if (site.NoMagasinsStockDiff == "") site.NoMagasinsStockDiff = "0";
						if (site.NoMagasinsStockImm == "") site.NoMagasinsStockImm = "0";
						if (site.NoMagasinsPV == "") site.NoMagasinsPV = site.NoMagasin;
						if (site.NoMagasinsPV.StartsWith(", ")) site.NoMagasinsPV = site.NoMagasinsPV.Substring(2);
						if (site.NoMagasinsStockImm.StartsWith(", ")) site.NoMagasinsStockImm = site.NoMagasinsStockImm.Substring(2);
						if (site.NoMagasinsStockDiff.StartsWith(", ")) site.NoMagasinsStockDiff = site.NoMagasinsStockDiff.Substring(2);
					}

				  // The old sites' pullers are stopped before the swap and the new ones started
				  // after it, so pullers from both lists never run side by side from this method.
				  if (_Config != null) {
				    foreach (ipsSite site in _Config) {
				      if (site.POP != null) site.POP.Stop();
				    }
				  }
				  // _Config is replaced as a whole array. _Invalidate and Invalidate() copy the
				  // reference into a local before iterating, so each one sees either the complete
				  // old list or the complete new list.
				  _Config = newSites.ToArray();
				  // This stores the flush value captured before the read, not the current one, so
				  // a change made during the load is not lost.
				  _ConfigFlushed = newFlush;
				  foreach (ipsSite site in _Config) {
				    if (site.POP != null) site.POP.Start();
				  }
				}
				finally {
				  ParentDaemon.SqlPool.Delock(SqlConnection);
				}
			}
			catch(CancelException) {
				throw;
			}
			catch(PushException) {
				throw;
			}
			catch(Exception e) {
				// CancelException and PushException rethrow untouched above. Every other failure
				// is wrapped by LogMe.Encapsulate before it reaches _PushThread.
				throw LogMe.Encapsulate(e);
			}
			finally {
				LogMe.Exit();
			}
		}

		/// <summary>Configuration des sites chargée (voir aussi InvalidateConfig())</summary>
		private ipsSite[] _Config = null;
		/// <summary>Flush actuel de la configuration des sites</summary>
		private int _ConfigFlush = 1;
		/// <summary>Flush chargé de la configuration des sites</summary>
		private int _ConfigFlushed = 0;
		/// <summary>Signal de réveil du thread push</summary>
		private EventWaitHandle _ThreadSignaling = new EventWaitHandle(true, EventResetMode.AutoReset);

		/// <summary>Traitement de progression pousseur de données</summary>
		private ProgressTraitment _PushTraitment = null;

		/// <summary>Liste des différents objets gérant les types de données à pousser</summary>
		private List<ipsPusher> _Pushers = new List<ipsPusher>();

		/// <summary>Liste par nom IPS des différents objets gérant les types de données à pousser</summary>
		private Dictionary<string, ipsPusher> _PushersByIPSName = new Dictionary<string, ipsPusher>();

		/// <summary>Démon de réplication</summary>
		public readonly ReplicationDaemon ParentDaemon;

		/// <summary>Constructeur standard</summary>
		public ipsPushToServer(ReplicationDaemon ParentDaemon, ProgressTraitment PushTraitment) {
			this.ParentDaemon = ParentDaemon;
			_PushTraitment = PushTraitment;
			// This order is the order in which _PushWork processes pushers on every pass, and the
			// order in which _LoadConfig creates statuses. For example, ipsPusherModele runs
			// before ipsPusherArticle, and ipsPusherOrder runs before ipsPusherOrderDetail.
			List<ipsPusher> PushersToAdd = new List<ipsPusher>();
			PushersToAdd.Add(new ipsPusherConfig());
			PushersToAdd.Add(new ipsPusherPays());
			PushersToAdd.Add(new ipsPusherPhoto());
			PushersToAdd.Add(new ipsPusherSequencePhoto());
			PushersToAdd.Add(new ipsPusherSiAliasRedirection());
			PushersToAdd.Add(new ipsPusherMagasin());
			PushersToAdd.Add(new ipsPusherCollection());
			PushersToAdd.Add(new ipsPusherCategorie1());
			PushersToAdd.Add(new ipsPusherCategorie2());
			PushersToAdd.Add(new ipsPusherCategorie3());
			PushersToAdd.Add(new ipsPusherCategorie4());
			PushersToAdd.Add(new ipsPusherGammePrix());
			PushersToAdd.Add(new ipsPusherRayon());
			PushersToAdd.Add(new ipsPusherFamille());
			PushersToAdd.Add(new ipsPusherRFS());
			PushersToAdd.Add(new ipsPusherMarque());
			PushersToAdd.Add(new ipsPusherGroupeTag());
			PushersToAdd.Add(new ipsPusherTag());
			PushersToAdd.Add(new ipsPusherModele());
			PushersToAdd.Add(new ipsPusherNiveau1());
			PushersToAdd.Add(new ipsPusherNiveau2());
			PushersToAdd.Add(new ipsPusherNiveau3());
			PushersToAdd.Add(new ipsPusherNiveau4());
			PushersToAdd.Add(new ipsPusherCritmod());
			PushersToAdd.Add(new ipsPusherGrTailles());
			PushersToAdd.Add(new ipsPusherTaille());
			PushersToAdd.Add(new ipsPusherArticle());
			PushersToAdd.Add(new ipsPusherPromos());
			PushersToAdd.Add(new ipsPusherPrixSolde());
			PushersToAdd.Add(new ipsPusherClient());
			PushersToAdd.Add(new ipsPusherAdresse());
			PushersToAdd.Add(new ipsPusherBon());
			PushersToAdd.Add(new ipsPusherTransporteur());
			PushersToAdd.Add(new ipsPusherOrder());
			PushersToAdd.Add(new ipsPusherOrderDetail());
			PushersToAdd.Add(new ipsPusherReglement());
			PushersToAdd.Add(new ipsPusherColis());
			PushersToAdd.Add(new ipsPusherColisDetail());
			PushersToAdd.Add(new ipsPusherGrillePorts());
			PushersToAdd.Add(new ipsPusherDetailsGrillePorts());
			PushersToAdd.Add(new ipsPusherUserRating());
			_Pushers.AddRange(PushersToAdd);
			// The index by ipsName lets _Push map a table named in a site's "KOK" reply back to
			// its pusher. Add throws if two pushers share an ipsName.
			foreach (ipsPusher Pusher in PushersToAdd) _PushersByIPSName.Add(Pusher.ipsName, Pusher);
		}

		/// <summary>Invalider un tableau sans parler du push-thread</summary>
		private void _Invalidate(string Table, bool Loop) {
			// Table is matched against each site's StatusByTableName. With Loop true, related
			// tables are invalidated too, so "modele" leads to "critmod" and then to "article".
			// Each cascaded call itself walks every configured site.
			ipsSite[] CfgTmp = _Config;
			if (CfgTmp != null) {
				foreach (ipsSite site in CfgTmp) {
					if (Loop) {
						switch (Table) {
							case "photo":
							case "sequencephoto":
							case "listesequencephoto":
								// The photo group is invalidated with Loop false, so the "critmod"
								// entry here does not go on to invalidate "article" as it does on
								// the "modele" path.
								_Invalidate("photo", false);
								_Invalidate("sequencephoto", false);
								_Invalidate("listesequencephoto", false);
								_Invalidate("critmod", false);
								break;
							case "soldeentete":
								// These cascades keep Loop true, so their targets can cascade
								// further; for example, si_transporteur leads to si_grille_fports
								// and then to si_det_fports.
								_Invalidate("soldemagasin", Loop);
								_Invalidate("soldeprix", Loop);
								break;
							case "si_transporteur":
								_Invalidate("si_grille_fports", Loop);
								break;
							case "si_grille_fports":
								_Invalidate("si_det_fports", Loop);
								break;
							case "modele":
								_Invalidate("critmod", Loop);
								break;
							case "ligvte":
							case "critmod":
								_Invalidate("article", Loop);
								break;
							case "marque":
							case "categorie1":
							case "categorie2":
							case "categorie3":
							case "categorie4":
							case "rayon":
							case "famille":
							case "sous_famille":
							case "theme":
							case "si_marque":
							case "si_categorie1":
							case "si_categorie2":
							case "si_categorie3":
							case "si_categorie4":
							case "si_rayon":
							case "si_famille":
							case "si_sous_famille":
							case "si_theme":
								// Catalogue tables and their si_ counterparts only invalidate
								// alias redirections, with no further cascade.
								_Invalidate("si_alias_redirection", false);
								break;
							case "si_detcdecli":
							case "si_entcdecli":
								// Both order tables invalidate articles without cascading further.
								_Invalidate("article", false);
								break;
						}
					}
					// When no status matches, a name starting with "si_" is tried again without
					// the prefix, so "si_photo" resolves to "photo". A name that is unknown even
					// after stripping is ignored.
					if (site.StatusByTableName.ContainsKey(Table)) site.StatusByTableName[Table].Invalidate();
					else if (Table.StartsWith("si_")) _Invalidate(Table.Substring(3), Loop);
				}
			}
		}

		/// <summary>Invalider le tableau spécifié, notifier le thread</summary>
		public void Invalidate(string Table) {
			// A change to si_site forces a configuration reload and invalidates every status,
			// instead of touching a single table.
			if (Table == "si_site") {
				_ConfigFlush++;
				Invalidate();
			}
			else {
				_Invalidate(Table, true);
				// The event is auto-reset and starts signalled, so a Set made while the thread is
				// busy is kept. The thread's next WaitOne then returns at once instead of waiting
				// up to 60 seconds.
				_ThreadSignaling.Set();
			}
		}
		/// <summary>Invalider tous les tableaux et notifier le thread</summary>
		public void Invalidate() {
			// Marks every status of every loaded site. With no configuration loaded yet, it only
			// wakes the thread.
			ipsSite[] CfgTmp = _Config;
			if (CfgTmp != null) {
				foreach (ipsSite site in CfgTmp) {
					foreach (ipsSiteStatus Config in site.StatusByTableName.Values) Config.Invalidate();
				}
			}
			_ThreadSignaling.Set();
		}
		/// <summary>Invalider la configuration des sites</summary>
		public void InvalidateConfig() {
			// Only bumps the counter; the actual reload happens on the push thread when it next
			// compares _ConfigFlush with _ConfigFlushed.
			_ConfigFlush++;
			_ThreadSignaling.Set();
		}

		/// <summary>Démarrer le thread push</summary>
		public void Start() {
			// A second Start is ignored while already started. Invalidate plus InvalidateConfig
			// make the first pass reload the configuration and rescan every table.
			if (_Started) return;
			_Started = true;
			Invalidate();
			InvalidateConfig();
			new Thread(new ThreadStart(_PushThread)) { Name = "IPS P->S" }.Start();
		}
		/// <summary>Mettre le thread push en suspend (appeler Start() pour le relancer)</summary>
		public void Stop() {
			// Clearing the flag and waking the thread makes the loop end after its current pass.
			// The pullers of the loaded sites are stopped straight away.
			_Started = false;
			_ThreadSignaling.Set();
			if (_Config != null) {
				foreach (ipsSite site in _Config) {
					if (site.POP != null) site.POP.Stop();
				}
			}
		}
		/// <summary>Invalider toute donnée ayant pu altérer les messages envoyés, comme les structures de base de données devenues différentes (s'il y a des "numero" dans les entêtes de messages, c'est une bonne idée)</summary>
		public void InvalidateSqlBase() {
			// Every pusher reloads its maximum revision before everything is invalidated and the
			// configuration is reloaded, so the next pass compares sites against fresh maxima.
			foreach (ipsPusher Pusher in _Pushers) Pusher.ReloadMaxRevisionNumber();
			Invalidate();
			InvalidateConfig();
		}

		/// <summary>Demander une préparation d'export (différent par rapport à la normale)</summary>
		private void PrepareSyncing(ProgressTraitment PrepareTraitment, ipsSite Site, int TypeSync) {
			// Sends "prepareFullPush" with the sync type as "method". Any reply other than "OK"
			// becomes a PushException carrying the site's reply and detail.
			string ErrStr = "";
			var Informative = new NameValueCollection();
			Informative.Add("method", TypeSync.ToString());
			string Resp = Site.SendToSite(PrepareTraitment, "prepareFullPush", Informative, out ErrStr);
			switch (Resp) {
				case "OK": break;
				default:
					throw new PushException(Resp, ErrStr);
			}
		}

		/// <summary>Demander une fin de synchronisation (différent par rapport à la normale)</summary>
		private void FinishSyncing(ProgressTraitment FinishTraitment, ipsSite Site) {
			string ErrStr = "";
			// Sends "finishFullPush" with no extra fields. Any reply other than "OK" becomes a
			// PushException.
			string Resp = Site.SendToSite(FinishTraitment, "finishFullPush", null, out ErrStr);
			switch (Resp) {
				case "OK": break;
				default:
					throw new PushException(Resp, ErrStr);
			}
		}

		/// <summary>Récupérer la liste des révisions de Site</summary>
		private void LoadRevisions(ProgressTraitment LoadTraitment, ipsSite Site) {
			// The site returns its revisions in the detail text, one "ID:revision" pair per line.
			TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
			LogMe.Enter(false, "Chargement des révisions");
			try {
				string ErrStr = "";
				string Resp = Site.SendToSite(LoadTraitment, "revisionsList", null, out ErrStr);
				switch (Resp) {
					case "OK":
						try {
							// Every status is reset to 0 before parsing, so a pusher absent from
							// the reply restarts from revision 0. For example, the line
							// "article:1520" sets the status whose pusher ID is "article" to 1520.
							// Lines with no colon, or with the colon first, are skipped, and
							// unknown IDs are ignored. A non-numeric revision makes Convert throw,
							// and the error is wrapped by Encapsulate.
							Site.ReloadRevisions = false;
							foreach (ipsSiteStatus Status in Site.StatusByPusherId.Values) {
								Status.siteRevision = 0;
							}
							foreach (string sLine in ErrStr.Split('\n')) {
								int i = sLine.IndexOf(':');
								if (i > 0) {
									string sTable = sLine.Substring(0, i);
									long lRev = Convert.ToInt64(sLine.Substring(i + 1));
									if (Site.StatusByPusherId.ContainsKey(sTable)) Site.StatusByPusherId[sTable].siteRevision = lRev;
								}
							}
						}
						catch (Exception e) {
							throw LogMe.Encapsulate(e);
						}
						break;
					default:
						throw new PushException(Resp, ErrStr);
				}
			}
			finally {
				LogMe.Exit();
			}
		}

		/// <summary>Demander clés existantes sur le site</summary>
		private string[] _Check(ProgressTraitment CheckTraitment, ipsSite Site, ipsPusher Pusher, IEnumerable<string> Keys) {
			// Sends the keys one per line under the pusher's ipsName. The reply lines are trimmed
			// and blanks dropped, and the resulting keys feed KeepOnlyIds in _PushWork.
			NameValueCollection Informative = new NameValueCollection();
			StringBuilder Sb = new StringBuilder();
			foreach (string Key in Keys) Sb.AppendLine(Key);
			Informative.Add("name", Pusher.ipsName);
			Informative.Add("data", Sb.ToString());
			string ErrStr = "";
			string Resp = Site.SendToSite(CheckTraitment, "check", Informative, out ErrStr);
			switch (Resp) {
				case "OK":
					List<string> sl = new List<string>();
					foreach (string Line in ErrStr.Split('\n')) {
						string LineStr = Line.Trim();
						if (LineStr != "") sl.Add(LineStr);
					}
					return sl.ToArray();
				default:
					throw new PushException(Resp, ErrStr);
			}
		}

		/// <summary>Envoyer un message ce qu'il faut, vérifier les réponses si besoin</summary>
		private void _Push(ProgressTraitment PushTraitment, ipsSite Site, PushMessage Message) {
			// Loops until the site answers "OK". Before each attempt it checks for cancellation
			// and for a pending configuration change, which aborts with ResetException. A "KOK"
			// reply means the site needs extra records first: those are sent, then the loop
			// resends the original message.
			TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
			while (true) {
				PushTraitment.CancelCheck();
				if (_Config == null || _ConfigFlush != _ConfigFlushed) throw new ResetException();
				NameValueCollection Informative = new NameValueCollection();
				int Opt = Message.Opt;
				// "opt" is sent only when the message's Opt is positive; 0 or a negative value
				// sends no option.
				if (Opt > 0) Informative.Add("opt", Opt.ToString());
				Informative.Add("data", Message.Encode());
				string ErrStr = "";
				string Resp = Site.SendToSite(PushTraitment, "push", Informative, out ErrStr);
				switch (Resp) {
					case "OK": return;
					case "KOK":
						LogMe.Enter(false, "Recherche données spécifiques");
						try {
							Dictionary<string, Dictionary<string, bool>> SpceAgreg = new Dictionary<string, Dictionary<string, bool>>();
							Dictionary<ipsPusher, List<string[]>> SpceIds = new Dictionary<ipsPusher, List<string[]>>();
							// Each "(table:ids)" group in the detail names wanted records; for
							// example, "(article:12,15)" yields table "article" with IDs "12" and
							// "15". Table names are lowercased, and an unknown one throws a plain
							// Exception.
							Regex SpceSeek = new Regex(@"\((?<tbl>[a-z0-9_]+):(?<id>[0-9,]+)\)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
							foreach (Match Matched in SpceSeek.Matches(ErrStr)) {
								string tbl = Matched.Groups["tbl"].Value.ToLower();
								if (!SpceAgreg.ContainsKey(tbl)) {
									if (!_PushersByIPSName.ContainsKey(tbl)) throw new Exception(LoadPack.StringFormat("Le site demande une donnée de type inconnue ({0}) !", tbl));
									SpceAgreg.Add(tbl, new Dictionary<string,bool>());
									SpceIds.Add(_PushersByIPSName[tbl], new List<string[]>());
								}
								string id = Matched.Groups["id"].Value;
								// IDs may be separated by commas or spaces. Dictionary keys remove
								// duplicates, so an ID requested twice is sent once.
								foreach (string idsal in id.Split(new char[] { ',', ' ' })) {
									string idt = idsal.Trim();
									if (idt != "") {
										Dictionary<string, bool> ids = SpceAgreg[tbl];
										if (!ids.ContainsKey(idt)) ids.Add(idt, true);
									}
								}
							}
							ErrStr = "";
							foreach (KeyValuePair<string, Dictionary<string, bool>> kvSpce in SpceAgreg) {
								ipsPusher Pusher = _PushersByIPSName[kvSpce.Key];
								int _c = 0;
								List<string> _l = new List<string>();
								List<string[]> PushIds = SpceIds[Pusher];
								// IDs are cut into bursts of at most LimitTip entries. For
								// example, with LimitTip 2 and IDs 1, 2, 3, the bursts are [1,2]
								// and [3].
								foreach (string Nid in kvSpce.Value.Keys) {
									string nid = Nid;
									_l.Add(nid); _c++;
									if (_c >= Pusher.LimitTip) {
										PushIds.Add(_l.ToArray());
										_l = new List<string>(); _c = 0;
									}
								}
								if (_c > 0) PushIds.Add(_l.ToArray());
							}
							SpceAgreg = null;
							foreach (KeyValuePair<ipsPusher, List<string[]>> kvPusher in SpceIds) {
								foreach (string[] BurstIds in kvPusher.Value) {
									ipsPusher Pusher = kvPusher.Key;
									PushMessage _m = PushMessage.AutoCreate(Site, Pusher.TableName);
									LogMe.ChangeStep("Attente base");
									IDbConnection SqlConnection = ParentDaemon.SqlPool.GetConnection(PushTraitment);
									try {
										LogMe.ChangeStep("Construction réponse (table {0})", Pusher.TableName);
										// Complementary data is built with revision 0 and the
										// explicit ID burst, instead of a revision range.
										Pusher.CompletePushMessage(PushTraitment, SqlConnection, _m, Site, 0, BurstIds);
									}
									finally {
										ParentDaemon.SqlPool.Delock(SqlConnection);
									}
									LogMe.ChangeStep("Envoi");
									// The log line lists at most 21 IDs, then appends "...".
									StringBuilder sb = new StringBuilder();
									int _c = 0;
									foreach (string id in BurstIds) {
										if (_c > 0) sb.Append(", ");
										if (_c > 20) {
											sb.Append("...");
											break;
										}
										sb.Append(id);
										_c++;
									}
									double ratio = 0;
									_m.Encode();
									// The ratio is the share saved in transport. For example, a
									// content length of 1000 with a transport length of 250 gives
									// 0.75, logged as 75%. When the content length is 0, the ratio
									// stays 0.
									if (_m.ContentLength != 0) ratio = 1 - _m.TransportLength / (double)_m.ContentLength;
									LogMe.Enter(true, "Envoi complémentaire de {0} {1} : [{2}] ({3}, {4:p0})", BurstIds.Length, Pusher.HumanName.ToLower(), sb, LoadPack.FormatSize(true, _m.TransportLength), ratio);
									try {
										Site.InformTA(PushTraitment, Pusher, _m.TransportLength);
										// The recursive call handles a nested "KOK" in the same
										// way. A ResetException raised inside it aborts the whole
										// outer send.
										_Push(PushTraitment, Site, _m);
									}
									finally {
										LogMe.Exit();
									}
								}
							}
						}
						finally {
							LogMe.Exit();
						}
						// Leaving the switch loops back and resends the original message now that
						// the requested records have been delivered.
						break;
					default:
						throw new PushException(Resp, ErrStr);
				}
			}
		}

		/// <summary>Démarrer la synchronisation d'un site</summary>
		private void _StartSync(ipsSite Site, int TypeSync) {
			// Moves a site from step 10+T to 20+T. The site is asked to prepare first, and the
			// database is marked only afterwards, so if the site refuses, ips_sync keeps 10+T and
			// the start is tried again on a later pass. ReloadRevisions then makes the next
			// _ExitIfMustReload fetch the site's revisions.
			TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
			LogMe.Enter(true, "Démarrage de la synchronisation du site {0}", Site.SiteName);
			try {
				ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", string.Format("({0}) START_PUSH {1} ({2})", Site.SiteName, "Synchronisation totale", 0));
				LogMe.ChangeStep("Commande au site");
				PrepareSyncing(_PushTraitment, Site, TypeSync);
				Site.SyncStep = 20 + TypeSync;
				LogMe.ChangeStep("Attente connexion");
				IDbConnection SqlConnection = ParentDaemon.SqlPool.GetConnection(_PushTraitment);
				try {
					LogMe.ChangeStep("Marquage");
					Operation DsrOp = new Operation(new RepJob(new InstructionUpdate("si_site", new Field[]{ new Field("ips_sync", (20 + TypeSync).ToString()) }, Site.NoSiSite)));
					DsrOp.TraitementOperation(_PushTraitment, ParentDaemon.CreateEnvironment(), SqlConnection);
				}
				finally {
					ParentDaemon.SqlPool.Delock(SqlConnection);
				}
				Site.ReloadRevisions = true;
			}
			finally {
				LogMe.Exit();
			}
		}

		/// <summary>
		/// Moves a site from step 20+T to 30+T by zeroing t_ipsrev in pusher tables. With TypeSync
		/// 1, photo and sequencephoto are left as they are; with 0 or any other value, every pusher
		/// table is reset. The step is stored in memory and in si_site.ips_sync.
		/// </summary>
		private void _PrepareSync(ipsSite Site, int TypeSync) {
			TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
			LogMe.Enter(true, "Préparation de la synchronisation du site {0}", Site.SiteName);
			try {
				string sType;
				switch (TypeSync) {
					case 0: sType = LoadPack.Translate("Prépa sync. totale"); break;
					case 1: sType = LoadPack.Translate("Prépa sync. données"); break;
					default: sType = LoadPack.Translate("Synchronisation"); break;
				}
				ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", string.Format("({0}) START_PUSH {1} ({2})", Site.SiteName, sType, 0));
				LogMe.ChangeStep("Attente connexion");
				IDbConnection SqlConnection = ParentDaemon.SqlPool.GetConnection(_PushTraitment);
				try {
					foreach (ipsPusher Pusher in _Pushers) {
						bool Skip = true;
						switch (TypeSync) {
							case 0: break;
							case 1:
								if (Pusher.TableName == "photo" || Pusher.TableName == "sequencephoto") Skip = false;
								break;
						}
						if (Skip) {
							LogMe.ChangeStep("Renumérotation", Pusher.HumanName);
							SQLDirectReader Raz = new SQLDirectReader(SqlConnection, string.Format("UPDATE {0} SET t_ipsrev = 0 WHERE t_ipsrev <> 0", Pusher.TableName));
							Raz.Execute(_PushTraitment);
						}
					}
					Site.SyncStep = 30 + TypeSync;
					LogMe.ChangeStep("Marquage");
					Operation DsrOp = new Operation(new RepJob(new InstructionUpdate("si_site", new Field[] { new Field("ips_sync", (30 + TypeSync).ToString()) }, Site.NoSiSite)));
					DsrOp.TraitementOperation(_PushTraitment, ParentDaemon.CreateEnvironment(), SqlConnection);
				}
				finally {
					ParentDaemon.SqlPool.Delock(SqlConnection);
				}
			}
			finally {
				LogMe.Exit();
			}
		}

		/// <summary>Vérifier le statut de révision et retourner à la ligne si à recalculer</summary>
		private void _ExitIfMustReload(ipsSite Site, ipsPusher Pusher) {
			// Triggers when revisions were flagged for reload or the site's revision is negative.
			// It reloads the revisions, invalidates everything and throws ResetException, which
			// unwinds through _PushWork so _PushThread starts a fresh pass.
			if (Site.ReloadRevisions || Site.StatusByPusherId[Pusher.ID].siteRevision < 0) {
				LoadRevisions(_PushTraitment, Site);
				Invalidate();
				throw new ResetException();
			}
		}

		/// <summary>Renuméroter les données du pusher pour le site et faire la liste des révisions sur le site à connaître</summary>
		private ipsRevisionsToDo _TagAngGetNewRevisions(ipsSite Site, ipsPusher Pusher) {
			// The pusher renumbers its revisions first; then the reload check runs; then the
			// records newer than the site's known revision are listed, all on one pooled
			// connection.
			TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
			LogMe.Enter(false, "Recherche révisions à envoyer ({0})", Pusher.ID);
			try {
				ipsSiteStatus Status = Site.StatusByPusherId[Pusher.ID];
				LogMe.ChangeStep("Attente connexion");
				IDbConnection SqlConnection = ParentDaemon.SqlPool.GetConnection(_PushTraitment);
				try {
					LogMe.ChangeStep("");
					Pusher.RenumberRevision(_PushTraitment, ParentDaemon, SqlConnection);
					_ExitIfMustReload(Site, Pusher);
					return Pusher.NextRevisionsToIds(_PushTraitment, SqlConnection, Site
						, Status.siteRevision);
				}
				finally {
					ParentDaemon.SqlPool.Delock(SqlConnection);
				}
			}
			finally {
				LogMe.Exit();
			}
		}

		/// <summary>Envoyer le message passé en attribut sur le site passé en attribut, retourne aussi si quelque chose a été envoyé</summary>
		private bool _SendMessage(ipsSite site, ipsPusher pusher, PushMessage message) {
			// A null message returns false. A message whose content length is 0 is not sent, but
			// the site's revision still advances to the message's last revision and true is
			// returned. STOP_PUSH is broadcast after every send attempt, failed or not.
			if (message != null) {
				TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
				message.Encode();
				double ratio = 0;
				if (message.ContentLength != 0) {
					ratio = 1 - message.TransportLength / (double)message.ContentLength;
					LogMe.Enter(true, "Envoi des {0} [{1} / {2}] ({3}, {4:p0})", pusher.HumanName.ToLower(), message.RevisionsList, pusher.MaxRevisionNumber, LoadPack.FormatSize(true, message.TransportLength), ratio);
					try {
						site.InformTA(_PushTraitment, pusher, message.TransportLength);
						_Push(_PushTraitment, site, message);
					}
					finally {
						LogMe.Exit();
						ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", string.Format("({0}) STOP_PUSH", site.SiteName));
					}
				}
				site.StatusByPusherId[pusher.ID].siteRevision = message.LastRevisionNb;
				return true;
			}
			else return false;
		}

		/// <summary>Le boulot, passé en attribut</summary>
		private void _PushWork(ipsSite[] sites) {
			// A site is skipped until its DontSendBefore time has passed. The inner loop repeats a
			// site only after a RetryException.
			TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
			foreach (ipsSite site in sites) {
				try {
					if (DateTime.Now >= site.DontSendBefore) {
						while (true) {
							bool Relaunch = false;
							LogMe.Enter(false, "Rensaren -> {0}", site.SiteName);
							try {
								try {
									// Both steps can run in one pass: _StartSync sets 20+T, so the
									// next test runs _PrepareSync straight away.
									if (site.SyncStep >= 10 && site.SyncStep < 20) _StartSync(site, site.SyncStep - 10);
									if (site.SyncStep >= 20 && site.SyncStep < 30) _PrepareSync(site, site.SyncStep - 20);
									foreach (ipsPusher pusher in _Pushers) {
										ipsSiteStatus Status = site.StatusByPusherId[pusher.ID];
										// Status and the dictionary entry are the same object. The
										// pusher is processed while its status reports Scan or the
										// site's revision differs from the pusher's maximum.
										while (site.StatusByPusherId[pusher.ID].Scan || Status.siteRevision != pusher.MaxRevisionNumber) {
											LogMe.Enter(false, "Propagation des {0}", LoadPack.Translate(pusher.HumanName).ToLower());
											try {
												ipsRevisionsToDo TaG;
												// Keeps fetching and sending until no new revisions
												// remain, because each fetch may return only part of
												// them.
												do {
													TaG = _TagAngGetNewRevisions(site, pusher);
													if (TaG.Count > 0) {
														// For pushers flagged this way, the site is first
														// asked which references it wants, and only those
														// are kept.
														if (pusher.PerformKeepOnly)
															TaG.KeepOnlyIds(_Check(_PushTraitment, site, pusher, TaG.GetReferences()));
														// Each burst of at most LimitTip revisions becomes
														// one message. The message is filled while holding a
														// pooled connection, and that connection is released
														// before sending.
														foreach (List<long> RevsBurst in TaG.SplitRevisions(pusher.LimitTip)) {
															_ExitIfMustReload(site, pusher);
															PushMessage Message = PushMessage.AutoCreate(site, pusher.TableName);
															LogMe.ChangeStep("Attente base");
															IDbConnection SqlConnection = ParentDaemon.SqlPool.GetConnection(_PushTraitment);
															try {
																LogMe.ChangeStep("");
																foreach (long rev in RevsBurst) pusher.CompletePushMessage(_PushTraitment, SqlConnection, Message, site, rev, TaG.GetReferencesForRevision(rev).ToArray());
															}
															finally {
																ParentDaemon.SqlPool.Delock(SqlConnection);
															}
															_SendMessage(site, pusher, Message);
														}
													}
												} while (TaG.Count > 0);
												site.StatusByPusherId[pusher.ID].DoneCounter++;
												// When nothing was left to send but the site's
												// revision is still behind, an empty element is sent
												// carrying the maximum revision. For example, a site
												// at 90 with a maximum of 100 receives
												// "<name></name>" at revision 100.
												if (Status.siteRevision != pusher.MaxRevisionNumber) {
													Status.siteRevision = pusher.MaxRevisionNumber;
													LogMe.Enter(true, "Mise à jour de la révision du site pour l'élement {0}", pusher.HumanName.ToLower());
													try {
														PushMessage Message = PushMessage.AutoCreate(site, pusher.TableName);
														Message.ChangeRevision(pusher.MaxRevisionNumber);
														Message.Append("<" + pusher.ipsName + "></" + pusher.ipsName + ">");
														_Push(_PushTraitment, site, Message);
													}
													finally {
														LogMe.Exit();
													}
												}
											}
											finally {
												LogMe.Exit();
											}
										}
									}
									// Only after every pusher has been processed is the site told
									// to finish. ips_sync is then set back to 0 in memory and in
									// the database.
									if (site.SyncStep >= 30 && site.SyncStep < 40) {
										LogMe.Enter(true, "Fin de la synchronisation et nettoyage du site {0}", site.SiteName);
										try {
											LogMe.ChangeStep("Nettoyage site");
											FinishSyncing(_PushTraitment, site);
											site.SyncStep = 0;
											LogMe.ChangeStep("Attente connexion");
											IDbConnection SqlConnection = ParentDaemon.SqlPool.GetConnection(_PushTraitment);
											try {
												LogMe.ChangeStep("Marquage");
												Operation DsrOp = new Operation(new RepJob(new InstructionUpdate("si_site", new Field[] { new Field("ips_sync", "0") }, site.NoSiSite)));
												DsrOp.TraitementOperation(_PushTraitment, ParentDaemon.CreateEnvironment(), SqlConnection);
											}
											finally {
												ParentDaemon.SqlPool.Delock(SqlConnection);
											}
										}
										finally {
											LogMe.Exit();
										}
									}
								}
								catch (ResetException) { throw; }
								catch (RetryException rEx) {
									ParentDaemon.Information(rEx.Reason);
									Relaunch = true;
								}
								catch (PushException pEx) {
									// réessayer plus tard
									site.DontSendBefore = DateTime.Now.AddSeconds(30);
									ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", "(" + site.SiteName + ") ERROR: [POP] " + pEx.ErrStr);
									if (pEx.ErrStr.Contains(" IS CLOSED ")) {
										// recatégoriser en simple alerte, l'IPS sera complètement off, pas la peine d'y revenir
										ParentDaemon.Logs.AddWarning(LoadPack.StringFormat("La réplication de Rensaren vers {0} est provisoirement fermée ! ({1})", site.SiteName, pEx.ErrStr));
									}
									else throw LogMe.Encapsulate(pEx);
								}
								catch (Exception uEx) {
									// réessayer plus tard
									site.DontSendBefore = DateTime.Now.AddSeconds(30);
									ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", "(" + site.SiteName + ") ERROR: [POP] " + uEx.Message);
									throw LogMe.Encapsulate(uEx);
								}
							}
							finally {
								LogMe.Exit();
							}
							if (!Relaunch) break;
						}
					}
				}
				catch (ResetException) {
					throw;
				}
				catch (Exception e) {
					ParentDaemon.AddLogError(e);
				}
			}
		}

		/// <summary>Boucle push</summary>
		private void _PushThread() {
			// Runs passes while _Started is true, each reloading the configuration if needed,
			// pushing to all sites, then waiting up to 60 seconds or until signalled.
			TALDABEXDaemon.ActivityLogs LogMe = ParentDaemon.ALogs;
			LogMe.Enter(true, "Démarrage de la propagation Service -> Site(s)");
			try {
				while (_Started) {
					// This check sits outside both try blocks, so an exception from it ends the
					// thread instead of being retried.
					_PushTraitment.CancelCheck();
					ipsSite AppSite = null;
					bool IsClose = false;
					try {
						try {
							LogMe.Replace(false, "Propagation Service -> Site(s)");
							// Each pass compares the flush counters first, so a configuration
							// change made during the previous pass takes effect before any push.
							if (_Config == null || _ConfigFlush != _ConfigFlushed) _LoadConfig(_PushTraitment);
							_PushWork(_Config);
							LogMe.Replace(false, "Attente");
							_ThreadSignaling.WaitOne(60000, false);
						}
						catch (ResetException) { }
						catch(CancelException) { }
						catch (PushException PushEx) {
							// A reply containing " IS CLOSED " is logged as a warning instead of
							// an error by the outer handler.
							if (PushEx.ErrStr.Contains(" IS CLOSED ")) IsClose = true;
							LogMe.Replace(false, "{0}/{1} : Attente avant réessai", PushEx.ErrCode, PushEx.ErrStr);
							if (AppSite != null) {
								ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", "(" + AppSite.SiteName + ") ERROR: [POP] " + PushEx.ErrStr);
								if (PushEx.ErrStr == "BAD DECODE")
									AppSite.SignExportKey = "";
								throw new Exception(LoadPack.StringFormat("Erreur à la réception des données provenant de l'IPS {0}",
									AppSite.SiteName), PushEx);
							}
							else {
								ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", "() ERROR: [POP] " + PushEx.ErrStr);
								throw new Exception(LoadPack.Translate("Erreur à la réception des données IPS"), PushEx);
							}
						}
						catch (Exception Ex) {
							LogMe.Replace(false, "Attente avant réessai");
							if (AppSite != null) {
								ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", "(" + AppSite.SiteName + ") ERROR: [POP] " + Ex.Message);
								throw new Exception(LoadPack.StringFormat("Erreur à la réception des données provenant de l'IPS {0}",
									AppSite.SiteName), Ex);
							}
							else {
								ParentDaemon.OptionalBroadCast(_PushTraitment, "IPSNOTICE", "() ERROR: [POP] " + Ex.Message);
						throw new Exception(LoadPack.Translate("Erreur à la réception des données IPS"), Ex);
							}
						}
					}
					catch (Exception e) {
						// Every other failure is logged, and the thread then sleeps 30 seconds in
						// a cancellable way before the next pass.
						if (IsClose) ParentDaemon.AddLogWarning(e);
						else ParentDaemon.AddLogError(e);
						_PushTraitment.CancelableSleep(30000);
					}
				}
			}
			finally {
				LogMe.Exit();
			}
		}
		#endregion
	}
}
