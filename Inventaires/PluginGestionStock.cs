using PlugIns;
using IOLicence;
using LoadResources;
using norteRo.Utilitaire.Inventaires;

namespace Inventaires
{
	/// <summary>
	/// Plugin qui déclare au service de réplication la tâche de préparation d'inventaire
	/// (TacheCronPrepInv) ; la fenêtre Preparation la lance par le nom de ce plugin.
	/// </summary>
	public class PluginGestionStock : Plugin
	{
		protected override string GetName()
		{
			return "GestionStock";
		}

		protected override PluginEntry[] GetEntries()
		{
			return new PluginEntry[] {
				new PluginCronTache(LoadPack.Translate("Préparation d'inventaire"), typeof(TacheCronPrepInv), "Inventaires.InvPreparationCtrl", LoadPack.Translate("Inventaires"), CSTRights.Inventaire_write)
			};
		}
	}
}
