/*
 * Holds the XML-serializable settings for a scheduled cash-journal report: the shared report
 * options, a set of section flags, filters kept as XML text and a day-sheet flag.
 */
using System;
using TemplateObjet;
using LoadResources;
using System.ComponentModel;

/// <summary>
/// Classe de stockage des arguments pour le rapport de brouillard
/// </summary>
namespace RepGestionBase.Utilitaire.TacheCron 
{
	/// <summary>
    /// Arguments pour le rapport de brouillard
    /// </summary>
    [Serializable]
    public class CronArgsBrouillard : SerializableXml<CronArgsBrouillard>
    {
        /// <summary>
        /// Power-of-two values combine as bits. For example, the default Details | ZA4 is 2 + 4 =
        /// 6.
        /// </summary>
        [Flags]
        public enum BrouillardOptions
        {
            Rien = 0,
            [Description("Détails client")]
            Client = 1,
            [Description("Détails brouillard")]
            Details = 2,
            [Description("Z de caisse A4")]
            ZA4 = 4,
            [Description("Détail vendeurs")]
            Vendeurs = 8,
            [Description("Document comptable")]
            Comptable = 16,
            [Description("Grouper les caisses sur le document comptable")]
            GroupCaisseOnComptable = 32,
            [Description("Remise en banque")]
            RemiseBanque = 64,
            [Description("Avoir, Acompte et Arrhes émis")]
            Bons = 128,
        };

		#region Attributs Membres serialisables
		public CronArgsReport ReportOptions = new CronArgsReport();
        public BrouillardOptions Options = BrouillardOptions.Details | BrouillardOptions.ZA4;
        public string XMLFilters = "";
        public bool FeuilleJournee = false;
		#endregion
		#region Constructeurs
		public CronArgsBrouillard()
        {
            // The {y}, {m}, {d}, {h} and {i} placeholders stay in the name and are replaced with
            // the current date and time each time CronArgsReport.FileName is read.
            ReportOptions.Name = LoadPack.ProductName + "-" + LoadPack.Translate("Brouillard de caisse") + "-{y}-{m}-{d}-{h}-{i}";
        }

		#endregion
	}
}
