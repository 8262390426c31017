/*
 * Registers the Echeancier plugin with a fixed priority and two menu entries under Stock, then
 * Livraisons & Ajustements: a separator, and the supplier schedules list that opens
 * ListeEcheanciers for users with the Echeanciers right.
 */
using PlugIns;
using ObnoTor;
using LoadResources;
using IOLicence;

namespace Echeancier
{
    public class PluginInfos : Plugin
    {
        protected override string GetName()
        {
            return "Echeancier";
        }

        protected override int GetPriority()
        {
            return 7001;
        }

        protected override PluginEntry[] GetEntries()
        {
            // The doubled ampersand shows a literal ampersand in the menu text, while a single one
            // marks the access key.
            string strStocks = LoadPack.Translate("&Stock") + "|" + LoadPack.Translate("&Livraisons && Ajustements") + "|";
            PluginEntry[] rSorts = new PluginEntry[] {
                    new VFormPluginEntry(CmdSorts.TitreStocks.ToString(), strStocks + "-", "", null, CSTRights.NoRightsNeeded),
                    new VFormPluginEntry(CmdSorts.TitreEcheances.ToString(), strStocks + LoadPack.Translate("&Echéanciers fournisseur"), "", typeof(ListeEcheanciers), CSTRights.Echeanciers)
                };
            return rSorts;
        }
    }
}
