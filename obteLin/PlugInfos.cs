/*
 * Registers a plugin named piu-Historique whose only entry is one cron task of type
 * TacheHistorique, with translated labels, an arguments type name and the Admin_Historique right.
 */
using LoadResources;
using GestionBase;
using IOLicence;
using PlugIns;

namespace obteLin
{
    public class PlugInfos : Plugin
    {
        protected override string GetName()
        {
            return ("piu-Historique");
        }

        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] {
                new PluginCronTache(LoadPack.Translate("Travaux d'historique"), typeof(TacheHistorique), "Historique.ArgsHistorique, Historique", LoadPack.Translate("Historiques"),
                CSTRights.Admin_Historique)
                };
        }
    }
}
