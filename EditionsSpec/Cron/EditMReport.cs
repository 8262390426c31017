/*
 * Loads a stored analysis by its configured number and attaches the configured filters, plus
 * comparative filters when there are any. It then computes the analysis and renders the result
 * into a printable formatter, which the shared cron helper sends as a PDF. Failures while loading
 * or computing are wrapped in a translated error; failures while sending propagate unwrapped.
 */
using System;
using System.Data;
using LoadResources;
using ManagedReports;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using VReport.Formaters;

namespace EditionsSpec.Cron
{
    /// <summary>
    /// Tâche « Analyse » (options 011 ArgsMReportConf) : l'analyse de la base NoEdition (mr_report),
    /// calculée sur les filtres de la sortie, puis envoyée en PDF comme les autres éditions.
    /// </summary>
    public class EditMReport : CronTacheWithArgs<CronArgsMReport>
    {
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
        {
            OutArgs.IsError = false;
            PrintableFormater PFormatToFile = null;
            try
            {
                ManagedReport Report = new ManagedReport(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams);
                // A false return means this number is not installed; the exception thrown here is
                // wrapped again by the catch below.
                if (!Report.LoadReportFromBdd(CronTraitment, _Configuration.NoEdition))
                    throw new Exception(LoadPack.StringFormat("L'analyse {0} n'est pas installée", _Configuration.NoEdition));
                Filters.FilterComponent Filtres = Report.GetNewFilterComponent();
                Filtres.XMLFilter = _Configuration.ReportOptions.Filters;
                Report.SetFilters(Filtres);
                // An empty string skips comparison, so the analysis is computed on the main
                // filters alone.
                if (_Configuration.ReportOptions.ComparativeFilters != "")
                {
                    Filters.FilterComponent Comparatifs = Report.GetNewFilterComponent();
                    Comparatifs.XMLFilter = _Configuration.ReportOptions.ComparativeFilters;
                    Report.SetComparativeFilters(Comparatifs);
                }
                PFormatToFile = new PrintableFormater();
                PFormatToFile.Render(Report.Compute(CronTraitment, new ManagedReport.MngReportArgs(null)));
                // Applied after rendering, because the options act on the rendered report.
                _Configuration.ReportOptions.ApplyOptions(PFormatToFile.BaseReport);
            }
            catch (Exception ex)
            {
                throw new Exception(LoadPack.Translate("Erreur lors du calcul de l'analyse"), ex);
            }

            // Reached only after a successful build, so the formatter is never null here.
            EditionsSpec.Common.CronUtils.SendPDF(CronTraitment, SqlConnection, this, Environment, PFormatToFile, _Configuration.ReportOptions);
            OutArgs.Message = "";
        }
    }
}
