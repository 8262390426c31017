/*
 * Scheduled task that builds either a FeuilleJournee report or a BrouillardCaisse report, chosen
 * by the FeuilleJournee setting, and mails it as a PDF through CronUtils.SendPDF. Both branches
 * use the same filter component and XML filters, and both build in the configured culture. Only
 * the BrouillardCaisse branch has its inherited header and layout flags cleared. The optional
 * ClearEmptyLines and Fax flags are then added to whichever report was built.
 */
using System;
using RepGestionBase;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using NetworkLayer;
using RepGestionSQL;
using System.Data;
using VReport.Formaters;
using Filters;
using System.Globalization;
using LoadResources;
using DalvaFen;
using EditionsSpec.Bons;
using EditionsSpec.Brouillard;
using EditionsSpec.FeuilleJournee;
using VReport.Constantes;
using EditionsSpec.Common;

namespace EditionsSpec.Cron
{
    public class EditBrouillard : CronTacheWithArgs<CronArgsBrouillard>
    {
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			PrintableFormater PFormatToFile = null;
			

			try {
				string usine;
				FilterComponent Filtres;

				// The usine value returned by LoadFilters scopes the filter component that both
				// branches use.
				usine = base.LoadFilters(CronTraitment, SqlConnection);
				Filtres = new UserFilterComponent(new SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams, usine);

                if (_Configuration.FeuilleJournee)
                {
                    FeuilleJournee.FeuilleJournee feuilleJournee = new FeuilleJournee.FeuilleJournee(Environment.UserParams);
                    feuilleJournee.Filter = Filtres;
                    // The XML filter is set after the component is assigned, so it applies to the
                    // component the report uses.
                    feuilleJournee.Filter.XMLFilter = _Configuration.XMLFilters;

                    PFormatToFile = (PrintableFormater)feuilleJournee.Build(new SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), CronTraitment, CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode)); 
                }
                else
                {
                    EditionsSpec.Brouillard.BrouillardCaisse BrouillardCaisse = new EditionsSpec.Brouillard.BrouillardCaisse(Environment.UserParams);
                    BrouillardCaisse.Filters = Filtres;
                    BrouillardCaisse.BrouillardOptions = _Configuration.Options;
                    BrouillardCaisse.Filters.XMLFilter = _Configuration.XMLFilters;

                    PFormatToFile = (PrintableFormater)BrouillardCaisse.Build(new SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), CronTraitment, CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode));

                    // On efface l'entête dupliquée d'un rapport classique, puis on définit les impressaitudes dans les rapports spé
                    PFormatToFile.BaseReport.Options &= ~(ReportOptions.MiseEnLigne_Agrafee | ReportOptions.MiseEnLigne_Classeur | ReportOptions.DrawEntete | ReportOptions.DrawPartiesCommandes | ReportOptions.DrawAllDatasLines | ReportOptions.DrawFooterMaxLines);
                }

                // These flags are OR-ed in after the branch-specific clearing, so they apply to
                // both report kinds. Leaving an option off adds nothing, but it does not remove a
                // flag that is already set.
                if (_Configuration.ReportOptions.DrawOptionClearEmptyLines) PFormatToFile.BaseReport.Options |= ReportOptions.ClearEmptyLines;
                if (_Configuration.ReportOptions.DrawOptionFax) PFormatToFile.BaseReport.Options |= ReportOptions.Fax;
			} 
			catch(Exception ex) {
                // Build errors are wrapped with a translated message. SendPDF is called outside
                // this block, so its own errors are not rewrapped here.
                throw new Exception(LoadPack.Translate("Erreur lors du calcul de l'analyse"), ex);
			}
			
			// On rend le rapport PDF
            CronUtils.SendPDF(CronTraitment, SqlConnection, this, Environment, PFormatToFile, _Configuration.ReportOptions);

            OutArgs.Message = "";
		}
    }
}
