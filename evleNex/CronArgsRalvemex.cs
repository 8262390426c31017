using System.Collections.Generic;
using TemplateObjet;
using NetworkLayer.Utilitaires;

namespace evleNex
{
    /// <summary>
    /// Arguments de la tâche d'exportation Ralvemex (TacheRalvemex) : fichiers à largeur fixe
    /// des articles, commandes, transferts et commandes clients d'un magasin, envoyés à l'URL ou
    /// à l'adresse électronique configurées.
    /// </summary>
    public class CronArgsRalvemex : SerializableXml<CronArgsRalvemex>
    {
        public VNWURL URL = new VNWURL();
        public string EmailAddress = "";
        public string EmailSubject = "";

        /// <summary>Code de la société chez le partenaire (5 caractères dans les fichiers)</summary>
        public string CodeSociete = "";
        public string No_Magasin = "";
        /// <summary>Site internet dont les commandes clients sont exportées</summary>
        public string No_Si_Site = "";
        /// <summary>Nombre de jours comparé à la date des bons exportés</summary>
        public int NJour = 0;
        /// <summary>Code transport écrit dans les lignes de transfert</summary>
        public string CodeTransport = "";

        public bool ExportArticle = false;
        public bool ExportCde = false;
        public bool ExportTranfert = false;
        public bool ExportCdeClient = false;

        /// <summary>Code partenaire de chaque transporteur des commandes clients</summary>
        public List<CodeTransPort> CodeTransPorts = new List<CodeTransPort>();
        public class CodeTransPort
        {
            public string No_Transporteur = "";
            public string Code = "";
        }
    }

    /// <summary>
    /// Arguments de l'importation des fichiers de codes barres lus (TacheRalvemexImport) : FTP
    /// ou dossier où les prendre.
    /// </summary>
    public class CronArgsRalvemexImport : SerializableXml<CronArgsRalvemexImport>
    {
        public VNWURL URL = new VNWURL();
    }

    /// <summary>
    /// Arguments de l'importation des ventes (TacheRalvemexImportVente) : FTP ou dossier des
    /// fichiers, type des cartes créées et vendeur des ventes importées.
    /// </summary>
    public class CronArgsRalvemexImportVente : SerializableXml<CronArgsRalvemexImportVente>
    {
        public VNWURL URL = new VNWURL();
        public string No_Type_Carte = "";
        public string No_Vendeur = "";
    }
}
