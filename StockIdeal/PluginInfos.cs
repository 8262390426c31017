/*
 * Registers this plug-in with the host: it gives a fixed name and priority, adds a "Stock
 * d'alerte" settings category with one integer setting stored in the database, and lists seven
 * entries. These are a restocking cron task, a Stock menu separator, four form entries under the
 * Stock d'alerte submenu, and one model-selection entry that opens the manual entry form.
 */
using System;
using Parametre;
using PlugIns;
using ObnoTor;
using IOLicence;
using StockIdeal.StockAlerte;

namespace StockIdeal
{
    /// <summary>
    /// Adds the stock alert entries to the host's menus; every entry requires the StockIdeal
    /// right.
    /// </summary>
    public class PluginInfos : Plugin
    {
        protected override String GetName()
        {
            return "StockIdeal";
        }
        protected override int GetPriority()
        {
            return 7001;
        }
        /// <summary>
        /// Contrôle des alertes de stock du service (norteRo.StockMini.ScanStockIdealAlerts).
        /// </summary>
        public override void SetParamsList(TemplateObjet.ParamsControl.ParamsSet Params)
        {
            // Base parameters are registered first; the new category is then placed under the
            // OptionsGenerales key.
            base.SetParamsList(Params);
            Params.AddCategory(new TemplateObjet.ParamsControl.ParamCategory("OptionsGenerales", "OptionsStockAlerte", LoadResources.LoadPack.Translate("Stock d'alerte"), ""));
            // This setting is keyed to the OptionsStockAlerte category added on the line above, so
            // that line must run first. It is an integer held in the database, and its label and
            // description are translated.
            Params.AddParam(new TemplateObjet.ParamsControl.Param("OptionsStockAlerte", "IntervalleVerifAlertesStock", LoadResources.LoadPack.Translate("Cycles entre deux contrôles des alertes"), TemplateObjet.ParamsControl.ParamType.Integer, 1,
                TemplateObjet.ParamsControl.ParamLocation.DataBase, LoadResources.LoadPack.Translate("Nombre de cycles du service entre deux contrôles des alertes de stock")));
        }

        protected override PluginEntry[] GetEntries()
        {
            // Menu paths use "|" between levels, so this prefix ends with "|". For example,
            // untranslated, the first form entry's path becomes "&Stock|Stock d'&alerte|Saisie
            // &manuelle", which nests it two levels deep.
            String BaseMenu = LoadResources.LoadPack.Translate("&Stock") + "|" + LoadResources.LoadPack.Translate("Stock d'&alerte") + "|";
            // The task first: the loader drops a plug-in's entries from the first one whose identifier another
            // plug-in already gave (the Stock menu's separator)
            return new PluginEntry[] { 
                new PluginCronTache(LoadResources.LoadPack.Translate("Réapprovisionnement"), typeof(norteRo.StockMini.TacheCronReappro), "StockIdeal.Reappro", LoadResources.LoadPack.Translate("Stock"), CSTRights.StockIdeal),
                new PluginMenuSeparator(LoadResources.LoadPack.Translate("&Stock") + "|", new CSTRights[] {CSTRights.StockIdeal}),
                new VFormPluginEntry("", BaseMenu + LoadResources.LoadPack.Translate("Saisie &manuelle"), "", typeof(SaisieManuelle), new CSTRights[] {CSTRights.StockIdeal}),
                new VFormPluginEntry("", BaseMenu + LoadResources.LoadPack.Translate("&Réapprovisionnement"), "", typeof(SaisieReappro), new CSTRights[] {CSTRights.StockIdeal}),
                new VFormPluginEntry("", BaseMenu + LoadResources.LoadPack.Translate("&Saisie dynamique"), "", typeof(Alertes), new CSTRights[] {CSTRights.StockIdeal}),
                new VFormPluginEntry("", BaseMenu + LoadResources.LoadPack.Translate("&Journal des alertes"), "", typeof(JournalAlertes), new CSTRights[] {CSTRights.StockIdeal}),
                new PluginSelectModele(LoadResources.LoadPack.Translate("Saisie manuelle des stocks idéaux"), typeof(SaisieManuelle), new CSTRights[] {CSTRights.StockIdeal}),
            };
        }
    }
}
