/*
 * Abstract embedded HTTP server that ties its web components to a replication service and that
 * service's database. The constructor loads plugins, reads or creates the XML configuration and
 * prepares the cache folders. Starting registers the components and connects to the replication
 * service, which supplies the database URL, licence and shop number. Stopping cancels running work
 * and disconnects. In between, CreateContext builds business contexts over the shared SQL pool,
 * and Login checks a profile against the profil table, takes a token from the connector and builds
 * a session with its parameters and rights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;

using EmbeddedHttpServer;
using EmbeddedHttpServer.Constants;
using EmbeddedHttpServer.Core;

using WebServiceCore.WebCoreComponents;
using WebServiceCore.TelsaVanconnection;

using NetworkLayer;
using NetworkLayer.Utilitaires;

using IOLicence;
using Token = RepClient.RepStream.SessionToken;

using PlugIns;

using LoadResources;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.API;

using ManagedReports.Elements;

using norroZo.Parametre;

using RepGestionSQL;




namespace WebServiceCore
{
    public abstract class RensarenWebService : HttpServer
    {
        /// <summary>
        /// Subclasses supply the concrete connector; ConnectToRepService calls this under the
        /// connection lock.
        /// </summary>
        protected abstract RepServiceConnector OnNewRepServiceConnector();

        /// <summary>
        /// Uses the default config path and embedded mode.
        /// </summary>
        public RensarenWebService() : this("", true)
        {
        }

        public readonly WebServiceConfig WebServiceConfiguration = null;
        /// <summary>
        /// Null until ConnectToRepService runs; CheckLogin and HttpAuthDynRequest test it for null
        /// to spot that state.
        /// </summary>
        internal SqlConnectionsPool _SqlPool = null;
        internal ParamsSet _ParamsSet = new ParamsSet();
        internal ProgressTraitment _GeneralTraitment = null;
        /// <summary>
        /// Replaced by the shop number the replication service reports on connect.
        /// </summary>
        internal string _NoMagasin = "16384";
        private IOLicence.IOLicence _Licence = null;
        /// <summary>
        /// Serialises connect and disconnect so that two threads never both create a connector.
        /// </summary>
        protected readonly object _RepServiceLinkConnectionSyncObj = new object();
        /// <summary>
        /// Set last in ConnectToRepService, after the pool and licence, and null while
        /// disconnected.
        /// </summary>
        internal RepServiceConnector _RepServiceConnector = null;

        public readonly EMElementLibrary ElementsLibrary = new EMElementLibrary();
        public readonly EMElementsRightsCatalog ElementsRightsCatalog = new EMElementsRightsCatalog();

        /// <summary>
        /// Filled by InitComponents; each component's resource is also added to the server.
        /// </summary>
        internal readonly List<WebCoreComponent> _Components = new List<WebCoreComponent>();

        /// <param name="configPath">Chemin vers le ficher XML de configuration de ce service.</param>
        /// <param name="Embedded">Le service doit-il être intégrer dans l'application cliente ? (sera le cas par défaut)</param>
        public RensarenWebService(string configPath, bool Embedded = true)
        {
            PluginManager pm = PluginManager.DefaultManager;
            // Plugins are searched in this assembly's folder, found by turning its code base URI
            // into a local path.
            string libDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            // Chargement des plugins
            if (!Embedded)
            {
                // These modules are looked up only in standalone mode; when embedded, only this
                // assembly and the wa*.dll files are searched.
                pm.LookForPlugins(libDir, "piu-*.dll", true, null, false);
                pm.LookForPlugins(libDir, "VReport.dll", false, null, false);
                pm.LookForPlugins(libDir, "ManagedReports.dll", false, null, false);
                pm.LookForPlugins(libDir, "RepGestionBase.dll", false, null, false);
            }

            pm.LookForPlugins(libDir, Path.GetFileName(Assembly.GetExecutingAssembly().Location), false, null, false); // web-ui est compilé dans cet assembly
            pm.LookForPlugins(libDir, "wa*.dll", false, null, false);

            // Initialisation des plugins
            pm.SetParamsList(_ParamsSet);
            // SetParamsList runs before InitPlugins, so the plugins see the same _ParamsSet that
            // LoadParamsFromBase passes on later.
            pm.InitPlugins();

            // A null or empty path falls back to a fixed default path.
            if (configPath == "" || configPath == null)
            {
                configPath = "/etc/Rensaren/webserviceconf.xml";
            }
            // A missing file is first written from a default WebServiceConfig, so the load below
            // reads default values on a first run.
            if (!File.Exists(configPath))
            {
                WebServiceConfig cfg = new WebServiceConfig();
                cfg.SaveToHumanXmlFile(configPath, Encoding.UTF8);
            }
            WebServiceConfiguration = SerializableXml<WebServiceConfig>.LoadFromXmlFileWithError(configPath);
            if (WebServiceConfiguration.WebConfig != null)
            {
                // Without a WebConfig section the server keeps its own configuration.
                this.Configuration = WebServiceConfiguration.WebConfig;
            }

            // CacheDir is made to end with a separator so sub-folder names can be joined by plain
            // concatenation; on Unix, cache becomes cache/ and then cache/medias/photos.
            if (!(WebServiceConfiguration.CacheDir.EndsWith("" + Path.DirectorySeparatorChar) || WebServiceConfiguration.CacheDir.EndsWith("" + Path.AltDirectorySeparatorChar)))
            {
                WebServiceConfiguration.CacheDir += Path.DirectorySeparatorChar ;
            }
            // Creates the cache folder, then medias and medias/photos inside it, each only when
            // missing.
            if (!Directory.Exists(WebServiceConfiguration.CacheDir))
                Directory.CreateDirectory (WebServiceConfiguration.CacheDir);
            if (!Directory.Exists (WebServiceConfiguration.CacheDir + "medias"))
                Directory.CreateDirectory(WebServiceConfiguration.CacheDir + "medias");
            if (!Directory.Exists(WebServiceConfiguration.CacheDir + "medias" + Path.DirectorySeparatorChar + "photos"))
                Directory.CreateDirectory(WebServiceConfiguration.CacheDir + "medias" + Path.DirectorySeparatorChar + "photos");

            // Création du contexte générale
            pm.InitContext(this);
        }

        public SqlConnectionsPool SqlPool
        {
            get { return _SqlPool; }
        }

        public IOLicence.IOLicence Licence
        {
            get { return _Licence; }
        }

        /// <summary>
        /// Does nothing when a connector already exists. Otherwise it creates and connects one and
        /// reads its service information. It keeps the SQL pool only if that pool already points at
        /// the reported database URL. It then loads the licence, the shop number and the element
        /// library. The connector is stored in _RepServiceConnector only after these steps.
        /// </summary>
        protected void ConnectToRepService()
        {
            lock (_RepServiceLinkConnectionSyncObj)
            {
                RepServiceConnector repc = _RepServiceConnector;
                if (repc == null)
                {
                    Log(LogLevel.INFO, @"connexion au service de réplication de référence");
                    repc = OnNewRepServiceConnector();
                    repc.Connect(_GeneralTraitment);
                    RepServiceConnectInfos rsInfos = repc.GetRepServiceInformation(_GeneralTraitment);
                    SqlConnectionsPool sqlPool = _SqlPool;
                    // A new pool is built when there is none, or when the reported database URL
                    // differs from the current pool's.
                    if (sqlPool == null || !sqlPool.DbURL.IsSameOf(rsInfos.BddURL))
                    {
                        sqlPool = new SqlConnectionsPool();
                        sqlPool.DbURL = rsInfos.BddURL;
                        _SqlPool = sqlPool;
                    }
                    _Licence = IOLicence.IOLicence.CreateLicenceFromString(rsInfos.LicenceXML);
                    _NoMagasin = rsInfos.NoMagasin;
                    _RepServiceConnector = repc;
                    // Runs with the general traitment over _SqlPool, which is set just above.
                    ElementsLibrary.ReloadFromBdd(_GeneralTraitment, _SqlPool);
                }
            }
        }

        /// <summary>
        /// The field is cleared before the disconnect, so under the lock no caller picks up a
        /// connector that is shutting down. A second call finds null and does nothing.
        /// </summary>
        protected void DisconnectFromRepService(ProgressTraitment disconnectTraitment)
        {
            lock (_RepServiceLinkConnectionSyncObj)
            {
                RepServiceConnector repc = _RepServiceConnector;
                _RepServiceConnector = null;
                if (repc != null)
                    repc.Disconnect(disconnectTraitment);
            }
        }

        protected override void OnAfterStart()
        {
            // A fresh traitment on each start; it is used for connector calls and is the one
            // cancelled on stop.
            _GeneralTraitment = new ProgressTraitment();
            base.OnAfterStart();
            // mise en place des composants
            InitComponents();
            // connexion du service de réplication
            ConnectToRepService();
        }

        /// <summary>
        /// SystemCancel signals running work to stop, and the finally closes the replication link
        /// even if the base stop throws.
        /// </summary>
        protected override void OnAfterStopped()
        {
            try
            {
                _GeneralTraitment.SystemCancel();
                base.OnAfterStopped();
            }
            finally
            {
                DisconnectFromRepService(_GeneralTraitment);
            }
        }

        #region gestion des composants du service

        /// <summary>
        /// Keeps the component in the list and exposes its resource on the server.
        /// </summary>
        private void RegisterComponent(WebCoreComponent component)
        {
            _Components.Add(component);
            AddResource(component.Resource);
        }

        /// <summary>
        /// Registers seven components in this order on each start.
        /// </summary>
        private void InitComponents()
        {
            RegisterComponent(new WCCTest(this));
            RegisterComponent(new WCCHelp(this));
            RegisterComponent(new WCCLogin(this));
            RegisterComponent(new WCCLogout(this));
            RegisterComponent(new WCCProfilesList(this));
            RegisterComponent(new WCCDiaporamaInfo(this));
            RegisterComponent(new WCCPhoto(this));
        }

        #endregion

        #region Gestion des accès aux données

        /// <summary>
        /// Builds a context without a session. If sqlConnection is given, that open connection is
        /// wrapped together with the pool and passed in place of the pool. A null traitment falls
        /// back to the general traitment.
        /// </summary>
        public ContexteWebService CreateContext(ProgressTraitment traitment = null, IDbConnection sqlConnection = null)
        {
            if (traitment == null)
                traitment = _GeneralTraitment;
            ISqlConnectionsPool sqlPool = _SqlPool;
            if (sqlConnection != null)
                sqlPool = new SqlDirectConnection(sqlPool, sqlConnection);
            return new ContexteWebService(this, traitment, sqlPool);
        }

        /// <summary>
        /// Returns the profile number when the user is found, the password matches, and the time
        /// and origin rules allow the login. Otherwise it returns null and sets errorMsg.
        /// kindOfToken gets the profile's type_prog, or Gestion if no row was read.
        /// </summary>
        public string CheckLogin(string username, string password, out TokenKind kindOfToken, out LString errorMsg, bool checkHoraires = true, bool fromOutside = false, IDbConnection sqlConnection = null)
        {
            errorMsg = null;
            // The user name is SQL-escaped and lowercased before being placed in the query. Only
            // rows with quarantaine 0 and work 1 match.
            string sql = string.Format("SELECT no_profil, utilisateur, password, type_prog, Outside_Allowed, WorkHourStart, WorkHourEnd, WorkStrDays, WorkStrMonths FROM profil WHERE quarantaine = 0 AND work = 1 AND utilisateur = '{0}'", FormatString.SqlEscape(username).ToLower());

            string no_profil = null;
            string mdp = null;
            TokenKind tokenKind = TokenKind.Gestion;
            bool outsideAllowed = false;
            DateTime workHourStart = DateTime.Now;
            DateTime workHourEnd = DateTime.Now;
            // Both tables start all false, so with checkHoraires a profile whose day or month list
            // is empty is refused on every day.
            bool[] workMonths = new bool[12];
            bool[] workDaysOfTheWeek = new bool[7];
            SQLDirectReader reader;
            if (sqlConnection == null)
            {
                SqlConnectionsPool sqlPool = _SqlPool;
                if (sqlPool == null)
                {
                    errorMsg = "Base de données injoignable pour le moment, initialisation en cours...".ToLString();
                    kindOfToken = tokenKind;
                    return null;
                }
                reader = new SQLDirectReader(sqlPool, sql);
            }
            else
                reader = new SQLDirectReader(sqlConnection, sql);
            // If several rows are read, the last row's scalar values win, while the day and month
            // flags add up across rows.
            reader.DatasTraitment += delegate (SQLDirectReader r, SQLReaderResult result)
            {
                while (result.DataReader.Read())
                {
                    no_profil = result.DataReader.GetString(0);
                    mdp = result.DataReader.GetString(2);
                    tokenKind = (TokenKind)result.DataReader.GetInt32(3);
                    outsideAllowed = result.DataReader.GetBoolean(4);
                    workHourStart = result.DataReader.GetDateTime(5);
                    workHourEnd = result.DataReader.GetDateTime(6);
                    string strDaysOfWeek = result.DataReader.GetString(7);
                    if (strDaysOfWeek != null)
                    {
                        // WorkStrDays holds comma-separated numbers indexed like DayOfWeek, 0
                        // being Sunday; "1,2,3,4,5" sets Monday to Friday. Numbers outside 0 to 6
                        // are ignored, and a text that is not a number makes Convert.ToInt32
                        // throw.
                        string[] daysWork = strDaysOfWeek.Split(',');
                        foreach (string nb in daysWork)
                        {
                            string nbtrim = nb.Trim();
                            if (nbtrim != "")
                            {
                                int n = Convert.ToInt32(nbtrim);
                                if (n >= 0 && n < 7)
                                    workDaysOfTheWeek[n] = true;
                            }
                        }
                    }
                    strDaysOfWeek = result.DataReader.GetString(8);
                    if (strDaysOfWeek != null)
                    {
                        string[] monthWork = strDaysOfWeek.Split(',');
                        foreach (string nb in monthWork)
                        {
                            string nbtrim = nb.Trim();
                            if (nbtrim != "")
                            {
                                // Months are stored as 1 to 12 and shifted to 0 to 11, so 12 sets
                                // workMonths[11], while 0 or 13 are ignored.
                                int n = Convert.ToInt32(nbtrim) - 1;
                                if (n >= 0 && n < 12)
                                    workMonths[n] = true;
                            }
                        }
                    }
                }
            };
            reader.Execute(_GeneralTraitment);

            kindOfToken = tokenKind;
            if (no_profil == null)
            {
                errorMsg = "Nom d'utilisateur ou mot de passe incorrect".ToLString();
                return null;
            }
            else
            {
                // A stored password without a leading underscore is treated as plain text and
                // hashed the same way as the input. One that starts with an underscore is compared
                // as is. Stored abc becomes an underscore followed by the hex hash of abc, which
                // equals the hash of a typed abc.
                if (mdp.Length < 1 || mdp[0] != '_')
                {
                    mdp = '_' + Md5Hash.HexaHash(Encoding.UTF8.GetBytes(mdp));
                }
                string pass = '_' + Md5Hash.HexaHash(Encoding.UTF8.GetBytes(password));
                if (mdp != pass)
                {
                    errorMsg = "Nom d'utilisateur ou mot de passe incorrect".ToLString();
                    return null;
                }
                else
                {
                    if (checkHoraires)
                    {
                        // vérifier ici si l'utilisateur a accès à l'App à l'heure actuel
                        DateTime now = DateTime.Now;
                        // Month is 1-based and is shifted to index the table; DayOfWeek casts to 0
                        // for Sunday through 6 for Saturday.
                        if (!workMonths[now.Month - 1] || !workDaysOfTheWeek[(int)now.DayOfWeek])
                        {
                            errorMsg = "Ce profil d'utilisateur n'est pas autorisé à se connecter aujourd'hui".ToLString();
                            return null;
                        }
                        else if (now.TimeOfDay.CompareTo(workHourStart.TimeOfDay) < 0 || now.TimeOfDay.CompareTo(workHourEnd.TimeOfDay) > 0)
                        {
                            // Reached when the current time of day is outside the window, which
                            // includes both ends: with 08:00 to 18:00, 18:00 passes and 18:01 is
                            // refused.
                            errorMsg = "Ce profil d'utilisateur n'est autorisé à se connecter qu'entre {0} et {1}".ToLString(workHourStart.ToShortTimeString(), workHourEnd.ToShortTimeString());
                            return null;
                        }
                    }
                    // The origin check runs even when checkHoraires is false.
                    if (fromOutside && !outsideAllowed)
                    {
                        errorMsg = "Ce profil d'utilisateur n'est pas accessible depuis l'extérieur du réseau".ToLString();
                        return null;
                    }
                    return no_profil;
                }
            }
        }

        /// <summary>
        /// Null names and passwords become empty strings before checking. On success, a token is
        /// requested from the connector with the credentials, and the new session loads its
        /// parameters and rights before it is returned. If no token is free, errorMsg says so and
        /// null is returned.
        /// </summary>
        public WebServiceSession Login(HttpServer httpServer, string username, string password, bool fromOutside, out LString errorMsg, IDbConnection sqlConnection = null)
        {
            if (username == null)
                username = "";
            if (password == null)
                password = "";
            TokenKind kindOfToken;
            string no_profil = CheckLogin(username, password, out kindOfToken, out errorMsg, true, fromOutside, sqlConnection);
            if (no_profil == null) return null;
            // enlever les vieilles sessions avec le même nom d'utilisateur
            foreach (KeyValuePair<string, IHttpSessionData> kvp in httpServer.SessionsMatch(delegate (IHttpSessionData sessionData)
            {
                WebServiceSession wsSession = sessionData as WebServiceSession;
                if (wsSession != null)
                {
                    if (wsSession.UserParams.No_Profil == no_profil)
                        return true;
                }
                return false;
            }))
            {
                httpServer.DestroySession(kvp.Key);
                return kvp.Value as WebServiceSession;
            }

            Token token = _RepServiceConnector.ProfilConnect(_GeneralTraitment, no_profil, username, password);
            if (token == null)
            {
                // The message names the token kind in lower case.
                errorMsg = "Il n'y a plus aucun jeton {0} libre pour votre session".ToLString(kindOfToken.ToString().ToLower());
            }
            else
            {
                WebServiceSession session = new WebServiceSession(this, no_profil, kindOfToken, token);
                session.ReloadParams();
                session.ReloadRights();
                return session;
            }
            return null;
        }

        /// <summary>
        /// Releases the session's token at the replication service before removing the session from
        /// the server; a null session is ignored.
        /// </summary>
        public void Logout(WebServiceSession session)
        {
            if (session != null)
            {
                _RepServiceConnector.ProfilDisconnect(_GeneralTraitment, session.UsedToken);
                DestroySession(session);
            }
        }

        /// <summary>
        /// With a profile number, loads that profile's parameters for the current shop; with null
        /// or empty, loads the shop's global parameters. Both read through a context over
        /// sqlConnection when one is given. Drafting is cleared on the result before it is
        /// returned.
        /// </summary>
        public IParamsValues LoadParamsFromBase(ProgressTraitment loadTraitment = null, IDbConnection sqlConnection = null, string no_profil = null)
        {
            ContexteWebService context = CreateContext();

            //recuperation des parametres pour l'utilisateur
            IParamsValues p = null;
            if (no_profil != "" && no_profil != null)
            {
                DebugLog(@"chargement des paramètres du profil n°{0}", no_profil);
                p = MetierParametre.LoadFromRepMagasinProfil(CreateContext(null, sqlConnection), _Licence, _ParamsSet, _NoMagasin, no_profil);
            }
            else
            {
                DebugLog(@"chargement des paramètres globaux");
                p = MetierParametre.LoadFromRepMagasin(CreateContext(null, sqlConnection), _Licence, _ParamsSet, _NoMagasin);
            }
            p.Drafting = false;
            return p;
        }


        #endregion
    }
}
