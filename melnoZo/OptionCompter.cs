using System.Collections.Generic;
using NetworkLayer.Utilitaires;

using Port;

namespace melnoZo
{
    /// <summary>
    /// Per-store counter settings saved with the scheduled task.
    /// </summary>
    public class OptionCompter
    {
        #region Option

        /// <summary>
        /// A non-empty Host selects FTP. Otherwise Path is used as a local folder.
        /// </summary>
        public VNWURL URL;

        /// <summary>
        /// nom du compteur
        /// </summary>
        public string Nom = "";

        /// <summary>
        /// IdMachine, with No_Magasin, scopes both the lookup of existing counts and the rows
        /// written.
        /// </summary>
        public int IdMachine = 0;

        public int NbCapteur = 0;

        public List<OptionCapteur> OptionsCapteurs = new List<OptionCapteur>();

        public SerialiseurOption SerialiseurOption = SerialiseurOption.Default;

        /// <summary>
        /// magasin
        /// </summary>
        public string No_Magasin = "";

        /// <summary>
        /// filtre sur le fichier recherche sur le poste ou le serveur
        /// </summary>
        public string NameFiles = "";

        /// <summary>
        /// indique si le fichier sera destruit sur le poste
        /// et pour une requete web si le fichier sera destruit sur le serveur
        /// </summary>
        public bool DeleteServeur = false;

        //--                                                            ------//
        //-- Gestion de l'archive ------------------------------------//
        //--                                                            ------//

        /// <summary>
        /// archiver les fichiers récupérés
        /// </summary>
        public bool Archive = false;

        /// <summary>
        /// chemin de l'archivage
        /// par defaut c'est dans le dossier de l'utilisaeur de la machine
        /// </summary>
        public string CheminArchive = "";

        /// <summary>
        /// répertoire de recherche des fichiers
        /// </summary>
        public string Chemin = "";

        /// <summary>
        /// filtre sur les fichiers recherchés
        /// </summary>
        public string TypeFichier = "*.*";

        #endregion

        #region sous class

        /// <summary>
        /// option de décodage d'un compteur
        /// </summary>
        public class OptionCapteur
        {
            /// <summary>
            /// Sensor number. It is the second part of the diff key in ACompter.Enregistre.
            /// </summary>
            public int IdCapteur = 0;

            /// <summary>
            /// sens de fonctionnement du compteur
            /// </summary>
            public TSens Sens = TSens.Bidirectionnel;
        }
        #endregion
    }
}
