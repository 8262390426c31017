using System.ServiceProcess;
using System.Threading;

using NetworkLayer.Comm;
using RepClients.Utilitaires;

using LoadResources;
using RepDaemon;

namespace RensarenRepService {
    /// <summary>
    /// Service de réplication de Rensaren.
    /// </summary>
    public class MyService : System.ServiceProcess.ServiceBase {
        /// <summary>
        /// Controlleur du service de réplication.
        /// </summary>
        public System.ServiceProcess.ServiceController serviceController;

        /// <summary>
        /// Méthode de démarrage du service.
        /// </summary>
        static void Main() {
            VReport.Renderer.PolicesDejaVu.Installe();
            ServiceBase[] ServicesToRun = new ServiceBase[] { new MyService() };
            ServiceBase.Run(ServicesToRun);
        }
        //
        // Variables diverses
        //
        /// <summary>
        /// Variable requise pour le concepteur de composants.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Ferme de serveurs de réplication.
        /// </summary>
        private RepServicesFarm _ServicesFarm = null;

        /// <summary>
        /// Indique si le service est déjà en cours de fermeture.
        /// </summary>
        private bool _CurrentlyStopping = false;

        /// <summary>
        /// Constructeur par défaut du controlleur du service Rensaren.
        /// </summary>
        public MyService() {
            // Spécifie qu'il s'agit d'une création
            RepDaemon.RepDaemon._ExecutingMethod = UpdateParams.ExecutingMethod.Service;

            // Initialise les composants
            InitializeComponent();

            // Spécifie le nom du service
            ServiceName = UpdateParams.SERVICE_NAME;

            // Récupère le fichier de configuration
            string ConfigFileName = RepDaemon.RepDaemon._ConfPath + @"repdconf.xml";

            // Création de la ferme de services
            _ServicesFarm = new RepServicesFarm(ConfigFileName, logger.RensarenLogs.logs);
        }

        /// <summary>
        /// Destructeur.
        /// </summary>
        ~MyService() {
        }

        private void InitializeComponent() {
            // 
            // MyService
            // 
            this.CanShutdown = true;
            this.ServiceName = UpdateParams.SERVICE_NAME;
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Démarrage du service.
        /// </summary>
        /// <param name="args">Arguments.</param>
        protected override void OnStart(string[] args) {
            // Démarrage des serveurs de réplication
            if (_ServicesFarm != null)
                new Thread(new ThreadStart(delegate {
                    // The farm starts on its own thread after a 3 second wait, so OnStart returns
                    // at once, before any server is prepared or running.
                    Thread.Sleep(3000);
                    // Plugins du dossier du programme et catégories de filtres intégrées, comme au poste client
                    string plugins_path = System.AppDomain.CurrentDomain.BaseDirectory;
                    PlugIns.PluginManager.DefaultManager.LookForPlugins(plugins_path, "*.exe", true, null, true, new string[0]);
                    PlugIns.PluginManager.DefaultManager.LookForPlugins(plugins_path, "*.dll", false, null, true, new string[] { System.IO.Path.Combine(plugins_path, "wa") });
                    Filters.FilterComponent.ReconstructBuildinCategories();
                    PlugIns.PluginManager.DefaultManager.InitPlugins();
                    _ServicesFarm.Prepare();
                    // Handlers are attached after Prepare and before Run, so the service stops if
                    // a daemon stops while the farm runs.
                    foreach (RepDaemon.RepDaemon daemon in _ServicesFarm)
                        daemon.DaemonStopped +=new DaemonStdEventHandler(daemon_DaemonStopped);
                    // A stop asked before this point found no running server: the farm is not run
                    if (_CurrentlyStopping)
                        return;
                    _ServicesFarm.Run();
                })).Start();
        }

        /// <summary>
        /// Appelé lorsque l'un des services s'arrête
        /// </summary>
        /// <param name="Daemon">Serveur</param>
        void daemon_DaemonStopped(TALDABEXDaemon Daemon) {
            // Only the first stop notice calls Stop; later ones, such as those that may come while
            // the farm shuts down, return here.
            if (_CurrentlyStopping)
                return;
            _CurrentlyStopping = true;

            // Stop leads to OnStop, which stops the rest of the farm.
            Stop();
        }

        /// <summary>
        /// The farm is stopped on its own thread, so OnStop returns before the servers have
        /// finished stopping.
        /// </summary>
        protected override void OnStop() {
            // The farm's stop raises DaemonStopped: it must not call Stop again
            _CurrentlyStopping = true;
            // Arrêt des serveurs de réplication
            if (_ServicesFarm != null)
                new Thread(new ThreadStart(delegate {
                    // Each daemon records why it is stopping before the farm is stopped.
                    foreach (RepDaemon.RepDaemon daemon in _ServicesFarm)
                        daemon.Information(LoadPack.Translate("Arrêt du service demandé par le système."));
                    _ServicesFarm.Stop();
                })).Start();
        }
    }
}
