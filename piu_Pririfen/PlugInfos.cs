/*
 * Declares the plugin's name and its required specific, and registers three cron tasks under the
 * "Import - Export" label, each gated by the data export right. Each entry pairs a translated
 * title with a task class and the type name string of its settings.
 */
using PlugIns;
using IOLicence;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.TacheCron;
using piu_Pririfen;

namespace piu_Pririfen
{
	public class PlugInfos : Plugin
	{
		#region implementation abstract methods of Plugin class
		protected override string GetName()
		{
			return "piu-Pririfen";
		}
		
		protected override string GetSpecificsNeed()
		{
			return "Pririfen";
		}
		
		/// <summary>
		/// The array order is the order the three tasks are declared to the host application; each
		/// entry joins its title, task type, settings type name, label and right.
		/// </summary>
		protected override PluginEntry[] GetEntries()
		{
			//ici la definition de ce qui est accessible depuis l'appli principale...

			PluginEntry[] vEntries = new PluginEntry[] {
				new PluginCronTache(LoadResources.LoadPack.Translate("Pririfen exportation"), typeof(TachePririfen), "Pririfen.ArgsPririfen, Pririfen", LoadResources.LoadPack.Translate("Import - Export"),
				    CSTRights.DataExport),
				
				new PluginCronTache(LoadResources.LoadPack.Translate("Pririfen importation client"), typeof(TachePririfenClient), "Pririfen.ArgsPririfenClient, Pririfen", LoadResources.LoadPack.Translate("Import - Export"),
				    CSTRights.DataExport),
				
				new PluginCronTache(LoadResources.LoadPack.Translate("Importation Vente JL"), typeof(TacheVte), "Pririfen.ArgsVte, Pririfen", LoadResources.LoadPack.Translate("Import - Export"),
				    CSTRights.DataExport)
			};

			return vEntries;
		}
		#endregion
	}
}
