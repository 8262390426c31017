/*
 * Registers the plugin "Gueltes" with priority 7001 and supplies its entries. These are a
 * separator, a form entry opening ListePlansGueltes, and two entries that open DefinePlan from a
 * model or client selection, all with no rights needed.
 */
using System;

namespace Gueltes
{
	public class PluginInfos : PlugIns.Plugin
	{
		protected override string GetName()
		{
			return "Gueltes";
		}

		protected override Int32 GetPriority()
		{
			return 7001;
		}

		public PluginInfos ()
		{
		}
		
		protected override PlugIns.PluginEntry[]	GetEntries ()
		{
			// The translated segments are joined with "|" and end in "|", so an item label
			// concatenated onto P0 becomes the final segment.
			String	P0 = LoadResources.LoadPack.Translate ("&Ventes") + "|" + LoadResources.LoadPack.Translate ("&Plans de Gueltes") +"|";

			return new PlugIns.PluginEntry[]
			{
						new ObnoTor.PluginMenuSeparator(LoadResources.LoadPack.Translate ("&Ventes") + "|", IOLicence.CSTRights.NoRightsNeeded),
						new ObnoTor.VFormPluginEntry ("",		P0 + LoadResources.LoadPack.Translate ("&Plans de Gueltes"),	"", typeof(ListePlansGueltes), IOLicence.CSTRights.NoRightsNeeded),
						new PlugIns.PluginSelectModele(LoadResources.LoadPack.Translate ("Plan de gueltes sur modèles"), 	typeof(DefinePlan), IOLicence.CSTRights.NoRightsNeeded),
			 			new PlugIns.PluginSelectClient(LoadResources.LoadPack.Translate ("Plan de gueltes sur clients"), 	typeof(DefinePlan), IOLicence.CSTRights.NoRightsNeeded),
			};
		}
	}
}
