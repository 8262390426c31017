/*
 * Runs the scheduled customer balance report and mails it as a PDF. It reads the task's filter and
 * builds the balance report with the user parameters, that filter, the configured balance options
 * and a direct SQL connection wrapping the task's connection. It renders the report in the
 * configured culture, resets some report option flags and applies the configured report options.
 * Any failure while building is rethrown with a translated message, and the finished report then
 * goes to CronUtils.SendPDF.
 */
using TemplateObjet;
using VReport.Constantes;

namespace EditionsSpec.Cron
{
    public class EditBalanceClients : RepGestionBase.Utilitaire.TacheCron.CronTacheWithArgs<EditionsSpec.BalanceClients.BalanceClientsCronArgs>
    {
        protected override void Run(ProgressTraitment CronTraitment, System.Data.IDbConnection SqlConnection, RepGestionBase.Utilitaire.TacheCron.CronTache.CronTacheRunOutArgs OutArgs)
        {
            OutArgs.IsError = false;
            VReport.Formaters.PrintableFormater printable = null;
            try
            {
                string toolFilter = LoadFilters(CronTraitment, SqlConnection);
                Filters.UserFilterComponent filterReader = new Filters.UserFilterComponent(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams, toolFilter);
                EditionsSpec.BalanceClients.BalanceClients balance = new EditionsSpec.BalanceClients.BalanceClients(Environment.UserParams, toolFilter, new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), _Configuration.BalanceOptions);
                printable = (VReport.Formaters.PrintableFormater)balance.Build(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), CronTraitment, System.Globalization.CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode));
                // ANDing with the complement of 197 clears exactly the option bits set in that
                // mask and keeps every other flag, so the configured options applied next start
                // from those bits cleared.
                printable.BaseReport.Options = printable.BaseReport.Options & (~(ReportOptions)197);
                _Configuration.ReportOptions.ApplyOptions(printable.BaseReport);
            }
            catch (System.Exception e)
            {
                // Only building errors get this wrapper; exceptions from sending the PDF below
                // propagate as they are.
                throw new System.Exception(LoadResources.LoadPack.Translate("Erreur lors du calcul de la balance clients"), e);
            }
            // This is outside the try, and any exception inside it rethrows, so printable is
            // always assigned here.
            EditionsSpec.Common.CronUtils.SendPDF(CronTraitment, SqlConnection, this, Environment, printable, _Configuration.ReportOptions);
            OutArgs.Message = "";
        }
    }
}
