/*
 * Installs the replication service and prepares its PostgreSQL database. Install runs in a fixed
 * order: it stops and removes any existing service, then creates or reuses the database, deploys
 * the embedded SQL scripts, and creates the licence and data directories. It then stores
 * certificates, unzips and registers the Windows service, writes repdconf.xml, opens firewall
 * ports and starts the service. Database work goes through PgSqlWork objects registered with the
 * install Traitment, and each one's DataBaseReady handler does the actual SQL. The steps share
 * state through SetupWindow.Parametres, whose database name, user names and passwords are filled
 * in by earlier steps and read by later ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;
using System.ServiceProcess;
using SetupRensaren.Utilitaire;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using TemplateObjet;
using Npgsql;
using NetworkLayer.Utilitaires;
using RepClient;

namespace SetupRensaren.Components
{
	/// <summary>
	/// Composant d'installation du service de réplication.
	/// </summary>
	public class Replicateur : TComponent
	{
		/// <summary>
		/// Windows service name; the sc config call in Install spells out the same text literally
		/// instead of using this constant.
		/// </summary>
		protected const string rep_service_name = "Service de réplication Rensaren";
		/// <summary>
		/// Subfolder under Parametres.InstallPath; the archive is unzipped there and InstallUtil is
		/// pointed at RensarenRepService.exe inside it.
		/// </summary>
		string _DirectoryName = "ServiceReplication";
        /// <summary>
        /// Set to true by Install when a database name was supplied; CreateUsers and GiveReadRights
        /// then also give the read-write user ownership of the database and its tables.
        /// </summary>
        bool _bUseExistingDatabase = false;

		protected override string GetId()
		{
			return "SR";
		}
		protected override string GetName()
		{
			return Utils.Translate( "Service de réplication");
		}
		protected override string GetDescription()
		{
			return Utils.Translate( "Les services de réplications, qu'ils soient superviseurs ou simples relais, assurent la propagation quasi instantanée de vos données vers toutes vos autres boutiques.");
		}
		protected override string GetFileName()
		{
			// The archive to deploy is located at run time by ArchiveSearcher rather than being a
			// fixed file name.
			return ArchiveSearcher.LookForArchive();
		}
		protected override bool GetToInstall()
		{
			return true;
		}
		protected override string GetIconeLnk()
		{
			return "replicateur";
		}
		protected override decimal GetFileSize()
		{
			return 12;
		}
		protected override int GetPriority()
		{
			return 1000;
		}
		public override string ToString()
		{
			return this.Name;
		}
		protected override SetupElement[] GetSetupElements()
		{
			return new SetupElement[] { new ConfReplicateur(), new Certificat(), new ParamGestionBase() };
		}

		protected void SaveCertificat(string Filename)
		{
			// Export is called with no password, so the PKCS#12 data is written unprotected; this
			// is consistent with the empty P12Password written to repdconf.xml.
			byte[] mdata = SetupWindow.Parametres.Certificate.Export(X509ContentType.Pfx);
			// FileMode.Create replaces any file already at this path.
			FileStream fs = new FileStream(Filename, FileMode.Create);
			try
			{
				fs.Write(mdata, 0, mdata.Length);
				fs.Flush();
			}
			finally
			{
				fs.Close();
			}
		}

		/// <summary>
		/// Adds a supervisor certificate to server-keys.xml in base_path, creating the list if the
		/// file does not exist yet.
		/// </summary>
		protected void AuthorizeCertificat( string base_path, X509Certificate2 certificate )
		{
			string filename = base_path + Path.DirectorySeparatorChar + "server-keys.xml";
			try 
			{
				RepServerCerts authorized_certificates;
				if (File.Exists(filename))
				{
					using(Stream fs = File.Open(filename, FileMode.Open))
					{
						authorized_certificates = SerializableXml<RepServerCerts>.LoadFromXML(fs);
					}
				}
				else
				{
					authorized_certificates = new RepServerCerts();
				}
				// The whole list, old entries plus the new certificate, is written back;
				// FileMode.Create truncates the previous file first.
				authorized_certificates.Add(certificate);
				using(Stream fs = File.Open(filename, FileMode.Create))
				{
					authorized_certificates.SaveAsXML(fs);
				}
			}
			catch(Exception ex)
			{
				// Any failure, including unreadable XML, is rethrown as one message that joins the
				// cause, its stack trace and the file path.
				throw new Exception( Utils.StringFormat( "Erreur durant l'autorisation du service superviseur : {0}. Fichier : {1}", ex.Message+"\r\n"+ex.StackTrace, filename ));
			}
		}


		/// <summary>
		/// Connects to the BDD_Connect database as the root login so a new database and its users
		/// can be created from there.
		/// </summary>
		void CreateDatabase( Traitment Source )
		{
			// When both user names are already filled in, this returns at once and no database or
			// user is created here.
			if( SetupWindow.Parametres.BDD_UserRO!="" && SetupWindow.Parametres.BDD_UserRW!="" )
				return;
			PgSqlWork create_db = new PgSqlWork( SetupWindow.Parametres.SGBDM_HOST,
				SetupWindow.Parametres.BDD_Connect,	SetupWindow.Parametres.BDD_ROOT_Login, SetupWindow.Parametres.BDD_ROOT_Pass, 
				SetupWindow.Parametres.SGBDM_PORT );
			// The SQL runs in create_db_DataBaseReady, which receives this PgSqlWork as its
			// SqlSource.
			create_db.DataBaseReady+=new PgSqlWork.DatabaseReadyHandler(create_db_DataBaseReady);
			Source.Register( create_db );
			create_db.Execute();
		}

		void create_db_DataBaseReady(PgSqlWork SqlSource)
		{
			// Captured once before the loop: only when no name was given is BDD_Name overwritten
			// with each candidate tried.
			bool makename = (SetupWindow.Parametres.BDD_Name=="");

			//------------------------------------
			// Create database
			// ------------------------------------
			int i = 0;
			try
			{
				// Tries up to 30 numbered names; a duplicate-database error moves on to the next
				// number and any other error ends the loop.
				while( i<30 )
				{
					i++;
					// For product App in year Y, attempt 1 builds App_Y_1, passes it through
					// Utils.SecureString and lowercases it; attempt 2 uses App_Y_2, and so on.
					string dt = Utils.SecureString(String.Format("{0}_{1}_{2}", Application.ProductName, DateTime.Now.Year, i)).ToLower();
					if( makename )
					{
						SetupWindow.Parametres.BDD_Name = dt;
					}
					try
					{
						// This type is later written as the protocol of both SQL URLs in
						// repdconf.xml.
						SetupWindow.Parametres.SGBDM_TYPE = "pgsql-uni";
						SqlSource.ExecuteNonQuery(Utils.Translate("Création de la base de données"), String.Format("CREATE DATABASE {0} WITH ENCODING 'UTF8';", dt) );
						break;
					}
					catch( NpgsqlException connex )
					{
						// 42P04 is PostgreSQL's duplicate_database code; an NpgsqlException that
						// is not a PostgresException gives a null SqlState and is rethrown.
						if( (connex as PostgresException)?.SqlState!="42P04" )
							throw connex;
					}
				}
				if( i>=30 )
					throw new Exception( Utils.Translate("Trop de bases déjà installées") );
			}
			catch( Exception ex ){
				throw new Exception( Utils.Translate("Impossible de créer la base de données : "+ex.Message) );
			}  

			// Users are created over the server connection before it switches database, because
			// PostgreSQL roles are not tied to one database.
			CreateUsers( SqlSource );

			// ----------------------------
			// Plpgsql pour triggers       
			// ----------------------------
			try
			{
				// CREATE LANGUAGE acts on the current database, so the connection is moved to the
				// new one first.
				SqlSource.Connection.ChangeDatabase( SetupWindow.Parametres.BDD_Name );
				SqlSource.ExecuteNonQuery(Utils.Translate( "Création du langage plpgsql"), "CREATE LANGUAGE plpgsql;" );
			}
			catch( NpgsqlException plex )
			{
				// 42710 = existe déjà
				if( (plex as PostgresException)?.SqlState!="42710" )
					throw new Exception( Utils.StringFormat( "Impossible de créer le langage plpgsql : «{0}», merci de contacter votre administrateur SQL pour lui demander les droits nécessaires.", plex.Message ) ) ;
			}
			catch( Exception ex ){
				throw new Exception( Utils.StringFormat( "Erreur à l'activation du langage plpgsql sur le serveur : «{0}»", ex.Message) );
			}
		}

		/// <summary>
		/// Recuperation d'une base existante : création des utilitaires
		/// </summary>
		/// <param name="Source"></param>
		void UseDatabase( Traitment Source )
		{
			// Connects straight to the named existing database with the root login, then creates
			// users and grants rights in use_db_DataBaseReady.
			PgSqlWork base_connect = new PgSqlWork( SetupWindow.Parametres.SGBDM_HOST,
				SetupWindow.Parametres.BDD_Name, SetupWindow.Parametres.BDD_ROOT_Login, SetupWindow.Parametres.BDD_ROOT_Pass, 
				SetupWindow.Parametres.SGBDM_PORT );
			base_connect.DataBaseReady+=new PgSqlWork.DatabaseReadyHandler(use_db_DataBaseReady);
			Source.Register( base_connect );
			base_connect.Execute();
		}

		/// <summary>
		/// Users come first because GiveReadRights grants table rights to the RW and RO names that
		/// CreateUsers fills in.
		/// </summary>
		void use_db_DataBaseReady(PgSqlWork SqlSource)
		{
			//----------------------------------------------
			// Creation des utilisateurs
			// ---------------------------------------------
			CreateUsers( SqlSource );

			// -------------------------------------
			// Configuration des accès à la base
			// -------------------------------------
			GiveReadRights( SqlSource );
		}
		
		/// <summary>
		/// Creates the read-only and read-write accounts whose names are still empty, storing
		/// generated names and passwords back into Parametres.
		/// </summary>
		void CreateUsers( PgSqlWork SqlSource )
		{
			// A name the user supplied is kept as is and no account is created for it.
			bool makename_rw = (SetupWindow.Parametres.BDD_UserRW=="");
			bool makename_ro = (SetupWindow.Parametres.BDD_UserRO=="");

			//------------------------------------------
			// Create rw user
			//------------------------------------------
			try
			{
				int i = 0;
				while( i<30 )
				{
					i++;
					// Attempt i builds App_Y_i through SecureString; each generated user name then
					// adds _RO or _RW, goes through SecureString again and is lowercased.
					string dt = Utils.SecureString(String.Format("{0}_{1}_{2}", Application.ProductName, DateTime.Now.Year, i));
					if( makename_ro )
					{
						SetupWindow.Parametres.BDD_UserRO = Utils.SecureString(String.Format("{0}_RO", dt)).ToLower();
						// A fresh password is drawn on every attempt, so the stored password
						// always belongs to the name last tried.
						SetupWindow.Parametres.BDD_PassRO = Utils.CreatePassword( 7 );

					}
					if( makename_rw )
					{
						SetupWindow.Parametres.BDD_UserRW = Utils.SecureString(String.Format("{0}_RW", dt)).ToLower();
						SetupWindow.Parametres.BDD_PassRW = Utils.CreatePassword( 7 );
					}
					try
					{
						if( makename_ro )
						{
							SqlSource.ExecuteNonQuery(Utils.Translate("Création de l'utilisateur possédant les droits en lecture seule sur la base de données"), String.Format("CREATE USER {0} WITH PASSWORD '{1}';", SetupWindow.Parametres.BDD_UserRO, SetupWindow.Parametres.BDD_PassRO) );
						}
						if( makename_rw )
						{
							SqlSource.ExecuteNonQuery(Utils.Translate("Création de l'utilisateur possédant les droits en lecture et en écriture sur la base de données"), String.Format("CREATE USER {0} WITH PASSWORD '{1}';", SetupWindow.Parametres.BDD_UserRW, SetupWindow.Parametres.BDD_PassRW) );
							if( _bUseExistingDatabase )
							{
                                // For an existing database, the RW user is made owner by editing
                                // the pg_database catalog directly, with single quotes doubled in
                                // both values.
                                SqlSource.ExecuteNonQuery( Utils.Translate( "Affectation de la base de données à l'utilisateur possédant les droits en lecture et en écriture" ), String.Format( "UPDATE pg_database SET datdba = (SELECT usesysid FROM pg_shadow WHERE usename = '{0}') WHERE datname = '{1}';", SetupWindow.Parametres.BDD_UserRW.Replace( "'", "''" ), SetupWindow.Parametres.BDD_Name.Replace( "'", "''" ) ) );
							}
						}
						break;
					}
					catch( NpgsqlException connex )
					{
						// 42710 is duplicate_object, here an existing role; the loop then retries
						// with the next suffix, regenerating every name whose flag is set,
						// including one already created on this pass.
						if( (connex as PostgresException)?.SqlState!="42710" )
							throw connex;
					}
				}
				if( i>=30 )
					throw new Exception( Utils.Translate("Trop de bases déjà installées") );
			}
			catch( Exception ex ){
				throw new Exception( Utils.Translate("Impossible de créer les comptes utilisateurs du serveur de bases de données : "+ex.Message) );
			}
			// ---------------------------------------
			// Granting user full rights on database
			// ---------------------------------------
			if( makename_rw )
			{
				try
				{
					SqlSource.ExecuteNonQuery(Utils.Translate("Création des droits sur la base"), String.Format("GRANT ALL PRIVILEGES ON DATABASE \"{0}\" TO \"{1}\" WITH GRANT OPTION;", SetupWindow.Parametres.BDD_Name, SetupWindow.Parametres.BDD_UserRW)  );
				}
				catch( Exception ex ){
					throw new Exception( Utils.Translate("Impossible de créer les droits des utilisateurs sur la base de données : "+ex.Message) );
				}
			}
		}

		/// <summary>
		/// Grants table rights to both accounts: all privileges for the RW user, and SELECT for the
		/// RO user.
		/// </summary>
		void GiveReadRights( PgSqlWork SqlSource )
		{
			// ----------------------------------------
			// Donne les droits d'écriture
			// ----------------------------------------
			string table_todo;
			try
			{
				string[] TablesList = SqlSource.GetTablesList();
				// Each table from GetTablesList gets ALL PRIVILEGES for the RW user; on a reused
				// database its owner also becomes that user.
				for( int it=0; it<TablesList.Length; it++ )
				{
					table_todo = TablesList[it];
					SqlSource.ExecuteNonQuery(Utils.Translate("Création des droits en écriture sur la base"), String.Format("GRANT ALL PRIVILEGES ON TABLE {0} TO {1};", table_todo, SetupWindow.Parametres.BDD_UserRW) );
					if( _bUseExistingDatabase )
					{
						SqlSource.ExecuteNonQuery(Utils.Translate("Changement du propriétaire des tables"), String.Format("ALTER TABLE {0} OWNER TO {1};", table_todo, SetupWindow.Parametres.BDD_UserRW) );
					}
				}
			}
			catch( Exception ex ){
				throw new Exception( Utils.Translate("Impossible de créer les droits en écriture sur la base de données : "+ex.Message) );
			}

			// --------------------------------
			// Donne les droits de lecture
			// --------------------------------
			try
			{
				// The table list is fetched again for the SELECT grants, so an empty database
				// simply produces no grants.
				string[] TablesList = SqlSource.GetTablesList();
				for( int it=0; it<TablesList.Length; it++ )
				{
					table_todo = TablesList[it];
					SqlSource.ExecuteNonQuery(Utils.Translate("Création des droits en lecture sur la base"), String.Format("GRANT SELECT ON TABLE {0} TO {1};", table_todo, SetupWindow.Parametres.BDD_UserRO) );
				}
			}
			catch( Exception ex ){
				throw new Exception( Utils.Translate("Impossible de créer les droits en lecture sur la base de données : "+ex.Message) );
			}
		}

		// --------------------------
		// Création de la base
		// --------------------------
		void CreateSchema( Progress SourceInstall )
		{
			// Connects as the RW user, so CreateSchema relies on BDD_Name, BDD_UserRW and
			// BDD_PassRW having been filled in by the database step before it.
			PgSqlWork create_schema = new PgSqlWork( SetupWindow.Parametres.SGBDM_HOST,
			                                         SetupWindow.Parametres.BDD_Name,
			                                         SetupWindow.Parametres.BDD_UserRW, SetupWindow.Parametres.BDD_PassRW, 
			                                         SetupWindow.Parametres.SGBDM_PORT );
			// The Progress object travels in ContextData so the ready handler can report per-file
			// progress.
			create_schema.ContextData = SourceInstall;
			create_schema.DataBaseReady+=new PgSqlWork.DatabaseReadyHandler(create_schema_DataBaseReady);
			SourceInstall.InstallTraitment.Register( create_schema );
			create_schema.Execute();
		}

		void create_schema_DataBaseReady(PgSqlWork SqlSource)
		{
			// -------------------------------------------
			// Deploiement de la base
			// -------------------------------------------
			if( SetupWindow.Parametres.DeployBase )
			{
				// Only the deploy branch needs SourceInstall; rights are granted whether or not
				// the base is deployed.
				Progress SourceInstall = (Progress)SqlSource.ContextData;
				// ------------------------------------------
				// Construction de la liste des fichiers 
				// ------------------------------------------
				List<string> ListeFichiers = new List<string>();
				// Collects embedded resources whose names contain .Sql. after the first character.
				foreach( string ressource in System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames() )
				{
					if( ressource.IndexOf(".Sql.")>0 )
						if( ressource.ToUpper().IndexOf(".SQL")>0 )
							ListeFichiers.Add( ressource );
				}
				// Sorting by name sets the execution order, so the prefix after .Sql., such as 0_,
				// 2 or 3_, decides which script runs first.
				ListeFichiers.Sort();

				// ------------------------------------------
				// Déploiement des fichiers dans la base
				// ------------------------------------------
				string	file_todo="";
				int i = 0;
				
				try{
					foreach( string file_todo_temp in ListeFichiers )
					{
						file_todo = file_todo_temp;
						Stream st = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(file_todo);
						try
						{
							bool ok = true;
							// With a supervisor configured, resources starting with .Sql.2 or
							// .Sql.3_ are skipped; without one, .Sql.3_ resources run only when
							// DeployTestBDD.DeployTestBase is set.
							if( SetupWindow.Parametres.ServiceSuperviseur!=null )
							{
								//-----------------------------------------
								// Ce n'est pas un superviseur, on n'y met
								// pas les données de démo
								//-----------------------------------------
								if( file_todo.StartsWith( "SetupRensaren.Resources.Sql.2" ) || file_todo.StartsWith( "SetupRensaren.Resources.Sql.3_" ) )
									ok=false;
							}
							else
							{
								//-----------------------------------------
								// Ce n'est pas un superviseur de test,
								// on n'y met pas les données de démo
								//-----------------------------------------
								if( !DeployTestBDD.DeployTestBase )
								{
									//-----------------------------------------
									// Ce n'est pas un superviseur et ce n'est
									// pas un superviseur de test,
									// on n'y met pas les données de démo
									//-----------------------------------------
									if( file_todo.StartsWith( "SetupRensaren.Resources.Sql.3_" ) )
										ok=false;
								}
							}
							if( ok )
							{
								// ----------------------------------
								// On lance le pipe vers psql
								// ----------------------------------
								string para = "";
								// Port 5432, database db and host h give " -p 5432 -e -d db -q -h
								// h"; a port of zero or less leaves out -p.
								if( SetupWindow.Parametres.SGBDM_PORT>0 )
									para = " -p "+SetupWindow.Parametres.SGBDM_PORT;
								para = para + " -e -d "+SetupWindow.Parametres.BDD_Name+" -q -h "+SetupWindow.Parametres.SGBDM_HOST;

								ProcessCaller.DataReceivedEventHandler onstderroutput = null;
								StringBuilder errors = new StringBuilder();
								onstderroutput = delegate(ProcessCaller Caller, string Text) {
									// Stderr from 0_ scripts is ignored entirely; for the others,
									// every line except NOTICE lines counts as an error.
									if(	!file_todo.StartsWith( "SetupRensaren.Resources.Sql.0_" )
									   && !Text.StartsWith("NOTICE") )
									{
										errors.AppendLine( Text );
									}
								};
								// The psql path assumes PgBinDir has no trailing separator. This
								// differs from the handling in the configuration below. Off Windows
								// the program has no .exe suffix.
								string util = SetupWindow.Parametres.PgBinDir + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + (Environment.OSVersion.Platform == PlatformID.Unix ? "psql" : "psql.exe");

								try
								{
									ProcessCaller Caller = new ProcessCaller(util, para, ".");
									Caller.StdErrReceived+=onstderroutput;
									// The credentials are placed in this process's environment
									// just before Run, instead of on the psql command line.
									Environment.SetEnvironmentVariable( "PGUSER", SetupWindow.Parametres.BDD_UserRW);
									Environment.SetEnvironmentVariable( "PGPASSWORD", SetupWindow.Parametres.BDD_PassRW);
									Caller.Run();
									
									int numbytes = 1;
									// Reads in 65535-byte blocks and reports progress before each
									// read; a 100000-byte file shows 0%, 65% and 100%, then the
									// zero-byte read ends the loop.
									while( numbytes>0 )
									{
										byte[] sqlbuffer = new byte[65535];
										int percent = (int)Math.Floor(st.Position/(decimal)st.Length*100);
										SourceInstall.SetStep( "Déploiement de la base, fichier "+file_todo+" "+percent+"%" );
										numbytes = st.Read(sqlbuffer, 0, sqlbuffer.Length);
										if( numbytes > 0 )
											Caller.WriteBytes(sqlbuffer, 0, numbytes);
									}

									// \q ends the psql session once the whole script has been
									// piped in, so WaitForExit can return.
									Caller.WriteLine("\\q");
									Caller.WaitForExit();
									// Errors are collected while psql runs and raised only after
									// it exits, all lines in one message.
									if( errors.Length>0 )
										throw new Exception( errors.ToString() );
								}
								catch( Exception ex )
								{
									// The inner exception is kept and the psql path is added to
									// the message.
									throw new Exception(Utils.StringFormat( "Erreur lors de l'éxécution du fichier {0} : ",file_todo)+ex.Message+"\r\nUtilitaire : "+util, ex );
								}
							}
						}
						finally
						{
							st.Close();
						}
						i++;
					}
				}
				catch( Exception ex ){
					// file_todo still names the script that failed because it is set before each
					// file is opened.
					throw new Exception( Utils.StringFormat( "Erreur lors du déploiement de la base, fichier {0} : ", file_todo)+ex.Message, ex);
				}
				// ---------------------------------------
				// Met à jour les mots de passe par défaut
				// ---------------------------------------
				try
				{
					// Sets the login and password of the profil row numbered 16384, with single
					// quotes doubled in both values.
					SqlSource.ExecuteNonQuery(Utils.Translate("Mise à jour du login et mot de passe du profil par défaut"),
					                          String.Format("UPDATE profil SET utilisateur = '{0}', password = '{1}' WHERE no_profil = '16384';", SetupWindow.Parametres.Login.Replace("'", "''"), SetupWindow.Parametres.Passwd.Replace("'", "''")) );
				}
				catch( Exception ex )
				{
					throw new Exception(Utils.Translate("Impossible de mettre à jour la table profil : "+ex.Message));
				}
			}

			// ---------------------
			// Donne les droits
			// ---------------------
			GiveReadRights( SqlSource );
		}

		/// <summary>
		/// Runs every install step in sequence; a step that fails throws, and the steps after it do
		/// not run.
		/// </summary>
		public override void Install(Progress SourceInstall)
		{
			Traitment Source =  SourceInstall.InstallTraitment ;
			char d=Path.DirectorySeparatorChar;
			string source_path = Path.GetDirectoryName( Application.ExecutablePath) + d;
			// Root of the install path's drive, for example D:\ for D:\Apps; the var directories
			// are built under it.
			string mydrive = Directory.GetDirectoryRoot(SetupWindow.Parametres.InstallPath);

			// --------------------------------
			// Arrêt des services
			// --------------------------------
			SourceInstall.SetStep(Utils.Translate( "Arrêt des services de réplication existants"));
			// Any exception from stopping the service is ignored, so a first install with no
			// service still proceeds.
			try{ Utils.StopService( Source ); }catch{}
			
			SourceInstall.SetStep(Utils.Translate( "Service arrêté..."));

			if( Source !=null )
				Source.CancelCheck();

			// ------------------------------------
			// Suppression du service
			// ------------------------------------
			SourceInstall.SetStep(Utils.Translate( "Suppression des services de réplication existants"));
			Utils.UninstallService();

			if( Source !=null )
				Source.CancelCheck();
			
			// ---------------------------------------------------
			// Installation des binaires de PostgreSQL 
			// ---------------------------------------------------
			if( SetupWindow.Parametres.SGBDM_HOST.ToLower()!="localhost" && SetupWindow.Parametres.SGBDM_HOST!="" )
			{
				SourceInstall.SetStep(Utils.Translate( "Détection des outils SQL"));
                // For a remote database host, the PostgreSQL client tools are installed locally
                // unless psql.exe is found under Program Files\PostgreSQL.
                if( Utils.LookForFile( SourceInstall.InstallTraitment, Path.DirectorySeparatorChar+"Program Files"+Path.DirectorySeparatorChar+"PostgreSQL", "psql.exe" )=="" )
				{
					SourceInstall.SetStep(Utils.Translate( "Installation des outils SQL"));
					PostgreSQL go = new PostgreSQL();
					go.InstallBinaries( SourceInstall, false );
				}
			}
			// ---------------------------------------------------
			// Installation du produit
			// ---------------------------------------------------
			SourceInstall.SetStep(Utils.Translate( "Installation du service de réplication"));
			// ----------------------------------------
			// Creation de la base
			// ----------------------------------------
			if( SetupWindow.Parametres.BDD_Name=="" )
			{
				// An empty BDD_Name means a new database whose name is chosen by
				// create_db_DataBaseReady.
				SourceInstall.SetStep( Utils.Translate(  "Création de la base de données et de ses utilisateurs" ) );
				CreateDatabase( Source );
			}
			else
			{
				_bUseExistingDatabase = true;
				SourceInstall.SetStep(Utils.Translate( "Configuration d'une base de données existante et de ses utilisateurs" ) );
				UseDatabase( Source );
			}

			SourceInstall.SetStep(Utils.Translate( "Déploiement de la base et des droits" ) );
			CreateSchema( SourceInstall );

			// -------------------------------------------
			// Créé le répertoire de données
			// -------------------------------------------
			string dir_iden = String.Format("{0}_{1}", Utils.GetCertCNName( SetupWindow.Parametres.Certificate, true ), SetupWindow.Parametres.Port);

			// With EtcDisk C:\, product App, certificate CN shop and port 6000, this gives
			// C:\etc\App\shop_6000; EtcDisk is used as a prefix, so it is expected to end with a
			// separator.
			string dir_licence = String.Format("{0}etc{1}{2}{1}{3}", SetupWindow.Parametres.EtcDisk, d, Application.ProductName, dir_iden );

			// For drive D:\ this gives D:\var\App\, with tmp\ and updates\ beneath it.
			string dir_zones = String.Format("{0}var{1}{2}{1}", mydrive, d, Application.ProductName);
			string dir_tmp = String.Format("{0}var{1}{2}{1}tmp{1}", mydrive, d, Application.ProductName);
			string dir_updates = String.Format("{0}var{1}{2}{1}updates{1}", mydrive, d, Application.ProductName);
			string user_name;
			string cert_path;
			try
			{
				// Continuing the example, the certificate goes to C:\etc\App\shop_6000\shop.p12.
				cert_path = String.Format("{0}{1}{2}.p12", dir_licence, d, Utils.GetCertCNName( SetupWindow.Parametres.Certificate, true ));
				// --------------------------------------------
				// Donne les accès sur les répertoires
				// --------------------------------------------
				user_name = @"SYSTEM";
				// The SYSTEM account name is resolved through NTAccount.
				IdentityReference account = new NTAccount(user_name);

				// An existing licence directory is reused unchanged.
				if( !Directory.Exists(dir_licence) )
				{
					// --------------------
					// Licence
					// --------------------
					FileSystemAccessRule user_access = new FileSystemAccessRule(account, FileSystemRights.FullControl, AccessControlType.Allow);
					DirectorySecurity directorySecurity = new DirectorySecurity();
					directorySecurity.SetAccessRule(user_access);
					directorySecurity.SetOwner(account);
					directorySecurity.SetGroup(account);

					Directory.CreateDirectory(dir_licence);
				}
				if( Source !=null )
					Source.CancelCheck();
				
				if( !Directory.Exists(dir_zones) )
				{
					// --------------------
					// Droits RO des fichiers		
					// --------------------
					FileSystemAccessRule user_access = new FileSystemAccessRule(account, FileSystemRights.FullControl, AccessControlType.Allow);
					DirectorySecurity directorySecurity = new DirectorySecurity();
					directorySecurity.SetAccessRule(user_access);
					directorySecurity.SetOwner(account);
					directorySecurity.SetGroup(account);

					Directory.CreateDirectory(dir_zones);
					Directory.CreateDirectory(dir_tmp);
					Directory.CreateDirectory(dir_updates);
				}
				if( Source !=null )
					Source.CancelCheck();
			}
			catch( Exception ex ){
				throw new Exception(Utils.Translate( "Erreur à la création des répertoires du système" ), ex );
			}

			// ----------------------------------------------------
			// For a principal service, it allows the SecService
			// to connect the service of replication.
			// ----------------------------------------------------
			try
			{
				if( SetupWindow.Parametres.ServiceSuperviseur!=null )
				{
					// The supervisor certificate arrives as Base64 text, is decoded into an
					// X509Certificate2 and is added to server-keys.xml in the licence directory.
					AuthorizeCertificat( dir_licence, new X509Certificate2( Convert.FromBase64String(SetupWindow.Parametres.ServiceSuperviseur.PEMCertificate) ) );
				}

				// ------------------------------------------------------
				// Enregistre le certificat dans le répertoire de
				// licence
				// ------------------------------------------------------
				SourceInstall.SetStep( Utils.Translate("Enregistrement du certificat") );
				if( Source !=null )
					Source.CancelCheck();
				// An empty CertificateFilename means the in-memory certificate is exported;
				// otherwise the given file is copied over any existing one.
				if( SetupWindow.Parametres.CertificateFilename=="" )
				{
					SaveCertificat( cert_path );
				}
				else
				{
					File.Copy( SetupWindow.Parametres.CertificateFilename, cert_path, true );
				}
				if( Source !=null )
					Source.CancelCheck();
			}
			catch( Exception ex ){
				throw new Exception(Utils.Translate( "Erreur à l'enregistrement du certificat" ), ex );
			}

			// ------------------------------------------------------
			// Installation du programme
			// ------------------------------------------------------
			SourceInstall.SetStep( Utils.Translate("Déploiement des fichiers") );
			// Unzips the component archive from the setup program's own folder into
			// InstallPath\ServiceReplication.
			Utils.Unzip( SourceInstall.InstallTraitment,
			             source_path+FileName, SetupWindow.Parametres.InstallPath+d+_DirectoryName, null );

			// ------------------------------------------------------
			// Copie l'installeur pour pouvoir le désinstaller
			// ------------------------------------------------------
			File.Copy( source_path+FileName, dir_updates+FileName, true );
			// The copy's attributes are reset to Normal, which drops a read-only flag carried over
			// from the source.
			File.SetAttributes( dir_updates+FileName, FileAttributes.Normal );

			// ------------------------------------------------------
			// Enregistrement en tant que service windows
			// ------------------------------------------------------
			SourceInstall.SetStep( Utils.Translate("Création du service windows") );
			string repeddfpath = SetupWindow.Parametres.InstallPath+d+_DirectoryName;
			try
			{
				string InstallLog = repeddfpath+d+"Rensaren.InstallLog";
				// InstallUtil is started from the setup assembly's folder and logs to
				// Rensaren.InstallLog next to the service executable.
				ProcessCaller Caller = new ProcessCaller(@"InstallUtil.exe", "-i -logfile=\""+InstallLog+"\" \""+repeddfpath+d+"RensarenRepService.exe\"", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
				Caller.Run();
				Caller.WaitForExit();
				// WMI is set to start automatically, and the replication service is made to depend
				// on it.
				Utils.ExexcuteCmdAsRoot( "sc config \"winmgmt\" start= auto" );
				Utils.ExexcuteCmdAsRoot( "sc config \"Service de réplication Rensaren\" depend= winmgmt" );
			}
			catch( Exception ex ){
				throw new Exception(Utils.Translate( "Erreur à la création du service windows" ), ex );
			}

			
			if( Source !=null )
				Source.CancelCheck();

			// --------------------------------------------------
			// Metbtre à jour la configuration de réplication
			// --------------------------------------------------
			string secservice_home = String.Format("{0}etc{1}{2}{1}", SetupWindow.Parametres.EtcDisk, d, Application.ProductName );

			SourceInstall.SetStep( Utils.Translate("Lecture des fichiers de configuration") );
			RepConfigsCollection deeds = null;
			RepConfig my_conf = null;
			// An existing repdconf.xml may describe several services; only the entry whose
			// ListenPort matches this install's port is updated.
			if( File.Exists(secservice_home+"repdconf.xml") )
			{
				// ---------------------------
				// Lecture du fichier existant
				// ---------------------------
				try
				{
					deeds = SerializableXml<RepConfigsCollection>.LoadFromXmlFile(secservice_home+"repdconf.xml");
					foreach( RepConfig c in deeds.RepServices )
						if( c.ListenPort == Convert.ToInt32(SetupWindow.Parametres.Port) )
						{
							my_conf = c;
							break;
						}
					// When no entry matches, the array is copied into one that is one element
					// longer, and the new entry is placed last.
					if( my_conf==null )
					{
						my_conf = new RepConfig();
						RepConfig[] cs = new RepConfig[deeds.RepServices.Length+1];
						for( int i=0; i<deeds.RepServices.Length; i++ )
							cs[i] = deeds.RepServices[i];
						cs[cs.Length-1] = my_conf;
						deeds.RepServices = cs;
					}
				}
				catch( Exception ex ){
					throw new Exception(Utils.Translate( "Erreur de lecture sur la configuration de réplication : " )+ex.Message, ex);
				}
			}
			else
			{
				// ------------------------------
				// Création automatique
				// ------------------------------
				deeds = new RepConfigsCollection();
				// Relies on a new RepConfigsCollection already holding at least one entry.
				my_conf = deeds.RepServices[0];
			}
			// An empty supervisor host makes this service the master; otherwise the supervisor
			// becomes its fallback master.
			my_conf.IsMasterRep = SetupWindow.Parametres.SuperviseurHost=="";
			my_conf.AutorityPEMFile = cert_path;

			string pgutilspath = SetupWindow.Parametres.PgBinDir;
			// PgBinDir C:\PG and C:\PG\ both give C:\PG\bin\.
			if( !pgutilspath.EndsWith(d.ToString()) )
				pgutilspath += d;
			pgutilspath += "bin" + d;

			my_conf.BddSaveUtilities = pgutilspath;
			my_conf.OpenRouterPortWithUPNP = SetupWindow.Parametres.ExposeToInternet;
			if( !my_conf.IsMasterRep )
			{
				my_conf.FallBackMasterRep = new VNWURL();
				my_conf.FallBackMasterRep.Host = SetupWindow.Parametres.SuperviseurHost;
				my_conf.FallBackMasterRep.Port = Convert.ToUInt16(SetupWindow.Parametres.SuperviseurPort);
				my_conf.FallBackMasterRep.Password = "";
				my_conf.FallBackMasterRep.Path = "";
				my_conf.FallBackMasterRep.User = "";
				my_conf.FallBackMasterRep.Protocol = "";
			}
			my_conf.HostName = System.Environment.MachineName;
			my_conf.LicencePath = dir_licence+d;
			my_conf.ListenAddress = SetupWindow.Parametres.Adresse;
			// Port values above 32767 make Convert.ToInt16 throw OverflowException at this point.
			my_conf.ListenPort = Convert.ToInt16( SetupWindow.Parametres.Port );
			my_conf.P12Password = "";

			my_conf.SQLServerROURL = new VNWURL();
			my_conf.SQLServerROURL.Host = SetupWindow.Parametres.SGBDM_HOST;
			// The ports go through Convert.ToUInt16, so a negative SGBDM_PORT throws here, while
			// zero is accepted.
			my_conf.SQLServerROURL.Port = Convert.ToUInt16( SetupWindow.Parametres.SGBDM_PORT );
			my_conf.SQLServerROURL.Protocol = SetupWindow.Parametres.SGBDM_TYPE;
			my_conf.SQLServerROURL.Path = SetupWindow.Parametres.BDD_Name;
			my_conf.SQLServerROURL.User = SetupWindow.Parametres.BDD_UserRO;
			my_conf.SQLServerROURL.Password = SetupWindow.Parametres.BDD_PassRO;

			my_conf.SQLServerURL = new VNWURL();
			my_conf.SQLServerURL.Host = SetupWindow.Parametres.SGBDM_HOST;
			my_conf.SQLServerURL.Port = Convert.ToUInt16( SetupWindow.Parametres.SGBDM_PORT );
			my_conf.SQLServerURL.Protocol = SetupWindow.Parametres.SGBDM_TYPE;
			my_conf.SQLServerURL.Path = SetupWindow.Parametres.BDD_Name;
			my_conf.SQLServerURL.User = SetupWindow.Parametres.BDD_UserRW;
			my_conf.SQLServerURL.Password = SetupWindow.Parametres.BDD_PassRW;

			my_conf.ZonePath = dir_zones;
			my_conf.TmpPath = dir_tmp;

			// --------------------
			// Enregistrement
			// --------------------
			SourceInstall.SetStep( Utils.Translate("Ecriture des fichiers de configuration") );
			try
			{
				// The whole collection is saved, so entries for other ports are written back
				// unchanged.
				deeds.SaveToXmlFile( secservice_home+"repdconf.xml");
			}
			catch( Exception ex ){
				throw new Exception(Utils.Translate( "Erreur d'écriture sur la configuration de réplication : "  )+ex.Message, ex);
			}

			if( Source !=null )
				Source.CancelCheck();

			// ------------------------------
			// Ouvre les ports sur XPFirewall
			// ------------------------------
			SourceInstall.SetStep( Utils.Translate("Ouverture des ports sur le firewall") );
			// Opens UDP 1100 and the service's TCP listen port, plus TCP 5432, the default
			// PostgreSQL port, for every scope.
			XpFirewallRules file = new XpFirewallRules();
			file.SetPort(XpFirewallRules.Protocol.UDP,
			             1100,
			             XpFirewallRules.Mode.Enable,
			             XpFirewallRules.Scope.All,
			             Utils.Translate("Liste des réplicateurs") 
			            );

			file.SetPort(XpFirewallRules.Protocol.TCP,
			             Convert.ToInt32(SetupWindow.Parametres.Port),
			             XpFirewallRules.Mode.Enable,
			             XpFirewallRules.Scope.All,
			             Utils.Translate("Port d'écoute de l'utilisateur")
			            );

			file.SetPort(XpFirewallRules.Protocol.TCP,
			             5432,
			             XpFirewallRules.Mode.Enable,
			             XpFirewallRules.Scope.All,
			             Utils.Translate("PostgreSQL")
			            );
			

			if( Source !=null )
				Source.CancelCheck();
			// ------------------------------
			// Démarrage du service
			// ------------------------------
			SourceInstall.SetStep( Utils.Translate("Démarrage du service de réplication") );
			// Starting the service is the last step, after its files, registration, configuration
			// and firewall rules are in place.
			Utils.StartService();

			if( Source !=null )
				Source.CancelCheck();
		}
	}
}
