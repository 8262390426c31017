using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Threading;

using logger;
using LoadResources;
using NetworkLayer.Comm;
using RepClient;
using RepClients.Utilitaires;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace RepDaemon
{
    /// <summary>
    /// Service de réplication : une entrée de repdconf.xml. Il charge sa licence et la lie à la
    /// machine, se relie à sa base PostgreSQL, écoute sur ses adresses et répond aux commandes
    /// du protocole TALDABEX (hello, serverinfos, profiles, login, ping, bye).
    /// </summary>
    public partial class RepDaemon : ReplicationDaemon
    {
        /// <summary>Mode de lancement du programme hôte (console, service...)</summary>
        public static UpdateParams.ExecutingMethod _ExecutingMethod = UpdateParams.ExecutingMethod.Console;

        /// <summary>Dossier de repdconf.xml, terminé par le séparateur</summary>
        public static string _ConfPath = (System.Environment.OSVersion.Platform == PlatformID.Unix || System.Environment.OSVersion.Platform == PlatformID.MacOSX)
            ? "/etc/rensaren/" : @"C:\etc\rensaren\";

        /// <summary>Enregistre d'office le certificat du service parent comme valide</summary>
        public bool AutoAcceptCertificateValidating = false;

        /// <summary>Le service a été lancé pour chercher et installer une mise à jour</summary>
        public bool StartByAnUpdate = false;

        /// <summary>Journalise le débogage quelle que soit la configuration</summary>
        public bool ForceDebug = false;

        /// <summary>Console en couleurs des journaux écrits par AddLogsStreams</summary>
        public global::RepDaemon.Utilitaires.AdConsole.ExtConsole ExtConsole = null;

        private readonly RepConfigsCollection _Collection;
        private readonly string _ConfFile;
        private LogType _LogLevel = LogType.Info;
        private readonly List<TextWriter> _LogsStreams = new List<TextWriter>();
        private bool _LicenceValid = false;
        private readonly ProgressTraitment _GeneralTraitment = new ProgressTraitment();
        private readonly TemplateObjet.ParamsControl.ParamsSet _ParamsSet = new TemplateObjet.ParamsControl.ParamsSet();
        private int _HaveChild = -1;
        private Timer _CronTimer = null;
        private norteRo.StockMini.ScanStockIdealAlerts _ScanAlertes = null;
        private sydaZo.IPSIO.ipsPushToServer _IPS = null;
        private DateTime _LastCronCheck;
        private readonly Dictionary<string, DateTime> _TablesChanges = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        public RepDaemon(VLogger Logs, RepConfigsCollection Collection, RepConfig Config, string ConfFile)
            : base(Logs, new IVNWQuery[] { new QueryHello(), new QueryServerInfos(), new QueryProfiles(), new QueryLogin(), new QueryPing(), new QueryBye(), new QueryLaunchCron(),
                new QueryWriteBase(), new QueryTransaction(), new QueryCommit(), new QueryRollBack(), new QueryTraitment(), new QueryFile(),
                new QueryLiveQuery(), new QueryQueryCache(), new QueryCtrlRep(), new QueryIntercept(), new QueryCtrlCopy(), new QueryLocalResync(), new QueryQueueWork(), new QueryRestore(),
                new QueryRepLogin(), new QueryRepMap(), new QueryRepPut(), new QueryRepGet() })
        {
            _Collection = Collection;
            _ConfFile = ConfFile;
            _config = Config;
            if (_config.RemoteConfiguration == null)
                _config.RemoteConfiguration = new RepRemoteConfig();

            DaemonStarting += delegate (TALDABEXDaemon Daemon, ref bool bCancel, out IPAddress[] IpListen, out short Port)
            {
                IpListen = _config.GetListenAdresses();
                Port = _config.ListenPort;
            };

            // Le planificateur ne tourne que tant que le service écoute avec une licence valide
            DaemonStarted += delegate (TALDABEXDaemon Daemon)
            {
                if (!_LicenceValid)
                    return;
                DemarrerPropagation();
                _LastCronCheck = DateTime.Now.AddSeconds(-DateTime.Now.Second);
                _ScanAlertes = new norteRo.StockMini.ScanStockIdealAlerts(_GeneralTraitment, this);
                _CronTimer = new Timer(CronCheck, null, (60 - DateTime.Now.Second) * 1000, 60000);
                // Synchronisation des sites internet (si_site) : envoi vers les sites et réception
                // de leurs commandes et clients
                if (Licence.ContainsAll(IOLicence.IOLicenceOptions.OptionSiteInternet))
                {
                    _IPS = new sydaZo.IPSIO.ipsPushToServer(this, _GeneralTraitment);
                    _IPS.Start();
                }
            };
            DaemonStopped += delegate (TALDABEXDaemon Daemon)
            {
                ArreterPropagation();
                if (_CronTimer != null)
                    _CronTimer.Dispose();
                _CronTimer = null;
                if (_IPS != null)
                    _IPS.Stop();
                _IPS = null;
            };

            Logs.NewLogDebug += WriteLogEntry;
            Logs.NewLogNotice += WriteLogEntry;
            Logs.NewLogWarning += WriteLogEntry;
            Logs.NewLogError += WriteLogEntry;
            Logs.NewLogCritical += WriteLogEntry;
        }

        public override string ToString()
        {
            return _config.ToString();
        }

        #region Préparation
        /// <summary>
        /// Licence valide et attachée à cette machine : sans elle le service répond 506 (non
        /// installé) et n'ouvre aucune session
        /// </summary>
        public bool LicenceValid
        {
            get { return _LicenceValid; }
        }

        /// <summary>
        /// Prépare le service : niveau de journal, dossier temporaire, licence, base de données
        /// </summary>
        public void Prepare()
        {
            SetLogLevel(ForceDebug ? LogType.Debug : _config.RemoteConfiguration.LogLevel);

            if (_config.TmpPath != "" && !Directory.Exists(_config.TmpPath))
                Directory.CreateDirectory(_config.TmpPath);

            try
            {
                InitLicence();
                _LicenceValid = true;
            }
            catch (Exception Err)
            {
                _LicenceValid = false;
                AddLogError(Err);
                AddLogWarning(LoadPack.Translate("Aucune licence valide n'est installée : le service refusera toute connexion d'utilisateur."));
            }

            // Les paramètres que déclarent les plug-ins chargés au démarrage (MisaTia, RensarenRepService), comme au poste
            PlugIns.PluginManager.DefaultManager.SetParamsList(_ParamsSet);

            SqlPool.DbURL = _config.SQLServerURL;
            // Sessions et tâches gardent chacune leur connexion pendant que le service lit la
            // base pour lui-même (HaveChild, numéros d'opérations) : pas de limite de connexions
            SqlPool.MaxConcurrentConnect = 0;
        }

        /// <summary>
        /// Charge la licence et vérifie qu'elle est attachée à cette machine (licence.xml et
        /// keeper.xml du dossier de licence) et qu'elle n'a pas dépassé son délai de grâce
        /// </summary>
        private void InitLicence()
        {
            string LicenceFolder = _config.LicencePath;
            try
            {
                Licence.LoadLicenceFromDisk(LicenceFolder + "licence.xml");
            }
            catch (Exception ex)
            { throw new UEG_Exception(ex, 0x0200005F, new object[] { }); }

            try
            {
                string LicID = IOLicence.IOLicenceKeeper.GetComputerID();
                if (LicID == "")
                    throw new UEG_Exception(0x0200006A, new object[] { });

                IOLicence.IOLicenceKeeper Keeper = IOLicence.IOLicenceKeeper.LoadFromDisk(LicenceFolder + "keeper.xml");
                if ((Keeper == null) || (Keeper.ComputerID != LicID) || (Keeper.LicenceID != Licence.LicenceID))
                    throw new Exception(LoadPack.Translate("Err. : la licence n'est pas attachée à cette machine!"));
                _environment = Keeper;
            }
            catch (Exception ex)
            { throw new UEG_Exception(ex, 0x02000067, new object[] { }); }

            // Les postes préviennent pendant 15 jours après l'expiration, ensuite la licence ne
            // permet plus d'utiliser le logiciel
            if (Licence.GetExpirationDate() < DateTime.Now.AddDays(-15))
                throw new Exception(LoadPack.StringFormat("La licence a expiré le {0}", Licence.GetExpirationDate().ToShortDateString()));
        }

        /// <summary>
        /// Enregistre la configuration de la ferme dans son fichier
        /// </summary>
        public void SaveConfig()
        {
            _Collection.SaveToXmlFile(_ConfFile);
        }
        #endregion

        #region Tâches planifiées
        /// <summary>
        /// Chaque minute : lance les tâches de ce service (crontab.no_rep_replicateur) dont une
        /// exécution tombe depuis la vérification précédente, avec les droits de leur profil, et
        /// compte un cycle au contrôle des alertes de stock
        /// </summary>
        private void CronCheck(object State)
        {
            DateTime Now = DateTime.Now;
            DateTime Start = _LastCronCheck;
            _LastCronCheck = Now;
            try
            {
                List<string> Nos = new List<string>();
                CronTache[] Taches = new CronTache[0];
                IDbConnection Connection = SqlPool.GetConnection(_GeneralTraitment);
                try
                {
                    using (IDbCommand Cmd = Connection.CreateCommand())
                    {
                        Cmd.CommandText = "SELECT no_crontab FROM crontab WHERE no_rep_replicateur = @nur";
                        IDbDataParameter Param = Cmd.CreateParameter();
                        Param.ParameterName = "nur";
                        Param.Value = (long)_environment.NUR;
                        Cmd.Parameters.Add(Param);
                        using (IDataReader Reader = Cmd.ExecuteReader())
                            while (Reader.Read())
                                Nos.Add(Convert.ToString(Reader.GetValue(0)));
                    }
                    if (Nos.Count > 0)
                        Taches = CronTache.LoadFromNo(_GeneralTraitment, Connection, Nos.ToArray());
                }
                finally
                {
                    SqlPool.Close(Connection);
                }

                foreach (CronTache Tache in Taches)
                    if (Tache.NeedExecute(Start, Now))
                        RunCronTache(Tache, ProfilRights(Tache.NoProfil));
                _ScanAlertes.EntryPoint();
            }
            catch (Exception Err)
            {
                AddLogError(new Exception(LoadPack.Translate("Erreur du planificateur de tâches"), Err));
            }
        }

        /// <summary>
        /// Droits d'un profil : les siens ET ceux que la licence accorde à son type de poste
        /// (aucun droit pour un profil inconnu)
        /// </summary>
        private IOLicence.Rights ProfilRights(string NoProfil)
        {
            IOLicence.Rights Rights = new IOLicence.Rights(false);
            IDbConnection Connection = SqlPool.GetConnection(_GeneralTraitment);
            try
            {
                using (IDbCommand Cmd = Connection.CreateCommand())
                {
                    Cmd.CommandText = "SELECT rights, type_prog FROM profil WHERE no_profil = @no_profil";
                    IDbDataParameter Param = Cmd.CreateParameter();
                    Param.ParameterName = "no_profil";
                    Param.Value = Convert.ToInt64(NoProfil);
                    Cmd.Parameters.Add(Param);
                    using (IDataReader Reader = Cmd.ExecuteReader())
                        while (Reader.Read())
                        {
                            Rights = IOLicence.Rights.FromString(Reader.IsDBNull(0) ? "" : Convert.ToString(Reader.GetValue(0)), false);
                            Rights.LogicalAnd(IOLicence.OriginalToken.GetMasterRights(Licence, (IOLicence.TokenKind)Convert.ToInt32(Reader.GetValue(1))));
                        }
                }
            }
            finally
            {
                SqlPool.Close(Connection);
            }
            return Rights;
        }

        /// <summary>
        /// Exécute la tâche sur un thread du service, avec les droits donnés et les paramètres de son profil : CronTache.Run
        /// vérifie la licence et les droits (CanExecute), enregistre la prochaine exécution et
        /// envoie le compte rendu
        /// </summary>
        public void RunCronTache(CronTache Tache, IOLicence.Rights Rights)
        {
            ThreadPool.QueueUserWorkItem(delegate (object State)
            {
                ProgressTraitment Traitment = new ProgressTraitment();
                try
                {
                    IDbConnection Connection = SqlPool.GetConnection(Traitment);
                    try
                    {
                        Tache.Run(Traitment, EnvironnementTache(Traitment, Connection, Tache.NoProfil, Rights), Connection, ToString());
                    }
                    finally
                    {
                        SqlPool.Close(Connection);
                    }
                }
                catch (Exception Err)
                {
                    AddLogError(new Exception(LoadPack.StringFormat("Erreur de la tâche «{0}»", Tache.Libelle), Err));
                }
            });
        }

        /// <summary>
        /// Environnement d'une tâche : le magasin du service, les droits donnés, les paramètres du magasin et du profil de la tâche
        /// </summary>
        public RepEnvironment EnvironnementTache(ProgressTraitment Traitment, IDbConnection Connection, string NoProfil, IOLicence.Rights Rights)
        {
            string NoMagasin = _config.RemoteConfiguration.NoMagasin;
            ContexteReplicateur Contexte = new ContexteReplicateur(Traitment, new RepEnvironment(this, 0, Int32.MaxValue, NoMagasin, Rights, null), Connection);
            return new RepEnvironment(this, 0, Int32.MaxValue, NoMagasin, Rights, Reglages(Contexte, NoProfil));
        }

        /// <summary>
        /// Paramètres du magasin du service et d'un profil («» : ceux du magasin) que ses travaux lisent : lus sur ceux que les
        /// plug-ins déclarent, recopiés (ApplyParams) dans le comportement de l'utilisateur par ceux des valeurs par défaut (007),
        /// des clients (009), des articles (020) et des ventes (082), comme le poste au login. Les autres règlent le poste
        /// (ports et afficheur de la caisse, lecteur de codes barres, fenêtres), variables du processus que le service n'a pas.
        /// </summary>
        public TemplateObjet.ParamsControl.IParamsValues Reglages(ContexteMetier Contexte, string NoProfil)
        {
            norroZo.Parametre.MetierParametre Params = norroZo.Parametre.MetierParametre.LoadFromRepMagasinProfil(Contexte, Licence, _ParamsSet, _config.RemoteConfiguration.NoMagasin, NoProfil);
            PlugIns.PluginManager.DefaultManager.ApplyOptions(Params, Module => Module is BaseSetup.PlugInfos || Module is Clients.PlugInfos || Module is FicheStock.PlugInfos || Module is Ventes.PluginParametrage);
            return Params;
        }
        #endregion

        #region Journaux
        /// <summary>
        /// Ecrit désormais les journaux du service, à partir de son niveau, dans ce flux
        /// </summary>
        public void AddLogsStreams(TextWriter Stream)
        {
            lock (_LogsStreams)
                _LogsStreams.Add(Stream);
        }

        /// <summary>
        /// Niveau à partir duquel les journaux sont écrits dans les flux
        /// </summary>
        public void SetLogLevel(LogType Level)
        {
            _LogLevel = ForceDebug ? LogType.Debug : Level;
        }

        private void WriteLogEntry(LogEntry Entry)
        {
            if (Entry.lType < _LogLevel)
                return;

            TextWriter[] Streams;
            lock (_LogsStreams)
                Streams = _LogsStreams.ToArray();

            foreach (TextWriter Stream in Streams)
            {
                lock (Stream)
                {
                    // Sur la console en couleurs, le niveau du message donne sa couleur
                    global::RepDaemon.Utilitaires.AdConsole.ExtConsole Colours = (Stream == Console.Out) ? ExtConsole : null;
                    if (Colours != null)
                    {
                        switch (Entry.lType)
                        {
                            case LogType.Critical:
                            case LogType.Error:
                                Colours.SetForeGroundColour(global::RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Red, true);
                                break;
                            case LogType.Warning:
                                Colours.SetForeGroundColour(global::RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Yellow, true);
                                break;
                            case LogType.Debug:
                                Colours.SetForeGroundColour(global::RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Cyan, false);
                                break;
                            default:
                                Colours.SetForeGroundColour(global::RepDaemon.Utilitaires.AdConsole.AdConsoleColors.White, false);
                                break;
                        }
                    }
                    Stream.WriteLine(LoadPack.StringFormat("{0} ({1}) {2} - {3} : {4}", _config.ToString(), Entry.Instance, Entry.Date, Entry.lType.ToString(), Entry.ExMessage));
                    if (Colours != null)
                        Colours.SetDefaultForeGroundColour();
                    Stream.Flush();
                }
            }
        }
        #endregion

        #region Liaisons
        public override object CreateSlotContext()
        {
            return new RepSession();
        }

        /// <summary>
        /// Zone d'échange de fichiers du service (ZonePath, à défaut «zone» de son dossier temporaire)
        /// </summary>
        public string ZoneDirectory
        {
            get
            {
                string Zone = _config.ZonePath != "" ? _config.ZonePath : Path.Combine(TmpDirectory, "zone");
                if (!Directory.Exists(Zone))
                    Directory.CreateDirectory(Zone);
                return Zone;
            }
        }

        protected override string TmpDirectory
        {
            get
            {
                if (_config.TmpPath != "")
                    return _config.TmpPath;
                return base.TmpDirectory;
            }
        }
        #endregion

        #region Restauration
        /// <summary>
        /// Restaure la base depuis une sauvegarde (SQL compressé en gzip) : les nouvelles
        /// opérations attendent ; tables et vues sont supprimées, la sauvegarde est rejouée par
        /// psql (BddSaveUtilities), les maximums sont vidés, la date de restauration et le NUR
        /// gravés, la lecture rendue à l'utilisateur en lecture seule ; les numéros en cache du
        /// service sont ensuite relus de la base restaurée
        /// </summary>
        public void RestoreBase(ProgressTraitment Traitment, string Backup)
        {
            string Sql = GetNewTmpFilename();
            using (FileStream Source = File.OpenRead(Backup))
            using (System.IO.Compression.GZipStream Unzip = new System.IO.Compression.GZipStream(Source, System.IO.Compression.CompressionMode.Decompress))
            using (FileStream Target = File.Create(Sql))
                Unzip.CopyTo(Target);

            Operation.BlockAllOpExceptThisThread(_environment.NUR, Thread.CurrentThread);
            IDbConnection Connection = SqlPool.GetConnection(Traitment);
            try
            {
                AddLogWarning(LoadPack.StringFormat("Restauration de la base «{0}» depuis {1}", _config.SQLServerURL.Path, Path.GetFileName(Backup)));
                for (DalvaFen.InfoTables Tables = DalvaFen.InfoTables.GetShema(Connection); Tables.Count > 0; Tables = DalvaFen.InfoTables.GetShema(Connection))
                {
                    int Dropped = 0;
                    foreach (DalvaFen.InfoTable Table in Tables)
                    {
                        try
                        {
                            Execute(Connection, "DROP " + (Table.TypeTable == DalvaFen.TypeTable.Table ? "TABLE " : "VIEW ") + Table.Table + " CASCADE");
                            Dropped++;
                        }
                        catch
                        {
                        }
                    }
                    if (Dropped == 0)
                        throw new Exception(LoadPack.Translate("Erreur à la restauration : impossible de supprimer le schéma existant"));
                }

                NetworkLayer.Utilitaires.VNWURL Url = _config.SQLServerURL;
                System.Diagnostics.ProcessStartInfo Psql = new System.Diagnostics.ProcessStartInfo(_config.BddSaveUtilities + "psql",
                    "-d \"" + Url.Path + "\" -q -h \"" + Url.Host + "\"" + (Url.Port > 0 ? " -p " + Url.Port : "") + " -f \"" + Sql + "\"");
                Psql.UseShellExecute = false;
                Psql.RedirectStandardError = true;
                Psql.RedirectStandardOutput = true;
                Psql.EnvironmentVariables["PGUSER"] = Url.User;
                Psql.EnvironmentVariables["PGPASSWORD"] = Url.Password;
                using (System.Diagnostics.Process Process = System.Diagnostics.Process.Start(Psql))
                {
                    System.Threading.Tasks.Task<string> Output = Process.StandardOutput.ReadToEndAsync();
                    string Errors = Process.StandardError.ReadToEnd();
                    Output.Wait();
                    Process.WaitForExit();
                    if (Process.ExitCode != 0)
                        throw new Exception(LoadPack.StringFormat("Le processus de restauration a échoué ({0})!", Errors));
                }

                Execute(Connection, "DELETE FROM maxtable");
                Execute(Connection, "DELETE FROM maxcodebarre");
                SqlPool.SetInternalDataValue(Traitment, Connection, RepGestionSQL.SqlConnectionsPool.InternalDataTypes.LastRestore, DalvaFen.StringSQL.FormatSQLDateTime(DateTime.Now));
                SqlPool.SetInternalDataValue(Traitment, Connection, RepGestionSQL.SqlConnectionsPool.InternalDataTypes.BddNUR, _environment.NUR.ToString());
                if (_config.SQLServerROURL.User != "" && _config.SQLServerROURL.User != Url.User)
                    foreach (DalvaFen.InfoTable Table in DalvaFen.InfoTables.GetShema(Connection))
                        Execute(Connection, "GRANT SELECT ON " + Table.Table + " TO " + _config.SQLServerROURL.User);

                RepGestionBase.Replication.Instructions.AppeleMoiApresRestauration();
                ResetCacheOperations(Traitment);
            }
            finally
            {
                SqlPool.Close(Connection);
                Operation.DeblockAllOp(_environment.NUR);
                File.Delete(Sql);
            }
        }

        private static void Execute(IDbConnection Connection, string Sql)
        {
            using (IDbCommand Cmd = Connection.CreateCommand())
            {
                Cmd.CommandTimeout = 10800;
                Cmd.CommandText = Sql;
                Cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region ReplicationDaemon
        public override string NoReplicateur
        {
            get { return _environment != null ? _environment.NUR.ToString() : ""; }
        }

        public override bool IsTLR
        {
            get { return _config.IsMasterRep; }
        }

        /// <summary>
        /// Des services de réplication ont ce service pour maître (rep_replicateur)
        /// </summary>
        public override bool HaveChild
        {
            get
            {
                if (_HaveChild < 0 && _environment != null)
                {
                    IDbConnection Connection = SqlPool.GetConnection(_GeneralTraitment);
                    try
                    {
                        using (IDbCommand Cmd = Connection.CreateCommand())
                        {
                            Cmd.CommandText = "SELECT COUNT(*) FROM rep_replicateur WHERE no_replicateur_maitre = @nur";
                            IDbDataParameter Param = Cmd.CreateParameter();
                            Param.ParameterName = "nur";
                            Param.Value = (long)_environment.NUR;
                            Cmd.Parameters.Add(Param);
                            _HaveChild = Convert.ToInt64(Cmd.ExecuteScalar()) > 0 ? 1 : 0;
                        }
                    }
                    finally
                    {
                        SqlPool.Close(Connection);
                    }
                }
                return _HaveChild == 1;
            }
        }

        public override TemplateObjet.ParamsControl.ParamsSet ParamsSet
        {
            get { return _ParamsSet; }
        }

        public override ProgressTraitment GetGeneralTraitment()
        {
            return _GeneralTraitment;
        }

        /// <summary>
        /// Environnement des travaux du service : son magasin, tous les droits, les paramètres du magasin
        /// </summary>
        public override RepEnvironment CreateEnvironment()
        {
            IDbConnection Connection = SqlPool.GetConnection(_GeneralTraitment);
            try
            {
                return EnvironnementTache(_GeneralTraitment, Connection, "", new IOLicence.Rights(true));
            }
            finally
            {
                SqlPool.Close(Connection);
            }
        }

        /// <summary>
        /// Exécute le travail en file sur un thread du service
        /// </summary>
        public override void EnqueueWork(ProgressTraitment Traitment, DalvaFen.RepQueuedWork Work)
        {
            ThreadPool.QueueUserWorkItem(delegate (object State)
            {
                try
                {
                    Work.Run(new ProgressTraitment(), this);
                }
                catch (Exception Err)
                {
                    AddLogError(new Exception(LoadPack.StringFormat("Erreur du travail «{0}»", Work.GetWorkTitle()), Err));
                }
            });
        }

        /// <summary>
        /// De nouvelles opérations à propager (hors données locales) : la liaison au superviseur les envoie, sauf
        /// celles qui en viennent ; les services secondaires liés, sauf celui d'où elles viennent, sont prévenus
        /// (REPNEWOPS) et viennent les chercher
        /// </summary>
        public override void SignalNewOperations(DalvaFen.Constantes.RepPriorities Priority, RepJob.OperationWay OpWay, int IdSlot)
        {
            AddLogDebug(LoadPack.StringFormat("Nouvelles opérations ({0}, {1}) de la liaison {2}", Priority, OpWay, IdSlot));
            if (Priority == DalvaFen.Constantes.RepPriorities.Local)
                return;
            if (OpWay != RepJob.OperationWay.OuterFromParent)
                _Reveil.Set();
            foreach (TALDABEXSlot Slot in Slots)
            {
                RepSession Session = Slot.ContextData as RepSession;
                if (Session != null && Session.Replicateur != null && Slot.Id != IdSlot)
                    Slot.PlanPacket(TALDABEXPacket.BuildNotice("REPNEWOPS", NoReplicateur));
            }
        }

        public override void OnNewDelayedOperations()
        {
            AddLogDebug(LoadPack.Translate("Nouvelles opérations différées"));
        }

        public override void RefreshQueueStats()
        {
            IDbConnection Connection = SqlPool.GetConnection(_GeneralTraitment);
            try
            {
                RefreshDbStats(_GeneralTraitment, Connection);
            }
            finally
            {
                SqlPool.Close(Connection);
            }
        }

        public override ReplicationTriggers CreateNewTriggersEnv()
        {
            return new RepTriggers(this);
        }

        /// <summary>
        /// Envoie une notice aux utilisateurs connectés, sauf à la liaison Exception
        /// </summary>
        public override void Notify(ProgressTraitment BroadcastTraitment, string NoticeMsg, string NoticeData, DalvaFen.Utilitaires.SessionType MaskSend, TALDABEXSlot Exception)
        {
            foreach (TALDABEXSlot Slot in Slots)
            {
                RepSession Session = Slot.ContextData as RepSession;
                if (Slot != Exception && Session != null && Session.Authentified)
                    Slot.PlanPacket(TALDABEXPacket.BuildNotice(NoticeMsg, NoticeData));
            }
        }

        /// <summary>
        /// Page d'informations du service, http://hôte:port/ (061 WhoisBox la montre) : son nom et son adresse, son numéro,
        /// son magasin, depuis quand il est en ligne, puis une ligne par utilisateur connecté (liaison, nom, en ligne depuis,
        /// jeton utilisé et jeton voulu, hôte, politique de sécurité de son réseau)
        /// </summary>
        public override void OnProcessHTMLRequest(VNWHTTPResponse Response)
        {
            System.Text.StringBuilder Page = new System.Text.StringBuilder();
            Page.AppendFormat("<html><head><meta charset=\"utf-8\"><title>{0}</title></head><body><h1>{0}</h1>", WebUtility.HtmlEncode(ToString()));
            Page.AppendFormat("<p>{0}</p><table border=\"1\"><tr>", WebUtility.HtmlEncode(LoadPack.StringFormat("Service n° {0} du magasin {1}, en ligne depuis le {2}",
                NoReplicateur, Config.RemoteConfiguration.NoMagasin, OnlineSince)));
            foreach (string Colonne in new[] { "Liaison", "Utilisateur", "En ligne depuis", "Jeton", "Jeton voulu", "Hôte", "Sécurité" })
                Page.AppendFormat("<th>{0}</th>", WebUtility.HtmlEncode(LoadPack.Translate(Colonne)));
            Page.Append("</tr>");
            foreach (TALDABEXSlot Slot in Slots)
            {
                RepSession Session = Slot.ContextData as RepSession;
                if (Session == null || !Session.Authentified)
                    continue;
                Page.Append("<tr>");
                foreach (object Valeur in new object[] { Slot.Id, Session.User.Name, Slot.ConnectionDate, Session.Token == null ? "" : EnumDescription.ReturnDescription(Session.Token.Kind),
                    EnumDescription.ReturnDescription(Session.User.ProfilToken), Slot.RemoteName, LoadPack.Translate(Slot.EndPointCaps.IsNetworkSure ? "Réseau sûr" : "Réseau non sûr") })
                    Page.AppendFormat("<td>{0}</td>", WebUtility.HtmlEncode(Convert.ToString(Valeur)));
                Page.Append("</tr>");
            }
            Response.Write(Page.Append("</table></body></html>").ToString());
        }

        /// <summary>
        /// Notice optionnelle : seules les liaisons qui l'interceptent (intercept ON) la reçoivent
        /// </summary>
        public override void OptionalBroadCast(ProgressTraitment BroadcastTraitment, string NoticeMsg, string NoticeData, DalvaFen.Utilitaires.SessionType MaskSend, bool ReachDownside, bool ReachUpside, TALDABEXSlot Exception)
        {
            foreach (TALDABEXSlot Slot in Slots)
            {
                RepSession Session = Slot.ContextData as RepSession;
                if (Slot == Exception || Session == null || !Session.Authentified)
                    continue;
                lock (Session.Intercepted)
                    if (!Session.Intercepted.Contains(NoticeMsg.ToUpperInvariant()))
                        continue;
                Slot.PlanPacket(TALDABEXPacket.BuildNotice(NoticeMsg, NoticeData));
            }
        }

        /// <summary>
        /// Dernière modification de l'une des tables par une opération du service depuis son
        /// démarrage (son démarrage s'il n'y en a pas eu)
        /// </summary>
        public DateTime LastChange(IEnumerable<string> Tables)
        {
            DateTime Last = OnlineSince;
            lock (_TablesChanges)
                foreach (string Table in Tables)
                {
                    DateTime Change;
                    if (_TablesChanges.TryGetValue(Table, out Change) && Change > Last)
                        Last = Change;
                }
            return Last;
        }

        public override void PushProgression(ProgressTraitment BroadcastTraitment, string InProgressTraitment, int Percent)
        {
            foreach (TALDABEXSlot Slot in Slots)
            {
                RepSession Session = Slot.ContextData as RepSession;
                if (Session != null && Session.Authentified)
                    Slot.PlanPacket(TALDABEXPacket.BuildNotice("PROGRESS", Percent + " " + InProgressTraitment));
            }
        }

        public override void PushProgression(ProgressTraitment BroadcastTraitment, string InProgressTraitment, string NoProfil, int Percent)
        {
            foreach (TALDABEXSlot Slot in Slots)
            {
                RepSession Session = Slot.ContextData as RepSession;
                if (Session != null && Session.Authentified && Session.User.No_Profil == NoProfil)
                    Slot.PlanPacket(TALDABEXPacket.BuildNotice("PROGRESS", Percent + " " + InProgressTraitment));
            }
        }

        /// <summary>
        /// Message interne (comptes rendus de tâches, erreurs de la passerelle de courriel) écrit
        /// comme norroZo.IMail.MetierMsg l'écrit, par la connexion du service : dans le dossier
        /// TargetDirectory de chaque profil destinataire (par son numéro ou son nom), à défaut dans sa boîte de réception.
        /// Les noms des destinataires sont relus de leurs profils ; les pièces jointes absentes
        /// (null) sont sautées
        /// </summary>
        public override void SendIMessage(ProgressTraitment SendTraitment, RepEnvironment RepEnv, IDbConnection SqlConnection, string Expediteur, string[] NosProfilDestinataire, string Destinataires, string Subject, string MessageBody, string TargetDirectory, IEnumerable<RepGestionBase.Utilitaire.IMessage.MetierMsgAttachement> Attachements)
        {
            norroZo.IMail.MetierMsg Msg = new norroZo.IMail.MetierMsg(Expediteur, Subject);
            Msg.Append(MessageBody);
            Msg.AddDestinataireNos(NosProfilDestinataire);
            // et les profils que Destinataires nomme (le champ « Destinataires » d'une tâche : des noms séparés par « ; », comme le « A : » d'un message)
            Msg.AddDestinataireNoms(SqlConnection, (Destinataires ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            if (Attachements != null)
                foreach (RepGestionBase.Utilitaire.IMessage.MetierMsgAttachement Attachement in Attachements)
                    if (Attachement != null)
                        Msg.AddAttachment(new RepGestionBase.Utilitaire.IMessage.MetierMsgAttachement[] { Attachement });
            Msg.Send(new ContexteReplicateur(SendTraitment, RepEnv, SqlConnection), string.IsNullOrEmpty(TargetDirectory) ? "INBOX" : TargetDirectory);
        }
        #endregion

        /// <summary>
        /// Déclencheurs d'opérations du service : les tables écrites par les opérations d'une
        /// transaction datent, à son commit, leur dernière modification (querycache)
        /// </summary>
        private class RepTriggers : ReplicationTriggers
        {
            private readonly RepDaemon _Daemon;
            private readonly List<string> _Tables = new List<string>();

            public RepTriggers(RepDaemon Daemon)
            {
                _Daemon = Daemon;
            }

            /// <summary>
            /// Une fois l'opération écrite, la date de changement de ses tables est notée et les
            /// sites internet les reprennent
            /// </summary>
            public override void Commit(ProgressTraitment Traitment, IDbConnection SqlConnection, NoReturns Results)
            {
                DateTime Now = DateTime.Now;
                lock (_Daemon._TablesChanges)
                    foreach (string Table in _Tables)
                        _Daemon._TablesChanges[Table] = Now;
                sydaZo.IPSIO.ipsPushToServer IPS = _Daemon._IPS;
                if (IPS != null)
                    foreach (string Table in _Tables)
                        IPS.Invalidate(Table);
                _Tables.Clear();
            }

            public override void Register(ProgressTraitment Traitment, IDbConnection SqlConnection, Operation Op)
            {
                AddTables(Op.Instructions);
            }

            private void AddTables(Instructions Instrs)
            {
                if (Instrs == null) return;
                foreach (Instruction Instr in Instrs)
                {
                    if (!string.IsNullOrEmpty(Instr.Table) && !_Tables.Contains(Instr.Table))
                        _Tables.Add(Instr.Table);
                    AddTables(Instr.Instructions);
                }
            }
        }
    }
}
