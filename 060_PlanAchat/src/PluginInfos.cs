namespace PlanAchat
{
    public class PluginInfos : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "PlanAchat";
        }

        protected override int GetPriority()
        {
            return 9999;
        }

        /// <summary>
        /// La liste des plans d'achats, sous Stock › Commandes.
        /// </summary>
        protected override PlugIns.PluginEntry[] GetEntries()
        {
            string str = LoadResources.LoadPack.Translate("&Stock") + "|" + LoadResources.LoadPack.Translate("&Commandes") + "|";
            return new PlugIns.PluginEntry[]
            {
                new ObnoTor.VFormPluginEntry("", str + LoadResources.LoadPack.Translate("&Plans d'achats"), "", typeof(PlanDAchat), new IOLicence.CSTRights[] { IOLicence.CSTRights.PLanAchat_read })
            };
        }
    }
}
