using PlugIns;
using IOLicence;

namespace zenbeVex
{
    /// <summary>
    /// Classe contenant les membres nécessaires à import d'un plugin pour zenbeVex. 
    /// </summary>
    /// <remarks>
    /// Cette classe et la méthode GetName sont obligatoires.
    /// <br/>Le tableau renvoyé par la méthode GetEntries peut contenir plusieurs enregistrements si plusieurs points d'import sont ajoutés à ce plugin.
    /// </remarks>
    public class PluginExport : Plugin
    {
        /// <summary>
        /// Nom du plugin. 
        /// </summary>
        /// <returns>Nom du plugin</returns>
        protected override string GetName()
        {
            // This name identifies the plugin.
            return "zenbeVex";
        }

        /// <summary>
        /// Méthode retournant la liste des traitements du plugin. Chaque traitement est une entrée du tableau retourné.
        /// </summary>
        /// <returns>Liste des traitements du plugin.</returns>
        protected override PluginEntry[] GetEntries()
        {
            // A single entry registers the MAJTransfert update screen. It requires the AffTra
            // right.
            return new PluginEntry[]
			{
				new PluginMAJTraitment("MAJTransfert", typeof(MAJTransfert),                           
                    new CSTRights[] {CSTRights.Mouvement_Tra}
                )
			};
        }
    }
}
