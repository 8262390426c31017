/*
 * Declares the DataExport plugin, which needs the data-export licence option and offers two
 * scheduled tasks in the translated Import - Export group: a data export run by Export and a photo
 * export run by ExportPhotos.
 */
using PlugIns;
using EditionsSpec.Cron;
using IOLicence;

namespace EditionsSpec.Common
{
	/// <summary>
	/// Summary description for PluginExport.
	/// </summary>
	public class PluginExport : Plugin
	{
		protected override string GetName() { return "DataExport"; }
		protected override IOLicenceOptions[] GetLicenceNeed()	{ return new IOLicenceOptions[] {IOLicenceOptions.PluginDataExport}; }
		
		protected override PluginEntry[] GetEntries()
		{
			// Each entry pairs its task type with the name of a configuration control type and an
			// empty rights list.
			return new PluginEntry[]
			{
				new PluginCronTache(LoadResources.LoadPack.Translate("Exportation de données"),		typeof(Export),			"CronDesigner.CronTabConfControls.ArgsExportConf",		 LoadResources.LoadPack.Translate("Import - Export"),	new CSTRights[0]),
				new PluginCronTache(LoadResources.LoadPack.Translate("Exportation de photos"),		typeof(ExportPhotos),	"CronDesigner.CronTabConfControls.ArgsExportPhotosConf", LoadResources.LoadPack.Translate("Import - Export"), new CSTRights[0])
			};
		}
	}
}
