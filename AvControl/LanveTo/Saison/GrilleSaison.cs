using ObnoTor;
using LoadResources;
using DalvaFen;
using Parametre;
using RepGestionSQL;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Templates;
using MelnoBex;


namespace LanveTo.Saison
{
    /// <summary>
    /// Classe qui reccupère la grille d'une Base Temporaire de donnée.
    /// </summary>
    public class GrilleSaison
    {
        /// <summary>
        /// Both fields default to empty; an empty No_Saison marks the "other season" entry.
        /// </summary>
        public string Libelle = "";
        public string No_Saison = "";
    }
}
