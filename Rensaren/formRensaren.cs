/*
 * Runs the application's main window. Main reads command-line options, passes its command line to
 * an already running copy through WM_COPYDATA, and otherwise builds the form. The form's
 * constructor prepares the working folders, loads plugins and subscribes to the replication link's
 * events. Those events come in off the UI thread and are marshalled with Invoke or BeginInvoke to
 * handlers that redraw the link diodes, title, IPS indicator and plugin toolbar, and that apply
 * licence rights to every managed window. Login loads the user's parameters and forced data
 * filters; a broken link suspends windows and may offer reconnection. Log entries reach a disk
 * file, a log window or dialog boxes according to three level parameters, with _LogProtection
 * guarding the shared sinks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ObnoTor;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using logger;
using PlugIns;
using RepClient;
using TemplateObjet;
using MelnoBex;

namespace Rensaren
{
    /// <summary>
    /// Fenêtre principale : barre d'outils des plugins, état de la liaison et session.
    /// </summary>
    public class formRensaren : VForm
    {
        /// <summary>
        /// Windows message number of WM_COPYDATA. Main sends it from a second instance to the
        /// window of the running one, and WndProc intercepts it there.
        /// </summary>
        private const int WM_COPYDATA = 74;
        /// <summary>
        /// Tag written into COPYDATASTRUCT.dwData by Main. WndProc only claims a WM_COPYDATA whose
        /// dwData equals this value; other copy-data messages still reach the base window
        /// procedure.
        /// </summary>
        private const int CMDLINEARGS = 4097;

        private VMainMenu mainRensaren;
        private ImageList imageList1;
        private VMMenuItem vmMenuItem1;
        private VMMenuItem vmMenuItem2;
        private VMMenuItem vmMenuItem3;
        private VPictureBox DiodeRepLink;
        private VPictureBox DiodeRepSecure;
        private VButton vButtonSession;
        private VGroupBox vGroupConnect;
        private VContextMenu vContextMenu1;
        private VMenuItem vMenuItem2;
        private VMenuItem vMenuItem3;
        private VMenuItem vMenuItem4;
        private VToolStrip toolStripBox;
        private System.Windows.Forms.Timer timerRepAntiTimeOut;
        private VPanel panel1;
        private NotifyIcon mainNotifyIcon;
        private System.Windows.Forms.Timer timerIsolationMode;
        private VTimer vparamLecture;
        private VGroupBox vGroupBoxIPS;
        private VPictureBox vPBIPSWaiter;
        private VPictureBox vPVIPSError;
        private System.Windows.Forms.Timer timerIPSwaiter;

        /// <summary>
        /// SendMessage is synchronous: it returns only after the target window has processed the
        /// message. That is why Main can pass a pointer into a string pinned by a fixed block and
        /// release it right afterwards.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, UIntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The process-wide plugin manager. The constructor, the toolbar, the menus and rights
        /// handling all read and update this same instance.
        /// </summary>
        private PluginManager PlugInManager = PluginManager.DefaultManager;
        /// <summary>
        /// Set to true only on the last line of the constructor. Each early return on a startup
        /// failure leaves it false, and Main then skips Application.Run.
        /// </summary>
        public bool Started = false;
        private SplashWindow _splashWindows = null;
        /// <summary>
        /// Last images chosen for the two diodes. They are kept in fields so that
        /// timerIsolationMode_Tick can restore them after showing the isolation image.
        /// </summary>
        private Image _DiodeRepSecureImg = LoadPack.Images("drpl_off");
        private Image _DiodeRepLinkImg = LoadPack.Images("drpl_off");
        private Image _DiodeRepIsolation = LoadPack.Images("drpl_isolation");
        private bool _WaiterIPS = false;
        private string _No_ProfileCurrent = "";
        /// <summary>
        /// Splits an IPS notice into site and message. For example, "(shop1) START_PUSH articles
        /// (2048)" gives site "shop1" and msg "START_PUSH articles (2048)". A notice without the
        /// bracketed word followed by a space does not match and is ignored.
        /// </summary>
        private Regex _ipsRegEx = new Regex("\\((?<site>[\\w]*)\\) (?<msg>.*)", RegexOptions.Compiled);
        /// <summary>
        /// Splits the text after "START_PUSH " into a table name and a byte count. For example,
        /// "articles (2048)" gives table "articles" and size "2048". A trailing bracket with no
        /// digits does not match, so the raw text is shown instead.
        /// </summary>
        private Regex _ipsRegExProgress = new Regex("(?<table>.*) \\((?<size>[0-9]+)\\)", RegexOptions.Compiled);
        /// <summary>
        /// Lock shared by the log sinks. It guards DiskLogs and WindowedLogs and the rewiring of
        /// log handlers, because log events can be raised from any thread.
        /// </summary>
        private readonly object _LogProtection = new object();
        private StreamWriter DiskLogs = null;
        private LogWindow WindowedLogs = null;
        /// <summary>
        /// True while a PING is in flight. The anti-timeout timer starts a new ping only once
        /// PingTraitment_TraitmentComplete has cleared it, so at most one ping runs at a time.
        /// </summary>
        private bool _requestingPING = false;
        private IContainer components = null;
        /// <summary>
        /// Latest user-parameter change held for the debounce timer vparamLecture. A burst of
        /// notices keeps only the last source and arguments.
        /// </summary>
        private RepStream.UserParamsChangedEventArgs _Args = null;
        private RepStream _Source = null;
        /// <summary>
        /// Open progress popups keyed by their message text. The same text always updates the same
        /// window; the dictionary itself is the lock object.
        /// </summary>
        private Dictionary<string, ProgressAlertWindow> _in_progressw = new Dictionary<string, ProgressAlertWindow>();
        /// <summary>
        /// Starts at 0 so that the first LinkState carrying any flag counts as a change for that
        /// flag in UpdateReplicateurThings.
        /// </summary>
        private RepClient.Constantes.RepLinkStatus _LastLinkStatus = 0;
        /// <summary>
        /// Upper-cased, trimmed label of the current store, shown in the title. RefreshMag fills
        /// it; logout and lookup failures reset it to "".
        /// </summary>
        private string _cacheMagName = "";
        /// <summary>
        /// Re-entrancy guard. Setting Height inside ResizeWithToolBar raises Resize, which would
        /// call ResizeWithToolBar again.
        /// </summary>
        private bool _resizing = false;

        /// <summary>
        /// Static so that Main can clear it from the "nosplash" argument before the form is
        /// constructed.
        /// </summary>
        internal static bool _DoSplash = true;
        /// <summary>
        /// Connection details given on the command line. Main keeps them only when host, user and
        /// password are all non-empty.
        /// </summary>
        private static NetworkLayer.Utilitaires.VNWURL _AutoConnectURL = null;

        /// <summary>
        /// Builds a new menu on each read, filled from the plugins and filtered by the current
        /// licence and rights, so callers always see the present permissions.
        /// </summary>
        public override VMainMenu MainMenu
        {
            get
            {
                VMainMenu menu = new VMainMenu();
                RepStream replicateur = SGBDM.Replicateur;
                PluginMenuEntry.AlterMenuUI(PlugInManager, menu.MenuItems);
                PluginMenuEntry.SecurityRecurCheckMenuItem((System.Windows.Forms.Menu.MenuItemCollection)menu.MenuItems, replicateur.CurrentLicence, replicateur.CurrentRights);
                return menu;
            }
        }

        /// <summary>
        /// Order matters here. The splash is shown and painted with DoEvents first, and the folders
        /// are checked before any controls exist. A failure at either step shows a dialog and
        /// returns with Started still false, so the form never runs.
        /// </summary>
        public formRensaren()
        {
            if (_DoSplash)
            {
                _splashWindows = new SplashWindow();
                _splashWindows.Show();
                Application.DoEvents();
            }

            // Each missing folder is created by _CreateDir. The error goes straight to
            // logs_DialogBox because the log handlers are wired only later, in UpdateLogsLayer.
            foreach (string dir in new string[] { "Cache", "Local", "update-tmp" })
            {
                try
                {
                    if (!Directory.Exists(dir))
                    {
                        _CreateDir(dir);
                    }
                }
                catch (Exception ex)
                {
                    logs_DialogBox(new LogEntry(ex, DateTime.Now, "", LogType.Critical));
                    return;
                }
            }

            try
            {
                // update-tmp is emptied at every start, files first and then subfolders
                // recursively, so the updater always begins from an empty folder.
                foreach (string file in Directory.GetFiles("update-tmp"))
                    File.Delete(file);
                foreach (string dir in Directory.GetDirectories("update-tmp"))
                {
                    Directory.Delete(dir, true);
                }
            }
            catch (Exception ex)
            {
                logs_DialogBox(new LogEntry(new UEG_Exception(ex, 0, new object[] { LoadPack.Translate("Impossible de vider le répertoire «./update-tmp/», assurez-vous d'avoir les droits sur les répertoires «./Local/», «./Cache/» et «./update-tmp/»") }), DateTime.Now, "", LogType.Critical));
                return;
            }

            InitializeComponent();

            // The tray icon gets an empty context menu; ContextMenu_Popup fills it again on each
            // opening.
            mainNotifyIcon.ContextMenu = new ContextMenu();
            mainNotifyIcon.ContextMenu.Popup += new EventHandler(ContextMenu_Popup);
            // With no splash, the anti-timeout timer goes straight to 30 s. With a splash, the
            // first tick at 5 s closes the splash and then switches to 30 s.
            if (!_DoSplash)
            {
                timerRepAntiTimeOut.Interval = 30000;
            }
            ChangeAppTitle(LoadPack.ProductName);

            Closing += new CancelEventHandler(formRensaren_Closing);
            VForm.ScreenshotGeneralEvent += new EventHandler(VForm_ScreenshotGeneralEvent);
            VForm.SupportGeneralEvent += new EventHandler(VForm_SupportGeneralEvent);
            WindowsManager.Manager.SetMainWindow(this);

            SGBDM.Replicateur.AfterLogin += new RepClientLoginEventHandler(Replicateur_AfterLogin);
            SGBDM.Replicateur.BeforeDisconnect += new RepClientEventHandler(Replicateur_BeforeDisconnect);
            SGBDM.Replicateur.UpdateNeeded += new RepStream.UpdateNeededEventHandler(Replicateur_UpdateNeeded);
            InitReplicateurLink();

            try
            {
                string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase.Replace("file:///", "").Replace('/', Path.DirectorySeparatorChar));
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                    path = "/" + path;

                // Each file found reports through LoadedPluginChange, so the splash shows its
                // name. The final call with "" clears that label once both scans are done.
                PlugInManager.LookForPlugins(path, "*.exe", true, new PluginManager.LoadedPluginEventHandler(LoadedPluginChange), true, new string[0]);
                PlugInManager.LookForPlugins(path, "*.dll", false, new PluginManager.LoadedPluginEventHandler(LoadedPluginChange), true, new string[] { "wa" });
                LoadedPluginChange(PlugInManager, "");

                Filters.FilterComponent.ReconstructBuildinCategories();
                PlugInManager.InitPlugins();
                // Menu entries report their badge text through RefreshToolBarPuces, which updates
                // the matching toolbar button.
                foreach (PluginEntry entry in PlugInManager.GetAllEntries())
                {
                    if (entry is PluginMenuEntry)
                        entry.CustomInfos = new PluginEntry.CustomInfosEventHandler(RefreshToolBarPuces);
                }
                PluginMenuEntry.AlterMenuUI(PlugInManager, mainRensaren.MenuItems);
                PlugInManager.SetParamsList(Parametre.Params.Set);

                // Before login, parameters come from the ini file only, with no licence, store or
                // profile. LoadParams replaces them after authentication.
                norroZo.Parametre.MetierParametre parametres = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil((IOLicence.IOLicence)null, Parametre.Params.Set, new norroZo.Parametre.MetierParametre.ParamLocationParam(new TemplateObjet.ParamsControl.ParamLocation[] { TemplateObjet.ParamsControl.ParamLocation.IniFile }), "", "");
                Parametre.CurrentUser.Params = parametres;
                // Forces the dialog-box threshold to Error so that UpdateLogsLayer, called next,
                // opens dialogs for errors and criticals during startup.
                parametres.SetValue("ParamsVegaLogsMsg", LogType.Error);
                UpdateLogsLayer();
            }
            catch (Exception ex)
            {
                // A failure in plugin loading or parameter setup is reported but does not stop
                // startup. Only the rights step below can abort it.
                MessageBox.Show(LoadPack.Translate("Erreur au démarrage du programme : ") + ex.Message, LoadPack.Translate("Erreur"), MessageBoxButtons.OK);
            }

            try
            {
                // Applies a null licence and null rights, so plugins and menu entries start in
                // their logged-out state. A failure here is logged and leaves Started false.
                PlugInManager.Attrib((IOLicence.IOLicence)null, (IOLicence.Rights)null);
                PluginMenuEntry.SecurityRecurCheckMenuItem((System.Windows.Forms.Menu.MenuItemCollection)mainRensaren.MenuItems, (IOLicence.IOLicence)null, (IOLicence.Rights)null);
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddEntry(LogType.Critical, new UEG_Exception(ex, 33554564, new object[0]));
                return;
            }

            Started = true;
        }

        /// <summary>
        /// Hides the IPS spinner only if no new START_PUSH arrived during the 2 s after STOP_PUSH.
        /// This stops the spinner flickering between back-to-back pushes. The timer is one-shot.
        /// </summary>
        private void timerIPSwaiter_Tick(object sender, EventArgs e)
        {
            if (!_WaiterIPS)
            {
                vPBIPSWaiter.Visible = false;
            }
            timerIPSwaiter.Stop();
        }

        private void _DirectoryAddSecurity(string Directory, string User)
        {
            RepClient.Utilitaires.InstallUpdates.AddDirectorySecurity(Directory, User, FileSystemRights.FullControl, AccessControlType.Allow);
        }

        /// <summary>
        /// Creates the folder and grants full control to the first group name that resolves: "Tout
        /// le monde", then "All users", then "Rensaren". Any failure removes the folder (only if it
        /// is empty, errors ignored) and throws a UEG_Exception naming it. For example, on Windows,
        /// dir "Cache" gives «.\Cache\».
        /// </summary>
        private void _CreateDir(string dir)
        {
            try
            {
                Directory.CreateDirectory(dir);
                try
                {
                    _DirectoryAddSecurity(Path.GetFullPath(dir), "Tout le monde");
                }
                catch (IdentityNotMappedException)
                {
                    try
                    {
                        _DirectoryAddSecurity(Path.GetFullPath(dir), "All users");
                    }
                    catch (IdentityNotMappedException)
                    {
                        try
                        {
                            _DirectoryAddSecurity(Path.GetFullPath(dir), "Rensaren");
                        }
                        catch (IdentityNotMappedException ex)
                        {
                            throw new Exception(LoadPack.StringFormat("Impossible de trouver le groupe d'utilisateurs «Rensaren», assurez-vous d'avoir créé ce groupe et que l'utilisateur en cours en soit membre !", new object[0]), ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (Directory.Exists(dir))
                {
                    try
                    {
                        Directory.Delete(dir, false);
                    }
                    catch
                    {
                    }
                }
                throw new UEG_Exception(ex, 0, new object[] { LoadPack.StringFormat("Impossible de créer le répertoire «.{1}{0}{1}», assurez-vous d'avoir les droits sur les répertoires «.{1}Local{1}», «.{1}Cache{1}» et «.{1}update-tmp{1}»", new object[] { dir, Path.DirectorySeparatorChar }) });
            }
        }

        /// <summary>
        /// The window keeps the full title, but the tray text is limited to 63 characters. An
        /// 80-character title becomes its first 62 characters plus "…", 63 in all.
        /// </summary>
        public void ChangeAppTitle(string Title)
        {
            Text = Title;
            if (Title.Length > 63)
                Title = Title.Substring(0, 62) + "…";
            mainNotifyIcon.Text = Title;
        }

        /// <summary>
        /// Runs once per plugin file during the scans; the splash shows only the file name.
        /// </summary>
        private void LoadedPluginChange(PluginManager Manager, string Filename)
        {
            if (_splashWindows != null)
                _splashWindows.PluginLoaded = Path.GetFileName(Filename);
        }

        /// <summary>
        /// Saves the window position under the current comfort parameters, then switches to the
        /// neutral "localuser-none" set until the next login picks a per-user set.
        /// </summary>
        private void Replicateur_BeforeDisconnect(RepStream Replicateur)
        {
            base.SauvePosForm();
            Parametre.CurrentUser.ConfortParams = new UtilisateurParam("localuser-none");
        }

        /// <summary>
        /// Handles only VersionTooOld and NewVersion; other reasons do nothing. The proxy comes
        /// from the user's parameters, and the reconnection URL is built from the link's host and
        /// port and the credentials in Args. Any error is wrapped and rethrown to the link.
        /// </summary>
        private void Replicateur_UpdateNeeded(RepStream Replicateur, RepStream.UpdateNeededEventArgs Args)
        {
            try
            {
                if (Args.Reason == RepStream.UpdateReason.VersionTooOld || Args.Reason == RepStream.UpdateReason.NewVersion)
                {
                    Args.Traitment.Stats[Args.Traitment.Stats.CurrentStepIndex].Title = LoadPack.Translate("Mise à jour du terminal d'accès...");
                    Args.Traitment.Stats[Args.Traitment.Stats.CurrentStepIndex].Description = LoadPack.Translate("Le programme a détecté que la version de votre terminal d'accès est trop ancienne et nécessite une mise à jour. Téléchargement en cours...");

                    RepClient.Utilitaires.InstallUpdates updates = new RepClient.Utilitaires.InstallUpdates(RensarenLogs.logs, Args.Traitment, Replicateur, NetworkLayer.Utilitaires.VNWURL.FromString(Parametre.CurrentUser.Params.GetString("ParamsProxy")));
                    NetworkLayer.Utilitaires.VNWURL url = new NetworkLayer.Utilitaires.VNWURL();
                    url.Host = Replicateur.Host;
                    url.Port = Convert.ToUInt16(Replicateur.Port);
                    url.User = Args.User;
                    url.Password = Args.Password;

                    string[] files = updates.Download(Args.Traitment);
                    // Waits 2 s between download and install; the wait can be cancelled through
                    // the progress task.
                    Args.Traitment.CancelableSleep(2000);
                    // When the front end update reports success, the link is closed and a worker
                    // thread closes the window 1 s later.
                    if (updates.UpdateFrontEnd(files, url))
                    {
                        Replicateur.Close();
                        new Thread(new ThreadStart(WaitAMomentAndClose)).Start();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new UEG_Exception(ex, 33554598, new object[0]);
            }
        }

        /// <summary>
        /// Runs on a worker thread. After 1 s it hands CloseToUpdate to the main window's UI thread
        /// with BeginInvoke, because forms may only be closed from their own thread.
        /// </summary>
        private void WaitAMomentAndClose()
        {
            Thread.Sleep(1000);
            ((VForm)WindowsManager.Manager.MainWindow).BeginInvoke(new ThreadStart(CloseToUpdate));
        }

        /// <summary>
        /// ForceClose is set before Close so that formRensaren_Closing runs its shutdown branch:
        /// stop the printing display, save the comfort parameters, close the link.
        /// </summary>
        private void CloseToUpdate()
        {
            ((VForm)WindowsManager.Manager.MainWindow).ForceClose = true;
            ((VForm)WindowsManager.Manager.MainWindow).Close();
        }

        private void VForm_SupportGeneralEvent(object sender, EventArgs e)
        {
            SupportForm support = new SupportForm();
            support.PublishImage(Screenshot.GetScreenShot());
            support.Owner = this;
            support.ShowOwned();
        }

        /// <summary>
        /// The general screenshot event sent by this form captures the whole screen; one sent by
        /// any other VForm captures only that window.
        /// </summary>
        private void VForm_ScreenshotGeneralEvent(object sender, EventArgs e)
        {
            Screenshot screenshot = new Screenshot();
            if (sender == this)
                screenshot.PublishImage(Screenshot.GetScreenShot());
            else
                screenshot.PublishImage(Screenshot.GetWindowShot((VForm)sender));
            screenshot.Owner = this;
            screenshot.ShowOwned();
        }

        /// <summary>
        /// Applies the user's parameters to plugins and theme. Saved window positions are reloaded
        /// only when the profile number differs from _No_ProfileCurrent, or when no user is logged
        /// in. Errors are logged as critical and not rethrown.
        /// </summary>
        private void ApplyOptions()
        {
            try
            {
                PlugInManager.ApplyOptions(Parametre.CurrentUser.Params);
                Parametre.Params.AppliquerTheme();
                // _No_ProfileCurrent is updated only while a user is logged in. After a logout,
                // the next login with the same profile still triggers a reload, because the null
                // branch reloads positions at logout.
                if (SGBDM.Replicateur == null || SGBDM.Replicateur.CurrentUser == null || _No_ProfileCurrent != SGBDM.Replicateur.CurrentUser.No_Profil)
                {
                    ((ThemeForm)WindowsManager.Manager.MainWindow).LoadPosForm();
                    WindowsManager.Manager.ReloadPosForm();
                    if (SGBDM.Replicateur != null && SGBDM.Replicateur.CurrentUser != null)
                        _No_ProfileCurrent = SGBDM.Replicateur.CurrentUser.No_Profil;
                }

                // The IPS box stays hidden unless all of these hold: a token exists, parameters
                // and licence are present, the licence has the internet-site option, and
                // ParamsShowIPSIndicator is on.
                vGroupBoxIPS.Visible = false;
                if (SGBDM.Replicateur.CurrentToken != null)
                {
                    TemplateObjet.ParamsControl.IParamsValues parametres = Parametre.CurrentUser.Params;
                    if (parametres != null && SGBDM.Replicateur.CurrentLicence != null)
                    {
                        IOLicence.IOLicence licence = SGBDM.Replicateur.CurrentLicence;
                        if (licence.ContainsAll(new IOLicence.IOLicenceOptions[] { IOLicence.IOLicenceOptions.OptionSiteInternet }))
                        {
                            if (parametres.GetBool("ParamsShowIPSIndicator"))
                            {
                                vGroupBoxIPS.Visible = true;
                                vPBIPSWaiter.Visible = false;
                                // Stops the interception before starting it again, so repeated
                                // calls to ApplyOptions leave a single _HandleIPSStatus
                                // registration.
                                SGBDM.Replicateur.StopInterceptNotice("IPSNOTICE", new NetworkLayer.Comm.NetworkNoticeHandler(_HandleIPSStatus));
                                SGBDM.Replicateur.InterceptNotice("IPSNOTICE", new NetworkLayer.Comm.NetworkNoticeHandler(_HandleIPSStatus));

                                // The "INTERCEPT ON IPSNOTICE" request runs as a background task,
                                // and its send errors are swallowed so the indicator setup cannot
                                // fail ApplyOptions.
                                Traitment traitment = new Traitment();
                                traitment.QuietTime = -1;
                                traitment.TraitmentProc += (Traitment Source, ProgressStats Stats) =>
                                {
                                    try
                                    {
                                        SGBDM.Replicateur.Send(Source, "INTERCEPT ON IPSNOTICE");
                                    }
                                    catch
                                    {
                                    }
                                };
                                traitment.BeginExecute(this, new object[0]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddCritical(ex);
            }
        }

        /// <summary>
        /// Runs on the link's thread. It parses the notice and queues ShowIPSStatus on the UI
        /// thread with BeginInvoke. Notices with another head, or that fail the regex, are dropped.
        /// It always returns false.
        /// </summary>
        private bool _HandleIPSStatus(NetworkLayer.Comm.TALDABEXClient Client, string NoticeHead, string NoticeMsg)
        {
            if (NoticeHead == "IPSNOTICE")
            {
                Match match = _ipsRegEx.Match(NoticeMsg);
                if (match != Match.Empty)
                {
                    string site = match.Groups["site"].Value;
                    string msg = match.Groups["msg"].Value;
                    BeginInvoke(new ThreadStart(delegate { ShowIPSStatus(site, msg); }));
                }
            }
            return false;
        }

        /// <summary>
        /// An "ERROR:" message shows the error icon, with the text after the 6-character prefix as
        /// tooltip. Any other message hides the error icon before it is read as START_PUSH or
        /// STOP_PUSH.
        /// </summary>
        private void ShowIPSStatus(string site, string msg)
        {
            if (msg.StartsWith("ERROR:"))
            {
                vPVIPSError.Visible = true;
                vToolTip.SetToolTip(vPVIPSError, LoadPack.StringFormat("Site {0}", new object[] { site }) + " :" + LoadPack.Translate(msg.Substring(6)));
            }
            else
            {
                vPVIPSError.Visible = false;
                if (msg.StartsWith("START_PUSH "))
                {
                    _WaiterIPS = true;
                    if (!vPBIPSWaiter.Visible)
                        vPBIPSWaiter.Visible = true;

                    // The 11 characters of "START_PUSH " are stripped. With a size, the tooltip
                    // shows it formatted; without one, the raw text is shown. The tooltip is reset
                    // only when its text changes.
                    string content = msg.Substring(11);
                    string tooltip;
                    if (_ipsRegExProgress.IsMatch(content))
                    {
                        Match progress = _ipsRegExProgress.Match(content);
                        tooltip = LoadPack.StringFormat("Envoi {0} en cours sur «{1}» ({2})", new object[] { progress.Groups["table"].Value, site, LoadPack.FormatSize(true, Convert.ToInt64(progress.Groups["size"].Value)) });
                    }
                    else
                    {
                        tooltip = LoadPack.StringFormat("Envoi {0} en cours sur «{1}»", new object[] { msg.Substring(11), site });
                    }
                    if (vToolTip.GetToolTip(vPBIPSWaiter) != tooltip)
                        vToolTip.SetToolTip(vPBIPSWaiter, tooltip);
                }
                // STOP_PUSH does not hide the spinner at once. It clears _WaiterIPS and starts the
                // 2 s timer, whose tick decides.
                if (msg == "STOP_PUSH")
                {
                    _WaiterIPS = false;
                    timerIPSwaiter.Start();
                }
            }
        }

        /// <summary>
        /// Loads the parameters merged for the current store and profile. Drafting follows the
        /// service's isolated mode. Any failure is rethrown with a translated message and the cause
        /// kept as inner exception.
        /// </summary>
        private void LoadParams(ProgressTraitment Traitment, RepStream Replicateur)
        {
            try
            {
                norroZo.Parametre.MetierParametre parametres = norroZo.Parametre.MetierParametre.LoadFromAllMagasinProfil(new LienSGBDM.ContexteFrontEnd(Traitment), Replicateur.CurrentLicence, Parametre.Params.Set, Replicateur.CurrentService.NoMagasin, Replicateur.CurrentUser.No_Profil);
                Parametre.CurrentUser.Params = parametres;
                Parametre.CurrentUser.Params.Drafting = Replicateur.CurrentService.IsolatedMode;
            }
            catch (Exception ex)
            {
                throw new Exception(LoadPack.Translate("Erreur au chargement des paramètres utilisateur"), ex);
            }
        }

        /// <summary>
        /// Runs during login on the link's task. Parameters load first, then the previous comfort
        /// set is saved, a per-user set "netuser-&lt;name&gt;" is opened (rebuilt by
        /// OverwriteIfError if unreadable), options are queued to the UI thread, and forced filters
        /// load. Any failure logs a critical entry and closes the link.
        /// </summary>
        private void Replicateur_AfterLogin(ProgressTraitment Traitment, RepStream Replicateur, RepClient.RepMessaging.RepConnectedUser Infos)
        {
            try
            {
                LoadParams(Traitment, Replicateur);
                try
                {
                    // A failure while saving the previous comfort set is only a warning, so login
                    // continues.
                    if (Parametre.CurrentUser.ConfortParams != null)
                        Parametre.CurrentUser.ConfortParams.SauveXml();
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddEntry(LogType.Warning, new Exception(LoadPack.Translate("Erreur à la sauvegarde des paramètres de confort sur la machine locale !"), ex));
                }
                try
                {
                    Parametre.CurrentUser.ConfortParams = new UtilisateurParam("netuser-" + Replicateur.CurrentUser.Name);
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Erreur à la lecture des paramètres de confort sur la machine locale, création des paramètres par défaut..."), ex));
                    Parametre.CurrentUser.ConfortParams = UtilisateurParam.OverwriteIfError("netuser-" + Replicateur.CurrentUser.Name, true);
                }
                // ApplyOptions touches controls, so it is queued to the UI thread instead of
                // running on the login task.
                BeginInvoke(new InvokeDelegate(ApplyOptions));
                ReloadForcedFilters(Traitment, Infos.No_Profil);
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddEntry(LogType.Critical, ex);
                SGBDM.Replicateur.Close();
            }
        }

        /// <summary>
        /// Reads the profile's forced data filters, rebuilds the store list from the same reader,
        /// then refreshes the cached store name on the UI thread. Errors are wrapped in a
        /// UEG_Exception.
        /// </summary>
        private void ReloadForcedFilters(ProgressTraitment traitment, string noProfil)
        {
            try
            {
                // Single quotes in the profile number are doubled and null becomes "". For
                // example, d'x gives the literal 'd''x'.
                RepGestionSQL.SQLDirectReader reader = new RepGestionSQL.SQLDirectReader(SGBDM.ListeConnexions, "SELECT datafilters FROM profil WHERE no_profil = '" + (noProfil ?? "").Replace("'", "''") + "'");
                reader.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(ProfilReading);
                reader.Execute(traitment, new object[] { this });
                // SGBDM.Magasins is replaced before RefreshMag runs, so the cached store label
                // matches the new list.
                SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(reader, SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
                BeginInvoke(new ThreadStart(RefreshMag));
            }
            catch (Exception ex)
            {
                throw new UEG_Exception(ex, 33554606, new object[0]);
            }
        }

        /// <summary>
        /// Looks up the store of the current service. Any failure in the lookup chain leaves an
        /// empty label.
        /// </summary>
        private void RefreshMag()
        {
            try
            {
                _cacheMagName = SGBDM.Magasins.GetByNoSafe(SGBDM.Replicateur.CurrentService.NoMagasin).Libelle.Trim().ToUpper();
            }
            catch
            {
                _cacheMagName = "";
            }
        }

        /// <summary>
        /// Reads every row but keeps the last one's value; a NULL column or no rows at all gives
        /// "". The session filters are then applied even when empty.
        /// </summary>
        private void ProfilReading(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult ReaderResult)
        {
            string filters = "";
            while (ReaderResult.DataReader.Read())
            {
                filters = ReaderResult.DataReader.IsDBNull(0) ? null : ReaderResult.DataReader.GetString(0);
                if (filters == null)
                    filters = "";
            }
            ExtractionWindow.FrontEndFilterComponent.ApplySessionForcedDataFilters(new ExtractionWindow.FrontEndFilterComponent(), filters);
        }

        /// <summary>
        /// A WM_COPYDATA tagged CMDLINEARGS is answered with 1 and not passed to the base
        /// procedure. Any other message, including other copy-data messages, goes on as usual.
        /// </summary>
        protected override unsafe void WndProc(ref Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                COPYDATASTRUCT* data = (COPYDATASTRUCT*)m.LParam;
                if ((uint)data->dwData == CMDLINEARGS)
                {
                    m.Result = (IntPtr)1;
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Entry point. It reads the options, defers to a running copy unless multiopen is given,
        /// then runs the form only when its constructor reached Started. Anything thrown is logged
        /// as critical.
        /// </summary>
        [STAThread]
        private static unsafe void Main(string[] args)
        {
            bool multiOpen = false;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            VReport.Renderer.PolicesDejaVu.Installe();
            try
            {
                if (args.Length > 0)
                {
                    foreach (string arg in args)
                    {
                        try
                        {
                            // Keys are matched in lower case, but values keep their case. A
                            // malformed argument, such as a non-numeric port, is skipped by the
                            // inner catch, and parsing moves on.
                            string lower = arg.ToLower();
                            if (lower == "nosplash")
                            {
                                _DoSplash = false;
                            }
                            else if (lower.StartsWith("host="))
                            {
                                if (_AutoConnectURL == null)
                                    _AutoConnectURL = new NetworkLayer.Utilitaires.VNWURL();
                                // The split stops at the first '=', so "pass=a=b" yields "a=b".
                                // The URL is created on the first key that needs it.
                                _AutoConnectURL.Host = arg.Split(new char[] { '=' }, 2)[1].Trim();
                            }
                            else if (lower.StartsWith("user="))
                            {
                                if (_AutoConnectURL == null)
                                    _AutoConnectURL = new NetworkLayer.Utilitaires.VNWURL();
                                _AutoConnectURL.User = arg.Split(new char[] { '=' }, 2)[1].Trim();
                            }
                            else if (lower.StartsWith("port="))
                            {
                                if (_AutoConnectURL == null)
                                    _AutoConnectURL = new NetworkLayer.Utilitaires.VNWURL();
                                _AutoConnectURL.Port = Convert.ToUInt16(arg.Split(new char[] { '=' }, 2)[1].Trim());
                            }
                            else if (lower.StartsWith("pass="))
                            {
                                if (_AutoConnectURL == null)
                                    _AutoConnectURL = new NetworkLayer.Utilitaires.VNWURL();
                                _AutoConnectURL.Password = arg.Split(new char[] { '=' }, 2)[1].Trim();
                            }
                            else if (lower.StartsWith("multiopen"))
                            {
                                multiOpen = true;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // A partial set of credentials is dropped. The port alone is optional, and
                // formRensaren_Shown defaults it to 3000.
                if (_AutoConnectURL != null && (string.IsNullOrEmpty(_AutoConnectURL.Host) || string.IsNullOrEmpty(_AutoConnectURL.User) || string.IsNullOrEmpty(_AutoConnectURL.Password)))
                {
                    _AutoConnectURL = null;
                }

                // Looks for another process with the same name and the same executable path. If
                // listing or reading a process fails, otherwise stays Zero and this instance
                // starts normally.
                if (!multiOpen)
                {
                    IntPtr otherWindow = IntPtr.Zero;
                    try
                    {
                        Process current = Process.GetCurrentProcess();
                        foreach (Process process in Process.GetProcessesByName(current.ProcessName))
                        {
                            if (process.Id != current.Id && process.MainModule.FileName == current.MainModule.FileName)
                            {
                                otherWindow = process.MainWindowHandle;
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }

                    if (otherWindow != IntPtr.Zero)
                    {
                        // The trailing '\0' terminates the text, and cbData counts UTF-16 bytes.
                        // For example, "app.exe" plus the terminator is 8 characters, so 16 bytes
                        // are sent. This instance exits after sending.
                        string commandLine = Environment.CommandLine + '\0';
                        COPYDATASTRUCT data = new COPYDATASTRUCT();
                        fixed (char* text = commandLine)
                        {
                            data.dwData = new UIntPtr(CMDLINEARGS);
                            data.cbData = (uint)(commandLine.Length * 2);
                            data.lpData = (IntPtr)text;
                            SendMessage(otherWindow, WM_COPYDATA, UIntPtr.Zero, (IntPtr)(&data));
                        }
                        return;
                    }
                }

                // The constructor may return early on folder or rights failures; Started tells
                // whether the message loop should run.
                formRensaren form = new formRensaren();
                if (form.Started)
                    Application.Run(form);
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddCritical(ex);
            }
        }

        /// <summary>
        /// Resets the parameters from the ini file, draws the diodes for status 0 (offline) and
        /// rewires logging. A UEG_Exception from CheckPreRequisite closes the form; any other
        /// exception only adds a warning.
        /// </summary>
        private void formRensaren_Load(object sender, EventArgs e)
        {
            try
            {
                Parametre.CurrentUser.Params = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil((IOLicence.IOLicence)null, Parametre.Params.Set, new norroZo.Parametre.MetierParametre.ParamLocationParam(new TemplateObjet.ParamsControl.ParamLocation[] { TemplateObjet.ParamsControl.ParamLocation.IniFile }), "", "");
                Handle_LinkQuality(SGBDM.Replicateur, 0);
                Handle_LinkConnection(SGBDM.Replicateur, 0);
                Handle_LinkAuthentification(SGBDM.Replicateur, 0);
                UpdateLogsLayer();
                RensarenLogs.logs.AddNotice(LoadPack.StringFormat("Démarrage {0} ...", new object[] { LoadPack.ProductName }));
                try
                {
                    RepStream.CheckPreRequisite(0);
                }
                catch (UEG_Exception ex)
                {
                    RensarenLogs.logs.AddCritical(ex);
                    Close();
                    return;
                }
                catch (Exception ex)
                {
                    RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Erreur à la vérification des prérequis !"), ex));
                }
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddCritical(ex);
            }
        }

        /// <summary>
        /// Only a forced close runs shutdown. It stops the printing display, saves position and
        /// comfort parameters (once, since they are then set to null) and closes the link, ignoring
        /// errors.
        /// </summary>
        private void formRensaren_Closing(object sender, CancelEventArgs e)
        {
            if (ForceClose)
            {
                ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.SystemCancel();
                ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.EndExecute();
                if (Parametre.CurrentUser.ConfortParams != null)
                {
                    base.SauvePosForm();
                    Parametre.CurrentUser.ConfortParams.SauveXml();
                    Parametre.CurrentUser.ConfortParams = null;
                }
                try
                {
                    SGBDM.Replicateur.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Detaches all fifteen handlers first, so calling this again never attaches a sink twice;
        /// removing a handler that is not attached does nothing. The open log file is closed, and
        /// logs_Disk reopens it on the next entry.
        /// </summary>
        public void UpdateLogsLayer()
        {
            lock (_LogProtection)
            {
                if (DiskLogs != null)
                {
                    DiskLogs.Close();
                    DiskLogs = null;
                }

                RensarenLogs.logs.NewLogDebug -= new LogMsgEventHandler(logs_Disk);
                RensarenLogs.logs.NewLogNotice -= new LogMsgEventHandler(logs_Disk);
                RensarenLogs.logs.NewLogWarning -= new LogMsgEventHandler(logs_Disk);
                RensarenLogs.logs.NewLogError -= new LogMsgEventHandler(logs_Disk);
                RensarenLogs.logs.NewLogCritical -= new LogMsgEventHandler(logs_Disk);
                RensarenLogs.logs.NewLogDebug -= new LogMsgEventHandler(logs_LaunchDialogBox);
                RensarenLogs.logs.NewLogNotice -= new LogMsgEventHandler(logs_LaunchDialogBox);
                RensarenLogs.logs.NewLogWarning -= new LogMsgEventHandler(logs_LaunchDialogBox);
                RensarenLogs.logs.NewLogError -= new LogMsgEventHandler(logs_LaunchDialogBox);
                RensarenLogs.logs.NewLogCritical -= new LogMsgEventHandler(logs_LaunchDialogBox);
                RensarenLogs.logs.NewLogDebug -= new LogMsgEventHandler(logs_LaunchWinBox);
                RensarenLogs.logs.NewLogNotice -= new LogMsgEventHandler(logs_LaunchWinBox);
                RensarenLogs.logs.NewLogWarning -= new LogMsgEventHandler(logs_LaunchWinBox);
                RensarenLogs.logs.NewLogError -= new LogMsgEventHandler(logs_LaunchWinBox);
                RensarenLogs.logs.NewLogCritical -= new LogMsgEventHandler(logs_LaunchWinBox);

                // Each sink is attached to every event whose LogType value is at or above the
                // configured level. Raising a level in the parameters therefore drops the lower
                // events for that sink.
                LogType diskLevel = (LogType)Parametre.CurrentUser.Params.GetValue("ParamsVegaLogsDisk");
                if (diskLevel <= LogType.Debug) RensarenLogs.logs.NewLogDebug += new LogMsgEventHandler(logs_Disk);
                if (diskLevel <= LogType.Info) RensarenLogs.logs.NewLogNotice += new LogMsgEventHandler(logs_Disk);
                if (diskLevel <= LogType.Warning) RensarenLogs.logs.NewLogWarning += new LogMsgEventHandler(logs_Disk);
                if (diskLevel <= LogType.Error) RensarenLogs.logs.NewLogError += new LogMsgEventHandler(logs_Disk);
                if (diskLevel <= LogType.Critical) RensarenLogs.logs.NewLogCritical += new LogMsgEventHandler(logs_Disk);

                LogType winLevel = (LogType)Parametre.CurrentUser.Params.GetValue("ParamsVegaLogsWin");
                if (winLevel <= LogType.Debug) RensarenLogs.logs.NewLogDebug += new LogMsgEventHandler(logs_LaunchWinBox);
                if (winLevel <= LogType.Info) RensarenLogs.logs.NewLogNotice += new LogMsgEventHandler(logs_LaunchWinBox);
                if (winLevel <= LogType.Warning) RensarenLogs.logs.NewLogWarning += new LogMsgEventHandler(logs_LaunchWinBox);
                if (winLevel <= LogType.Error) RensarenLogs.logs.NewLogError += new LogMsgEventHandler(logs_LaunchWinBox);
                if (winLevel <= LogType.Critical) RensarenLogs.logs.NewLogCritical += new LogMsgEventHandler(logs_LaunchWinBox);

                LogType msgLevel = (LogType)Parametre.CurrentUser.Params.GetValue("ParamsVegaLogsMsg");
                if (msgLevel <= LogType.Debug) RensarenLogs.logs.NewLogDebug += new LogMsgEventHandler(logs_LaunchDialogBox);
                if (msgLevel <= LogType.Info) RensarenLogs.logs.NewLogNotice += new LogMsgEventHandler(logs_LaunchDialogBox);
                if (msgLevel <= LogType.Warning) RensarenLogs.logs.NewLogWarning += new LogMsgEventHandler(logs_LaunchDialogBox);
                if (msgLevel <= LogType.Error) RensarenLogs.logs.NewLogError += new LogMsgEventHandler(logs_LaunchDialogBox);
                if (msgLevel <= LogType.Critical) RensarenLogs.logs.NewLogCritical += new LogMsgEventHandler(logs_LaunchDialogBox);
            }
        }

        /// <summary>
        /// Opens the log window on the first entry and reuses it afterwards. Its Closed handler
        /// resets the field, so a later entry opens a new window.
        /// </summary>
        private void logs_Windowed(LogEntry Entry)
        {
            lock (_LogProtection)
            {
                if (WindowedLogs == null)
                {
                    WindowedLogs = WindowsManager.Manager.Open(null, typeof(LogWindow), false) as LogWindow;
                    WindowedLogs.Closed += new EventHandler(WindowedLogs_Closed);
                }
                WindowedLogs.PublishLogEntry(Entry);
            }
        }

        /// <summary>
        /// Detaches the handler and clears the field under the same lock that logs_Windowed uses,
        /// so an entry arriving during close cannot use the closed window.
        /// </summary>
        private void WindowedLogs_Closed(object sender, EventArgs e)
        {
            lock (_LogProtection)
            {
                try
                {
                    WindowedLogs.Closed -= new EventHandler(WindowedLogs_Closed);
                    WindowedLogs = null;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Uses Invoke, so the thread that logged waits until the modal error dialog is closed. It
        /// is skipped once a forced close has begun, and errors are swallowed.
        /// </summary>
        private void logs_LaunchDialogBox(LogEntry Entry)
        {
            try
            {
                if (!ForceClose)
                    Invoke(new LogMsgEventHandler(logs_DialogBox), new object[] { Entry });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Forwards entries only while the form or its tray icon is visible. BeginInvoke lets the
        /// logging thread continue at once.
        /// </summary>
        private void logs_LaunchWinBox(LogEntry Entry)
        {
            try
            {
                if (Visible || mainNotifyIcon.Visible)
                    BeginInvoke(new LogMsgEventHandler(logs_Windowed), new object[] { Entry });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends to "./&lt;product&gt;.log" in the working folder and flushes each line. On any
        /// write error the writer is closed and cleared, so the next entry tries to reopen the
        /// file.
        /// </summary>
        private void logs_Disk(LogEntry Entry)
        {
            lock (_LogProtection)
            {
                try
                {
                    if (DiskLogs == null)
                        DiskLogs = new StreamWriter("./" + LoadPack.ProductName + ".log", true);
                    // For example: "[<short date> <long time>] : <instance> : <message>".
                    string line = string.Format("[{0}] : {1} : {2}", Entry.Date.ToShortDateString() + " " + Entry.Date.ToLongTimeString(), Entry.Instance, Entry.ExMessage);
                    DiskLogs.WriteLine(line);
                    DiskLogs.Flush();
                }
                catch
                {
                    if (DiskLogs != null)
                        DiskLogs.Close();
                    DiskLogs = null;
                }
            }
        }

        /// <summary>
        /// Modal error window. Failures while showing it are ignored, so reporting an error cannot
        /// throw.
        /// </summary>
        private void logs_DialogBox(LogEntry Entry)
        {
            try
            {
                new ErrorWindow { Entry = Entry }.ShowDialog();
            }
            catch
            {
            }
        }

        private void DiodeRepSecure_DoubleClick(object sender, EventArgs e)
        {
            if (SGBDM.Replicateur != null && SGBDM.Replicateur.ServiceCertificate != null)
                X509Certificate2UI.DisplayCertificate(SGBDM.Replicateur.ServiceCertificate);
        }

        /// <summary>
        /// The control packet travels through ContextData to PauseRep_TraitmentProc, which sends it
        /// on the background task instead of the UI thread.
        /// </summary>
        private void _sendCtrlRep(NetworkLayer.Comm.TALDABEXPacket Packet)
        {
            Traitment traitment = new Traitment();
            traitment.Title = LoadPack.Translate("Contrôle de la réplication");
            traitment.TraitmentProc += new Traitment.TraitmentEventHandler(PauseRep_TraitmentProc);
            traitment.ContextData = Packet;
            traitment.BeginExecute(this, new object[0]);
        }

        /// <summary>
        /// Menu du voyant de la liaison : arrêter ou reprendre l'envoi des données vers le service superviseur, leur
        /// réception, ou les deux, selon ce que le service permet (RepState.OptionPropagate), avec le droit de
        /// configurer la réplication
        /// </summary>
        private void vContextMenu1_Popup(object sender, EventArgs e)
        {
            RepStream replicateur = SGBDM.Replicateur;
            RepClient.RepMessaging.RepState state = replicateur.ServiceState;
            // The three items are enabled only when the service state is known and the user holds
            // Admin_ConfigRep. Their text is still refreshed otherwise.
            bool allowed = state != null && replicateur.CurrentRights != null && replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Admin_ConfigRep);
            VMenuItem[] items = new VMenuItem[] { vMenuItem2, vMenuItem3, vMenuItem4 };
            RepClient.RepMessaging.RepState.PropagateWay[] ways = new RepClient.RepMessaging.RepState.PropagateWay[] { RepClient.RepMessaging.RepState.PropagateWay.Send, RepClient.RepMessaging.RepState.PropagateWay.Receive, RepClient.RepMessaging.RepState.PropagateWay.Send | RepClient.RepMessaging.RepState.PropagateWay.Receive };
            RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep[] pauses = new RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep[] { RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseUpload, RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseDownload, RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep.PauseUploadAndDownload };
            // If OptionPropagate holds every bit of the item's direction, the item offers the
            // pause; otherwise it offers the next enum value. For example, with OptionPropagate =
            // Send: item 0 offers PauseUpload, item 1 offers PauseDownload+1, item 2 offers
            // PauseUploadAndDownload+1.
            for (int i = 0; i < items.Length; i++)
            {
                // Chaque reprise suit son arrêt dans l'énumération
                RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep control = state != null && (state.OptionPropagate & ways[i]) == ways[i] ? pauses[i] : pauses[i] + 1;
                items[i].Tag = control;
                items[i].Text = EnumDescription.ReturnDescription(control);
                items[i].Enabled = allowed;
            }
        }

        /// <summary>
        /// Sends a "CTRLREP" query whose argument is the enum name stored in the clicked item's Tag
        /// by vContextMenu1_Popup.
        /// </summary>
        private void CtrlRepMenuItem_Click(object sender, EventArgs e)
        {
            _sendCtrlRep(NetworkLayer.Comm.TALDABEXPacket.BuildQuery("CTRLREP", ((RepGestionBase.Utilitaire.TacheCron.CronArgsCtrlRep.TypeCtrlRep)((MenuItem)sender).Tag).ToString()));
        }

        private void PauseRep_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            SGBDM.Replicateur.Send(Source, (NetworkLayer.Comm.TALDABEXPacket)Source.ContextData);
        }

        /// <summary>
        /// The first tick closes the splash and switches to 30 s. Each tick then, while
        /// authenticated, sends a ping unless one is in flight, and checks user inactivity.
        /// </summary>
        private void timerRepAntiTimeOut_Tick(object sender, EventArgs e)
        {
            if (_splashWindows != null)
            {
                _splashWindows.Close();
                _splashWindows = null;
                timerRepAntiTimeOut.Interval = 30000;
            }

            RepStream replicateur = SGBDM.Replicateur;
            if (replicateur != null && (replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated) > 0)
            {
                TimeSpan inactivity = utilitaires.ComputerShutterDown.GetUserInactivity();
                if (!_requestingPING)
                {
                    _requestingPING = true;
                    Traitment ping = new Traitment(LoadPack.Translate("Notification d'utilisation"));
                    // QuietTime is in milliseconds and IdleMaxTime in minutes. For example, 15
                    // gives 900000 ms.
                    ping.QuietTime = 60000 * Parametre.CurrentUser.Params.Comportement.IdleMaxTime;
                    ping.TraitmentProc += new Traitment.TraitmentEventHandler(PingTraitment_TraitmentProc);
                    ping.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(PingTraitment_TraitmentComplete);
                    ping.BeginExecute(this, new object[0]);
                }
                // An IdleMaxTime of 0 turns the idle check off. The link is closed for idle time
                // only when inactivity reaches the limit and no caller has suspended the check
                // (counter 0).
                if (Parametre.CurrentUser.Params.Comportement.IdleMaxTime > 0 && inactivity.TotalMinutes >= Parametre.CurrentUser.Params.Comportement.IdleMaxTime && replicateur.ShouldSuspendIdleCheckCounter == 0)
                {
                    replicateur.Close(RepClient.Constantes.RepBrokeReason.IdleTime);
                }
            }
        }

        private void PingTraitment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            try
            {
                SGBDM.Replicateur.Send(Source, "PING");
            }
            catch
            {
            }
        }

        private void PingTraitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            _requestingPING = false;
        }

        private void vButtonSession_Click(object sender, EventArgs e)
        {
            ConnectionUtilisateur connection = new ConnectionUtilisateur(this);
            AddOwnedForm(connection);
            connection.Show();
        }

        /// <summary>
        /// Warns if the .NET runtime is older than the link's minimum. It then connects from
        /// command-line details, else from saved auto-connect parameters, else opens the connection
        /// dialog.
        /// </summary>
        private void formRensaren_Shown(object sender, EventArgs e)
        {
            Version minimum = RepStream.NETPlatformMinimumVersion();
            if (Environment.Version < minimum)
            {
                MessageBox.Show(LoadPack.StringFormat("Le programme a détecté que la version de votre plateforme .NET est trop ancienne (votre version : {0}, attendue : {1}). Le programme risque de ne pas fonctionner correctement, pensez à faire votre mise à jour Windows rapidement !", new object[] { Environment.Version, minimum }), LoadPack.Translate("Attention !"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            if (_AutoConnectURL != null)
            {
                // A port of 0 (not given on the command line) falls back to 3000.
                int port = 3000;
                if (_AutoConnectURL.Port > 0)
                    port = _AutoConnectURL.Port;
                ConnectionUtilisateur.Connect(this, _AutoConnectURL.Host, port, _AutoConnectURL.User, _AutoConnectURL.Password);
            }
            else
            {
                if (Parametre.CurrentUser.Params.GetBool("ParamsAutoConnect"))
                {
                    ConnectionUtilisateur.Connect(this, Parametre.CurrentUser.Params.GetString("ParamsRepLinkHost"), Convert.ToUInt16(Parametre.CurrentUser.Params.GetString("ParamsRepLinkPort")), Parametre.CurrentUser.Params.GetString("ParamsAutoConnectProfil").ToLower(), Parametre.CurrentUser.Params.GetString("ParamsAutoConnectPassword"));
                }
                else
                {
                    ConnectionUtilisateur connection = new ConnectionUtilisateur();
                    connection.ShowOwned(this);
                }
            }
        }

        private void mainNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            Visible = !Visible;
        }

        /// <summary>
        /// The tray menu is rebuilt from the plugins on each opening, then filtered by the current
        /// licence and rights.
        /// </summary>
        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            RepStream replicateur = SGBDM.Replicateur;
            PluginMenuEntry.GetGeneralContextMenu(PlugInManager, mainNotifyIcon.ContextMenu.MenuItems);
            PluginMenuEntry.SecurityRecurCheckMenuItem(mainNotifyIcon.ContextMenu.MenuItems, replicateur.CurrentLicence, replicateur.CurrentRights);
        }

        public void EnableNotify(bool Enable)
        {
            mainNotifyIcon.Visible = Enable;
        }

        /// <summary>
        /// Every 1000 ms while the service is in isolated mode, both diodes swap between the
        /// isolation image and the last images saved in the fields.
        /// </summary>
        private void timerIsolationMode_Tick(object sender, EventArgs e)
        {
            if (DiodeRepSecure.Image == _DiodeRepIsolation)
            {
                DiodeRepSecure.Image = _DiodeRepSecureImg;
                DiodeRepLink.Image = _DiodeRepLinkImg;
            }
            else
            {
                DiodeRepSecure.Image = _DiodeRepIsolation;
                DiodeRepLink.Image = _DiodeRepIsolation;
            }
        }

        /// <summary>
        /// A minimized window is left alone, so the height is not forced while it is hidden.
        /// </summary>
        private void formRensaren_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
                return;
            ResizeWithToolBar();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The three link-diode menu items share CtrlRepMenuItem_Click, the
        /// link diode carries that context menu, and the anti-timeout timer starts enabled at 5000
        /// ms.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(formRensaren));
            mainRensaren = new VMainMenu();
            imageList1 = new ImageList(components);
            vButtonSession = new VButton();
            DiodeRepLink = new VPictureBox();
            DiodeRepSecure = new VPictureBox();
            vmMenuItem1 = new VMMenuItem();
            vmMenuItem2 = new VMMenuItem();
            vmMenuItem3 = new VMMenuItem();
            vGroupConnect = new VGroupBox();
            vContextMenu1 = new VContextMenu();
            vMenuItem2 = new VMenuItem();
            vMenuItem3 = new VMenuItem();
            vMenuItem4 = new VMenuItem();
            toolStripBox = new VToolStrip();
            timerRepAntiTimeOut = new System.Windows.Forms.Timer(components);
            panel1 = new VPanel();
            vGroupBoxIPS = new VGroupBox();
            vPVIPSError = new VPictureBox();
            vPBIPSWaiter = new VPictureBox();
            mainNotifyIcon = new NotifyIcon(components);
            timerIsolationMode = new System.Windows.Forms.Timer(components);
            vparamLecture = new VTimer();
            timerIPSwaiter = new System.Windows.Forms.Timer(components);
            ((ISupportInitialize)DiodeRepLink).BeginInit();
            ((ISupportInitialize)DiodeRepSecure).BeginInit();
            vGroupConnect.SuspendLayout();
            panel1.SuspendLayout();
            vGroupBoxIPS.SuspendLayout();
            ((ISupportInitialize)vPVIPSError).BeginInit();
            ((ISupportInitialize)vPBIPSWaiter).BeginInit();
            SuspendLayout();
            // 
            // mainRensaren
            // 
            mainRensaren.ColorBar = SystemColors.Highlight;
            mainRensaren.IconMenu = imageList1;
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "");
            imageList1.Images.SetKeyName(1, "");
            imageList1.Images.SetKeyName(2, "");
            // 
            // vButtonSession
            // 
            vButtonSession.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            vButtonSession.BackColor = SystemColors.Control;
            vButtonSession.IconSize = 32;
            vButtonSession.ImageFromIconPack = "Ok";
            vButtonSession.Location = new Point(50, 14);
            vButtonSession.MultiLineLabel = true;
            vButtonSession.Name = "vButtonSession";
            vButtonSession.Size = new Size(24, 15);
            vButtonSession.TabIndex = 0;
            vToolTip.SetToolTip(vButtonSession, "");
            vButtonSession.UseVisualStyleBackColor = false;
            vButtonSession.Click += new EventHandler(vButtonSession_Click);
            // 
            // DiodeRepLink
            // 
            DiodeRepLink.BackColor = SystemColors.Control;
            DiodeRepLink.ImageFromIconPack = null;
            DiodeRepLink.Location = new Point(10, 16);
            DiodeRepLink.Name = "DiodeRepLink";
            DiodeRepLink.Size = new Size(12, 12);
            DiodeRepLink.TabIndex = 0;
            DiodeRepLink.TabStop = false;
            DiodeRepLink.ContextMenu = vContextMenu1;
            vToolTip.SetToolTip(DiodeRepLink, "");
            // 
            // DiodeRepSecure
            // 
            DiodeRepSecure.BackColor = SystemColors.Control;
            DiodeRepSecure.ImageFromIconPack = null;
            DiodeRepSecure.Location = new Point(26, 16);
            DiodeRepSecure.Name = "DiodeRepSecure";
            DiodeRepSecure.Size = new Size(12, 12);
            DiodeRepSecure.TabIndex = 5;
            DiodeRepSecure.TabStop = false;
            vToolTip.SetToolTip(DiodeRepSecure, "");
            DiodeRepSecure.DoubleClick += new EventHandler(DiodeRepSecure_DoubleClick);
            // 
            // vmMenuItem1
            // 
            vmMenuItem1.Image = null;
            vmMenuItem1.ImageFromIconPack = null;
            vmMenuItem1.Index = -1;
            vmMenuItem1.OwnerDraw = true;
            vmMenuItem1.Text = "&Informations de connexion";
            // 
            // vmMenuItem2
            // 
            vmMenuItem2.Image = null;
            vmMenuItem2.ImageFromIconPack = null;
            vmMenuItem2.Index = -1;
            vmMenuItem2.OwnerDraw = true;
            vmMenuItem2.Text = "-";
            // 
            // vmMenuItem3
            // 
            vmMenuItem3.Image = null;
            vmMenuItem3.ImageFromIconPack = null;
            vmMenuItem3.Index = -1;
            vmMenuItem3.OwnerDraw = true;
            vmMenuItem3.Text = "-";
            // 
            // vGroupConnect
            // 
            vGroupConnect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            vGroupConnect.BackColor = SystemColors.Control;
            vGroupConnect.Controls.Add(DiodeRepSecure);
            vGroupConnect.Controls.Add(DiodeRepLink);
            vGroupConnect.Controls.Add(vButtonSession);
            vGroupConnect.Location = new Point(859, 6);
            vGroupConnect.Name = "vGroupConnect";
            vGroupConnect.Size = new Size(80, 33);
            vGroupConnect.TabIndex = 2;
            vGroupConnect.TabStop = false;
            vGroupConnect.Text = "Connexion";
            vToolTip.SetToolTip(vGroupConnect, "");
            // 
            // vContextMenu1
            // 
            vContextMenu1.ColorBar = SystemColors.Highlight;
            vContextMenu1.IconMenu = null;
            vContextMenu1.MenuItems.AddRange(new VMenuItem[] { vMenuItem2, vMenuItem3, vMenuItem4 });
            vContextMenu1.Popup += new EventHandler(vContextMenu1_Popup);
            // 
            // vMenuItem2
            // 
            vMenuItem2.Image = null;
            vMenuItem2.ImageFromIconPack = null;
            vMenuItem2.Index = 0;
            vMenuItem2.OwnerDraw = true;
            vMenuItem2.Text = "vMenuItem2";
            vMenuItem2.Click += new EventHandler(CtrlRepMenuItem_Click);
            // 
            // vMenuItem3
            // 
            vMenuItem3.Image = null;
            vMenuItem3.ImageFromIconPack = null;
            vMenuItem3.Index = 1;
            vMenuItem3.OwnerDraw = true;
            vMenuItem3.Text = "vMenuItem3";
            vMenuItem3.Click += new EventHandler(CtrlRepMenuItem_Click);
            // 
            // vMenuItem4
            // 
            vMenuItem4.Image = null;
            vMenuItem4.ImageFromIconPack = null;
            vMenuItem4.Index = 2;
            vMenuItem4.OwnerDraw = true;
            vMenuItem4.Text = "vMenuItem4";
            vMenuItem4.Click += new EventHandler(CtrlRepMenuItem_Click);
            // 
            // toolStripBox
            // 
            toolStripBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            toolStripBox.AutoSize = false;
            toolStripBox.BackColor = SystemColors.Control;
            toolStripBox.Dock = DockStyle.None;
            toolStripBox.GripStyle = ToolStripGripStyle.Hidden;
            toolStripBox.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            toolStripBox.Location = new Point(2, 2);
            toolStripBox.Name = "toolStripBox";
            toolStripBox.RenderMode = ToolStripRenderMode.System;
            toolStripBox.Size = new Size(809, 55);
            toolStripBox.TabIndex = 0;
            toolStripBox.Text = "toolStrip1";
            vToolTip.SetToolTip(toolStripBox, "");
            // 
            // timerRepAntiTimeOut
            // 
            timerRepAntiTimeOut.Enabled = true;
            timerRepAntiTimeOut.Interval = 5000;
            timerRepAntiTimeOut.Tick += new EventHandler(timerRepAntiTimeOut_Tick);
            // 
            // panel1
            // 
            panel1.BackColor = SystemColors.Control;
            panel1.Controls.Add(vGroupBoxIPS);
            panel1.Controls.Add(toolStripBox);
            panel1.Controls.Add(vGroupConnect);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(948, 55);
            panel1.TabIndex = 0;
            vToolTip.SetToolTip(panel1, "");
            // 
            // vGroupBoxIPS
            // 
            vGroupBoxIPS.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            vGroupBoxIPS.BackColor = SystemColors.Control;
            vGroupBoxIPS.Controls.Add(vPVIPSError);
            vGroupBoxIPS.Controls.Add(vPBIPSWaiter);
            vGroupBoxIPS.Location = new Point(814, 6);
            vGroupBoxIPS.Name = "vGroupBoxIPS";
            vGroupBoxIPS.Size = new Size(39, 33);
            vGroupBoxIPS.TabIndex = 4;
            vGroupBoxIPS.TabStop = false;
            vGroupBoxIPS.Text = "IPS";
            vToolTip.SetToolTip(vGroupBoxIPS, "");
            // 
            // vPVIPSError
            // 
            vPVIPSError.BackColor = SystemColors.Control;
            vPVIPSError.Image = (Image)resources.GetObject("vPVIPSError.Image");
            vPVIPSError.ImageFromIconPack = null;
            vPVIPSError.Location = new Point(4, 7);
            vPVIPSError.Name = "vPVIPSError";
            vPVIPSError.Size = new Size(34, 27);
            vPVIPSError.TabIndex = 5;
            vPVIPSError.TabStop = false;
            vToolTip.SetToolTip(vPVIPSError, "");
            vPVIPSError.Visible = false;
            // 
            // vPBIPSWaiter
            // 
            vPBIPSWaiter.BackColor = SystemColors.Control;
            vPBIPSWaiter.Image = (Image)resources.GetObject("vPBIPSWaiter.Image");
            vPBIPSWaiter.ImageFromIconPack = null;
            vPBIPSWaiter.Location = new Point(11, 15);
            vPBIPSWaiter.Name = "vPBIPSWaiter";
            vPBIPSWaiter.Size = new Size(21, 21);
            vPBIPSWaiter.TabIndex = 0;
            vPBIPSWaiter.TabStop = false;
            vToolTip.SetToolTip(vPBIPSWaiter, "");
            vPBIPSWaiter.Visible = false;
            // 
            // mainNotifyIcon
            // 
            mainNotifyIcon.Icon = (Icon)resources.GetObject("mainNotifyIcon.Icon");
            mainNotifyIcon.Text = "Rensaren";
            mainNotifyIcon.DoubleClick += new EventHandler(mainNotifyIcon_DoubleClick);
            // 
            // timerIsolationMode
            // 
            timerIsolationMode.Interval = 1000;
            timerIsolationMode.Tick += new EventHandler(timerIsolationMode_Tick);
            // 
            // vparamLecture
            // 
            vparamLecture.Tick += new EventHandler(vparamLecture_Tick);
            // 
            // timerIPSwaiter
            // 
            timerIPSwaiter.Interval = 2000;
            timerIPSwaiter.Tick += new EventHandler(timerIPSwaiter_Tick);
            // 
            // formRensaren
            // 
            BackColor = SystemColors.Control;
            ClientSize = new Size(948, 55);
            Controls.Add(panel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximumSize = new Size(4000, 110);
            Menu = mainRensaren;
            MinimumSize = new Size(100, 110);
            Name = "formRensaren";
            base.NomDeSauveGarde = "Fenêtre principal";
            ShowInTaskbar = true;
            Text = "-";
            vToolTip.SetToolTip(this, "");
            Load += new EventHandler(formRensaren_Load);
            Shown += new EventHandler(formRensaren_Shown);
            Resize += new EventHandler(formRensaren_Resize);
            ((ISupportInitialize)DiodeRepLink).EndInit();
            ((ISupportInitialize)DiodeRepSecure).EndInit();
            vGroupConnect.ResumeLayout(false);
            panel1.ResumeLayout(false);
            vGroupBoxIPS.ResumeLayout(false);
            ((ISupportInitialize)vPVIPSError).EndInit();
            ((ISupportInitialize)vPBIPSWaiter).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Subscribes to the link events. Each handler that touches controls marshals itself to the
        /// UI thread.
        /// </summary>
        private void InitReplicateurLink()
        {
            SGBDM.Replicateur.LinkStatusChange += new RepClientEventHandler(Replicateur_LinkStatusChange);
            SGBDM.Replicateur.ServiceStateChange += new RepClientEventHandler(Replicateur_ServiceStateChange);
            SGBDM.Replicateur.RightsChanged += new RepClientEventHandler(Replicateur_RightsChanged);
            SGBDM.Replicateur.CertificateApprove += new RepStream.CertificateApproveEventHandler(Replicateur_CertificateApprove);
            SGBDM.Replicateur.IsolationModeChanged += new RepClientEventHandler(Replicateur_IsolationModeChanged);
            SGBDM.Replicateur.ProgressMessageNotification += new RepStream.ProgressMessageNotificationEventHandler(Replicateur_ProgressMessageNotification);
            SGBDM.Replicateur.MessageNotification += new RepStream.MessageNotificationEventHandler(Replicateur_MessageNotification);
            SGBDM.Replicateur.UserParamsChanged += new RepStream.UserParamsChangedEventHandler(Replicateur_UserParamsChanged);
            SGBDM.Replicateur.BaseParamsChanged += new RepStream.BaseParamsChangedEventHandler(Replicateur_BaseParamsChanged);
        }

        /// <summary>
        /// Approves without checking when the connection settings say to ignore or to register the
        /// certificate. Otherwise approval depends on the certificate being found in
        /// "local/server-keys.xml".
        /// </summary>
        private void Replicateur_CertificateApprove(RepStream Source, X509Certificate2 Certificate, OpenConfig Config, ref bool Approved)
        {
            if (Config.ignore_certificate || Config.register_certificate)
                Approved = true;
            else
                Approved = RepStream.LookValidatedCertificate(Certificate, "local/server-keys.xml");
        }

        /// <summary>
        /// Debounces parameter notices. Toggling Enabled restarts the timer, so a burst of notices
        /// produces one reload 200 ms after the last, using the last source and arguments.
        /// </summary>
        private void Replicateur_UserParamsChanged(RepStream Source, RepStream.UserParamsChangedEventArgs Args)
        {
            vparamLecture.Enabled = false;
            vparamLecture.Enabled = true;
            vparamLecture.Interval = 200;
            _Args = Args;
            _Source = Source;
        }

        /// <summary>
        /// One-shot: it disables itself first, reloads parameters and forced filters, and logs
        /// failures. ApplyOptions is queued whether or not the reload succeeded.
        /// </summary>
        private void vparamLecture_Tick(object sender, EventArgs e)
        {
            vparamLecture.Enabled = false;
            try
            {
                LoadParams(new ProgressTraitment(), _Source);
                Replicateur_BaseParamsChanged(_Source, new RepStream.BaseParamsChangedEventArgs());
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddError(ex);
            }
            BeginInvoke(new RepStream.UserParamsChangedEventHandler(ReloadParamsNotice), new object[] { _Source, _Args });
        }

        /// <summary>
        /// Reloads forced filters only for a logged-in user with a non-empty profile number; errors
        /// are logged, not rethrown.
        /// </summary>
        private void Replicateur_BaseParamsChanged(RepStream Source, RepStream.BaseParamsChangedEventArgs Args)
        {
            try
            {
                RepClient.RepMessaging.RepConnectedUser user = Source.CurrentUser;
                if (user != null && user.No_Profil != "")
                    ReloadForcedFilters(new ProgressTraitment(), user.No_Profil);
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddError(ex);
            }
        }

        private void ReloadParamsNotice(RepStream Source, RepStream.UserParamsChangedEventArgs Args)
        {
            ApplyOptions();
        }

        /// <summary>
        /// The isolation change arrives from the link. Title, drafting flag and diode tooltip are
        /// updated on the UI thread.
        /// </summary>
        private void Replicateur_IsolationModeChanged(RepStream Replicateur)
        {
            BeginInvoke(new ThreadStart(Replicateur_IsolationModeChanged_Invoke));
        }

        private void Replicateur_IsolationModeChanged_Invoke()
        {
            DisplayTitleName();
            try
            {
                Parametre.CurrentUser.Params.Drafting = SGBDM.Replicateur.CurrentService.IsolatedMode;
            }
            catch
            {
            }
            Handle_LinkRepStats(SGBDM.Replicateur, SGBDM.Replicateur.LinkState);
        }

        private void Replicateur_MessageNotification(RepStream Source, RepStream.MessageNotificationEventArgs Args)
        {
            BeginInvoke(new RepStream.MessageNotificationEventHandler(MsgNotice), new object[] { Source, Args });
        }

        /// <summary>
        /// An empty message shows nothing; otherwise an alert appears for the user's configured
        /// duration.
        /// </summary>
        private void MsgNotice(RepStream Source, RepStream.MessageNotificationEventArgs Args)
        {
            if (Args.Message != "")
                new GeneralAlertWindow("", Args.Message, Parametre.CurrentUser.Params.Comportement.AlertDurationSec);
        }

        /// <summary>
        /// Moves itself to the UI thread when needed. It then closes every progress popup and
        /// empties the dictionary.
        /// </summary>
        private void CloseAllInProgress()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ThreadStart(CloseAllInProgress));
                return;
            }
            lock (_in_progressw)
            {
                foreach (string key in _in_progressw.Keys)
                {
                    ProgressAlertWindow window = _in_progressw[key];
                    window.Close();
                }
                _in_progressw.Clear();
            }
        }

        private void Replicateur_ProgressMessageNotification(RepStream Source, RepStream.ProgressMessageNotificationEventArgs Args)
        {
            BeginInvoke(new RepStream.ProgressMessageNotificationEventHandler(InProgressMsgNotice), new object[] { Source, Args });
        }

        /// <summary>
        /// Creates a popup only for progress below 100, and drops it from the dictionary once above
        /// 99. For example, 40 then 100 creates, updates and forgets the entry; a lone 100 for an
        /// unknown message creates nothing.
        /// </summary>
        private void InProgressMsgNotice(RepStream Source, RepStream.ProgressMessageNotificationEventArgs Args)
        {
            lock (_in_progressw)
            {
                ProgressAlertWindow window = null;
                if (_in_progressw.ContainsKey(Args.Message))
                    window = _in_progressw[Args.Message];
                if (window == null && Args.Progression < 100)
                {
                    window = new ProgressAlertWindow(Args.Message);
                    _in_progressw.Add(Args.Message, window);
                }
                if (window != null)
                {
                    window.PercentMade = Args.Progression;
                    if (window.PercentMade > 99)
                        _in_progressw.Remove(Args.Message);
                }
            }
        }

        private void Replicateur_RightsChanged(RepStream Replicateur)
        {
            BeginInvoke(new ThreadStart(ChangedRights));
        }

        private void ChangedRights()
        {
            ChangedRights(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
        }

        /// <summary>
        /// Applies rights to the plugins, the main menu, every managed window and the windows they
        /// own, then rebuilds the toolbar. Failures only add a warning.
        /// </summary>
        private void ChangedRights(IOLicence.IOLicence CurrentLicence, IOLicence.Rights CurrentRights)
        {
            try
            {
                PlugInManager.Attrib(CurrentLicence, CurrentRights);
                PluginMenuEntry.SecurityRecurCheckMenuItem((System.Windows.Forms.Menu.MenuItemCollection)mainRensaren.MenuItems, CurrentLicence, CurrentRights);
                foreach (Form form in WindowsManager.Manager)
                {
                    _DroitForm(form, CurrentLicence, CurrentRights);
                }
                Construct_ToolBar();
            }
            catch (Exception ex)
            {
                RensarenLogs.logs.AddWarning(new Exception(LoadPack.Translate("Erreur à l'application des droits à la volée"), ex));
            }
        }

        /// <summary>
        /// Recurses through owned forms only below VForm instances; other forms and their owned
        /// forms are skipped.
        /// </summary>
        private void _DroitForm(Form Form, IOLicence.IOLicence CurrentLicence, IOLicence.Rights CurrentRights)
        {
            if (Form is VForm)
            {
                if (((VForm)Form).MainMenu != null)
                {
                    PluginMenuEntry.SecurityRecurCheckMenuItem((System.Windows.Forms.Menu.MenuItemCollection)((VForm)Form).MainMenu.MenuItems, CurrentLicence, CurrentRights);
                }
                foreach (Form owned in Form.OwnedForms)
                {
                    _DroitForm(owned, CurrentLicence, CurrentRights);
                }
            }
        }

        private void Replicateur_ServiceStateChange(RepStream Replicateur)
        {
            // Sans attendre : la notice vient du fil d'écoute de la liaison, que le fil de la fenêtre peut attendre (une
            // réponse, la fermeture de la liaison)
            BeginInvoke(new ThreadStart(delegate { Handle_LinkRepStats(Replicateur, Replicateur.LinkState); }));
        }

        /// <summary>
        /// Ignored during a forced close. When authentication is lost, database connections, the
        /// URL and progress popups are cleared before the UI refresh.
        /// </summary>
        private void Replicateur_LinkStatusChange(RepStream Replicateur)
        {
            if (ForceClose)
                return;
            if ((Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated) == 0)
            {
                SGBDM.ListeConnexions.CloseConnections();
                SGBDM.ListeConnexions.DbURL = null;
                CloseAllInProgress();
            }
            try
            {
                // Invoke, not BeginInvoke: the link's thread waits until the diodes and session
                // state are updated. Failures, such as a handle already destroyed, are ignored.
                if (!Disposing)
                    Invoke(new ThreadStart(UpdateReplicateurThings));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Connected and secured come from Status, while the suspect-network flag is read from the
        /// link's live state. The tooltip adds the issuer name of the service certificate, or a
        /// not-authenticated line if there is none.
        /// </summary>
        private void Handle_LinkQuality(RepStream Replicateur, RepClient.Constantes.RepLinkStatus Status)
        {
            if (ForceClose)
                return;
            string tooltip = "";
            if ((Status & RepClient.Constantes.RepLinkStatus.Connected) == 0)
            {
                tooltip = LoadPack.Translate("Aucune liaison");
                _DiodeRepSecureImg = LoadPack.Images("drpl_off");
                DiodeRepSecure.Image = _DiodeRepSecureImg;
            }
            else
            {
                string authentication = LoadPack.Translate("\nSite distant non authentifié");
                if (Replicateur.ServiceCertificate != null)
                    authentication = LoadPack.StringFormat("\nSite distant authentifié par {0}", new object[] { NetworkLayer.Utilitaires.X509Utils.GetCertIssuerName(Replicateur.ServiceCertificate) });

                if ((Status & RepClient.Constantes.RepLinkStatus.Securized) > 0)
                {
                    _DiodeRepSecureImg = LoadPack.Images("drpl_onc");
                    DiodeRepSecure.Image = _DiodeRepSecureImg;
                    if ((Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.HazardousNetwork) > 0)
                        tooltip = LoadPack.Translate("Liaison sécurisée sur réseau suspect" + authentication);
                    else
                        tooltip = LoadPack.Translate("Liaison sécurisée sur réseau sûr" + authentication);
                }
                else
                {
                    _DiodeRepSecureImg = LoadPack.Images("drpl_on");
                    DiodeRepSecure.Image = _DiodeRepSecureImg;
                    if ((Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.HazardousNetwork) > 0)
                        tooltip = LoadPack.Translate("Liaison non sécurisée sur réseau suspect" + authentication);
                    else
                        tooltip = LoadPack.Translate("Liaison non sécurisée sur réseau sûr" + authentication);
                }
            }
            vToolTip.SetToolTip(DiodeRepSecure, tooltip);
        }

        /// <summary>
        /// Only the Connected flag matters here. The image is cached in the field for the isolation
        /// blink.
        /// </summary>
        private void Handle_LinkConnection(RepStream Replicateur, RepClient.Constantes.RepLinkStatus Status)
        {
            if (ForceClose)
                return;
            if ((Status & RepClient.Constantes.RepLinkStatus.Connected) > 0)
            {
                vToolTip.SetToolTip(DiodeRepLink, LoadPack.Translate("Liaison établie"));
                _DiodeRepLinkImg = LoadPack.Images("drpl_on");
            }
            else
            {
                vToolTip.SetToolTip(DiodeRepLink, LoadPack.Translate("Liaison déconnectée"));
                _DiodeRepLinkImg = LoadPack.Images("drpl_off");
            }
            DiodeRepLink.Image = _DiodeRepLinkImg;
        }

        /// <summary>
        /// Authenticated with a service: format slots are {0} user, {1} licence, {2} store, {3}
        /// till code, {4} product. Isolated mode marks the title, starts the blink and raises an
        /// alert; otherwise the blink stops and the security diode is redrawn.
        /// </summary>
        private void DisplayTitleName()
        {
            RepStream replicateur = SGBDM.Replicateur;
            string productName = LoadPack.ProductName;
            productName += " (DEBUG VERSION)";
            if (replicateur != null && replicateur.CurrentService != null && (replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated) > 0)
            {
                object[] values = new object[5];
                values[0] = TemplateObjet.API.FormatString.StylePrenom(replicateur.CurrentUser.Name);
                values[1] = replicateur.CurrentLicence.Name;
                values[2] = _cacheMagName;
                values[3] = replicateur.CurrentToken.CodeCaisse;
                values[4] = productName;
                if (!replicateur.CurrentService.IsolatedMode)
                {
                    ChangeAppTitle(LoadPack.StringFormat("{4} - Magasin {2} / Caisse {3} - {0} ({1})", values));
                    timerIsolationMode.Stop();
                    Handle_LinkQuality(replicateur, replicateur.LinkState);
                }
                else
                {
                    ChangeAppTitle(LoadPack.StringFormat("{4} [!!Mode Isolé!!] - Magasin {2} / Caisse {3} - {0} ({1})", values));
                    timerIsolationMode.Start();
                    new GeneralAlertWindow("", LoadPack.Translate("Votre service est en mode isolé (test). Toutes les actions que vous allez entreprendre peuvent être annulées au retour en mode normal !"), Parametre.CurrentUser.Params.Comportement.AlertDurationSec);
                }
            }
            else
            {
                timerIsolationMode.Stop();
                Handle_LinkQuality(replicateur, replicateur.LinkState);
                ChangeAppTitle(productName + " - " + LoadPack.Translate("Hors connexion"));
            }
        }

        /// <summary>
        /// The height is fixed from the toolbar size, at least 32. For example, size 48 with a
        /// 40-pixel frame gives a height of 48+40+10+2 = 100, with the panel at 58. Setting
        /// MaximumSize equal to MinimumSize locks the height.
        /// </summary>
        private void ResizeWithToolBar()
        {
            if (_resizing)
                return;
            _resizing = true;
            try
            {
                int toolBarSize = Convert.ToInt32(Parametre.CurrentUser.Params.GetValue("ToolBarSize"));
                int margin = 10;
                // The frame is the height outside the client area: borders, title bar and the main
                // menu bar.
                int border = Height - ClientRectangle.Height;
                if (toolBarSize > 32)
                    MinimumSize = new Size(MinimumSize.Width, toolBarSize + border + margin + 2);
                else
                    MinimumSize = new Size(MinimumSize.Width, 32 + border + margin + 2);
                MaximumSize = new Size(MaximumSize.Width, MinimumSize.Height);
                Height = MinimumSize.Height;
                if (toolBarSize > 32)
                    panel1.Height = toolBarSize + margin;
                else
                    panel1.Height = 32 + margin;
            }
            finally
            {
                _resizing = false;
            }
        }

        /// <summary>
        /// Loads the icons, tells plugins the theme changed, then rebuilds the toolbar and menu
        /// icons so they use the new pack.
        /// </summary>
        public void ChangeIconPack(string IconPack)
        {
            LoadPack.LoadIconPack(IconPack);
            PluginManager.DefaultManager.SignalThemeChange();
            Construct_ToolBar();
            PluginMenuEntry.ReloadIconsForMenuItems(mainRensaren.MenuItems);
        }

        /// <summary>
        /// Does nothing in design mode. Otherwise the base updates first, then toolbar and plugin
        /// titles are refreshed.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);
            Construct_ToolBar();
            PlugInManager.RefreshTitles();
        }

        /// <summary>
        /// Always empties the toolbar and fixes the height. Buttons are added only while
        /// authenticated, so a logged-out toolbar stays empty.
        /// </summary>
        private void Construct_ToolBar()
        {
            if (toolStripBox == null)
                return;
            toolStripBox.Items.Clear();
            try
            {
                SuspendLayout();
                ResizeWithToolBar();
                if ((SGBDM.Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated) > 0)
                {
                    int toolBarSize = Convert.ToInt32(Parametre.CurrentUser.Params.GetValue("ToolBarSize"));
                    // Names are separated by '\n', so "a\n\nb" gives a, "", b and the empty one is
                    // skipped. Unknown names, entries without any needed right and non-menu
                    // entries are skipped; errors for one entry are logged at Debug and the loop
                    // goes on.
                    foreach (string name in Parametre.CurrentUser.Params.GetString("ToolBarCompo").Split(new char[] { '\n' }))
                    {
                        if (name != "")
                        {
                            try
                            {
                                PluginEntry entry = PlugInManager.GetPluginEntry(name);
                                if (entry != null)
                                {
                                    if (SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(entry.NeededRights))
                                    {
                                        if (entry is PluginMenuEntry)
                                        {
                                            VToolStripButton button = ((PluginMenuEntry)entry).GetToolStripItem(toolBarSize);
                                            if (button != null)
                                            {
                                                button.TextImageRelation = TextImageRelation.ImageAboveText;
                                                button.ImageScaling = ToolStripItemImageScaling.None;
                                                toolStripBox.Items.Add(button);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                RensarenLogs.logs.AddEntry(LogType.Debug, ex);
                            }
                        }
                    }
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Finds the first button whose Tag is this plugin entry, updates its badge text and
        /// repaints it. If none matches, nothing changes.
        /// </summary>
        private void RefreshToolBarPuces(PluginEntry PlugEntry, PluginEntry.CustomInfosEventArgs Infos)
        {
            foreach (ToolStripItem item in toolStripBox.Items)
            {
                if (item.Tag == PlugEntry)
                {
                    ((VToolStripButton)item).PuceText = Infos.TextInfos;
                    item.Invalidate();
                    break;
                }
            }
        }

        /// <summary>
        /// Authenticated only. Both directions running gives the solid image and "En marche"; one
        /// direction gives the warning image and says which; a missing or zero state gives the
        /// warning image and an unreachable-upstream text. Isolated mode overrides the text.
        /// </summary>
        private void Handle_LinkRepStats(RepStream Replicateur, RepClient.Constantes.RepLinkStatus Status)
        {
            if (ForceClose)
                return;
            if ((Status & RepClient.Constantes.RepLinkStatus.Authentificated) > 0)
            {
                string propagation = LoadPack.Translate("En marche");
                RepClient.RepMessaging.RepState state = Replicateur.ServiceState;
                if (state != null && state.IsPropagating > 0)
                {
                    RepClient.RepMessaging.RepState.PropagateWay way = state.IsPropagating;
                    if ((way & RepClient.RepMessaging.RepState.PropagateWay.Send) == 0 || (way & RepClient.RepMessaging.RepState.PropagateWay.Receive) == 0)
                    {
                        _DiodeRepLinkImg = LoadPack.Images("drpl_onwr");
                        DiodeRepLink.Image = _DiodeRepLinkImg;
                        if ((way & RepClient.RepMessaging.RepState.PropagateWay.Send) == 0 && (way & RepClient.RepMessaging.RepState.PropagateWay.Receive) == 0)
                        {
                            propagation = LoadPack.Translate("Arrêtée");
                        }
                        else
                        {
                            if ((way & RepClient.RepMessaging.RepState.PropagateWay.Send) > 0)
                                propagation = LoadPack.Translate("Envoi des données seulement");
                            else
                                propagation = LoadPack.Translate("Réception des données seulement");
                        }
                    }
                    else
                    {
                        _DiodeRepLinkImg = LoadPack.Images("drpl_onc");
                        DiodeRepLink.Image = _DiodeRepLinkImg;
                    }
                }
                else
                {
                    _DiodeRepLinkImg = LoadPack.Images("drpl_onwr");
                    DiodeRepLink.Image = _DiodeRepLinkImg;
                    propagation = LoadPack.Translate("Niveau supérieur injoignable!");
                }

                // For example, host "srv" on port 3000 gives "srv:3000". With a non-empty alias,
                // the service name is put in front and the address is bracketed.
                string server = Replicateur.CurrentService.HostName + ":" + Replicateur.Port.ToString();
                if (Replicateur.CurrentService.AliasName != "")
                    server = Replicateur.ServiceName + " (" + server + ")";
                if (Replicateur.CurrentService.IsolatedMode)
                    propagation = LoadPack.Translate("En mode isolé (mode test)!");

                vToolTip.SetToolTip(DiodeRepLink, LoadPack.StringFormat("Connecté sur {0}\navec un jeton de {1} en tant que {2}/{3}\n\nPropagation des données: {4}", new object[] { server, Replicateur.CurrentToken.OriginalToken.Kind.ToString().ToLower(), TemplateObjet.API.FormatString.StylePrenom(Replicateur.CurrentUser.Name), Replicateur.CurrentUser.No_Profil, propagation }));
            }
        }

        /// <summary>
        /// On login it sets up the session: group label, diode tooltip, rights, logging, resumed
        /// windows, start plugin, title and licence check. Otherwise it resets to logged-out and
        /// handles the break reason.
        /// </summary>
        private void Handle_LinkAuthentification(RepStream Replicateur, RepClient.Constantes.RepLinkStatus Status)
        {
            if (ForceClose)
                return;
            if ((Status & RepClient.Constantes.RepLinkStatus.Authentificated) > 0 && Replicateur.CurrentToken != null)
            {
                vGroupConnect.Text = Replicateur.CurrentUser.ProfilToken.ToString();
                Handle_LinkRepStats(Replicateur, Status);
                ChangedRights(Replicateur.CurrentLicence, Replicateur.CurrentRights);
                UpdateLogsLayer();
                WindowsManager.Manager.ResumeAllWindows(Replicateur.CurrentUser.Name.ToLower());

                if (Replicateur.CurrentUser.StartPlugin != "")
                {
                    PluginEntry entry = PlugInManager.GetPluginEntry(Replicateur.CurrentUser.StartPlugin);
                    if (entry != null)
                    {
                        if (entry.IsDirectLaunchable())
                            entry.Launch();
                    }
                    else
                    {
                        RensarenLogs.logs.AddEntry(LogType.Warning, new UEG_Exception(33554563, new object[] { Replicateur.CurrentUser.StartPlugin }));
                    }
                }
                PlugInManager.NewSessionStarted();
                DisplayTitleName();

                // Warns only once the expiry has passed. The days left count from today to 15 days
                // after expiry; for example, expiry at midnight 5 days ago gives 10.
                DateTime expiration = Replicateur.CurrentLicence.GetExpirationDate();
                if (expiration < DateTime.Now)
                {
                    TimeSpan remaining = new TimeSpan(expiration.AddDays(15d).Ticks - DateTime.Now.Date.Ticks);
                    MessageBox.Show(FindForm(), LoadPack.StringFormat("Attention il ne vous reste plus que {0} jour(s) pour renouveler votre licence. Passé ce délai vous ne pourrez plus utiliser Rensaren", new object[] { remaining.Days }), LoadPack.Translate("Licence bientôt expirée !"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            else
            {
                _cacheMagName = "";
                DisplayTitleName();
                vGroupConnect.Text = LoadPack.Translate("Connexion");
                ChangedRights(null, null);
                ApplyOptions();
                // A broken link suspends the last user's windows and either offers reconnection or
                // shows the reason and opens the session dialog. A plain logout suspends all
                // windows and closes the deactivated ones.
                if (Replicateur.BrokeReason != RepClient.Constantes.RepBrokeReason.NotBroken)
                {
                    string reason = EnumDescription.ReturnDescription(Replicateur.BrokeReason);
                    WindowsManager.Manager.SuspendAllWindows(Replicateur.LastAuthentificatedUser.Name.ToLower());
                    if (Parametre.CurrentUser.Params.GetBool("ParamsRepAutoReconnect"))
                    {
                        if (MessageBox.Show(this, reason + "\n" + LoadPack.Translate("Souhaitez-vous vous reconnecter avec le même profil ?"), LoadPack.Translate("Déconnecté(e)!"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
                        {
                            // Reuses the last password when it is known; otherwise asks for it. An
                            // empty or cancelled entry falls back to the session dialog.
                            string password = Replicateur.LastPassword;
                            if (password == "")
                            {
                                Rensaren.Utilitaires.SaisieMdP passwordForm = new Rensaren.Utilitaires.SaisieMdP();
                                passwordForm.Profil = Replicateur.LastAuthentificatedUser.Name;
                                passwordForm.StartPosition = FormStartPosition.CenterScreen;
                                string profilIcon = Replicateur.LastAuthentificatedUser.ProfilIcon;
                                if (profilIcon != "")
                                    passwordForm.ProfilImg = DalvaFen.StringSQL.ImgFromSQL(profilIcon);
                                passwordForm.ShowDialog(this);
                                password = passwordForm.mdp.Trim();
                            }
                            if (password == "")
                            {
                                vButtonSession_Click(this, EventArgs.Empty);
                            }
                            else
                            {
                                ConnectionUtilisateur.Connect(this, Replicateur.Host, Replicateur.Port, Replicateur.LastAuthentificatedUser.Name, password);
                            }
                        }
                        else
                        {
                            vButtonSession_Click(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        logs_DialogBox(new LogEntry(new Exception(reason), DateTime.Now, "", LogType.Info));
                        vButtonSession_Click(this, EventArgs.Empty);
                    }
                }
                else
                {
                    WindowsManager.Manager.SuspendAllWindows("");
                    WindowsManager.Manager.CloseAllDesactivatedWindows();
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. Only the handlers whose flags changed since the
        /// last call are run, with layout suspended.
        /// </summary>
        private void UpdateReplicateurThings()
        {
            RepStream replicateur = SGBDM.Replicateur;
            RepClient.Constantes.RepLinkStatus status = replicateur.LinkState;
            if (status != _LastLinkStatus)
            {
                // XOR keeps the flags that differ. For example, Connected before and
                // Connected|Securized|Authentificated now gives Securized|Authentificated, so the
                // quality and authentication handlers run but not the connection one.
                RepClient.Constantes.RepLinkStatus changed = status ^ _LastLinkStatus;
                try
                {
                    try
                    {
                        SuspendLayout();
                        if ((changed & RepClient.Constantes.RepLinkStatus.Connected) > 0 || (changed & RepClient.Constantes.RepLinkStatus.Securized) > 0)
                        {
                            Handle_LinkQuality(replicateur, status);
                        }
                        if ((changed & RepClient.Constantes.RepLinkStatus.Connected) > 0)
                        {
                            Handle_LinkConnection(replicateur, status);
                        }
                        if ((changed & RepClient.Constantes.RepLinkStatus.Authentificated) > 0)
                        {
                            Handle_LinkAuthentification(replicateur, status);
                        }
                        // The state is read again rather than reusing status, since handlers may
                        // have changed the link. If a handler throws first, the saved state is not
                        // updated and the next call retries.
                        _LastLinkStatus = replicateur.LinkState;
                    }
                    catch (Exception ex)
                    {
                        RensarenLogs.logs.AddEntry(LogType.Error, ex);
                    }
                }
                finally
                {
                    ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Layout of the Win32 COPYDATASTRUCT. The field order must stay dwData, cbData, lpData,
        /// because WndProc reads it through a raw pointer and Main passes its address.
        /// </summary>
        private struct COPYDATASTRUCT
        {
            public UIntPtr dwData;
            public uint cbData;
            public IntPtr lpData;
        }

        /// <summary>
        /// Parameterless delegate used to queue ApplyOptions onto the UI thread with BeginInvoke.
        /// </summary>
        private delegate void InvokeDelegate();
    }
}
