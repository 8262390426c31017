/*
 * Registers the plugin "ECompta" with one cron task entry running TacheCompta, labelled as the
 * accounting export in the import-export group, with options type "ECompta.ComptaOptions,
 * ECompta", gated by the DataExport right.
 */
using PlugIns;
using DalvaFen;
using LoadResources;
using IOLicence;

namespace valsaNo
{
	public class PlugInfos : Plugin
	{
		protected override string GetName()
		{
            return "ECompta";
		}

        public PlugInfos()
        {                        
        }

        protected override PluginEntry[] GetEntries()
		{
            return new PluginEntry[]{
            new PluginCronTache(
                LoadPack.Translate("Exportation comptabilité"),
                typeof(TacheCompta),
                "ECompta.ComptaOptions, ECompta",
                LoadPack.Translate("Import - Export"),
                CSTRights.DataExport),
};
		}
	}   
    
}
