using Templates;
using Listes;
using Browse;

namespace GestionVteBis.Cartepaiement
{
    /// <summary>
    /// Liste des cartes pré-payées (table cp_carte) : code, valeur restante et validité.
    /// </summary>
    public class ListCarteInterne : ManagingWindow
    {
        public ListCarteInterne()
        {
            SuspendLayout();
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = browse.AjouteColonne("cp.code", "Carte", 150, ColumnCasing.Upper);
            Recherche.OrdreCroissant = true;
            browse.ColonnesRecherche.Add(Recherche);
            browse.AjouteColonne("cp.valeur", "Valeur", 90, ColumnCasing.Numeric);
            browse.AjouteColonne("cp.date_validite", "Validité", 90, ColumnCasing.Date);
            browse.SqlAddTable = "cp_carte AS cp";
            browse.SqlChampDeReference = "cp.no_cp_carte";
            ClientSize = new System.Drawing.Size(448, 291);
            Intro = "Les cartes pré-payées émises, avec la valeur qui leur reste.";
            Name = "ListCarteInterne";
            Rights = IOLicence.CSTRights.Params_WriteCartePaie;
            Text = "Fenêtre des cartes pré-payées";
            ResumeLayout(false);
        }
    }
}
