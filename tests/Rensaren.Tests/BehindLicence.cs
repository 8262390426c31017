using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Comm;
using RepClient;
using RepClient.Constantes;
using TemplateObjet;

namespace Rensaren.Tests
{
    /// <summary>
    /// Tests that begin behind the licence check. No licence can pass (the publisher's key is not in the
    /// tree), so the test itself puts the service, and the client's session, in memory in the state a valid
    /// licence would leave: nothing on disk or in the product does it, a started program still answers 506.
    /// </summary>
    internal static class BehindLicence
    {
        /// <summary>The replication service of MisaTia/conf/repdconf.xml, on a free port of 127.0.0.1.</summary>
        internal sealed class Service : IDisposable
        {
            public RepDaemon.RepDaemon Daemon;
            public int Port;
            internal RepDaemon.RepServicesFarm Farm;
            internal Thread Runner;
            internal string Dir;

            /// <summary>Stops the service, closes its connections to the base, removes its tokens and its folder.</summary>
            public void Dispose()
            {
                if (SGBDM.Replicateur.IsConnected && SGBDM.Replicateur.Port == Port)
                    SGBDM.Replicateur.Close();
                BaseLocale.Executer(Daemon.SqlPool, "DELETE FROM rep_token WHERE uid LIKE @uid", "uid", "test-" + Port + "-%");
                Farm.Stop();
                Runner.Join(10000);
                // The service's threads that outlive its stop (the web shops' push ends its pass) give their connections back
                // before they are closed: one closed under a running query left both threads waiting for good
                System.Collections.IList Toutes = (System.Collections.IList)typeof(RepGestionSQL.SqlConnectionsPool).GetField("_ConnectionsAll", Prive).GetValue(Daemon.SqlPool);
                Func<bool> EnUsage = () => { lock (Toutes) foreach (object c in Toutes) if ((bool)c.GetType().GetField("InUse").GetValue(c)) return true; return false; };
                for (int i = 0; i < 100 && EnUsage(); i++)
                    Thread.Sleep(100);
                Daemon.SqlPool.CloseConnections();
                Directory.Delete(Dir, true);
            }
        }

        private const BindingFlags Prive = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>The settings the plug-ins of the program's folder declare, read once (their defaults hold fonts).</summary>
        private static readonly Lazy<TemplateObjet.ParamsControl.ParamsSet> ReglagesDuService = new Lazy<TemplateObjet.ParamsControl.ParamsSet>(() =>
        {
            PlugIns.PluginManager Modules = new PlugIns.PluginManager();
            Modules.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.exe", true, null, false, new string[0]);
            Modules.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, false, new string[0]);
            TemplateObjet.ParamsControl.ParamsSet Declares = new TemplateObjet.ParamsControl.ParamsSet();
            Modules.SetParamsList(Declares);
            return Declares;
        });

