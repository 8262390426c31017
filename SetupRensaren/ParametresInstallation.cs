using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    /// <summary>
    /// Choix faits au fil de l'assistant, lus par les composants à l'installation
    /// (SetupWindow.Parametres)
    /// </summary>
    public class ParametresInstallation
    {
        #region Installation
        /// <summary>
        /// Répertoire d'installation des composants ; hors Windows, qui n'a pas de Program Files, /opt
        /// </summary>
        public string InstallPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) == "" ? "/opt" : Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), Application.ProductName);
        /// <summary>
        /// Racine du disque qui reçoit les répertoires etc et var du produit
        /// </summary>
        public string EtcDisk = Path.GetPathRoot(Path.GetFullPath(Environment.SystemDirectory + Path.DirectorySeparatorChar));
        /// <summary>
        /// Première version de Windows Vista
        /// </summary>
        public Version VersOSVista = new Version(6, 0);
        #endregion

        #region Serveur de bases de données
        public string SGBDM_HOST = "";
        /// <summary>
        /// Port du serveur de bases de données ; 0 : port par défaut
        /// </summary>
        public int SGBDM_PORT = 0;
        public string SGBDM_TYPE = "pgsql";
        public string BDD_ROOT_Login = "";
        public string BDD_ROOT_Pass = "";
        /// <summary>
        /// Base de connexion de l'administrateur
        /// </summary>
        public string BDD_Connect = "";
        public string BDD_Name = "";
        public string BDD_UserRW = "";
        public string BDD_PassRW = "";
        public string BDD_UserRO = "";
        public string BDD_PassRO = "";
        /// <summary>
        /// Déployer une base (création et schéma) avec le service de réplication
        /// </summary>
        public bool DeployBase = true;
        #endregion

        #region PostgreSQL installé par l'assistant
        public string PgBinDir = "";
        public string PgDataDir = "";
        public int PgPort = 5432;
        public string PostgresUserAccount = "postgres";
        public string PostgresPasswordAccount = "";
        #endregion

        #region Service de réplication
        public X509Certificate2 Certificate = null;
        /// <summary>
        /// Fichier du certificat importé ; "" pour un certificat créé par l'assistant
        /// </summary>
        public string CertificateFilename = "";
        /// <summary>
        /// Adresse d'écoute du service
        /// </summary>
        public string Adresse = "";
        /// <summary>
        /// Port d'écoute du service
        /// </summary>
        public string Port = "";
        public bool ExposeToInternet = false;
        /// <summary>
        /// Service superviseur ; "" pour un service superviseur (TLR)
        /// </summary>
        public string SuperviseurHost = "";
        public string SuperviseurPort = "";
        /// <summary>
        /// Informations du service superviseur rapatriées à la connexion
        /// </summary>
        public RepClient.RepMessaging.RepServerInfos ServiceSuperviseur = null;
        /// <summary>
        /// Compte de l'administrateur de la base déployée
        /// </summary>
        public string Login = "";
        public string Passwd = "";
        #endregion

        #region Composants
        /// <summary>
        /// Composants à installer, dans l'ordre des étapes de l'assistant
        /// </summary>
        public readonly List<TComponent> ComponentsToInstall = new List<TComponent>();

        private int _CurrentComponent = 0;

        /// <summary>
        /// Composant dont l'assistant parcourt les étapes ; null avant le premier ou après le dernier
        /// </summary>
        public TComponent CurrentSetupComponent
        {
            get
            {
                if (_CurrentComponent < 0 || _CurrentComponent >= ComponentsToInstall.Count)
                    return null;
                return ComponentsToInstall[_CurrentComponent];
            }
        }

        /// <summary>
        /// Passe au composant suivant, repris à sa première étape
        /// </summary>
        public void NextComponent()
        {
            if (_CurrentComponent < ComponentsToInstall.Count)
                _CurrentComponent++;
            if (CurrentSetupComponent != null)
                CurrentSetupComponent.RestartComponentSteps();
        }

        /// <summary>
        /// Revient au composant précédent, là où on l'avait quitté (après sa dernière étape)
        /// </summary>
        public void PreviousComponent()
        {
            if (_CurrentComponent >= 0)
                _CurrentComponent--;
        }
        #endregion
    }
}
