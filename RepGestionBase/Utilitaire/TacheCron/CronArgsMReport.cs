/*
 * Holds the XML-serializable settings for the mobile-orders report: the shared report options and
 * an edition number.
 */
using System;
using TemplateObjet;
using LoadResources;

namespace RepGestionBase.Utilitaire.TacheCron 
{
	/// <summary>
    /// Arguments pour le rapport commandes mobiles
    /// </summary>
    [Serializable]
    public class CronArgsMReport : SerializableXml<CronArgsMReport>
    {
		#region Attributs Membres serialisables
		public CronArgsReport ReportOptions = new CronArgsReport();
        public string NoEdition = "";
		#endregion
		#region Constructeurs
		public CronArgsMReport()
        {
            // The default name gets date and time placeholders, which are filled in when FileName
            // is read.
            ReportOptions.Name = LoadPack.ProductName + "-" + LoadPack.Translate("Analyse") + "-{y}-{m}-{d}-{h}-{i}";
        }

		#endregion
	}
}
