/*
 * Registers the plugin as piuGueltes with one scheduled-task entry that ties a translated title to
 * CronTaskGueltesResults, its configuration key, the Editions category and the CSTRights.Gueltes
 * right.
 */
using PlugIns;
using IOLicence;
using LoadResources;
using piu_Gueltes;

namespace piu_Gueltes
{
	public class PlugInfos : Plugin
	{

		protected override string GetName()
		{
			return "piuGueltes";
		}

		protected override PluginEntry[] GetEntries()
		{
			return new PluginEntry[]
			{
				new PluginCronTache(LoadPack.Translate("Résultats des plans d'intéressements"),
															typeof(CronTaskGueltesResults), "Gueltes.ArgsGueltesResultsConf", 
															LoadPack.Translate("Editions"),
															CSTRights.Gueltes
				)
			};
		}
	}
}