        internal static string Racine([CallerFilePath] string Fichier = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Fichier), "..", ".."));
        }

        /// <summary>
        /// Starts the service of MisaTia/conf/repdconf.xml (its database, its settings) on a free port of
        /// 127.0.0.1, its licence folder and temporary folder in a new folder of its own, then gives it in
        /// memory a licence attached to this machine: the demo's options (one store, one token of each kind),
        /// every right for every kind of token, and the given options; its tokens, one of each kind, are rows
        /// of rep_token while it runs.
        /// </summary>
        public static Service Start(params IOLicenceOptions[] Options)
        {
            return Start("repdconf.xml", null, Options);
        }

        /// <summary>
        /// The store's service of MisaTia/conf/repdconf-magasin.xml (its database rensaren_magasin) as Start starts the
        /// head office's, its supervisor the given service on its port: the licence of the head office's serial and NUR 1.
        /// </summary>
        public static Service StartMagasin(Service Siege)
        {
            return Start("repdconf-magasin.xml", Siege);
        }

        private static Service Start(string Fichier, Service Siege, params IOLicenceOptions[] Options)
        {
            int NUR = Siege == null ? 0 : 1;
            Service Started = new Service();
            Started.Dir = Path.Combine(Path.GetTempPath(), "behind-licence-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Started.Dir);
            // ListenPort is a short: a free port below 32768
            for (int Candidate = 20000 + new Random().Next(10000); Started.Port == 0; Candidate++)
            {
                TcpListener Probe = new TcpListener(IPAddress.Loopback, Candidate);
                try { Probe.Start(); Started.Port = Candidate; }
                catch (SocketException) { }
                finally { Probe.Stop(); }
            }

            RepConfigsCollection Conf = SerializableXml<RepConfigsCollection>.LoadFromXmlFileWithError(Path.Combine(Racine(), "MisaTia", "conf", Fichier));
            if (Siege != null)
                Conf.RepServices[0].FallBackMasterRep.Port = (ushort)Siege.Port;
            Conf.RepServices[0].ListenAddress = "127.0.0.1";
            Conf.RepServices[0].ListenPort = (short)Started.Port;
            Conf.RepServices[0].LicencePath = Started.Dir + Path.DirectorySeparatorChar;
            Conf.RepServices[0].TmpPath = Path.Combine(Started.Dir, "tmp");
            Conf.SaveToXmlFile(Path.Combine(Started.Dir, "repdconf.xml"));
            // The licence text serverinfos hands to the clients: none here, Login gives the client its licence in memory
            File.WriteAllText(Path.Combine(Started.Dir, "licence.xml"), "");

            Started.Farm = new RepDaemon.RepServicesFarm(Path.Combine(Started.Dir, "repdconf.xml"), new logger.VLogger());
            Started.Farm.Prepare();
            foreach (RepDaemon.RepDaemon Daemon in Started.Farm)
                Started.Daemon = Daemon;
            // The settings MisaTia's and RensarenRepService's daemon declares at Prepare: they load their folder's plug-ins before it
            foreach (TemplateObjet.ParamsControl.Param Declare in ReglagesDuService.Value)
                Started.Daemon.ParamsSet.AddParam(Declare);

            // What RepDaemon.InitLicence leaves once a licence passes
            Dictionary<IOLicenceOptions, string> Accordees = new Dictionary<IOLicenceOptions, string>();
            Accordees[IOLicenceOptions.Serial] = Siege == null ? "TEST-" + Started.Port : Siege.Daemon.Licence.LicenceID;
            Accordees[IOLicenceOptions.Name] = "société de démonstration";
            foreach (IOLicenceOptions Nombre in new IOLicenceOptions[] { IOLicenceOptions.NbMagasins, IOLicenceOptions.NbCaisses, IOLicenceOptions.NbPosteGestions, IOLicenceOptions.NbPosteConsultations, IOLicenceOptions.NbShowRooms, IOLicenceOptions.NbConsoles, IOLicenceOptions.NbNegoces })
                Accordees[Nombre] = "1";
            foreach (IOLicenceOptions Option in Options)
                Accordees[Option] = "1";
            Dictionary<TokenKind, string> Jetons = new Dictionary<TokenKind, string>();
            foreach (TokenKind Kind in Enum.GetValues(typeof(TokenKind)))
                Jetons[Kind] = new Rights(true).SaveToString();
            typeof(IOLicence.IOLicence).GetField("_Options", Prive).SetValue(Started.Daemon.Licence, Accordees);
            typeof(IOLicence.IOLicence).GetField("_TokenRights", Prive).SetValue(Started.Daemon.Licence, Jetons);
            object Keeper = Activator.CreateInstance(typeof(IOLicenceKeeper), Prive, null, new object[] { IOLicenceKeeper.GetComputerID(), Started.Daemon.Licence.LicenceID, NUR }, null);
            typeof(RepGestionBase.ReplicationDaemon).GetField("_environment", Prive).SetValue(Started.Daemon, Keeper);
            typeof(RepDaemon.RepDaemon).GetField("_LicenceValid", Prive).SetValue(Started.Daemon, true);

            Started.Runner = new Thread(Started.Farm.Run);
            Started.Runner.Start();
            TALDABEXClient Probing = new TALDABEXClient();
            for (int i = 0; i < 50 && !Probing.IsConnected; i++)
            {
                try { Probing.Open("127.0.0.1", Started.Port); }
                catch (TALDABEXClient.CouldNotConnectException) { Thread.Sleep(100); }
            }
            Probing.Close();

            // A store's service has its line in rep_replicateur, that its tokens name, once it registered with its head office
            for (int i = 0; i < 300 && Siege != null && Convert.ToInt64(BaseLocale.Lire(Started.Daemon.SqlPool, "SELECT COUNT(*) FROM rep_replicateur WHERE no_rep_replicateur = @nur", "nur", (long)NUR)) == 0; i++)
                Thread.Sleep(100);
            // The tokens the licence comes with, one of each kind, given to this service (its NUR), in place of those a
            // service of an earlier test left when it ended without its disposal (one service a database runs at a time)
            BaseLocale.Executer(Started.Daemon.SqlPool, "DELETE FROM rep_token WHERE uid LIKE @uid", "uid", "test-%");
            foreach (TokenKind Kind in Enum.GetValues(typeof(TokenKind)))
                BaseLocale.Executer(Started.Daemon.SqlPool, "INSERT INTO rep_token (no_rep_token, no_rep_replicateur, uid, type, xml_def) SELECT COALESCE(MAX(no_rep_token), 0) + 1, @nur, @uid, @type, @xml FROM rep_token",
                    "nur", (long)NUR, "uid", "test-" + Started.Port + "-" + (int)Kind, "type", (int)Kind, "xml", "<orgtoken type=\"" + (int)Kind + "\" uid=\"test-" + Started.Port + "-" + (int)Kind + "\" expire=\"" + DateTime.Now.AddDays(1).ToString("s") + "\" />");

            return Started;
        }

        /// <summary>
        /// A profile of the test's own, password "demo", on the demo store, every day and hour, with the given
        /// rights (numbers of CSTRights, comma separated); one of the same number is replaced.
        /// </summary>
        public static void Profil(RepGestionSQL.SqlConnectionsPool Pool, long No, string Utilisateur, string Droits)
        {
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, @u, 'demo', 2, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', @r, '', 16384)", "@n", No, "@u", Utilisateur, "@r", Droits);
        }

        /// <summary>The client's main window as the program shows it once logged in: the windows the tests open hang on it.</summary>
        public static ObnoTor.VForm Principale()
        {
            Filters.FilterComponent.ReconstructBuildinCategories();
            SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, SGBDM.ListeConnexions, null);
            ObnoTor.VForm Principale = new ObnoTor.VForm();
            Principale.Menu = new System.Windows.Forms.MainMenu();
            ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
            Principale.Show();
            return Principale;
        }

        /// <summary>
        /// The settings of a store and profile as the program reads them (the company's, store's and profile's rows, and the licence of the session), the given
        /// modules' settings declared and applied to them, as the main window does (formRensaren: SetParamsList at its start,
        /// then after the login LoadParams and ApplyOptions).
        /// </summary>
        public static norroZo.Parametre.MetierParametre Reglages(RepGestionBase.ContexteMetier Contexte, string NoMagasin, string NoProfil, params PlugIns.Plugin[] Modules)
        {
            foreach (PlugIns.Plugin Module in Modules)
                Module.SetParamsList(Parametre.Params.Set);
            norroZo.Parametre.MetierParametre Lus = norroZo.Parametre.MetierParametre.LoadFromRepMagasinProfil(Contexte, SGBDM.Replicateur.CurrentLicence, Parametre.Params.Set, NoMagasin, NoProfil);
            foreach (PlugIns.Plugin Module in Modules)
                Module.ApplyParams(Lus);
            return Lus;
        }

        /// <summary>Reglages of the logged-in user (SGBDM.Replicateur's store and profile), made the current user's settings.</summary>
        public static norroZo.Parametre.MetierParametre ReglagesDuLogin(params PlugIns.Plugin[] Modules)
        {
            norroZo.Parametre.MetierParametre Lus = Reglages(new ContexteFrontEnd(new ProgressTraitment()), SGBDM.Replicateur.CurrentService.NoMagasin, SGBDM.Replicateur.CurrentUser.No_Profil, Modules);
            Parametre.CurrentUser.Params = Lus;
            return Lus;
        }

        private static IOLicence.IOLicence _ClientLicence;

        /// <summary>
        /// Once the stream is authenticated, and before anyone hears of it, its session holds the licence the
        /// service gave it (the service's own object: no licence text can pass the client's check either).
        /// </summary>
        private static void Authentifie(RepStream Stream)
        {
            if ((Stream.LinkState & RepLinkStatus.Authentificated) != 0 && Stream.CurrentLicence == null)
                typeof(RepStream).GetField("_CurrentLicence", Prive).SetValue(Stream, _ClientLicence);
        }

        /// <summary>
        /// Logs SGBDM.Replicateur, the client's stream, in to the service with RepStream.Open as the login window
        /// does; its AfterLogin handlers (SGBDM's database link, formRensaren's if a main window is open) run.
        /// Throws the login's error when it is refused. Caisse is the till the workstation is bound to (0: none).
        /// </summary>
        public static RepStream Login(Service Started, string User, string Password, int Caisse = 0)
        {
            _ClientLicence = Started.Daemon.Licence;
            // The stream is the process's: the handlers of main windows closed by earlier tests go
            foreach (FieldInfo Champ in typeof(RepStream).GetFields(Prive))
                if (typeof(Delegate).IsAssignableFrom(Champ.FieldType) && Champ.GetValue(SGBDM.Replicateur) != null)
                    foreach (Delegate Abonne in ((Delegate)Champ.GetValue(SGBDM.Replicateur)).GetInvocationList())
                        if (Abonne.Target is System.Windows.Forms.Control && ((System.Windows.Forms.Control)Abonne.Target).IsDisposed)
                            Champ.SetValue(SGBDM.Replicateur, Delegate.Remove((Delegate)Champ.GetValue(SGBDM.Replicateur), Abonne));
            FieldInfo Evenement = typeof(RepStream).GetField("LinkStatusChange", Prive);
            RepClientEventHandler Handler = Authentifie;
            Delegate Autres = Delegate.Remove((Delegate)Evenement.GetValue(SGBDM.Replicateur), Handler);
            Evenement.SetValue(SGBDM.Replicateur, Delegate.Combine(Handler, Autres));

            SGBDM.Replicateur.Open(new ProgressTraitment(), "127.0.0.1", User, Password, new OpenConfig { no_caisse = Caisse }, Started.Port);
            return SGBDM.Replicateur;
        }
    }
}
