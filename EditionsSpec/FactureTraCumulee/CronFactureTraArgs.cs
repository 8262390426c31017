using System;

namespace EditionsSpec.FactureTraCumulee
{
	/// <summary>
	/// Arguments de la tâche Cron de la facture de transferts cumulés : options de la facture et options d'envoi du rapport.
	/// </summary>
	public class CronFactureTraArgs : TemplateObjet.SerializableXml<CronFactureTraArgs>
	{
		public RepGestionBase.Utilitaire.TacheCron.CronArgsReport ReportOptions = new RepGestionBase.Utilitaire.TacheCron.CronArgsReport();
		public FactureTransfertCumuleeOptions FacturesOptions = new FactureTransfertCumuleeOptions();
		public CronFactureTraArgs()
			: base()
		{
			this.ReportOptions.Name = LoadResources.LoadPack.ProductName + "-" + LoadResources.LoadPack.Translate("Facture de transferts cumulés") + "-{y}-{m}-{d}-{h}-{i}";
		}
	}
}
