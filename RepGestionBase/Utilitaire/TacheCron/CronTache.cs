/*
 * Represents one scheduled task whose schedule is a six-field pattern (minutes, hours, day of
 * month, month, year, day of week) held as integer arrays, where null means any value. Rows of the
 * crontab table are read through GetSQLFields and LoadCronFromDataReader, which build the subclass
 * named by the operation column through the plugin manager and compute its next run;
 * InstructionSave and the delete helpers build the write instructions. Run stores the environment,
 * checks licence rights, calls the subclass's virtual Run, saves the last and next execution, and
 * can send a report message to the profile. SendFiles delivers result files by FTP, file move,
 * internal message or email, optionally zipping them first. GetNextExecution returns a date in the
 * year 2000 as a sentinel when no future run exists, and callers test Year > 2000 to detect it.
 */
using LoadResources;
using logger;
using NetworkLayer;
using NetworkLayer.Utilitaires;
using RepClient;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Threading;

namespace RepGestionBase.Utilitaire.TacheCron
{
    /// <summary>
    /// Cette class représente une tâche Cron qui servira par exemple à lancer des synchronisations vers un système distant.
    /// 
    /// La tache encapsule une information pour s'exécuter à heure fixe, à intervale fixe, lancer un traitement 
    /// </summary>
    public class CronTache
    {
        /// <summary>
        /// Objet SyncObject utilisé pour empecher tout conflit.
        /// </summary>
        protected readonly object ObjSyncCron = new object();
        /// <summary>
        /// Environment object
        /// </summary>
        protected RepEnvironment Environment;
        /// <summary>
        /// sql config; can be base64 or simple text
        /// </summary>
        private string _Config = "";

        /// <summary>
        /// Config; tableau des intervales de minutes de déclencheur  
        /// </summary>
        private int[] _Minutes = null;
        /// <summary>
        /// tableau des heures de déclencheur
        /// </summary>
        private int[] _Heures = null;
        /// <summary>
        /// tableau des jours dans le mois de déclencheur
        /// </summary>
        private int[] _Jours = null;
        /// <summary>
        /// tableau des mois de déclenchement
        /// </summary>
        private int[] _Mois = null;
        /// <summary>
        /// tableau des années de déclenchement
        /// </summary>
        private int[] _Annee = null;
        /// <summary>
        /// tableau des jours dans la semaine de déclenchement
        /// </summary>
        private int[] _JdS = null;

        /// <summary>
        /// Cache for the plugin description, filled on the first read of PluginInfos and cleared
        /// whenever PluginEntryName is set, so a new entry name is looked up again.
        /// </summary>
        private PlugIns.PluginCronTache _PluginInfos = null;
        /// <summary>
        /// Nom de la tache
        /// </summary>
        public string Libelle = "";
        /// <summary>
        /// numéro du réplicateur
        /// </summary>
        public string NoReplicateur;
        /// <summary>
        /// no du profil (format 8-9)
        /// </summary>
        public string NoProfil = "";
        /// <summary>
        /// numéro de la tâche
        /// </summary>
        public string NoTache = "";
        /// <summary>
        /// dernière exécution de l'algo
        /// </summary>
        public DateTime LastExecution;
        /// <summary>
        /// prochaine planifiée du algo
        /// </summary>
        public DateTime NextExecution;
        /// <summary>
        /// options de la tache
        /// </summary>
        public CronTabOptions Flags = CronTabOptions.SendToProfil | CronTabOptions.SendOnlyWhenError | CronTabOptions.OSDInform;
        /// <summary>
        /// Entry name du plugin à utiliser pour la tache
        /// </summary>
        private string _PluginEntryName;

        /// <summary>
        /// sql config; can be base64 or simple text
        /// </summary>
        public virtual string Config
        {
            get { return _Config; }
            set { _Config = value; }
        }
        /// <summary>
        /// Obtiens les informations du plugin
        /// </summary>
        public PlugIns.PluginCronTache PluginInfos
        {
            get
            {
                if (_PluginInfos == null)
                {
                    // The entry name must be set before the first read; a null or empty one throws
                    // ArgumentException naming the task.
                    if (_PluginEntryName == null || _PluginEntryName == "") throw new ArgumentException(LoadResources.LoadPack.StringFormat("Aucun plugin indiqué pour la tâche «{0}» !", this.Libelle));
                    _PluginInfos = PlugIns.PluginManager.DefaultManager.SearchCronTaskByEntryName(_PluginEntryName);
                    // A failed lookup throws instead of caching null, so this getter either throws
                    // or returns a non-null value.
                    if (_PluginInfos == null) throw new ArgumentException(LoadResources.LoadPack.StringFormat("Le plugin «{0}» pour la tâche CRON souhaitée est introuvable !", _PluginEntryName));
                }

                return _PluginInfos;
            }
        }
        /// <summary>
        /// Permet de modifier ou obtenir le Entry Name du plugin à associer à cette tache
        /// </summary>
        public string PluginEntryName
        {
            get { return _PluginEntryName; }
            set
            {
                _PluginEntryName = value;
                // Clearing the cache makes the next PluginInfos read search for the new entry
                // name.
                _PluginInfos = null;
            }
        }
        /// <summary>
        /// Accès en lecture uniquement, au contenu minute
        /// </summary>
        public int[] Minutes { get { return _Minutes; } }
        /// <summary>
        /// Accès en lecture uniquemen, au contenu des heures
        /// </summary>
        public int[] Heures { get { return _Heures; } }
        /// <summary>
        /// Accès en lecture uniquement, au jours du mois
        /// </summary>
        public int[] Jours { get { return _Jours; } }
        /// <summary>
        /// Accès en lecture uniquement, au jours de la semaine
        /// </summary>
        public int[] JdS { get { return _JdS; } }
        /// <summary>
        /// Accès en lecture uniquement, aux mois
        /// </summary>
        public int[] Mois { get { return _Mois; } }
        /// <summary>
        /// Accès en lecture uniquement, aux années
        /// </summary>
        public int[] Annee { get { return _Annee; } }

        /// <summary>
        /// Determine si l'on doit demander des informations à l'utilisateur avant d'enregistré la configuration, cela veut dire en d'autre terme, si l'execution peut être manuelle
        /// </summary>
        public virtual bool NeedUserParams { get { return true; } }

        #region Communication

        /// <summary>
        /// Progress data handed to UploadProgress subscribers; in SendFiles, PercentProgress is the
        /// FTP percentage for the current file divided by the number of files.
        /// </summary>
        public class UploadProgressEventArgs
        {
            public int PercentProgress = 0;
            public string RemoteFileName = "";
            /// <summary>
            /// Constructeur
            /// </summary>
            /// <param name="RemoteFile"></param>
            /// <param name="Progress"></param>
            public UploadProgressEventArgs(string RemoteFile, int Progress)
            {
                this.PercentProgress = Progress;
                this.RemoteFileName = RemoteFile;
            }
        }

        /// <summary>
        /// Handler signature for UploadProgress; the task itself is passed as the first argument.
        /// </summary>
        public delegate void UploadProgressEventHandler(CronTache Tache, UploadProgressEventArgs Args);

