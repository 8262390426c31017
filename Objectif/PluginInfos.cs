/*
 * Declares the Objectif plugin to the host through three overrides of the base plugin class: a
 * fixed name, a priority value and its menu entries. The entries put a separator under the
 * translated Ventes menu and two forms one level deeper, for store and salesperson objectives.
 */
namespace Objectif
{
    public class PluginInfos : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "Objectif";
        }

        protected override int GetPriority()
        { 
            return 9999;
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // Translated menu path segments are joined with '|' and end with one, so each item
            // label appended below becomes the last segment under Ventes, then Saisie des
            // objectifs.
            string str = LoadResources.LoadPack.Translate("&Ventes") + "|" + LoadResources.LoadPack.Translate("&Saisie des objectifs") + "|";
            // All three entries require the Ventes_WriteObjectif right, and both form entries use
            // an empty first and third argument.
            return new PlugIns.PluginEntry[3]
            { 
                new ObnoTor.PluginMenuSeparator(LoadResources.LoadPack.Translate("&Ventes") + "|", new IOLicence.CSTRights[] { IOLicence.CSTRights.Ventes_WriteObjectif }), 
                new ObnoTor.VFormPluginEntry("", str + LoadResources.LoadPack.Translate("Objectifs &magasin"), "", typeof(SaisieObjectifsMagasin), new IOLicence.CSTRights[] { IOLicence.CSTRights.Ventes_WriteObjectif }),
                new ObnoTor.VFormPluginEntry("", str + LoadResources.LoadPack.Translate("Objectifs &vendeur"), "", typeof(SaisieObjectifsVendeur), new IOLicence.CSTRights[] { IOLicence.CSTRights.Ventes_WriteObjectif })
            };
        }
    }
}
