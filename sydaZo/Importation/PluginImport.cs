/*
 * Declares the plugin named ImportSOAPInternetSite, which needs the OptionSiteInternet licence
 * option. It adds a "VAD" parameter category with two database-stored parameters. It publishes two
 * entries: a cron task that runs ImportSOAPInternetSite, and a SOAP handler registered as
 * "soap-internet", which is the name that task searches for.
 */
using PlugIns;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionBase;
using DalvaFen;
using RepMetier;
using IOLicence;
using LoadResources;

namespace sydaZo.Importation
{
    public class PluginImport : Plugin
    {
        protected override string GetName()
        {
            return "ImportSOAPInternetSite";
        }

        protected override IOLicenceOptions[] GetLicenceNeed()
        {
            return new IOLicenceOptions[] { IOLicenceOptions.OptionSiteInternet };
        }

        public override void SetParamsList(ParamsSet Params)
        {
            // Base registration runs first. The "VAD" category is then added before the two
            // parameters that name it as theirs.
            base.SetParamsList(Params);

            Params.AddCategory(new ParamCategory("OptionsVente", "VAD", LoadResources.LoadPack.Translate("Vente à distance")));
            // A boolean that defaults to true and is stored in the database rather than locally.
            Params.AddParam(new Param("VAD", "AutoGenerateFacture", LoadResources.LoadPack.Translate("Sortir automatiquement une facture lors de l'envoi d'un colis"),
                ParamType.Bool, true, ParamLocation.DataBase, LoadResources.LoadPack.Translate("Génère automatiquement la facture lorsque le colis est prêt à être envoyé.")));
            // Read by CommandeClient for the credit note a refund issues
            Params.AddParam(new Param("VAD", "ParamsAvoirsJour", LoadResources.LoadPack.Translate("Validité des avoirs (jours)"), ParamType.Integer, 0, ParamLocation.DataBase,
                LoadResources.LoadPack.Translate("0 : un an")));
        }

        protected override PluginEntry[] GetEntries()
        {
            // The cron entry's third argument names its argument configuration type as an
            // assembly-qualified string. The "soap-internet" string must stay identical to the one
            // ImportSOAPInternetSite.ProcessSOAP looks up.
            return new PluginEntry[] 
            {
                new PluginCronTache(LoadResources.LoadPack.Translate("Importation des commandes Internet"), typeof(ImportSOAPInternetSite), "iCatalog.PluginsTacheCron.ArgsImportSOAPInternetSiteConf, iCatalog", LoadResources.LoadPack.Translate("Import - Export")),
                new PluginSOAP("soap-internet", typeof(SOAPInternetSite))
            };
        }
    }
}
