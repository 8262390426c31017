/*
 * Moves a Windows PostgreSQL server to a newer installation while keeping the replication service
 * working. Main finds the current install, the replication service and the PostgreSQL service,
 * then gives the service account a new password that both servers share. The newer server is
 * either already installed or downloaded over FTP and installed unattended on a spare port. The
 * data are then migrated, the new server takes the old port, the replication configuration is
 * repointed, and the services are restarted and checked before the old install is removed. With
 * resync=1, the replicator refills empty databases instead of copying data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.ServiceProcess;
using System.Management;
using System.Threading;
using System.Data;
using System.Security.Cryptography;
using System.Windows.Forms;
using Npgsql;
using RepClient;
using NetworkLayer.Comm;
using LoadResources;

namespace upgrade_db
{
	//This program will upgrade the running instance of PostgreSQL
	//available on the machine
	class Program
	{
		/// <summary>
		/// Service name and the account it runs as, as read from WMI.
		/// </summary>
		public class ServiceInfos
		{
			public string ServiceName;
            public string Owner;
            public ServiceInfos(string ServiceName, string Owner)
			{
				this.ServiceName = ServiceName;
				this.Owner = Owner;
			}
		}
		
		private static Dictionary<string, string> GetArgs(string[] args)
		{
			Dictionary<string, string> res = new Dictionary<string, string>();
			string emptyOne = "";

			if (args.Length> 0)
			{
				foreach (string a in args)
				{
					// An argument whose '=' is missing or at position 0 or 1 is kept as a bare
					// value, and the last one wins: "resync=1" yields resync→1, while "D:\pg"
					// becomes the legacy pgPath. Only the text between the first and second '='
					// becomes the value, and a repeated key makes Add throw.
					int pos = a.IndexOf('=');
					if (pos > 1)
					{
						string[] items = a.Split('=');
						res.Add(items[0], items[1]);
					}
					else
						emptyOne = a;
				}
			}
			
			//Compatibilite avec ancien parametrage
			if (emptyOne != "" && res.ContainsKey("pgPath") == false)
				res.Add("pgPath", emptyOne);
			
			return res;
		}
		
		static int Main(string[] args)
		{
			Console.WriteLine("Utilitaire de migration PostgreSQL");
			// The log file sits in the current directory and is flushed after every write, so it
			// keeps everything up to a failure.
			using (StreamWriter LogWriter = new StreamWriter("upgrade.log"))
			{
                // True means the old data are copied into a separate new server. It becomes false
                // when the target is the current install or in resync mode.
                bool SimpleUpgrade = true;
				LogWriter.AutoFlush = true;
				try
				{
					//Detect PostgreSQL
					string PgPath = "";
					string PgNewPath = "";
					Dictionary<string, string> cmdArgs = GetArgs(args);
					
					if (cmdArgs.ContainsKey("pgPath"))
						PgPath = cmdArgs["pgPath"];
					if (PgPath == string.Empty)
					{
						// Without a pgPath argument, the subdirectories of every drive's
						// PostgreSQL folders are the candidates.
						List<string> PGDirs = _DetectPgSql();
						Log(LogWriter, string.Format("Detection de {0} versions installées", PGDirs.Count));
						// With two candidates, any whose version cannot be read is dropped. One
						// newer than the recommended version is taken as the already-installed
						// target, and the other, if any, becomes the current install.
						if (PGDirs.Count == 1)
							PgPath = PGDirs[0];
						else if (PGDirs.Count == 2)
                        {
                            string targetIsInstalled = string.Empty;
                            List<string> invalidPG = new List<string>();
                            foreach (string path in PGDirs)
                            {
                                string ver = PostgreSqlUtils.ReadVersionFromBaseDir(path);
                                if (ver == string.Empty)
                                    invalidPG.Add(path);
                                else if (TemplateObjet.NaturalComparer.Comp(ver, LoadResources.LoadPack.PostgreSQL_Conseillee.ToString(3)) > 0)
                                    targetIsInstalled = path;
                            }
                            foreach (string toRemove in invalidPG)
                                PGDirs.Remove(toRemove);
                            if (targetIsInstalled != string.Empty)
                            {
                                PgNewPath = targetIsInstalled;
                                Console.WriteLine("La version ciblée est déjà installée !");
                                PGDirs.Remove(targetIsInstalled);
                                if (PGDirs.Count > 0)
                                    PgPath = PGDirs[0];
                            }
                            else if (PGDirs.Count == 1)
                                PgPath = PGDirs[0];
                        }
						else
							Log(LogWriter, "Plus de 2 versions de PostgreSQL ont été détectées !");
						// When no single directory was settled, the user picks one in a dialog.
						// Cancelling prints usage and exits with code 1.
						if (PgPath == string.Empty)
						{
							string ret = _AskForPgDirectory();
							if (ret != "")
								PgPath = ret;
							else
							{
								Console.WriteLine(@"Usage : upgrade_db ""C:\Program Files\PostgreSQL\8.4 ");
                                Console.ReadLine();
								return 1;
							}
						}
					}
					if (!Directory.Exists(PgPath))
						throw new ArgumentException("Le chermin passé n'est pas un répertoire !");
					Log(LogWriter, string.Format("Service de base de données à mettre à jour : {0}", PgPath));
					if (PgNewPath != string.Empty)
						Log(LogWriter, string.Format("Service de base de données ciblé : {0}", PgNewPath));
					
					//Detect Repservice
					ServiceInfos rep = _GetRepService();
					// The replication service is found by its executable name. Its XML
					// configuration must also exist, because its RepServices list drives the
					// resync, the status checks and the final repointing.
					if (rep == null)
						throw new Exception("Service de réplication introuvable !");
					string repConfPath = @"C:\etc\rensaren\repdconf.xml";
					if (!File.Exists(repConfPath))
						throw new Exception("Impossible de déterminer la configuration du service de réplication !");

					RepConfigsCollection rcc = TemplateObjet.SerializableXml<RepConfigsCollection>.LoadFromXmlFile(@"C:\etc\rensaren\repdconf.xml");

					//Service dependency
					_SetServiceAuto("winmgmt");
					// WMI is set to automatic start and started, and the replication service is
					// made to depend on it through sc config.
					ServiceUtils.StartService("winmgmt");
					_ExexcuteCmdAsRoot(@"sc config """ + rep.ServiceName + @""" depend= winmgmt");
					//END

                    if (PgPath == PgNewPath)
                        SimpleUpgrade = false;

                    // resync=1 switches to resynchronisation mode, which also turns off the data
                    // copy.
                    bool Resync = false;
                    if (cmdArgs.ContainsKey("resync") && cmdArgs["resync"] == "1")
                        Resync = true;

                    if (Resync)
                        SimpleUpgrade = false;

					// The size of the current install feeds the free-space check and is passed to
					// DataMigrator.
					long DirSize = _GetDirectorySize(PgPath);
                    if (SimpleUpgrade)
                    {
                        LogInLine(LogWriter, "Vérification de l'espace requis : ");
                        // The first three characters of PgPath are the drive root, e.g. "C:\".
                        // Free space must be at least 1.5 times the install size, so 2 GB of data
                        // needs 3 GB free; an unmatched drive returns -1 and fails the check.
                        long free = _GetTotalFreeSpace(PgPath.Substring(0, 3));
                        if (free < (DirSize * 1.5))
                            throw new ArgumentException("Espace disque insuffisant pour effectuer la migration !");
                        Log(LogWriter, "OK");
                    }

					#region CurrentInstallationInfos
					LogInLine(LogWriter, "Vérification de la configuration actuelle : ");
					// The current server's data\postgresql.conf must exist, and the port read from
					// it must parse as an integer.
					string PgSettings = PgPath + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "postgresql.conf";
					if (File.Exists(PgSettings) == false)
						throw new ArgumentException("Impossible de lire la configuration du service actuel '" + PgSettings + "'");
						
					//Real Port
					string DefaultPort = _ReadPortFromConfigFile(PgSettings);
					int defaultPortTmp;
					if (DefaultPort == null || DefaultPort == string.Empty || !int.TryParse(DefaultPort, out defaultPortTmp))
						throw new ArgumentException("Impossible de lire le port du service actuel !");

					//CurrentPgVersion
					string CurrentPgVersion = PostgreSqlUtils.ReadVersionFromBaseDir(PgPath);
					if (CurrentPgVersion == "")
						throw new ArgumentException("Impossible de déterminer la version actuelle !");

					//Service
					ServiceInfos CurrentPGService = _GetPostgreSQLServiceWithPath(PgPath);
					// The PostgreSQL service is the one whose command line contains PgPath and
					// pg_ctl.exe. Its account becomes the superuser and service account of the new
					// install.
					if (CurrentPGService == null)
						throw new ArgumentException("Impossible de trouver le service associé au serveur de base de données !");
					Log(LogWriter, "OK");
					#endregion

					#region AddAccountToPG

					// A fresh 10-character password is set on the service's Windows account, in
					// the service configuration and on the postgres role, so the tool holds
					// working credentials. A failed NET USER aborts before the service
					// configuration changes.
					string NewPassword = _CreateRandomPassword(10);
                    string l = "NET USER \"" + CurrentPGService.Owner + "\" " + NewPassword;
					if (_ExexcuteCmdAsRoot(l) != 0)
						throw new InvalidOperationException("Impossible de modifier le mot de passe du compte " + CurrentPGService.Owner);
					
					_ExexcuteCmdAsRoot(string.Format("sc config \"{0}\" password= {1}", CurrentPGService.ServiceName, NewPassword));

					PostgreSqlUtils.DefineRolePassword(PgPath, CurrentPGService.ServiceName, DefaultPort, "postgres", NewPassword);
					
					#endregion

					#region VerificationReplicateur
					if (Resync)
					{
						// Each replication configuration is checked first. A master one aborts the
						// run, and each replicator must answer; then a flag row is written in its
						// database and a local resync check is sent. Afterwards the replication
						// service is stopped.
						foreach (RepConfig rcs in rcc.RepServices)
						{
							if (rcs.IsMasterRep && Resync)
								throw new InvalidOperationException("Impossible de migrer un TLR avec l'option de reynschronisation !");
                            string response = CheckRepDbStatus(rcs.ListenPort);
                            if (response != "")
                                throw new Exception(string.Format("Le service de réplication '{0}' n'est pas disponible ! L'erreur renvoyée est {1} ", rcs.HostName, response));
							SetResync("postgres", NewPassword, "localhost", rcs.SQLServerURL.Port, rcs.SQLServerURL.Path);
							CheckLocalResync(new TemplateObjet.ProgressTraitment(), "localhost", rcs.ListenPort);
						}
						LogInLine(LogWriter, "Préparation de la resynchronisation locale... ");
						ServiceUtils.WaitStop(rep.ServiceName);
						Log(LogWriter, "OK");
					}
					#endregion

					// Port of the target server, either read from an existing target's
					// configuration or chosen for coexistence before installing.
					string PgNewPort = string.Empty;
					if (PgNewPath == string.Empty)
					{
						#region DownloadInstaller
						// With no target installed yet, an installer is fetched or reused from the
						// current directory and installed next to the current server.
						InstallerInfos ii = _DownloadPgSql(LogWriter, CurrentPgVersion);

						string fullInstallerPath = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + ii.FileName;

						#endregion

						#region Compute New Install Path

						// A 64-bit machine with a 32-bit installer installs under Program Files
						// (x86). The folder name is the installer's major version.
						bool x64 = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine).ToString() != "x86";
						string rootDrive = Path.GetPathRoot(Environment.SystemDirectory);
						if (x64 && !ii.Is64Bits)
							PgNewPath = rootDrive + @"Program Files (x86)" + Path.DirectorySeparatorChar + "PostgreSQL" + Path.DirectorySeparatorChar + ii.MajorVersion;
						else
							PgNewPath = rootDrive + @"Program Files" + Path.DirectorySeparatorChar + "PostgreSQL" + Path.DirectorySeparatorChar + ii.MajorVersion;

						#endregion
						#region Ensure Port is different for coexistance

						bool existsNewerPg = false;
						string PgNewConfigFile = PgNewPath + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "postgresql.conf";
						// If a server already lives at the target path with its own configuration,
						// the new one gets the current port plus one (5432 gives 5433) so both can
						// run. After install, its configuration is rewritten and the service
						// restarted when the installed port differs.
						if (Directory.Exists(PgNewPath) 
						    && File.Exists(PgNewConfigFile)
						    && PgNewPath != PgPath)
						{
							PgNewPort = (int.Parse(DefaultPort) + 1).ToString();
							existsNewerPg = true;
						}
						
						Log(LogWriter, "Installation de la dernière version du gestionnaire de bases de données");
						_InstallPgSql(fullInstallerPath, CurrentPGService.Owner, NewPassword, PgNewPort);
						if (existsNewerPg)
						{
							string InstalledPort = _ReadPortFromConfigFile(PgNewConfigFile);
							if (InstalledPort != string.Empty && InstalledPort != PgNewPort)
							{
								PostgreSqlUtils.UpdatePortFromConfig(PgNewConfigFile, InstalledPort, PgNewPort);
								ServiceInfos PgServiceNew = _GetPostgreSQLServiceWithPath(PgNewPath);
								ServiceUtils.StopService(PgServiceNew.ServiceName);
								ServiceUtils.StartService(PgServiceNew.ServiceName);
							}
						}
						#endregion
						#region Delete Installer
						// The installer is deleted through _SecureDeleteFile, with up to three
						// attempts 1.5 seconds apart. A third failure is logged, and the run
						// continues.
						if (ii.DeleteAfterInstall)
						{
							bool ok2DeleteInstaller = false;
							int delAttempt = 0;
							do
							{
								try
								{
									if (File.Exists(fullInstallerPath))
									{
										string res = _SecureDeleteFile(fullInstallerPath);
										if (res == "")
											ok2DeleteInstaller = true;
										else
											throw new Exception(res);
									}
								}
								catch (Exception ex)
								{
									delAttempt++;
									if (delAttempt == 3)
									{
										Log(LogWriter, "Erreur durant la suppression du fichier d'installation de PostgreSQL !");
										Log(LogWriter, ex.Message);
										break;
									}
									else
										System.Threading.Thread.Sleep(1500);
								}
							} while(ok2DeleteInstaller == false
							        && delAttempt < 3);
						}
						#endregion
					}
					else
					{
						// An already-installed target only needs its port read from its own
						// postgresql.conf; a missing file or port aborts.
						string PgNewSettings = PgNewPath + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "postgresql.conf";
						if (File.Exists(PgNewSettings) == false)
							throw new ArgumentException("Impossible de lire la configuration du nouveau service !");
						string InstalledPort = _ReadPortFromConfigFile(PgNewSettings);
						if (InstalledPort == string.Empty)
							throw new ArgumentException("Impossible de lire la configuration du nouveau service !");
						PgNewPort = InstalledPort;
					}
						
					#region Setting password for the new postgreSQL
					// The new server's service and its postgres role get the same password, so one
					// credential opens both servers from here on.
					ServiceInfos PgServiceNew1 = _GetPostgreSQLServiceWithPath(PgNewPath);
					if (PgServiceNew1 == null)
						throw new ArgumentException("Impossible de trouver le nouveau service de bases de données !");
					_ExexcuteCmdAsRoot(string.Format("sc config \"{0}\" password= {1}", PgServiceNew1.ServiceName, NewPassword));
					PostgreSqlUtils.DefineRolePassword(PgNewPath, PgServiceNew1.ServiceName, PgNewPort, "postgres", NewPassword);								
					#endregion

					// Outside resync mode, replication is stopped before the data copy and the
					// port swap.
					if (!Resync)
					{
						LogInLine(LogWriter, "Arrêt du service de réplication : ");
						ServiceUtils.StopService(rep.ServiceName);
						Log(LogWriter, "OK");
					}
					if (SimpleUpgrade)
					{
						Log(LogWriter, "Migration des données");
						// DataMigrator receives both servers' paths and ports, the source size,
						// the service account and the shared password.
						DataMigrator dm = new DataMigrator(LogWriter, PgPath, PgNewPath, DefaultPort, PgNewPort, DirSize, CurrentPGService.Owner, NewPassword);
						dm.Run();
					}
					
					//New serveur must be shut down
					ServiceUtils.StopService(PgServiceNew1.ServiceName);
					// Both servers are stopped before their configuration files are edited.
					ServiceUtils.StopService(CurrentPGService.ServiceName);

					// The new server takes over the old port and receives the old pg_hba.conf.
					// Every replication configuration then uses the new install's bin folder for
					// its tools, and the XML is saved back.
					if (PgNewPath != PgPath)
					{
						//Modification des ports de postgres
						PostgreSqlUtils.UpdatePortFromConfig(PgNewPath + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "postgresql.conf", PgNewPort, DefaultPort);
						
						//Récupération du fichier d'accréditation
						PostgreSqlUtils.SyncPgHba(PgPath + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "pg_hba.conf", PgNewPath + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "pg_hba.conf");
						
						//Modification de la configuration du service de réplication

						foreach (RepConfig rcs in rcc.RepServices)
							rcs.BddSaveUtilities = PgNewPath + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar;
						rcc.SaveToXmlFile(@"C:\etc\rensaren\repdconf.xml");
					}
					if (!Resync)
					{
						Log(LogWriter, "\r\nRedémarrage des services");
						ServiceUtils.StartService(PgServiceNew1.ServiceName);
						ServiceUtils.StartService(rep.ServiceName);
						// Each replicator must answer a "profiles" request after the restart. Any
						// failure throws before the old server is uninstalled.
						foreach (RepConfig rcs in rcc.RepServices)
						{
							string res = CheckRepDbStatus(rcs.ListenPort);
							if (res != "")
								throw new Exception("La migration des données à echouée !");
						}
						Log(LogWriter, "Les nouvelles données semblent intègres, l'ancien gestionnaire de bases de données va être supprimé");
					}
					#region UninstallPg

					if (PgNewPath != PgPath)
					{
						string uninstallerError = "";
						try
						{
							LogInLine(LogWriter, "Désinstallation de l'ancien gestionnaire de bases de données : ");
							// An exception here leaves uninstallerError empty, so directory
							// deletion is still attempted. A returned message skips the deletion
							// and is only logged.
							uninstallerError = PostgreSqlUtils.UninstallPostgreSQL(PgPath);
						}
						catch (Exception ex)
						{
							Log(LogWriter, "Erreur durant la désinstallation de PostgreSQL !");
							Log(LogWriter, ex.Message);
						}
						
						if (uninstallerError == "")
						{
							// Same three-attempt, 1.5-second retry as for the installer. A missing
							// directory counts as deleted.
							bool ok2DeleteInstallDir = false;
							int delAttempt = 0;
							do
							{
								try
								{
									if (Directory.Exists(PgPath))
										Directory.Delete(PgPath, true);
									ok2DeleteInstallDir = true;
								}
								catch (Exception ex)
								{
									delAttempt++;
									if (delAttempt == 3)
									{
										Log(LogWriter, "Erreur durant la suppression de l'ancien répertoire d'installation de PostgreSQL !");
										Log(LogWriter, ex.Message);
										break;
									}
									else
										System.Threading.Thread.Sleep(1500);
								}
							} while(ok2DeleteInstallDir == false && delAttempt < 3);
							Log(LogWriter, "OK");
						}
						else
						{
							Log(LogWriter, uninstallerError);
						}
					}
					#endregion

					// The new server starts empty. For each configuration, the users of
					// SQLServerURL and SQLServerROURL and a database owned by the first are
					// created, then replication restarts to fill it.
					if (Resync && PgNewPath != PgPath)
					{
						LogInLine(LogWriter, "Préparation de la nouvelle base de données : ");
						ServiceUtils.StartService(PgServiceNew1.ServiceName);
						foreach (RepConfig rcs in rcc.RepServices)
						{
							// Single quotes in passwords are doubled for the SQL literal, so O'k
							// becomes O''k. User and database names go in as they are.
							string sql = string.Format("CREATE USER {0} WITH PASSWORD '{1}'", rcs.SQLServerURL.User, rcs.SQLServerURL.Password.Replace("'", "''"));
							PostgreSqlUtils.ExecuteQuery("postgres", NewPassword, "localhost", rcs.SQLServerURL.Port, "postgres", sql);
							sql = string.Format("CREATE USER {0} WITH PASSWORD '{1}'", rcs.SQLServerROURL.User, rcs.SQLServerROURL.Password.Replace("'", "''"));
							PostgreSqlUtils.ExecuteQuery("postgres", NewPassword, "localhost", rcs.SQLServerROURL.Port, "postgres", sql);

							sql = string.Format("CREATE DATABASE {0} OWNER {1}", rcs.SQLServerURL.Path, rcs.SQLServerURL.User);
							PostgreSqlUtils.ExecuteQuery("postgres", NewPassword, "localhost",rcs.SQLServerURL.Port, "postgres", sql);
						}
						Log(LogWriter, "OK");
						Log(LogWriter, "\r\nRedémarrage du service de réplication.");
						ServiceUtils.StartService(rep.ServiceName);
                        Log(LogWriter, "Le service est démarré la resynchronisation locale va débuter.");
                        Console.WriteLine("Appuyez sur une touche pour quitter");
                        Console.ReadKey();
					}
					else
					{
						Console.WriteLine("La migration du gestionnaire de bases de données a été réalisée avec succès !");
                        Console.WriteLine("Appuyez sur une touche pour quitter");
                        Console.ReadKey();
					}
				}
				catch (Exception ex)
				{
					// Any exception from the steps ends the run with code 1 after logging the
					// message. Steps already done are not undone.
					Log(LogWriter, ex.Message);
					Console.WriteLine("Erreur :" + ex.Message);
                    Console.WriteLine(ex.InnerException);
                    Console.WriteLine(ex.StackTrace);
                    Console.WriteLine("Appuyez sur une touche pour quitter");
                    Console.ReadKey();
					return 1;
				}
			}
			return 0;
		}

		private static void Log(StreamWriter Log, string Message)
		{
			Console.WriteLine(Message);
			Log.WriteLine(Message);
		}
		
		/// <summary>
		/// Writes without a newline, so the next Log call completes the same line with its "OK".
		/// </summary>
		private static void LogInLine(StreamWriter Log, string Message)
		{
			Console.Write(Message);
			Log.Write(Message);
		}
		
		/// <summary>
		/// FolderBrowserDialog runs on a dedicated STA thread, and the hidden topmost owner form
		/// keeps it in front of the console. Join blocks until the dialog closes; cancelling
		/// returns an empty string.
		/// </summary>
		private static string _AskForPgDirectory()
        {
            string path = string.Empty;
            System.Threading.Thread t = new Thread(
                delegate()
                {
                    Form proprietaire = new Form();
					proprietaire.TopMost = true;
                    proprietaire.Visible = false;
                    FolderBrowserDialog fbd = new FolderBrowserDialog();
                    fbd.Description = "Selectionnez le repertoire d'installation de la version courante de PostgreSQL.";
                    fbd.ShowNewFolderButton = false;
                    if (fbd.ShowDialog(proprietaire) == DialogResult.OK)
                        path = fbd.SelectedPath;
                });
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start();
            t.Join();
			return path;
		}
		
		/// <summary>
		/// Sends the "localresync check" query over the replication protocol. Any answer other than
		/// OK throws, and the stream is closed either way.
		/// </summary>
		private static void CheckLocalResync(TemplateObjet.ProgressTraitment Source, string Host, short Port)
		{
			RepStream st = new RepStream();
			try
			{
				st.Open(Source, Host, Port);
				RepMessage rs = st.Send(Source, TALDABEXPacket.BuildQuery("localresync check"));
				if (rs.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
					throw new Exception("Impossible de déclencher la resynchronisation du réplicateur ! " + rs.StrErr);
			}
			finally
			{
				st.Close();
			}
		}
		
		private static void SetResync(string User, string Password, string Host, ushort Port, string Database)
		{
			// ExecuteQuery's result "0" means success. "23505" is PostgreSQL's unique-violation
			// code, meaning the UPGRADEDB row already exists, so that row is updated to '1'
			// instead.
			string ret = PostgreSqlUtils.ExecuteQuery(User, Password, Host, Port, Database, "INSERT INTO internaldatas (data_name, data_value) VALUES ('UPGRADEDB', '1')");
			if (ret != "0")
			{
				if (ret == "23505")
				{
					//Violation de clé - Déjà présente
					string ret2 = PostgreSqlUtils.ExecuteQuery(User, Password, Host, Port, Database, "UPDATE internaldatas SET data_value = '1' WHERE data_name= 'UPGRADEDB'");
					if (ret2 != "0")
						throw new Exception("Impossible de déclencher la resynchronisation du réplicateur ! " + ret2);
				}
				else
					throw new Exception("Impossible de déclencher la resynchronisation du réplicateur ! " + ret);
			}
		}
		
		private static string[] ReadAdminPasswordFromDb(string User, string Password, string Host, ushort Port, string Database)
		{
			// Returns the two columns of the first matching profil row. Any failure, including an
			// empty result, is rethrown with database, host, port and user in the message.
			string[] ret = new string[2] {"", ""};
			NpgsqlConnectionStringBuilder csb = new NpgsqlConnectionStringBuilder();
			csb.Username = User;
			csb.Password = Password;
			csb.Host = Host;
			// Port 0 falls back to PostgreSQL's default port, 5432.
			if (Port == 0)
				csb.Port = 5432;
			else
				csb.Port = Port;
			csb.Database = Database;
			NpgsqlConnection cnx = new NpgsqlConnection(csb.ToString());
			try
			{
				cnx.Open();
				NpgsqlCommand cmd = cnx.CreateCommand();
				cmd.CommandText = "SELECT utilisateur, password FROM profil WHERE no_profil = 16384";
				NpgsqlDataReader dr = cmd.ExecuteReader();
				dr.Read();
				ret[0] = dr.GetString(0);
				ret[1] = dr.GetString(1);
				return ret;
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Erreur lors de la lecture de la base de données '{0}' sur '{1}:{2}' avec l'utilisateur '{3}' : {4}", Database, Host, csb.Port, User, ex.Message));
			}
			finally
			{
				cnx.Close();
			}
		}
		
		private static void _SetServiceAuto(string Service)
		{
			_ExexcuteCmdAsRoot("sc config \"" + Service + "\" start= auto");
		}
		
		/// <summary>
		/// Runs the command through cmd /c, waits for it and returns its exit code. Callers treat a
		/// non-zero code as failure.
		/// </summary>
		private static int _ExexcuteCmdAsRoot(string Command)
		{
			Process p = new Process();
							p.StartInfo = new ProcessStartInfo("cmd", @"/c" + Command);
							p.StartInfo.UseShellExecute = false;
							p.StartInfo.Verb = "runas";
							p.StartInfo.RedirectStandardOutput = true;
							p.StartInfo.RedirectStandardError = true;
							p.Start();
			p.WaitForExit();
			return p.ExitCode;
		}
		
        private static string CheckRepDbStatus(short Port)
        {
            return CheckRepDbStatus("localhost", Port);
        }
		/// <summary>
		/// Sends "profiles" to the replicator and ignores its certificate. If that fails, the whole
		/// attempt is made once more. Returns an empty string on OK, otherwise the answer code with
		/// its error text or the exception message.
		/// </summary>
		private static string CheckRepDbStatus(string Host, short Port)
		{
			RepStream rs = new RepStream();
            RepClient.OpenConfig rcc = new OpenConfig();
            rcc.ignore_certificate = true;
            rcc.register_certificate = false;
            string lastError = "";
			try
			{
                rs.Open(new TemplateObjet.ProgressTraitment(), Host, "", "", rcc, Port);
				RepMessage rm = rs.Send(new TemplateObjet.ProgressTraitment(), "profiles");
				if (rm.AnswerCode == RepClient.RepMessaging.RepProtocol.OK)
					return "";
				else
					lastError = rm.AnswerCode + " - " + rm.StrErr;
            }
            catch (Exception ex)
			{
				lastError = ex.Message;
			}
			finally
			{
				rs.Close();
			}
            if (lastError != "")
            {
                rs = new RepStream();
                try
                {
                    rs.Open(new TemplateObjet.ProgressTraitment(), Host, "", "", rcc, Port);
                    RepMessage rm = rs.Send(new TemplateObjet.ProgressTraitment(), "profiles");
                    if (rm.AnswerCode == RepClient.RepMessaging.RepProtocol.OK)
                        return "";
                    else
                        return rm.AnswerCode + " - " + rm.StrErr;
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
                finally
                {
                    rs.Close();
                }
            }
            return lastError;
		}
		
		/// <summary>
		/// The drive name must match exactly, e.g. "C:\". Returns -1 when no ready drive matches.
		/// </summary>
		private static long _GetTotalFreeSpace(string driveName)
		{
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				if (drive.IsReady && drive.Name == driveName)
				{
					return drive.TotalFreeSpace;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Each cryptographically random byte picks a character modulo the alphabet length of 60.
		/// Byte 200 gives 200 % 60 = 20, the character at index 20.
		/// </summary>
		private static string _CreateRandomPassword(int passwordLength)
		{
			char[] password = new char[passwordLength];
			byte[] randomBytes = new byte[passwordLength];
			using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
				random.GetBytes(randomBytes);
			for (int charIndex = 0; charIndex < passwordLength; charIndex++)
			{
				password[charIndex] = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNOPQRSTUVWXYZ0123456789"[randomBytes[charIndex] % "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNOPQRSTUVWXYZ0123456789".Length];
			}
			return new string(password);
		}
		
		private static string _ReadPortFromConfigFile (string PathToConf)
		{
			using (StreamReader sr = new StreamReader(PathToConf))
			{
				while (sr.Peek() >= 0)
                {
					string line = sr.ReadLine();
					// Only lines starting exactly with "port =" count. Text after a tab is cut and
					// the rest trimmed, so "port = 5432\t# c" gives "5432". "#port =" does not
					// match, and no match returns an empty string.
					if (line.StartsWith("port ="))
					{
						string ret = line.Substring("port =".Length);
						int tabPos = ret.IndexOf('\t');
						if (tabPos >= 0)
							ret = ret.Substring(0, tabPos);
						return ret.Trim();
					}
				}
			}
			return "";
		}
		
		/// <summary>
		/// Scans every Windows service through WMI, turning slashes into backslashes before looking
		/// for the path and pg_ctl.exe. The first two characters of the log-on name are dropped, so
		/// ".\postgres" gives "postgres". Returns null when no service matches.
		/// </summary>
		private static ServiceInfos _GetPostgreSQLServiceWithPath(string PostgreSqlPath)
		{
			SelectQuery sQuery = new SelectQuery("Win32_Service");
			ManagementObjectSearcher mgmtSearcher = new ManagementObjectSearcher(sQuery);
			foreach (ManagementObject mgmtObj in mgmtSearcher.Get())
			{
				string pathName = mgmtObj["PathName"].ToString().Replace('/', '\\');
				if (pathName.Contains(PostgreSqlPath))
				{
					int pos = pathName.IndexOf("pg_ctl.exe");
					if (pos > 0)
					{
						string startName = mgmtObj["StartName"].ToString();
						return new ServiceInfos(mgmtObj["Name"].ToString(), startName.Substring(2));
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// First service whose lower-cased command line contains the replication executable name.
		/// The log-on name is kept whole; returns null when none matches.
		/// </summary>
		private static ServiceInfos _GetRepService()
		{
			SelectQuery sQuery = new SelectQuery("Win32_Service");
			ManagementObjectSearcher mgmtSearcher = new ManagementObjectSearcher(sQuery);
			foreach (ManagementObject mgmtObj in mgmtSearcher.Get())
			{
				string pathName = mgmtObj["PathName"].ToString().ToLower();
				if (pathName.Contains("rensarenrepservice.exe"))
				{
					return new ServiceInfos(mgmtObj["Name"].ToString(), mgmtObj["StartName"].ToString());
				}
			}
			return null;
		}
		
		/// <summary>
		/// Sums file lengths recursively, skipping any file whose size cannot be read.
		/// </summary>
		private static long _GetDirectorySize(string p) 
		{ 
			string[] a = Directory.GetFiles(p, "*.*", SearchOption.AllDirectories);
			long b = 0;
			foreach (string name in a) 
			{ 
				try
				{
					FileInfo info = new FileInfo(name); 
					b += info.Length; 
				}
				catch {}
			} 
			return b; 
		}

        /// <summary>
        /// Result of _DownloadPgSql: the installer's file name in the current directory, its major
        /// version (first three characters of its version), whether Main deletes it after install,
        /// and whether it is 64-bit.
        /// </summary>
        public class InstallerInfos
        {
            public string FileName;
            public string MajorVersion;
            public bool DeleteAfterInstall;
            public bool Is64Bits;
            public InstallerInfos(string FileName, string MajorVersion, bool DeleteAfterInstall, bool Is64Bits)
            {
                this.FileName = FileName;
                this.MajorVersion = MajorVersion;
                this.DeleteAfterInstall = DeleteAfterInstall;
                this.Is64Bits = Is64Bits;
            }
        }

        /// <summary>
        /// Name and size of one entry in the FTP listing.
        /// </summary>
        public class FileInf
        {
            public string FileName;
            public long FileSize;
            public FileInf(string FileName, long FileSize)
            {
                this.FileName = FileName;
                this.FileSize = FileSize;
            }
        }
		
		/// <summary>
		/// Lists the installer folder anonymously. In each line, the last space-separated field is
		/// taken as the name and field 9 as the size. Up to three attempts are made; after the
		/// third failure the list is returned empty.
		/// </summary>
		private static List<FileInf> _GetDownloadableFiles()
		{
			List<FileInf> res = new List<FileInf>();

            bool ok2Try = false;
            int numTry = 0;
            while (!ok2Try)
            {
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://files.example/resources/postgresql/");
                request.Method = "LIST";
                request.Credentials = new NetworkCredential("anonymous", "");
                request.KeepAlive = false;
                FtpWebResponse response = null;
                try
                {
                    res.Clear();
                    response = (FtpWebResponse)request.GetResponse();
                    using (StreamReader s = new StreamReader(response.GetResponseStream()))
                    {
                        string line;
                        do
                        {
                            line = s.ReadLine();
                            if (line != null)
                            {
                                string[] fields = line.Split(' ');
                                res.Add(new FileInf(fields[fields.Length - 1], long.Parse(fields[9])));
                            }
                        }
                        while (line != null);
                        ok2Try = true;
                    }
                }
                catch (Exception)
                {
                    numTry++;
                }
                finally
                {
                    if (response != null)
                        response.Close();
                }
                if (numTry == 3)
                    ok2Try = true;
            }
            return res;
		}
		
        private static InstallerInfos _DownloadPgSql(StreamWriter LogFile, string CurrentVersion)
        {
            List<FileInf> fileInfos = _GetDownloadableFiles();
            bool useX64 = true;
            // The x64 installer is chosen only on a 64-bit machine reporting more than 4096 MB of
            // available memory. A zero reading aborts.
            bool x64 = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE", EnvironmentVariableTarget.Machine).ToString() != "x86";
            PerformanceCounter ramCounter = new PerformanceCounter("Memory", "Available MBytes");
            float memAvail = 0.0f;
            memAvail = ramCounter.NextValue();
            if (memAvail == 0.0f)
                throw new NotSupportedException("Impossible de déterminer la quantitée de mémoire vive présente sur la machine !");

            int mem = int.Parse(memAvail.ToString());

            if (x64 == true && mem > 4096)
                useX64 = true;
            else
                useX64 = false;

            string suffixe = string.Empty;
            if (useX64)
                suffixe = "x64*";

            List<string> alreadyAvailable = new List<string>();

            // Local installers are sorted in reverse string order, so index 0 is taken as the
            // newest.
            alreadyAvailable.AddRange(Directory.GetFiles(Directory.GetCurrentDirectory(), "postgresql-*" + suffixe + ".exe", SearchOption.TopDirectoryOnly));
            alreadyAvailable.Sort();
            alreadyAvailable.Reverse();

            TemplateObjet.NaturalComparer comp = new TemplateObjet.NaturalComparer();

            // With an empty FTP listing, the newest local installer is used only if its version is
            // above the current one. That file is not deleted after install.
            if (fileInfos.Count == 0)
            {
                Log(LogFile, "Impossible de lister les fichiers sur le serveur FTP !");
                if (alreadyAvailable.Count == 0)
                    throw new Exception("Aucun installeur disponible !");
                string pgPath = Path.GetFileName(alreadyAvailable[0]);
                string tmpV = pgPath.Replace("postgresql-", "");
                if (comp.Compare(tmpV, CurrentVersion) > 0)
                    return new InstallerInfos(Path.GetFileName(alreadyAvailable[0]), tmpV.Substring(0, 3), false, useX64);
                else
                    throw new Exception("L'installeur trouvé est d'une version précédente !");
            }
            else if (fileInfos.Count != 2)
                throw new Exception("Installeurs introuvables sur le serveur FTP !");
            
            // The server must list exactly two installers. The one containing "x64" is picked when
            // useX64 is set, and the other one otherwise.
            FileInf fi = null;
            if (fileInfos[0].FileName.Contains("x64"))
            {
                if (useX64) fi = fileInfos[0];
                else fi = fileInfos[1]; 
            }
            else
            {
                if (useX64) fi = fileInfos[1];
                else fi = fileInfos[0]; 
            }

            // The version is the text between "postgresql-" and "-windows" in the file name.
            string versionAvailable = fi.FileName.Substring("postgresql-".Length);
            versionAvailable = versionAvailable.Substring(0, versionAvailable.IndexOf("-windows"));

            // This value becomes DeleteAfterInstall. It is false when a rejected local installer
            // was deleted here and true otherwise; a reused local file returns false directly.
            bool OldInstaller = true;

            if (alreadyAvailable.Count > 0)
            {
                string pgPath = Path.GetFileName(alreadyAvailable[0]);
                string tmpV = pgPath.Replace("postgresql-", "");
                FileInfo fileInfo = new FileInfo(pgPath);
                
                // A local installer is reused only if its version is at least the listed one and
                // its size equals the listed size. Otherwise it is deleted.
                if (comp.Compare(tmpV, versionAvailable) >= 0
                    && fileInfo.Length == fi.FileSize)
                {
                    Log(LogFile, string.Format("Utilisation du fichier {0} trouvé sur le disque", pgPath));
                    return new InstallerInfos(pgPath, tmpV.Substring(0, 3), false, useX64);
                }
                else
                {
                    _SecureDeleteFile(alreadyAvailable[0]);
                    OldInstaller = false;
                }
            }
            if (comp.Compare(CurrentVersion, versionAvailable) > 0)
                throw new Exception("Impossible de mettre à jour PostgreSQL, vous possédez déjà une version supérieure ou égale !");

            Log(LogFile, "Téléchargement de " + fi.FileName);
            string newFile = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + fi.FileName;
            // A file of exactly the listed size is used without downloading. A file of any other
            // size is deleted and fetched again.
            if (File.Exists(newFile))
            {
                FileInfo fiPg = new FileInfo(newFile);
                if (fiPg.Length == fi.FileSize)
                {
                    Log(LogFile, "Le fichier existe déjà, il ne sera pas re-téléchargé !");
                    return new InstallerInfos(fi.FileName, versionAvailable.Substring(0, 3), OldInstaller, useX64);
                }
                else
                    _SecureDeleteFile(newFile);
            }
            int tentatives = 0;
            bool okFtp = false;
            long startPos = 0;
            while (okFtp == false)
            {
                try
                {
                    FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://files.example/resources/postgresql/" + fi.FileName);
                    request.Method = WebRequestMethods.Ftp.DownloadFile;
                    // Each retry resumes at startPos, the count of bytes already written, and
                    // appends to the file. A third failure throws.
                    request.ContentOffset = startPos;
                    request.UseBinary = true;
                    request.UsePassive = true;
                    using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                    {
                        using (Stream stream = response.GetResponseStream())
                        {
                            Stream writer = null;
                            if (File.Exists(newFile))
                            {
                                writer = File.Open(newFile, FileMode.Append);
                                writer.Seek(startPos, SeekOrigin.Begin);
                            }
                            else
                                writer = File.Create(newFile);
                            using (writer)
                            {
                                int nRead = 0;
                                do
                                {
                                    byte[] buffer = new byte[4096];
                                    nRead = stream.Read(buffer, 0, buffer.Length);
                                    writer.Write(buffer, 0, nRead);
                                    startPos += nRead;

                                    // Progress is bytes written over the listed size: 2,048,000 of
                                    // 4,096,000 bytes prints 50%.
                                    int percent = (int)Math.Round(startPos / (double)fi.FileSize * 100);
                                    Console.Write("Progression du téléchargement : " + percent + "%\r");
                                }
                                while (nRead > 0);
                                okFtp = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    tentatives++;
                }
                if (tentatives == 3)
                    throw new InvalidOperationException("Erreur pendant le téléchargement de " + fi.FileName);
            }
            return new InstallerInfos(fi.FileName, versionAvailable.Substring(0, 3), OldInstaller, useX64);
        }
		
		private static void _InstallPgSql(string InstallerPath, string PostgresAccount, string PostgresPassword, string Port)
		{
			// Unattended install with the service account as superuser, the shared password for
			// both the service and the superuser, and the given port.
			string[] args2 = new string[10] { 
					"--unattendedmodeui minimal", 
					"--mode unattended", 
					"--installer-language fr", 
					"--superaccount " + PostgresAccount, 
					string.Format("--serviceaccount \"{0}\"", PostgresAccount), 
					string.Format("--servicepassword \"{0}\"", PostgresPassword), 
					"--create_shortcuts 1", 
					string.Format("--superpassword \"{0}\"", PostgresPassword), 
					string.Format("--serverport {0}", Port), 
					"--locale \"French, France\""};
			StringBuilder sb = new StringBuilder();
			foreach (string a in args2)
			{
				sb.Append(a);
				sb.Append(" ");
			}
			Process p = new Process();
			p.StartInfo = new ProcessStartInfo(InstallerPath, sb.ToString());
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.RedirectStandardError = true;
			p.Start();
			// Read before the wait, so a full error pipe cannot stall the installer.
			string erreur = p.StandardError.ReadToEnd();
			p.WaitForExit();
			// A non-zero exit code throws with the code and the installer's error output.
			if (p.ExitCode != 0)
				throw new Exception("Erreur pendant l'installation de PostgreSQL ! Erreur retournée :" + p.ExitCode + " " + erreur);
			else
				return;
		}
		
		private static List<string> _DetectPgSql()
		{
			// Every subfolder of Program Files\PostgreSQL and Program Files (x86)\PostgreSQL on
			// every logical drive is a candidate.
			List<string> res = new List<string>();
			string[] drives = System.Environment.GetLogicalDrives();
			foreach (string drive in drives)
			{
				string driveDir = drive + "Program Files" + Path.DirectorySeparatorChar + "PostgreSQL";
				if (Directory.Exists(driveDir))
					res.AddRange(Directory.GetDirectories(driveDir));
				driveDir = drive + "Program Files (x86)" + Path.DirectorySeparatorChar + "PostgreSQL";
				if (Directory.Exists(driveDir))
					res.AddRange(Directory.GetDirectories(driveDir));
			}
			return res;
		}
		#region SecureFileSystem

		private static string _SecureDeleteFile(string Path) 
		{
			string res = "";
			try
			{
				// Deletes through cmd del. Returns an empty string for exit code 0, otherwise an
				// error message or the exception text.
				if (_ExexcuteCmdAsRoot("del \"" + Path + "\"") > 0)
					res = "Erreur durant la supression du fichier : " + Path;
			}
			catch (Exception ex)
			{
				res = ex.Message;
			}
			return res;
		}

		#endregion
	}
}
