/*
 * Groups report options and gueltes result options into one argument object that serializes
 * through SerializableXml.
 */
using RepGestionBase.Utilitaire.TacheCron;

namespace piu_Gueltes
{
    public class CronArgsGueltes : TemplateObjet.SerializableXml<CronArgsGueltes>
    {
        public CronArgsReport ReportOptions = new CronArgsReport();
        public ResultsGueltesOptions GueltesOptions = new ResultsGueltesOptions();

        public CronArgsGueltes()
        {
            // The default name joins the product name and the translated title, then a literal
            // brace-token suffix.
            ReportOptions.Name = LoadResources.LoadPack.ProductName + "-" + LoadResources.LoadPack.Translate("Résultats des gueltes") + "-{y}-{m}-{d}-{h}-{i}";
        }
    }
}
