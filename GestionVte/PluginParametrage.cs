/*
 * Registers the GestionVte plugin with its name, menu entries and load priority. GetEntries builds
 * each menu path from translated labels joined by "|". Most entries sit under the Ventes root,
 * bank remittances sit one level deeper, and the touch keyboards sit under a separate Base de
 * travail path. Most entries pass rights constants alongside the form type.
 */
#region Usings
using PlugIns;
using ObnoTor;
using DalvaFen;
using LoadResources;
using AvControl;
using RepGestionSQL;
using IOLicence;
#endregion

namespace GestionVte
{
    public class PluginParametrage : Plugin
    {
		
        #region GetName
        /// <summary>
        /// Donne le nom du plugin
        /// </summary>
        protected override string GetName()
        {
            return "GestionVte";
        }
        #endregion
		
        #region GetEntries
        /// <summary>
        /// Donne les éléments de Menu de ce plugin.
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {			
			// The trailing "|" lets each label be appended as a submenu of this root, and the "&"
			// marks the menu access key.
			string Racine = LoadPack.Translate("&Ventes") + "|";
			string RacineRemiseBanque = LoadPack.Translate("&Remises en banques") + "|";

            // The two PluginSelectModele entries reuse the lot and sales forms already listed
            // above, passing their own titles and rights.
            PluginEntry[] Result = new PluginEntry[]
            {
				 typeof(GestionVte.Bons.ListeBon).FVFormPluginEntry(
					string.Empty,
					Racine + LoadPack.Translate("&Bons"),
					string.Empty)
				,typeof(GestionVte.Solde.ListeSolde).FVFormPluginEntry(
					string.Empty,
					Racine + LoadPack.Translate("S&oldes"),
					string.Empty)
				,typeof(GestionVte.Lot.GestionLot).FVFormPluginEntry(
					string.Empty,
					Racine + LoadPack.Translate("&Lots, ventes quantitatives et promotions par ensembles"),
					string.Empty)
				,	new ObnoTor.VFormPluginEntry(
					string.Empty,
					LoadPack.Translate("&Base de travail")  + "|"
					+ LoadPack.Translate("&Matériels") + "|"
					+ LoadPack.Translate("Claviers &tactiles"),
					""
				, typeof(GestionVte.Tactile.ClaviersTactile)
				, CSTRights.Designer_ClavierTactil)
				,new PluginSelectModele(LoadPack.Translate("Lots, ventes quantitatives et promotions"), typeof(GestionVte.Lot.GestionLot), CSTRights.Lot_Write, CSTRights.Lot_Read)
				, new PluginSelectModele(LoadPack.Translate("Gestion des soldes"), typeof(GestionVte.Solde.ListeSolde), CSTRights.Solde_Write)
				, new ObnoTor.VFormPluginEntry(string.Empty, Racine + RacineRemiseBanque + LoadPack.Translate("&Remises en banques"), string.Empty, typeof(GestionVte.RemiseBanque.SaisieRemiseBanque), CSTRights.RemiseBanque_Write)
				, new ObnoTor.VFormPluginEntry(string.Empty, Racine + RacineRemiseBanque + LoadPack.Translate("Liste des remises en ban&ques"), string.Empty, typeof(GestionVte.RemiseBanque.ParamRemiseBanque), CSTRights.Params_ReadListeRemiseBanque, CSTRights.RemiseBanque_Write)
            };
            return Result;
        }
        #endregion GetEntries

        #region GetPriority
        /// <summary>
        /// Donne la priorité de ce Plugin (pour ordonnancement des plugins) : priorité basse
        /// </summary>
        protected override int GetPriority() {
            // Per its summary, 5000 places this plugin at low priority when plugins are ordered.
            return 5000;
        }
        #endregion GetPriority
    }
}
