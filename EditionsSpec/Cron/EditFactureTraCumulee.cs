/*
 * Scheduled task that builds the cumulative transfer invoice report from the task's saved filters
 * and passes it to CronUtils.SendPDF. The filters are loaded into a UserFilterComponent, and the
 * edition controller builds a printable formatter from it. The report's options are then partly
 * cleared and overlaid with the cron settings before delivery.
 */
using System;
using System.Data;
using System.Xml.Serialization;

using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using TemplateObjet;


using EditionsSpec;
using EditionsSpec.Common;

namespace EditionsSpec.Cron
{
	public class EditFactureTraCumulee : CronTacheWithArgs<EditionsSpec.FactureTraCumulee.CronFactureTraArgs>
	{
		protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;

			VReport.Formaters.PrintableFormater OutReturnPrintableFormater = null;

			try
			{
				string FilterXml = this.LoadFilters(CronTraitment, SqlConnection);

				Filters.UserFilterComponent FilterComponent = new Filters.UserFilterComponent(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams, FilterXml);

				EditionsSpec.FactureTraCumulee.FactureTransfertCumulee EditionController = new EditionsSpec.FactureTraCumulee.FactureTransfertCumulee(Environment.UserParams, _Configuration.FacturesOptions, FilterComponent);
				// Build gets its own connection wrapper over the same connection. The culture
				// comes from the IETF tag in the report options, and an unknown tag makes the
				// lookup throw, which the catch below wraps.
				OutReturnPrintableFormater = (VReport.Formaters.PrintableFormater)EditionController.Build(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), CronTraitment, System.Globalization.CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode));

				// On retire certaines options du document actuelles et on applique les options du gestionnaire de cron
				OutReturnPrintableFormater.BaseReport.Options &= ~(VReport.Constantes.ReportOptions)0xC5;
				_Configuration.ReportOptions.ApplyOptions(OutReturnPrintableFormater.BaseReport);
			}
			catch(Exception err)
			{
				throw new Exception(LoadResources.LoadPack.Translate("Erreur lors du calcul de la facture de transferts cumulés"), err);
			}

			// Delivery sits outside the try, so its failures are not wrapped in the invoice
			// calculation message.
			EditionsSpec.Common.CronUtils.SendPDF(CronTraitment, SqlConnection, this, this.Environment, OutReturnPrintableFormater, _Configuration.ReportOptions);
			OutArgs.Message = "";
		}
	}
}