        /// <summary>
        /// Permet d'envoyer un email de manière notification avec la progression de l'opération. La tache doit ensuite s'appuyer sur l'objet traitement passé en paramètre pour vérifier si le traitment est toujours actif
        /// </summary>
        /// <param name="Traitment"></param>
        /// <param name="Msg"></param>
        public void SendEmail(TemplateObjet.ProgressTraitment Traitment, MailMessage Msg)
        {
            // Uses the daemon of the environment stored by Run, so this works only once Run has
            // assigned Environment.
            RepGestionBase.Utilitaire.RepEMail.SendEmail(this.Environment.Daemon, Traitment, Msg,0, 1200);
        }
        /// <summary>
        /// Evènement signalant la progression de l'upload
        /// </summary>
        public event CronTache.UploadProgressEventHandler UploadProgress;
        /// <summary>
        /// Fonction générique d'envoi de fichiers éxécuté à la fin des taches
        /// </summary>
        /// <param name="DaemonInstance"></param>
        /// <param name="SendTraitment"></param>
        /// <param name="SqlConnection"></param>
        /// <param name="UploadURL"></param>
        /// <param name="EmailAddress"></param>
        /// <param name="NoDestinataire"></param>
        /// <param name="Destinataires"></param>
        /// <param name="Subject"></param>
        /// <param name="Body"></param>
        /// <param name="ResultFile"></param>
        /// <param name="DeleteFile"></param>
        public void SendFiles(TemplateObjet.ProgressTraitment SendTraitment, IDbConnection SqlConnection, VNWURL UploadURL, string EmailAddress, string NoDestinataire, string Destinataires, string Subject, string Body, string[] ResultsFiles, string[] ResultsFinalNames, bool DeleteFiles, bool Compression)
        {
            // Any failure during compression or delivery is caught below and rethrown, wrapped in
            // an exception naming the protocol, while the finally block still removes local files
            // when DeleteFiles is set.
            try
            {
                // si le nombre de fichiers dans les paramètres ne correspond pas au nombre de fichiers dans les paramètres, sortir en erreur
                if (ResultsFiles.Length != ResultsFinalNames.Length) throw new UEG_Exception((vFwErreurUserPompage.NbrParametresIncorrectDansFonction));

                // Compression renames each file to its final name in the same directory, zips it
                // and deletes the renamed file, then rewrites both arrays in place. The caller's
                // arrays and every later step therefore see the zip path and the zip name; for
                // example, a temporary file with the final name "rapport.csv" ends up as
                // "rapport.zip" beside it.
                if (Compression)
                {
                    // renommage de fichiers temporaires en leur nom futur
                    for (int i = 0; i < ResultsFiles.Length; i++)
                    {
                        // An empty entry means no file for that slot; it is skipped here and in
                        // every delivery branch.
                        if (ResultsFiles[i] != "")
                        {
                            FileInfo finf = new FileInfo(ResultsFiles[i]);
                            string NewName = Path.Combine(finf.DirectoryName, ResultsFinalNames[i]);
                            // Any file already carrying the final name is removed first, because
                            // File.Move fails when the destination exists; a failed delete is
                            // ignored here and then surfaces from Move.
                            try { File.Delete(NewName); } catch (Exception) { }
                            File.Move(ResultsFiles[i], NewName);

                            FileInfo f2inf = new FileInfo(NewName);
                            // The archive name keeps only the text before the first dot, so
                            // "bilan.mois.csv" gives "bilan.zip", and a name without a dot just
                            // gets ".zip" appended. Two final names with the same prefix map to
                            // the same archive path.
                            int point = f2inf.Name.IndexOf('.');
                            string ArchiveName = "";
                            if (point >= 0) ArchiveName = f2inf.Name.Substring(0, f2inf.Name.IndexOf('.')) + ".zip";
                            else
                                ArchiveName = f2inf.Name + ".zip";

                            // compression
                            string ArchiveFullName = Path.Combine(finf.DirectoryName, ArchiveName);
                            // Create truncates any archive left from an earlier run, so no
                            // trailing bytes remain past the new content.
                            using (FileStream ZIPFile = new FileStream(ArchiveFullName, FileMode.Create))
                            {
                                using (ZipSecurizedArchive archive = new ZipSecurizedArchive(ZIPFile))
                                {
                                    archive.Password = null;
                                    // The entry inside the archive carries the final name, not the
                                    // temporary one; the nested using blocks close the archive
                                    // before its file stream.
                                    archive.AddFile(NewName, ResultsFinalNames[i]);
                                }
                            }

                            // suppression du fichier temporaire
                            try { File.Delete(NewName); }
                            catch (Exception) { }

                            ResultsFiles[i] = ArchiveFullName;
                            ResultsFinalNames[i] = ArchiveName;
                        }
                    }
                }
                // Protocol matching ignores case through ToLower. A protocol not listed here
                // matches no case, so nothing is sent, and the finally block still deletes files
                // when asked.
                switch (UploadURL.Protocol.ToLower())
                {
                    case "pftps":
                    case "ftps":
                    case "pftp":
                    case "ftp":
                        // The FTP client takes its proxy from the daemon configuration, so
                        // Environment must be set. The names "ftp", "pftp", "ftps" and "pftps" all
                        // lead here, and any difference between them is left to FtpClient and the
                        // URL.
                        FtpClient FTPClient = new FtpClient(Environment.Daemon.Config.Proxy);
                        FTPClient.URL = UploadURL;
                        FTPClient.Login(SendTraitment);
                        // The lambda is attached only if UploadProgress has subscribers at this
                        // point. It divides the per-file percentage by the file count, so with 3
                        // files, 60 percent on the current file is reported as 20.
                        if (UploadProgress != null) FTPClient.UploadProgress += (FtpClient Client, FtpClient.UploadProgressEventArgs Args) =>
                        {
                            // nécessaire si le nombre de fichiers est 0
                            if (ResultsFiles.Length > 0)
                            {
                                this.UploadProgress(this, new UploadProgressEventArgs(Args.RemoteFileName, Args.PercentProgress / ResultsFiles.Length));
                            }
                        };
                        // CancelCheck is called after login and after each remote operation, so a
                        // cancellation takes effect between files rather than in the middle of
                        // one.
                        SendTraitment.CancelCheck();
                        try
                        {
                            for (int i = 0; i < ResultsFiles.Length; i++)
                            {
                                if (ResultsFiles[i] != "")
                                {
                                    try
                                    {
                                        // Any existing remote file with the same name is deleted
                                        // first. Any failure in this try block is ignored so the
                                        // upload is still attempted.
                                        FTPClient.DeleteRemoteFile(SendTraitment, ResultsFinalNames[i]);
                                        SendTraitment.CancelCheck();
                                    }
                                    catch (Exception) { }

                                    FTPClient.Upload(SendTraitment, ResultsFiles[i], ResultsFinalNames[i]);
                                    SendTraitment.CancelCheck();
                                }
                            }
                        }
                        finally
                        {
                            // Close runs even when an upload or a cancellation check throws.
                            FTPClient.Close();
                        }
                        break;

                    case "file":
                        // The URL path is converted to the platform separator and given a trailing
                        // separator, so each final name can be appended directly.
                        string path = UploadURL.Path.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
                        bool inregsep = false;
                        if (path.Length > 0)
                        {
                            if (path[path.Length - 1] == Path.AltDirectorySeparatorChar) inregsep = true;
                            else inregsep = path[path.Length - 1] == Path.DirectorySeparatorChar;
                        }
                        if (!inregsep) path += Path.DirectorySeparatorChar;
                        for (int i = 0; i < ResultsFiles.Length; i++)
                        {
                            if (ResultsFiles[i] != "")
                            {
                                // File.Delete does nothing when the target is absent, so only a
                                // leftover file of the same name is removed before the move.
                                File.Delete(path + ResultsFinalNames[i]);
                                // A moved source no longer exists, so the DeleteFiles step below
                                // finds nothing to remove for it.
                                File.Move(ResultsFiles[i], path + ResultsFinalNames[i]);
                            }
                        }

                        break;
                    case "imsg":
                        // Slots whose source name is empty stay null in the attachment array
                        // passed on.
                        MetierMsgAttachement[] files = new MetierMsgAttachement[ResultsFiles.Length];
                        for (int i = 0; i < ResultsFiles.Length; i++)
                        {
                            if (ResultsFiles[i] != "") files[i] = MetierMsgAttachement.CreateFromFile(ResultsFiles[i], ResultsFinalNames[i], false);
                        }

                        // The message goes through the daemon to NoDestinataire and the
                        // Destinataires string; EmailAddress plays no part in this branch.
                        this.Environment.Daemon.SendIMessage(
                             SendTraitment,
                             this.Environment,
                              SqlConnection,
                              LoadResources.LoadPack.Translate("Robot de tâche automatisées"),
                              new string[] { NoDestinataire },
                              Destinataires,
                              Subject,
                              Body,
                              LoadResources.LoadPack.Translate("Rapports de tâches"),
                              files
                        );
                        break;
                    #region Email
                    case "email":
                        List<MailAddress> lstAdresse = new List<MailAddress>();
                        // The list is split on semicolons and each entry is trimmed. The first
                        // address is both the sender, shown under the robot display name, and the
                        // main recipient; the others go to CC. A malformed entry makes MailAddress
                        // throw, and the outer catch wraps that exception.
                        string[] ds = EmailAddress.Split(';');
                        for (int i = 0; i < ds.Length; i++)
                        {
                            string s = ds[i];
                            lstAdresse.Add(new MailAddress(s.Trim()));
                        }

                        MailMessage msg = new MailMessage(new MailAddress(lstAdresse[0].Address, LoadResources.LoadPack.Translate("Robot de tâches automatisées")), lstAdresse[0]);
                        foreach (MailAddress m in lstAdresse) if (m != lstAdresse[0]) msg.CC.Add(m);
                        msg.BodyEncoding = Encoding.UTF8;
                        // The body is sent as HTML in UTF-8, and the subject uses UTF-8 as well.
                        msg.IsBodyHtml = true;
                        msg.SubjectEncoding = Encoding.UTF8;
                        msg.Subject = Subject;
                        msg.Body = Body;
                        FileStream[] fileStreams = new FileStream[ResultsFiles.Length];
                        try
                        {
                            for (int i = 0; i < ResultsFiles.Length; i++)
                            {
                                if (ResultsFiles[i] != "")
                                {
                                    // The streams stay open until the message has been sent,
                                    // because each Attachment reads from its stream; the finally
                                    // block below closes them.
                                    fileStreams[i] = File.Open(ResultsFiles[i], FileMode.Open);

                                    string ContentType = "application/octet-stream";
                                    // Only final names ending in ".pdf", ignoring case and
                                    // surrounding spaces, get the PDF content type; every other
                                    // file is sent as application/octet-stream.
                                    if (ResultsFinalNames[i].Trim().ToLower().EndsWith(".pdf")) ContentType = "application/pdf";
                                    msg.Attachments.Add(new Attachment(fileStreams[i], ResultsFinalNames[i], ContentType));
                                }
                            }
                            SendEmail(SendTraitment, msg);
                        }
                        finally
                        {
                            // A stream slot is null when its file was skipped or when opening it
                            // threw, hence the null check before closing.
                            for (int i = 0; i < ResultsFiles.Length; i++)
                            {
                                if (ResultsFiles[i] != "")
                                {
                                    if (fileStreams[i] != null)
                                    {
                                        fileStreams[i].Close();
                                        fileStreams[i].Dispose();
                                    }
                                }
                            }
                        }

                        break;
                        #endregion
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception, so the caller sees the
                // protocol in the message and the real cause beneath it.
                throw new Exception(LoadPack.StringFormat("Erreur lors de la sauvegarde du résultat sur le support choisi ({0})", UploadURL.Protocol.ToLower()), ex);
            }
            finally
            {
                // This runs after success and after failure alike. After compression the arrays
                // hold the zip paths, so the zips are what gets deleted, and File.Exists skips
                // files that the file branch has already moved.
                if (DeleteFiles)
                {
                    for (int i = 0; i < ResultsFiles.Length; i++)
                    {
                        if (ResultsFiles[i] != "")
                        {
                            if (File.Exists(ResultsFiles[i])) File.Delete(ResultsFiles[i]);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// construit la ligne sql pour cron
        /// </summary>
        /// <param name="alias_crontab"></param>
        /// <returns></returns>
        public static string GetSQLFields(string alias_crontab)
        {
            // Every column is aliased as "<alias>_<column>", for example alias "c" gives
            // "c.minutes AS c_minutes". LoadCronFromDataReader reads these exact names, so both
            // calls need the same alias. lastexecution goes through UPPER before
            // StringSQL.FromSQLUDateTime parses it.
            return string.Format(
                "{0}.no_crontab AS {0}_no_crontab, {0}.no_profil AS {0}_no_profil, {0}.libelle AS {0}_libelle, {0}.operation AS {0}_operation, {0}.args AS {0}_args, {0}.options AS {0}_options, UPPER({0}.lastexecution) AS {0}_lastexecution, {0}.minutes AS {0}_minutes, {0}.heures AS {0}_heures, {0}.jom AS {0}_jom, {0}.mois AS {0}_mois, {0}.annee AS {0}_annee, {0}.jos AS {0}_jos, {0}.no_rep_replicateur AS {0}_no_rep_replicateur", alias_crontab);
        }

        /// <summary>
        /// charge depuis le numero de la CronTache
        /// </summary>
        /// <param name="Nos"></param>
        /// <returns></returns>
        public static CronTache[] LoadFromNo(TemplateObjet.ProgressTraitment LoadTraitment, IDbConnection SqlConnection, params string[] Nos)
        {
            List<CronTache> li = new List<CronTache>();
            // The task numbers become a quoted IN list through StringSQL.GenerationINCote, and the
            // result list reaches the row handler through ContextReturnData.
            SQLDirectReader reader = new SQLDirectReader(SqlConnection, "SELECT " + GetSQLFields("c") + " FROM crontab AS c WHERE c.no_crontab IN (" + StringSQL.GenerationINCote(Nos) + ")");
            reader.ContextReturnData = li;
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadCronTache_DatasTraitment);
            reader.Execute(LoadTraitment);

            // Only rows that loaded are returned, so the array can be shorter than Nos when
            // numbers are missing or rows fail.
            return li.ToArray();
        }
        /// <summary>
        /// Traitement des données lors du chargement avec recherche
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
        private static void loadCronTache_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // The list placed in the reader context by LoadFromNo is the handler's only link to
            // its caller, since the handler is static.
            List<CronTache> li = (List<CronTache>)Reader.ContextReturnData;

            while (SqlDataResult.DataReader.Read())
            {
                // Checking for cancellation between rows lets a long load be stopped.
                Reader.CancelCheck();
                try
                {
                    // The alias "c" must match the one used in LoadFromNo's query. A row whose
                    // plugin cannot be created or whose schedule does not parse throws, and the
                    // empty catch skips that row.
                    CronTache tache = LoadCronFromDataReader(SqlDataResult.DataReader, "c");
                    li.Add(tache);
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Charge un objet cron en mémoire
        /// </summary>
        /// <param name="DataReader"></param>
        /// <param name="alias_cron"></param>
        /// <returns></returns>
        public static CronTache LoadCronFromDataReader(IDataReader DataReader, string alias_crontab)
        {
            // The operation column holds the plugin entry name, and CreateFromOperation builds the
            // matching subclass, so the object returned may be any CronTache subtype.
            string operation = DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_operation"));

            CronTache cron = CreateFromOperation(operation);

            cron.NoTache = DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_no_crontab"));
            cron.NoReplicateur = DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_no_rep_replicateur"));
            cron.NoProfil = DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_no_profil"));
            cron.Libelle = DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_libelle"));
            cron.Config = DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_args"));
            // The integer stored in options is cast back to the flag set; InstructionSave writes
            // the same integer through Convert.ToString((int)Flags).
            cron.Flags = (CronTabOptions)DataReader.GetInt32(DataReader.GetOrdinal(alias_crontab + "_options"));

            cron.LastExecution = StringSQL.FromSQLUDateTime(DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_lastexecution")));

            // The six-part overload takes day of week before month and year, and the columns are
            // passed in that order.
            cron.SetDateString(
                DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_minutes")),
                DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_heures")),
                DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_jom")),
                DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_jos")),
                DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_mois")),
                DataReader.GetString(DataReader.GetOrdinal(alias_crontab + "_annee"))
            );

            // A last execution whose year is two or more below the current year is moved to one
            // year before now. This keeps the day search in GetNextExecution, which stops after
            // about four years, within reach of the present.
            if (cron.LastExecution.Year < DateTime.Now.Year - 1) cron.LastExecution = DateTime.Now.AddYears(-1);
            // SetDateString above already set NextExecution from the present; this assignment
            // replaces that value with the next run after the loaded last execution.
            cron.NextExecution = cron.GetNextExecution(cron.LastExecution);

            return cron;
        }

        /// <summary>
        /// Crée une instruction pour la création d'un nouveau réplicateur
        /// </summary>
        /// <param name="No_Profil"></param>
        /// <param name="IsMaster"></param>
        /// <returns></returns>
        public static Instructions CreateCronTaskForNewRep(string No_Profil, bool IsMaster)
        {
            // Collects instructions for the system tasks of a new replicator; every task here has
            // an empty NoTache, so InstructionSave returns an insert for each.
            Instructions instructions = new Instructions();

            CronTache tache = new CronTache();
            tache.PluginEntryName = "RepDaemon|RepDaemon.TachesCron.PurgeTempFiles";
            // The default flags already include SendToProfil, SendOnlyWhenError and OSDInform; |=
            // keeps them and adds SystemTask.
            tache.Flags |= CronTabOptions.SystemTask;
            // Minute 0, hour 0, every day: the purge runs daily at midnight.
            tache.SetDateString("0", "0", "*", "*", "*", "*");
            tache.NoProfil = No_Profil;
            tache.Libelle = LoadResources.LoadPack.Translate("Purge du répertoire temporaire");
            instructions.Add(tache.InstructionSave());

            // Only a master replicator gets the update-search task.
            if (IsMaster)
            {
                // maj logiciel (toutes les lundis à 6h du maitn)
                tache = new CronTache();
                tache.PluginEntryName = "RepDaemon|RepDaemon.TachesCron.SearchUpdate";
                tache.Flags |= CronTabOptions.SendToProfil | CronTabOptions.SystemTask | CronTabOptions.SendOnlyWhenError;
                // Day of week 1 is Monday in DayOfWeek numbering, so this task runs every Monday
                // at 06:00.
                tache.SetDateString("0", "6", "*", "1", "*", "*");
                tache.NoProfil = No_Profil;
                tache.Libelle = LoadResources.LoadPack.Translate("Recherche de mises à jour");
                instructions.Add(tache.InstructionSave());
            }

            // repostages des opérations erronées (tous les jours à 22h)
            tache = new CronTache();
            tache.PluginEntryName = "RepDaemon|RepDaemon.TachesCron.RepostOperations";
            tache.Flags |= CronTabOptions.SystemTask | CronTabOptions.SendOnlyWhenError;
            // Minute 0 of hour 22 with every other field unrestricted gives a daily run at 22:00.
            tache.SetDateString("0", "22", "*", "*", "*", "*");
            tache.NoProfil = No_Profil;
            tache.Libelle = LoadResources.LoadPack.Translate("Remise en exploitation des opérations râtées");
            instructions.Add(tache.InstructionSave());

            // optimisation/purge de la BDD (tous les lundis à 7h du matin)
            tache = new CronTache();
            tache.PluginEntryName = "RepDaemon|RepDaemon.TachesCron.BDDMaintenance";
            tache.Flags |= CronTabOptions.SystemTask | CronTabOptions.SendOnlyWhenError;
            // Day of week 1 at 07:00: every Monday, one hour after the update search.
            tache.SetDateString("0", "7", "*", "1", "*", "*");
            tache.NoProfil = No_Profil;
            tache.Libelle = LoadResources.LoadPack.Translate("Maintenance hebdomadaire de la base");
            instructions.Add(tache.InstructionSave());

            return instructions;
        }
        /// <summary>
        /// Permet de vérifier si un bits dans un tableau respecte un déclencheur
        /// </summary>
        /// <param name="table"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool bit_is_set(int[] table, int value)
        {
            // A null or empty array means the field is unrestricted and matches any value;
            // otherwise the value must appear in the list, so {0,30} matches minute 30 but not
            // minute 15.
            if (table == null || table.Length == 0) return true;
            foreach (int d in table) if (d == value) return true;
            return false;
        }

        /// <summary>
        /// Renvoi la date à laquelle il faudrait éxécuter la tache
        /// </summary>
        /// <param name="LastExecution"></param>
        /// <returns></returns>
        public DateTime GetNextExecution(DateTime LastExecution)
        {
            // Seconds are dropped and one minute is added, so any real result is strictly after
            // LastExecution; a run at 10:15:40 starts the search at 10:16:00.
            DateTime next_date = new DateTime(LastExecution.Year, LastExecution.Month, LastExecution.Day, LastExecution.Hour, LastExecution.Minute, 0).AddMinutes(1);
            // min_min and min_hour stay 0 when their field is unrestricted. They are the minute
            // and hour used whenever the search jumps to a later hour, day or year.
            int min_min = 0;
            int min_hour = 0;
            bool bool_boucler;

            // conpute min part
            if (_Minutes != null && _Minutes.Length > 0)
            {
                bool_boucler = false;
                // The first listed minute is the wrap-around value; when the list is in ascending
                // order, that is the earliest minute.
                min_min = _Minutes[0];
                for (int i = 0; i < _Minutes.Length; i++)
                {
                    // The first listed minute not earlier than the current one is taken. With
                    // minutes {0,30}, a search at 10:16 gives 10:30, while at 10:31 nothing
                    // matches and the next line gives 11:00.
                    if (next_date.Minute <= _Minutes[i])
                    {
                        bool_boucler = true;
                        next_date = new DateTime(next_date.Year, next_date.Month, next_date.Day, next_date.Hour, _Minutes[i], 0);
                        break;
                    }
                }

                // When no listed minute remains in this hour, the search moves to the first listed
                // minute of the next hour; AddHours carries over into the next day when needed.
                if (!bool_boucler) next_date = new DateTime(next_date.Year, next_date.Month, next_date.Day, next_date.Hour, min_min, 0).AddHours(1);
            }

            // compute hour part
            if (_Heures != null && _Heures.Length > 0)
            {
                bool_boucler = false;
                min_hour = _Heures[0];
                for (int i = 0; i < _Heures.Length; i++)
                {
                    // A later listed hour resets the minute to min_min. With hours {6,18}, a
                    // candidate of 07:00 becomes 18:00 the same day.
                    if (next_date.Hour < _Heures[i])
                    {
                        bool_boucler = true;
                        next_date = new DateTime(next_date.Year, next_date.Month, next_date.Day, _Heures[i], min_min, 0);
                        break;
                    }
                    else if (next_date.Hour == _Heures[i])
                    {
                        // The current hour is listed, so the minute chosen by the minute step is
                        // kept.
                        bool_boucler = true;
                        break;
                    }
                }

                // No listed hour remains today, so the search moves to the first listed hour and
                // minute of the next day; with hours {6}, a candidate of 07:00 becomes 06:00 the
                // next day.
                if (!bool_boucler)
                {
                    next_date = new DateTime(next_date.Year, next_date.Month, next_date.Day, min_hour, min_min, 0).AddDays(1);
                }
            }

            // debute le chenapan
            bool bool_date;
            // The body repeats only when the year step jumped forward, so the year is checked
            // again after the day search has moved the date.
            do
            {
                bool_boucler = false;
                if (_Annee != null && _Annee.Length > 0)
                {
                    bool_date = false;
                    for (int i = 0; i < _Annee.Length; i++)
                    {
                        // A later listed year moves the search to 1 January of that year at
                        // min_hour:min_min.
                        if (next_date.Year < _Annee[i])
                        {
                            bool_boucler = true;
                            bool_date = true;
                            next_date = new DateTime(_Annee[i], 1, 1, min_hour, min_min, 0);
                            break;
                        }
                        else if (next_date.Year == _Annee[i])
                        {
                            bool_date = true;
                            break;
                        }
                    }
                    // When the candidate year is past every listed year, or more than twenty years
                    // after the current one, no run exists and the sentinel is returned.
                    if (!bool_date || next_date.Year > DateTime.Now.Year + 20)
                    {
                        return new DateTime(2000, 1, 1);
                    }
                }
                // Restrictions on day of week, day of month or month are handled by moving forward
                // one day at a time until NeedExecute accepts the date; that call also rechecks
                // minute, hour and year.
                if (_JdS != null && _JdS.Length > 0 || _Jours != null && _Jours.Length > 0 || _Mois != null && _Mois.Length > 0)
                {
                    // test de depart
                    int nbre = 0;
                    int annee = next_date.Year;
                    // Example with minutes {0}, hours {6} and day of week {1}, starting from a
                    // Monday at 06:00: the minute step gives 07:00, the hour step gives Tuesday
                    // 06:00, and this loop moves day by day to the next Monday at 06:00.
                    while (!NeedExecute(next_date))
                    {
                        // The counter limits the search to about four years of days. If nothing
                        // matches in that span, for example day 31 combined with a month that has
                        // only 30 days, the sentinel is returned.
                        if (nbre++ > 4 * 365 + 1)
                        {
                            return new DateTime(2000, 1, 1);
                        }

                        // Each step moves to the next day at min_hour:min_min, the earliest time
                        // that can match once minute and hour are fixed.
                        next_date = new DateTime(next_date.Year, next_date.Month, next_date.Day, min_hour, min_min, 0).AddDays(1);
                    }
                }
            } while (bool_boucler);

            return next_date;
        }
        /// <summary>
        /// Return true if this tachcron need execute
        /// </summary>
        /// <param name="Now"></param>
        /// <returns></returns>
        public bool NeedExecute(DateTime Now)
        {
            // This lock is the same object that SetDateString and GetDateString use, so a check
            // never mixes arrays from two schedules. Monitor locks are re-entrant, so the call
            // made through GetNextExecution inside SetDateString does not block.
            lock (this.ObjSyncCron)
            {
                // All six fields must match. Day of week uses DayOfWeek numbering, with Sunday as
                // 0.
                if (bit_is_set(_Minutes, Now.Minute) && bit_is_set(_Heures, Now.Hour)
                && bit_is_set(_Mois, Now.Month) && bit_is_set(_Annee, Now.Year)
                && bit_is_set(_JdS, (int)Now.DayOfWeek) && bit_is_set(_Jours, Now.Day)) return true;
                else return false;
            }
        }
        /// <summary>
        /// Return true if an execution is needed between given date
        /// </summary>
        /// <param name="Start"></param>
        /// <param name="End"></param>
        /// <returns></returns>
        public bool NeedExecute(DateTime Start, DateTime End)
        {
            // The result is strictly later than Start unless it is the sentinel, so this returns
            // true only when a real run falls in (Start, End]. Example: minutes {0}, Start 10:15
            // and End 11:00 give 11:00, so the result is true.
            DateTime next_execution = GetNextExecution(Start);
            if (next_execution > Start && next_execution <= End) return true;
            else return false;
        }
        /// <summary>
        /// Change les info de date
        /// </summary>
        /// <param name="Str"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        private int[] MakeConsistent(string Str, int min, int max)
        {
            // "*" returns null, meaning unrestricted; any other text is read as a comma-separated
            // list of integers.
            if (Str == "*") return null;
            char[] delimiterChars = { ',' }; //no I18N
            string[] array = Str.Split(delimiterChars);
            int[] result = new int[array.Length];
            for (int i = 0; i < array.Length; i++)
            {
                result[i] = Convert.ToInt32(array[i]);
                // Passing -1 for both bounds, as done for years, disables the range check.
                // Out-of-range values are replaced by min, so the minutes "5,75" become {5,0}.
                if (min > -1 && max > -1)
                {
                    if (result[i] < min || result[i] > max) result[i] = min;
                }
            }
            return result;
        }
        /// <summary>
        /// Define a datestring to this tachscron
        /// </summary>
        /// <param name="DateString"></param>
        public void SetDateString(string DateString)
        {
            string[] heure_dates_element;
            lock (this.ObjSyncCron)
            {
                // The string is split on single spaces and needs at least six parts, in the order
                // minutes, hours, day of month, month, year, day of week; fewer parts throw
                // IndexOutOfRangeException. GetDateString writes the same order, so the two
                // round-trip.
                heure_dates_element = DateString.Split(' ');

                _Minutes = MakeConsistent(heure_dates_element[0], 0, 59);
                _Heures = MakeConsistent(heure_dates_element[1], 0, 23);
                _Jours = MakeConsistent(heure_dates_element[2], 1, 31);
                _Mois = MakeConsistent(heure_dates_element[3], 1, 12);
                _Annee = MakeConsistent(heure_dates_element[4], -1, -1);
                _JdS = MakeConsistent(heure_dates_element[5], 0, 6);

                // NextExecution is recomputed from the present every time the schedule changes.
                NextExecution = GetNextExecution(DateTime.Now);
            }
        }
        /// <summary>
        /// Define date string using specific part
        /// </summary>
        /// <param name="MinutePart"></param>
        /// <param name="HeurePart"></param>
        /// <param name="JourDuMoisPart"></param>
        /// <param name="JourSemainePart"></param>
        /// <param name="MoisPart"></param>
        /// <param name="AnneePart"></param>
        public void SetDateString(string MinutePart, string HeurePart, string JourDuMoisPart, string JourSemainePart, string MoisPart, string AnneePart)
        {
            lock (this.ObjSyncCron)
            {
                // The parameters arrive with day of week before month and year, but each value is
                // still stored in its own field.
                _Minutes = MakeConsistent(MinutePart, 0, 59);
                _Heures = MakeConsistent(HeurePart, 0, 23);
                _Jours = MakeConsistent(JourDuMoisPart, 1, 31);
                _Mois = MakeConsistent(MoisPart, 1, 12);
                _Annee = MakeConsistent(AnneePart, -1, -1);
                _JdS = MakeConsistent(JourSemainePart, 0, 6);

                NextExecution = GetNextExecution(DateTime.Now);
            }
        }

        /// <summary>
        /// renvoi une chaine à partir d'un tableau d'entiers
        /// </summary>
        /// <param name="bits"></param>
        /// <returns></returns>
        private string PutBloc(int[] bits)
        {
            // This reverses MakeConsistent: a null or empty array becomes "*", and {0,30} builds
            // ",0,30", which becomes "0,30" once the leading comma is cut.
            if (bits == null || bits.Length == 0) return "*";
            string res = "";

            foreach (int d in bits) res += "," + d.ToString();

            return res.Substring(1);
        }
        /// <summary>
        /// Get a datestring representative of object datetime
        /// </summary>
        /// <returns></returns>
        public string GetDateString()
        {
            lock (this.ObjSyncCron)
            {
                // The order matches the one-string SetDateString; for example, a daily midnight
                // task gives "0 0 * * * *".
                return PutBloc(_Minutes) + " " + PutBloc(_Heures) + " " + PutBloc(_Jours) + " " + PutBloc(_Mois) + " " + PutBloc(_Annee) + " " + PutBloc(_JdS);
            }
        }
        /// <summary>
        /// Set progression 
        /// </summary>
        /// <param name="CronTraitment"></param>
        /// <param name="progression"></param>
        private void SetProgression(TemplateObjet.ProgressTraitment CronTraitment, int progression)
        {
            // Values are clamped to 0..100 before being pushed, so 120 is sent as 100.
            if (progression > 100) progression = 100;
            if (progression < 0) progression = 0;

            // OSDInform takes precedence: when it is set, the profile variant is skipped even if
            // SendToProfil is also set, and with neither flag nothing is pushed. The default flags
            // contain both, so the OSD branch is the one taken.
            if ((this.Flags & CronTabOptions.OSDInform) > 0)
            {
                Environment.Daemon.PushProgression(CronTraitment,
                    TemplateObjet.API.FormatString.Style(this.Libelle), progression);
            }
            else if ((this.Flags & CronTabOptions.SendToProfil) > 0)
            {
                Environment.Daemon.PushProgression(CronTraitment,
                    TemplateObjet.API.FormatString.Style(this.Libelle), this.NoProfil, progression);
            }
        }
        /// <summary>
        /// Crée un CronTask à partir du nom de sa classe
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public static CronTache CreateFromOperation(string PluginEntryName)
        {
            PlugIns.PluginCronTache infos = PlugIns.PluginManager.DefaultManager.SearchCronTaskByEntryName(PluginEntryName);
            if (infos == null) throw new ArgumentException(LoadResources.LoadPack.StringFormat("Le plugin «{0}» pour la tâche CRON souhaitée est introuvable !", PluginEntryName));

            // The plugin's CallEntry type is created through its parameterless constructor. If
            // that type is not a CronTache, "as" returns null and an ArgumentException is thrown.
            CronTache tache = Activator.CreateInstance(infos.CallEntry) as CronTache;
            if (tache == null) throw new ArgumentException(LoadResources.LoadPack.StringFormat("Le plugin de la tâche cron «{0}» n'est pas correct ou n'a pas été trouvé !", infos.Name));
            // vérification de la valeur entryname
            tache._PluginEntryName = PluginEntryName;

            return tache;
        }
        /// <summary>
        /// Charge les filtres en mémoire
        /// </summary>
        /// <returns></returns>
        public string LoadFilters(TemplateObjet.ProgressTraitment Traitment, IDbConnection SqlConnection)
        {
            if (NoProfil != "")
            {
                // Single quotes in the profile number are doubled inside the literal. The scalar
                // result is placed in ContextReturnData by the handler, and the method returns ""
                // when there is no profile or no value.
                SQLDirectReader r = new SQLDirectReader(SqlConnection, TypeQuery.Scalar, "SELECT datafilters FROM profil WHERE no_profil = '" + NoProfil.Replace("'", "''") + "'");
                r.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(filtersLoad_DatasTraitment);
                r.Execute(Traitment);
                if (r.ContextReturnData != null) return Convert.ToString(r.ContextReturnData);
                else return "";
            }
            else return "";
        }
        /// <summary>
        /// Lors de la demande du filtrage
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="SqlDataResult"></param>
        private void filtersLoad_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Copies the scalar result into the reader context, where LoadFilters reads it after
            // Execute returns.
            Reader.ContextReturnData = SqlDataResult.ScalarResult;
        }
        /// <summary>
        /// Run this cron task
        /// </summary>
        /// <param name="CronTraitment"></param>
        /// <param name="Environment"></param>
        /// <param name="SqlConnection"></param>
        /// <param name="ServiceName"></param>
        /// <returns></returns>
        public string Run(TemplateObjet.ProgressTraitment CronTraitment, RepEnvironment Environment, IDbConnection SqlConnection, string ServiceName)
        {
            // The environment is stored on the instance here. SetProgression, CanExecute,
            // SendEmail and SendFiles all read it, so they only work during or after a Run.
            this.Environment = Environment;
            // RunOutArgs collects the message, the error state and the attachments produced by the
            // subclass; its streams are closed in the outer finally.
            CronTache.CronTacheRunOutArgs RunOutArgs = new CronTache.CronTacheRunOutArgs();
            DateTime TimeStart = DateTime.Now;
            try
            {
                // Stats
                CronTraitment.Stats.ClearSteps();
                // The handler is subscribed only for the duration of the task, so progress
                // reported through the stats object is forwarded. The removal below uses an equal
                // delegate (same target and method), which removes this subscription.
                CronTraitment.Stats.ChangeGeneralProgression += new TemplateObjet.ProgressStats.ChangeGeneralProgressionEventHandler(Stats_ChangeGeneralProgression);
                try
                {
                    try
                    {
                        SetProgression(CronTraitment, 0);
                        // The licence check sits inside the try, so a refusal or a failed plugin
                        // lookup is recorded in RunOutArgs like any other task error instead of
                        // escaping.
                        if (!CanExecute()) throw new UEG_Exception((vFwErreurUserRessource.LicenceIncompatibleAvecLaFonctionDemandee));
                        // This is the subclass's work. Any exception sets IsError and replaces the
                        // message with the full exception text.
                        Run(CronTraitment, SqlConnection, RunOutArgs);
                    }
                    catch (Exception ex) { RunOutArgs.IsError = true; RunOutArgs.Message = ex.ToString(); }
                    finally { SetProgression(CronTraitment, 100); }
                }
                finally { CronTraitment.Stats.ChangeGeneralProgression -= new TemplateObjet.ProgressStats.ChangeGeneralProgressionEventHandler(Stats_ChangeGeneralProgression); }

                // TimeEnd is taken before saving and reporting, so the reported duration covers
                // only the task itself.
                DateTime TimeEnd = DateTime.Now;

                // sauvegarde des dernieres et prochaines execution
                if (NoTache != "") try
                {
                    // The schedule is saved only for tasks stored in the table, that is, with a
                    // non-empty NoTache.
                    LastExecution = DateTime.Now;
                    DateTime newNextTime = GetNextExecution(LastExecution);
                    Operation op = new Operation();
                    Instruction instr = null;
                    // A year above 2000 means a real next run. Otherwise the sentinel shows no run
                    // remains: a task flagged DeleteAfterExecution has its row deleted, and any
                    // other task keeps its row with the sentinel as its next execution.
                    if (newNextTime.Year > 2000)
                    {
                        instr = new InstructionUpdate("crontab", new Field[] { new Field("lastexecution", StringSQL.FormatSQLUDateTime(LastExecution)), new Field("nextexecution", StringSQL.FormatSQLUDateTime(newNextTime)) }, NoTache);
                        instr.Erreur = false;
                        instr.DNRAM = true;
                    }
                    else
                    {
                        if ((Flags & CronTabOptions.DeleteAfterExecution) != 0)
                        {
                            instr = new InstructionDelete("crontab", NoTache);
                            instr.Erreur = false;
                        }
                        else
                        {
                            instr = new InstructionUpdate("crontab", new Field[] { new Field("lastexecution", StringSQL.FormatSQLUDateTime(LastExecution)), new Field("nextexecution", StringSQL.FormatSQLUDateTime(newNextTime)) }, NoTache);
                            instr.Erreur = false;
                            instr.DNRAM = true;
                        }
                    }
                    op.Instructions.Add(instr);
                    // The instruction runs through an Operation on the given connection. A failure
                    // is logged and added to the report, but the report below is still sent.
                    op.TraitementOperation(CronTraitment, Environment, SqlConnection);
                }
                catch (Exception ex)
                {
                    RunOutArgs.IsError = true;
                    RunOutArgs.Message = LoadResources.LoadPack.Translate("Erreur à la sauvegarde de la prochaine éxécution de la tâche !") + "\n\n" + ex.ToString();

                    Environment.Daemon.AddLogError(new Exception(LoadResources.LoadPack.Translate("Erreur à la sauvegarde de la prochaine éxécution de la tâche !"), ex));
                }
                // Envoi d'un message au profil indiqué
                if ((this.Flags & CronTabOptions.SendToProfil) > 0)
                {
                    // A report is sent when SendOnlyWhenError is clear or the run failed; with the
                    // default flags, only failures are reported.
                    if ((Flags & CronTabOptions.SendOnlyWhenError) == 0 || RunOutArgs.IsError)
                    {
                        StringBuilder text = new StringBuilder();
                        text.AppendLine("<p class=\"salutations\">");
                        text.AppendLine(LoadResources.LoadPack.Translate("Bonjour,"));
                        text.AppendLine("</p>");
                        text.AppendLine("<p>");
                        text.AppendLine(LoadResources.LoadPack.Translate("Vous recevez ce message pour vous prévenir que conformément à votre demande,"));
                        text.AppendLine(LoadResources.LoadPack.StringFormat("la tâche «{0}» a été exécutée sur {1}. ", Libelle, ServiceName));
                        text.AppendLine("</p>");
                        // The report body is HTML, so line breaks in the task message are turned
                        // into <br/> to keep multi-line text such as stack traces readable.
                        if (RunOutArgs.Message != "")
                        {
                            text.AppendLine("<p>");
                            if (RunOutArgs.IsError) text.AppendLine(LoadResources.LoadPack.Translate("La tâche a renvoyé les erreurs suivantes :"));
                            else text.AppendLine(LoadResources.LoadPack.Translate("La tâche a renvoyé les informations suivantes :"));
                            text.AppendLine("</p>");

                            text.AppendLine("<code>");
                            text.AppendLine(RunOutArgs.Message.Replace("\n", "<br/>"));
                            text.AppendLine("</code>");
                        }
                        else
                        {
                            text.AppendLine("<p>");
                            text.AppendLine(LoadResources.LoadPack.Translate("La tâche n'a pas renvoyé d'information, ce qui signifie le plus souvent qu'elle s'est terminée sans erreur."));
                            text.AppendLine("</p>");
                        }
                        text.AppendLine();
                        DateTime NextTimeExecution = this.GetNextExecution(DateTime.Now);
                        // The next run is computed again from now. When it is the sentinel, the
                        // notes about the next run and the duration are left out.
                        if (NextTimeExecution.Year > 2000)
                        {
                            text.AppendLine("<p class=\"notes\">");
                            text.AppendLine(LoadResources.LoadPack.StringFormat("Pour information, cette tâche a été planifiée pour s'exécuter de nouveau le {0} à {1}, heure locale du service.", NextTimeExecution.ToLongDateString(), NextTimeExecution.ToShortTimeString()));
                            text.AppendLine("</p>");
                            TimeSpan Differenciel = TimeEnd - TimeStart;
                            text.AppendLine("<p class=\"notes\">");
                            text.AppendLine(LoadResources.LoadPack.StringFormat("La tâche a été effectuée en {0}.", LoadPack.FormatDuration(TimeEnd - TimeStart)));
                            text.AppendLine("</p>");
                        }
                        text.AppendLine();
                        text.AppendLine("<div class=\"sign\"><p class=\"name\">");
                        text.AppendLine(LoadResources.LoadPack.Translate("Le planificateur de tâches."));
                        text.AppendLine("</p>");
                        string Subject = LoadResources.LoadPack.StringFormat("Tâche «{0}» finie !",Libelle);
                        StringBuilder body = text;

                        // The report goes to NoProfil with the task's attachments; their streams
                        // stay open until CloseStreams runs in the finally block.
                        Environment.Daemon.SendIMessage(CronTraitment,
                            Environment,
                            SqlConnection,
                            LoadResources.LoadPack.Translate("Planificateur de tâches"),
                            new string[] { NoProfil },
                            "",
                            Subject,
                            body.ToString(),
                            LoadResources.LoadPack.Translate("Rapports de tâches"),
                            RunOutArgs.Attachments.ToArray()
                        );
                    }
                }
                // The message is returned after success and failure alike; it is empty when the
                // subclass set nothing and no error occurred.
                return RunOutArgs.Message;
            }
            finally
            {
                // Streams for attachments are closed on every path, whether or not a message
                // was sent.
                RunOutArgs.CloseStreams();
                // calcul de la prochaine éxécution
                DateTime Now = DateTime.Now;
                // NextExecution is refreshed even if the run or the report throws. The search
                // starts one minute after the present, added inside GetNextExecution, so the
                // minute just used is skipped.
                NextExecution = GetNextExecution(new DateTime(Now.Year, Now.Month, Now.Day, Now.Hour, Now.Minute, 0));
            }
        }
        /// <summary>
        /// Signale la progression à osd ou à l'utilisateur désiré
        /// </summary>
        /// <param name="Stats"></param>
        /// <param name="Percent"></param>
        private void Stats_ChangeGeneralProgression(TemplateObjet.ProgressStats Stats, int Percent)
        {
            // Progress is pushed against the daemon's general processing object, not against the
            // CronTraitment of the running task.
            SetProgression(Environment.Daemon.GetGeneralTraitment(), Percent);
        }

        /// <summary>
        /// Execute herited class for the cron
        /// </summary>
        /// <param name="CronTraitment"></param>
        /// <param name="SqlConnection"></param>
        /// <param name="OutArgs"></param>
        protected virtual void Run(TemplateObjet.ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {

        }
        /// <summary>
        /// Determine si la tache peut avoir le droit de s'exécuter
        /// </summary>
        /// <returns></returns>
        protected virtual bool CanExecute()
        {
            if (PluginInfos == null) return true;
            // Returns false when the plugin's Control rejects the daemon licence or the
            // environment's user rights; Run then raises the licence error.
            if (!PluginInfos.Control(Environment.Daemon.Licence, Environment.UserRights)) return false;
            return true;
        }

        /// <summary>
        /// Crée et renvoi l'instruction pour la sauvegarde.
        /// Attention en cas de sauvegarde du cron, les logins restent accessibles en claires !!!
        /// </summary>
        /// <returns></returns>
        public Instruction InstructionSave()
        {
            // lastexecution is written as now and nextexecution is computed from now, so saving a
            // task resets both values. The label is lower-cased, and args goes through RefXMLField
            // rather than a plain Field.
            Field[] datas_fields =
            {
                new Field("no_profil", NoProfil),
                new Field("no_rep_replicateur", NoReplicateur),
                new Field("libelle", Libelle.ToLower()),
                new Field("minutes", PutBloc(_Minutes)),
                new Field("heures", PutBloc(_Heures)),
                new Field("jom", PutBloc(_Jours)), // jours
                new Field("mois", PutBloc(_Mois)),
                new Field("annee", PutBloc(_Annee)),
                new Field("jos", PutBloc(_JdS)), //jour semaine
                new Field("operation", _PluginEntryName),
                new RefXMLField("args", Config),
                new Field("options", Convert.ToString((int)Flags)),
                new Field("nextexecution", StringSQL.FormatSQLUDateTime(GetNextExecution(DateTime.Now))),
                new Field("lastexecution", StringSQL.FormatSQLUDateTime(DateTime.Now))
            };
            // An empty NoTache gives an insert; otherwise the row with that number is updated.
            if (NoTache == "") return new InstructionInsert("crontab", datas_fields);
            else
            {
                return new InstructionUpdate("crontab", datas_fields, NoTache);
            }
        }
        /// <summary>
        /// Crée et renvoi l'instruction pour la suppression
        /// </summary>
        /// <returns></returns>
        public Instruction InstructionDelete(string Quarantaine)
        {
            // Delegates to the static overload, using this task's number.
            return InstructionDelete(NoTache, Quarantaine);
        }
        /// <summary>
        /// Crée et renvoi l'instruction pour la suppression
        /// </summary>
        /// <returns></returns>
        public Instruction InstructionDelete()
        {
            // The parameterless form always selects Quarantaine.
            return new InstructionQuarantaine("crontab", NoTache, TypeQuarantaine.Quarantaine);
        }

        /// <summary>
        /// Crée et renvoi l'instruction pour la suppression
        /// </summary>
        /// <returns></returns>
        public static Instruction InstructionDelete(string numero, string Quarantaine)
        {
            TypeQuarantaine Qu = TypeQuarantaine.Quarantaine;
            // "0" keeps Quarantaine, while any other value, "1" for example, selects
            // DeQuarantaine.
            if (Quarantaine != "0") Qu = TypeQuarantaine.DeQuarantaine;
            return new InstructionQuarantaine("crontab", numero, Qu);
        }

        /// <summary>
        /// ResultConfig
        /// </summary>
        public class CronTacheRunOutArgs
        {
            /// <summary>
            /// Filled by the subclass, or by Run with the exception text when the task fails.
            /// </summary>
            public string Message = "";
            public bool IsError = false;
            public readonly List<MetierMsgAttachement> Attachments = new List<MetierMsgAttachement>();

            public void CloseStreams()
            {
                foreach (MetierMsgAttachement msg in Attachments)
                {
                    // Only attachments with a data source are closed; Run calls this once, in its
                    // finally block.
                    if (msg.AttachmentDataSource != null) msg.AttachmentDataSource.Close();
                }
            }
        }

        /// <summary>
        /// Class holding the SendMail contextual data
        /// </summary>
        class SendMailParams
        {
            public EventWaitHandle waiter = null;
            public Exception e = null;
        }
    }
}
