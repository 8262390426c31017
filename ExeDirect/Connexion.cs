/*
 * Starts the desktop client and logs it in to the replication service. The constructor scans the
 * executable's folder for plugins and builds first parameters from the ini file. It then hooks the
 * shared replicator's AfterLogin callback and starts a background treatment that rebuilds those
 * parameters. Connect takes credentials from a dialog or from its caller, fills in host and port
 * from parameters, and runs _SureConnect inside a progress treatment that retries on specific
 * errors. After login, the AfterLogin handler loads server-side and comfort parameters and
 * marshals option application and EvConnection to the UI thread; failures on the connection paths
 * raise EvEchecConnection.
 */
using System;
using System.Text;
using System.Threading;
using PlugIns;
using System.Windows.Forms;
using System.Reflection;
using LoadResources;
using RepClient;

namespace ExeDirect
{
    public class Connexion
    {
        #region déclarations privées
        /// <summary>
        /// Shared default plugin manager: the constructor fills it by scanning, and _ApplyOptions
        /// pushes the current user's parameters into it.
        /// </summary>
        PluginManager PlugInManager = PluginManager.DefaultManager;
        #endregion
        #region constructeur
        public Connexion(Form Parent)
        {
            // Stored before anything else because every later dialog, Invoke and BeginInvoke in
            // this class uses _Parent as owner or as the UI thread target.
            _Parent = Parent;
            ObnoTor.WindowsManager.Manager.SetMainWindow(Parent);
            try
            {
                string path_exe = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase.Replace("file:///", "").Replace('/', System.IO.Path.DirectorySeparatorChar));
                if (System.Environment.OSVersion.Platform == PlatformID.Unix)
                    path_exe = '/' + path_exe;
                // Executables and libraries in the same folder are scanned in two passes that
                // differ only in the pattern and the third argument; both report to
                // LoadedPluginChange.
                PlugInManager.LookForPlugins(path_exe, "*.exe", true, new PluginManager.LoadedPluginEventHandler(LoadedPluginChange), false, new string[] { });
                PlugInManager.LookForPlugins(path_exe, "*.dll", false, new PluginManager.LoadedPluginEventHandler(LoadedPluginChange), false, new string[] { });
                // Called once by hand with an empty file name after both scans, on top of any
                // per-plugin callbacks.
                LoadedPluginChange(PlugInManager, "");
                Filters.FilterComponent.ReconstructBuildinCategories();
                // The parameter set is handed to the plugin manager before the first
                // MetierParametre is built from that same set.
                PlugInManager.SetParamsList(Parametre.Params.Set);
                norroZo.Parametre.MetierParametre mp;
                // Pre-login parameters come only from the ini file location, with no store
                // profile, so host, port and zip settings are readable before any server
                // connection.
                mp = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil(
                    null,
                    Parametre.Params.Set, new norroZo.Parametre.MetierParametre.ParamLocationParam(
                        TemplateObjet.ParamsControl.ParamLocation.None |
                        TemplateObjet.ParamsControl.ParamLocation.IniFile), "", "");
                Parametre.CurrentUser.Params = mp;
                // Sets the log message level to Debug on these local parameters.
                mp.SetValue("ParamsVegaLogsMsg", logger.LogType.Debug);
            }
            catch (System.Exception e)
            {
                // A startup error is only shown; the constructor still goes on to hook AfterLogin
                // and start the background treatment.
                MessageBox.Show(LoadPack.Translate("Erreur au démarrage du programme : ") + e.Message,
                    LoadPack.Translate("Erreur"), MessageBoxButtons.OK);
            }
            #region acquisition du stream et callback d'après connexion
            // The handler is attached to the shared replicator that _SureConnect opens when a user
            // name is given; connections opened with an empty user use a new RepStream and do not
            // reach this handler.
            RepStream Link = LienSGBDM.SGBDM.Replicateur;
            Link.AfterLogin += new RepClientLoginEventHandler(
                delegate(TemplateObjet.ProgressTraitment Traitment, RepStream Replicateur, RepClient.RepMessaging.RepConnectedUser Infos)
                {
                    // Steps run in order: server parameters, saving the old comfort settings,
                    // creating comfort settings for this user, then UI-thread work. A failure in
                    // the first or third step lands in the outer catch.
                    try
                    {
                        //aller chercher les paramètres utilisateurs
                        _LoadParams(Traitment, Replicateur);
                        //sauvegarder les options de confort courantes
                        try { if (Parametre.CurrentUser.ConfortParams != null) Parametre.CurrentUser.ConfortParams.SauveXml(); }
                        catch (Exception e) //s'il y a une erreur, ne rien faire de plus que l'indiquer
                        { logger.RensarenLogs.logs.AddEntry(logger.LogType.Warning, new System.Exception(LoadPack.Translate("Erreur à la sauvegarde des paramètres de confort sur la machine locale !"), e)); }
                        //aller chercher les params de confort
                        try { Parametre.CurrentUser.ConfortParams = new TemplateObjet.UtilisateurParam("netuser-" + Replicateur.CurrentUser.Name); }
                        catch (Exception e) //s'il y a une erreur, considèrer cela comme un échec de connection
                        { throw new System.Exception(LoadPack.Translate("Erreur à la création des paramètres de confort sur la machine locale !"), e); }
                        //appliquer les options sur les plugins
                        _Parent.BeginInvoke(new ThreadStart(_ApplyOptions));
                        // Option application and the event are queued with BeginInvoke so they run
                        // on the form's thread, after the callback returns.
                        if (EvConnection != null) _Parent.BeginInvoke(new MethodInvoker(OnEvConnection));
                    }
                    catch (Exception e)
                    {
                        // A failed post-login setup is logged and the replicator is closed, so the
                        // session does not stay open with half-loaded parameters. No failure event
                        // is raised here.
                        logger.RensarenLogs.logs.AddEntry(logger.LogType.Error, e);
                        LienSGBDM.SGBDM.Replicateur.Close();
                    }
                }
            );
            #endregion
            // Background treatment that rebuilds the ini-only parameters without blocking the
            // form; only its completion handler reports problems.
            DesignProgress.Traitment t;
            t = new DesignProgress.Traitment();
            t.TraitmentProc += (DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats) =>
            {
                Parametre.CurrentUser.Params = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil(
                    null,
                    Parametre.Params.Set, new norroZo.Parametre.MetierParametre.ParamLocationParam(
                        TemplateObjet.ParamsControl.ParamLocation.None |
                        TemplateObjet.ParamsControl.ParamLocation.IniFile), "", "");
            };
            t.TraitmentComplete += delegate(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled)
            {
                // Errors from the rebuild are logged as warnings and also raise EvEchecConnection,
                // so listeners treat a failed parameter load as a failed connection.
                if(Error!=null) logger.RensarenLogs.logs.AddEntry(logger.LogType.Warning, Error);
                if (Error!=null && EvEchecConnection != null) EvEchecConnection(this, EventArgs.Empty);
            };
            t.BeginExecute(Parent);
        }
        #endregion
        #region fermeture
        /// <summary>
        /// Closes the database connection list first, then the replication stream.
        /// </summary>
        public void Close()
        {
            LienSGBDM.SGBDM.ListeConnexions.CloseConnections();
            LienSGBDM.SGBDM.Replicateur.Close();
        }
        #endregion
        #region connexion interactive au replicateur
        /// <summary>
        /// Signature used with Parent.Invoke to run the question methods on the UI thread from the
        /// login treatment; the boxed result is cast to bool or int by the caller.
        /// </summary>
        delegate object AskInConnection(RepStream Link, params object[] args);
        public void Connect()
        {
            // Modal login dialog owned by the main form; any result other than OK counts as a
            // failed connection.
            PConnexion p = new PConnexion();
            p.ShowDialog(_Parent);
            if (p.DialogResult == DialogResult.OK)
            {
                UInt16 port = 0;
                // An empty port stays 0, which makes the non-interactive Connect use the
                // configured port; text that is not a valid port is shown, as a failed connection.
                try { if (p.Port != "") port = System.Convert.ToUInt16(p.Port); }
                catch (System.Exception e)
                {
                    MessageBox.Show(_Parent, e.Message, "");
                    if (EvEchecConnection != null) EvEchecConnection(this, EventArgs.Empty);
                    return;
                }
                // The ushort port widens to the Int32 parameter; 0 means "use the configured
                // port".
                Connect(p.Login, p.MotPasse, p.Adresse, port);
            }
            else if (EvEchecConnection != null) EvEchecConnection(this, EventArgs.Empty);
        }
        #endregion
        #region connexion non interactive au replicateur
        /// <summary>
        /// Non-interactive entry: an empty address or zero port falls back to the parameters
        /// ParamsRepLinkHost and ParamsRepLinkPort. The actual connection runs asynchronously in
        /// _Connect.
        /// </summary>
        public void Connect(string Nom, string pass, string adresse, Int32 port)
        {
            try
            {
                // Options are applied before reading host and port, so plugins see the current
                // parameters before the login starts.
                _ApplyOptions();
                if (adresse == "") adresse = Parametre.CurrentUser.Params.GetString("ParamsRepLinkHost");
                // The configured port goes through ToUInt16, so a non-numeric or out-of-range
                // value throws and is reported below as a failed connection.
                if (port == 0) port = System.Convert.ToUInt16(Parametre.CurrentUser.Params.GetString("ParamsRepLinkPort"));
                // The user name is lowercased before login, so "Admin" and "admin" authenticate
                // the same way.
                _Connect(_Parent, adresse, port, Nom.ToLower(), pass);
            }
            catch (System.Exception e)
            {
                // Chains the messages of all inner exceptions, one per line, e.g.
                // "Outer\nInner\nRoot", so the root cause is visible in the box.
                string str = e.Message;
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                    str = str + "\n" + e.Message;
                }
                MessageBox.Show(_Parent, str, "");
                if (EvEchecConnection != null) EvEchecConnection(this, EventArgs.Empty);
            }
        }
        #endregion
        #region utilitaires privés
        /// <summary>
        /// Pushes Parametre.CurrentUser.Params into every plugin through the manager. Errors are
        /// shown with their inner messages but not rethrown, and no failure event is raised.
        /// </summary>
        void _ApplyOptions()
        {
            try
            {
                PlugInManager.ApplyOptions(Parametre.CurrentUser.Params);
            }
            catch (System.Exception e)
            {
                string str = e.Message;
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                    str = str + "\n" + e.Message;
                }
                MessageBox.Show(_Parent, str, "");
            }
        }
        #region connexion effective
        #region variables locales
        /// <summary>
        /// Main form given to the constructor; owner of dialogs and target for cross-thread
        /// marshaling.
        /// </summary>
        Form _Parent = null;
        #endregion
        #region code correspondant à la tache longue
        /// <summary>
        /// Runs _SureConnect inside a progress treatment with five login steps. Success is not
        /// reported from here: the Connector result is discarded, and success flows through the
        /// replicator's AfterLogin handler.
        /// </summary>
        private void _Connect(Form Parent, string Hostname, Int32 Port, string Username, string Password)
        {
            DesignProgress.Traitment p;
            p = _GetLoginTraitment();
            p.TraitmentProc += delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                try
                {
                    RepStream Connector = null;
                    _SureConnect(Parent, Source, Hostname, Port, Username, Password, null, out Connector);
                }
                catch (System.Exception e)
                {
                    string str = e.Message;
                    while (e.InnerException != null)
                    {
                        e = e.InnerException;
                        str = str + "\n" + e.Message;
                    }
                    // The message box is shown from inside the treatment procedure, while the
                    // failure event is queued to the form's thread with BeginInvoke.
                    MessageBox.Show(_Parent, str, "");
                    if (EvEchecConnection != null) _Parent.BeginInvoke(new MethodInvoker(OnEvEchecConnection));
                }
            };
            p.BeginExecute(Parent);
        }
        #endregion
        #region création du traitement avec la représentation graphique
        /// <summary>
        /// Builds the progress treatment whose steps, in order, are connection, security check,
        /// authentication, update check and loading of user parameters.
        /// </summary>
        private DesignProgress.Traitment _GetLoginTraitment()
        {
            DesignProgress.Traitment p = new DesignProgress.Traitment();
            p.Title = LoadPack.Translate("Connexion au service...");
            p.Stats.AddStep(new TemplateObjet.ProgressStep(
                LoadPack.Translate("Connexion au service de réplication"),
                LoadPack.Translate("Le programme tente de se connecter au service de réplication sélectionné. Cette opération peut être longue si l'hôte est introuvable sur le réseau.")
                ));
            p.Stats.AddStep(new TemplateObjet.ProgressStep(
                LoadPack.Translate("Vérification de sécurité"),
                LoadPack.Translate("Le programme est en train de tenter de s'assurer que le serveur de réplication est bien celui qu'il prétend être...")
                ));
            p.Stats.AddStep(new TemplateObjet.ProgressStep(
                LoadPack.Translate("Authentification"),
                LoadPack.Translate("Connexion établie, une demande d'authentification utilisateur à ce réplicateur est en cours...")
                ));
            p.Stats.AddStep(new TemplateObjet.ProgressStep(
                LoadPack.Translate("Recherche de mise à jour"),
                LoadPack.Translate("Le programme s'assure que vous utilisez une version compatible avec celle du service de réplication, et procède à la mise à jour au besoin...")
                ));
            p.Stats.AddStep(new TemplateObjet.ProgressStep(
                LoadPack.Translate("Retrait des paramètres utilisateur"),
                LoadPack.Translate("Vos données de profil (thème graphique, couleurs, réglages personnalisés) sont en cours de téléchargement.")
                ));
            // QuietTime is set to 10 on every login treatment.
            p.QuietTime = 10;
            return p;
        }
        #endregion
        #region connection
        /// <summary>
        /// Opens a replication stream and loops until it succeeds or an error is not handled.
        /// OpenConf carries the answers given by the user, such as the register number and the
        /// certificate choice, from one attempt to the next.
        /// </summary>
        private void _SureConnect(Form Parent, TemplateObjet.ProgressTraitment ConnectTraitment, string Hostname, int Port, string Username, string Password, OpenConfig OpenConf, out RepStream Connector)
        {
            Connector = null;
            if (OpenConf == null) OpenConf = new OpenConfig();
            bool Retry = true;
            while (Retry)
            {
                // Checked at the start of each pass, so a user cancel stops the retries between
                // attempts.
                ConnectTraitment.CancelCheck();
                Retry = false;
                try
                {
                    // Locks this instance, so two login treatments on the same Connexion cannot
                    // close and reopen the shared replicator at the same time.
                    lock (this)
                    {
                        // With a user name, the shared replicator is closed and reopened, which is
                        // the stream AfterLogin watches; with an empty name, a separate RepStream
                        // is opened with empty credentials.
                        if (Username != "")
                        {
                            Connector = LienSGBDM.SGBDM.Replicateur;
                            Connector.Close();
                            // Compression is turned off unless the ParamsRepLinkActivateZip
                            // parameter is true.
                            Connector.DisableZipping = !Parametre.CurrentUser.Params.GetBool("ParamsRepLinkActivateZip");
                            Connector.Open(ConnectTraitment, Hostname, Username, Password, OpenConf, Port);
                        }
                        else
                        {
                            // On a retry, the RepStream created by the previous pass is closed
                            // before a new one replaces it.
                            if (Connector != null) Connector.Close();
                            Connector = new RepStream();
                            Connector.DisableZipping = !Parametre.CurrentUser.Params.GetBool("ParamsRepLinkActivateZip");
                            Connector.Open(ConnectTraitment, Hostname, "", "", OpenConf, Port);
                        }
                    }
                }
                catch (RepCaisseBindException)
                {
                    Retry = true;
                    // When a register number is already set, the user is asked whether to force
                    // registration. Otherwise, or on refusal, a register number is requested, and
                    // 0 ends the loop by rethrowing.
                    OpenConf.force_register = false;
                    if (OpenConf.no_caisse != 0)
                        OpenConf.force_register = (bool)Parent.Invoke(new AskInConnection(_AskForDuplicateCaisse), Connector, new object[] { Parent });
                    if (!OpenConf.force_register)
                    {
                        // Example: the first bind failure has no_caisse 0, so _AskForCaisse is
                        // asked; it returns 0 here, so the bind exception propagates out of the
                        // loop.
                        OpenConf.no_caisse = (int)Parent.Invoke(new AskInConnection(_AskForCaisse), Connector, new object[] { });
                        if (OpenConf.no_caisse == 0) throw new RepCaisseBindException();
                    }
                }
                catch (logger.UEG_Exception e)
                {
                    int resp;
                    if (e.UError.IdErr == 33554578)
                    {
                        // For this error code, the user is asked about the service certificate.
                        // Answers 0 or 3 rethrow, 1 sets ignore_certificate before retrying, and
                        // any other answer retries unchanged.
                        resp = (int)Parent.Invoke(new AskInConnection(_AskForCertificate), Connector, new object[] { Connector.ServiceCertificate });
                        if (resp == 0 || resp == 3) throw e;
                        if (resp == 1) OpenConf.ignore_certificate = true;
                        Retry = true;
                    }
                    else if (e.UError.IdErr == 33554592 && Username != "")
                    {
                        // The current step's title and description are saved, replaced with a
                        // waiting message while the loop pauses, then restored before the retry.
                        string t = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title;
                        string d = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = LoadPack.Translate("Attente service de réplication...");
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = LoadPack.Translate("Le service de réplication auquel vous essayez de vous connecter est en train de réaliser une opération de maintenance. Merci de bien vouloir patienter");
                        ConnectTraitment.Stats.Invalidate();
                        // 50 pauses of 100 ms give about five seconds between attempts, with a
                        // cancel check after each pause so the user can abort. There is no limit
                        // on how many times this wait repeats.
                        for (int i = 0; i < 50; i++)
                        {
                            System.Threading.Thread.Sleep(100);
                            ConnectTraitment.CancelCheck();
                        }
                        Retry = true;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = t;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = d;
                        ConnectTraitment.Stats.Invalidate();
                    }
                    else if (e.UError.IdErr == 33554596 && Username != "")
                    {
                        // Same wait-and-retry path as the previous code, also only when a user
                        // name is given; with an empty name both codes are rethrown.
                        string t = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title;
                        string d = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = LoadPack.Translate("Attente service de réplication...");
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = LoadPack.Translate("Le service de réplication auquel vous essayez de vous connecter est en train de réaliser une opération de maintenance. Merci de bien vouloir patienter");
                        ConnectTraitment.Stats.Invalidate();
                        for (int i = 0; i < 50; i++)
                        {
                            System.Threading.Thread.Sleep(100);
                            ConnectTraitment.CancelCheck();
                        }
                        Retry = true;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = t;
                        ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = d;
                        ConnectTraitment.Stats.Invalidate();
                    }
                    else throw e;
                }
            }
        }
        #endregion
        #endregion
        #region recevoir un changement de plugin
        /// <summary>
        /// Receives the plugin manager's load notifications and the explicit call made after both
        /// scans; it takes no action on them.
        /// </summary>
        private void LoadedPluginChange(PluginManager Manager, string Filename)
        {
        }
        #endregion
        #region demander confirmation pour réutiliser la caisse
        /// <summary>
        /// Returns false, so _SureConnect does not force registration and goes on to ask for a
        /// register number.
        /// </summary>
        private object _AskForDuplicateCaisse(RepStream Link, params object[] args)
        {
            return false;
        }
        #endregion
        #region demander une caisse si aucune
        /// <summary>
        /// Returns 0, which _SureConnect treats as no register chosen and turns into a rethrown
        /// RepCaisseBindException.
        /// </summary>
        static private object _AskForCaisse(RepStream Link, params object[] args)
        {
            return 0;
        }
        #endregion
        #region demander de confirmer un certificat inconnu
        /// <summary>
        /// Returns 0, which _SureConnect treats as a refusal and rethrows the certificate error.
        /// </summary>
        static private object _AskForCertificate(RepStream Link, params object[] args)
        {
            return 0;
        }
        #endregion
        #region récupération des paramètres utilisateur
        /// <summary>
        /// Loads the user's parameters from the server using the licence, the service's store
        /// number and the user's profile. Any failure is wrapped with a translated message, so the
        /// AfterLogin handler logs it and closes the replicator.
        /// </summary>
        void _LoadParams(TemplateObjet.ProgressTraitment Traitment, RepStream Replicateur)
        {
            try
            {
                norroZo.Parametre.MetierParametre mp;
                mp = norroZo.Parametre.MetierParametre.LoadFromAllMagasinProfil(
                    new LienSGBDM.ContexteFrontEnd(Traitment),
                    Replicateur.CurrentLicence,
                    Parametre.Params.Set, Replicateur.CurrentService.NoMagasin,
                    Replicateur.CurrentUser.No_Profil);
                Parametre.CurrentUser.Params = mp;
                // Drafting follows the service's isolated mode, so parameter changes are drafted
                // whenever the service runs isolated.
                Parametre.CurrentUser.Params.Drafting = Replicateur.CurrentService.IsolatedMode;
            }
            catch (System.Exception e)
            {
                throw new System.Exception(LoadPack.Translate("Erreur au chargement des paramètres utilisateur"), e);
            }
        }
        #endregion
        #endregion
        #region Evenements
        #region Connection
        /// <summary>
        /// Raised for a cancelled dialog, a bad port, errors while connecting or a failed
        /// background parameter rebuild. Depending on the path, it runs directly or is queued to
        /// the form's thread.
        /// </summary>
        public event EventHandler EvEchecConnection;
        public event EventHandler EvConnection;

        /// <summary>
        /// Envoie l'évènement de connexion
        /// </summary>
        public void OnEvConnection()
        {
            // Public so BeginInvoke can use it from the AfterLogin handler. It checks for
            // subscribers again because they may have changed before the queued call runs.
            if (EvConnection != null) EvConnection(this, EventArgs.Empty);
        }
        /// <summary>
        /// Envoie l'évènement d'échec de connexion
        /// </summary>
        public void OnEvEchecConnection()
        {
            // Used by _Connect through BeginInvoke so the failure event reaches listeners on the
            // form's thread.
            if (EvEchecConnection != null) EvEchecConnection(this, EventArgs.Empty);
        }
        #endregion
        #endregion
    }
}
