/*
 * Registers the service with Windows at install time: it runs under LocalSystem, starts
 * automatically and gets its own event log. The constructor first lets InitializeComponent create
 * the three installers with fixed literal values, then overwrites the log name, description,
 * display name and service name with text built from the product name.
 */
using System.Configuration.Install;
using System.ServiceProcess;
using System.ComponentModel;
using System.Diagnostics;

using LoadResources;

namespace RensarenRepService
{
    /// <summary>
    /// Installateur principal pour le service.
    /// </summary>
	[RunInstaller(true)]
	public class ProjectInstaller : System.Configuration.Install.Installer
	{
        /// <summary>
        /// Computed once, when the class is first used, from the product name; the constructor
        /// assigns it to the event log installer.
        /// </summary>
        public static string LogName = LoadPack.StringFormat("{0} (Réplication)", LoadPack.ProductName);
        private ServiceProcessInstaller serviceProcessInstaller;
        private ServiceInstaller serviceInstaller;
		private System.ComponentModel.Container components = null;
        private EventLogInstaller eventLogInstaller;

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public ProjectInstaller() {
            // Must come first: it creates the installers that the following lines change.
            InitializeComponent();

            // Configure les journeaux
            eventLogInstaller.Log = RensarenRepService.ProjectInstaller.LogName;

            // L'installeur de service
            serviceInstaller.Description = LoadPack.StringFormat("Ce service assure la transmission des données de l'application {0} à travers le réseau et assure ainsi la distribution des informations en temps données à chaud.", LoadPack.ProductName);
            serviceInstaller.DisplayName = LoadPack.StringFormat("Service de réplication {0}", LoadPack.ProductName);
            // Uses the same string as DisplayName, so both names follow the product name.
            serviceInstaller.ServiceName = LoadPack.StringFormat("Service de réplication {0}", LoadPack.ProductName);
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
        private void InitializeComponent() {
            this.serviceProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller = new System.ServiceProcess.ServiceInstaller();
            this.eventLogInstaller = new System.Diagnostics.EventLogInstaller();
            // 
            // serviceProcessInstaller
            // 
            this.serviceProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;
            // 
            // serviceInstaller
            // 
            this.serviceInstaller.Description = "Ce service assure la transmission des données de l\'application à travers le résea" +
                "u et assure ainsi la distribution des informations en temps données à chaud.";
            this.serviceInstaller.DisplayName = "Service de réplication";
            this.serviceInstaller.ServiceName = "Service de réplication";
            this.serviceInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            // 
            // eventLogInstaller
            // 
            this.eventLogInstaller.CategoryCount = 0;
            this.eventLogInstaller.CategoryResourceFile = null;
            this.eventLogInstaller.Log = "Rensaren";
            this.eventLogInstaller.MessageResourceFile = null;
            this.eventLogInstaller.ParameterResourceFile = null;
            this.eventLogInstaller.Source = "Service";
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller,
            this.serviceInstaller,
            this.eventLogInstaller});

        }
		#endregion
	}
}
