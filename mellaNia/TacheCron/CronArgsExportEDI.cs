/*
 * Holds the settings of the EDI export cron task, which SerializableXml reads from and writes to
 * XML. The settings are the sender and receiver identifiers, a supplier number, the export kind, a
 * mail target, a start offset, and per-store and per-brand entries.
 */
using System.Collections.Generic;
using TemplateObjet;
using NetworkLayer.Utilitaires;

namespace mellaNia.TacheCron
{
    #region class TParam
    /// <summary>
    /// Class Nomd l'extraction des arguments de la tache Cron
    /// </summary>
    public class CronArgsExportEDI : SerializableXml<CronArgsExportEDI>
    {
        public int XJouDebut = 0;
        public VNWURL URL = new VNWURL();
        public string IdentificationDeLEmetteur = "";
        public string IdentificationDuDestinataire = "";
        public string No_Fournisseur = "";
        /// <summary>
        /// Defaults to the Invrpt_35 export kind when the XML gives none.
        /// </summary>
        public ExportationEDI.TypeExportEdit TypeExportEdit = ExportationEDI.TypeExportEdit.Invrpt_35;
        public string EmailAddress = "";
        public string EmailSubject = "";
        public string Date = "<date>";
        public bool MessageEdi = false;

        public List<DonneParMagasin> Magasins = new List<DonneParMagasin>();
        /// <summary>
        /// One store's codes for the export; IdentificationDuMagasin carries its EDI code and
        /// starts as a single space rather than an empty string.
        /// </summary>
        public class DonneParMagasin
        {
            public bool Actif = false;
            public string No_Magasin = "";
            public string IdentificationDuMagasin = " "; //code EDI
            public string CodeInterne_API = "";
            public string CodeArticle_ZZZ = "";
            public string CodeVte_FG = "";
            public string Code_X47 = "";
        }

        public List<DonneParMarque> Marques = new List<DonneParMarque>();
        /// <summary>
        /// One brand entry, pairing No_Marque with a supplier identification and an Actif switch.
        /// </summary>
        public class DonneParMarque
        {
            public bool Actif = false;
            public string No_Marque = "";
            public string IdentificationDuFournisseur = "";
        }
    }
    #endregion
}
