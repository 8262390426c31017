/*
 * Holds the settings of an import cron task, which SerializableXml reads from and writes to XML.
 * They cover the source URL and file-name pattern, the import kind, archive and delete switches,
 * the target stores, brand and season, and order and update options. Unlike the other fields, URL
 * has no initializer and starts null.
 */
using System.Collections.Generic;
using TemplateObjet;
using NetworkLayer.Utilitaires;
using mellaNia.Common;

namespace mellaNia.TacheCron
{
    #region class TParam
    /// <summary>
    /// Class Nomd l'extraction des arguments de la tache Cron
    /// </summary>
    public class CronArgsImportation : SerializableXml<CronArgsImportation>
    {
        public VNWURL URL;
        /// <summary>
        /// Starts at TImp.Aucun, the same default each ImportFile entry gets.
        /// </summary>
        public TImp TypeImportations = TImp.Aucun;
        public string NameFiles = "";
        public bool DeleteServeur = false;
        public bool Archive = false;
        /// <summary>
        /// Each ImportFile pairs an import kind with a file type, so one task can list several
        /// kinds of file.
        /// </summary>
        public List<ImportFile> TypeFileImport = new List<ImportFile>();
        public string No_Param_Referencier = "";
        public string CheminArchive = "";
        public string No_Marque = "";
        public string No_Saison = "";
        /// <summary>
        /// ListMagasin holds several store numbers, beside the single No_Magasin, No_MagasinE and
        /// No_MagasinR values.
        /// </summary>
        public List<string> ListMagasin = new List<string>();
        public string No_Magasin = "";
        public string No_MagasinE = "";
        public string No_MagasinR = "";
        public decimal Coef_Pa = 1M;
        /// <summary>
        /// Defaults among the values the task's options offer (ArgsImportations): purchase order, base transfer.
        /// </summary>
        public DalvaFen.TypeCde TypeCde = DalvaFen.TypeCde.CdeAchat;
        public DalvaFen.OpTra OpTra = DalvaFen.OpTra.Base;
        public bool ForceMaj = false;
        public bool SansModifStock = false;
        public bool UpdateExistant = false;
        public string No_Sous_Famille = "";
        public string No_Vendeur = "";
        public bool ForcerMonnaies = false;
        public string No_Monnaies = "";
        public class ImportFile
        {
            public TImp TImp = TImp.Aucun;
            public string TypeFile = "";
        }
    }
    #endregion
}
