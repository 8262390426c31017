using Templates;
using Listes;
using Browse;

namespace GestionVteBis.Cartepaiement
{
    /// <summary>
    /// Liste des cartes pré-payées vendues (table cp_carte) : code (la ligne code de la carte), valeur restante et validité.
    /// Aucune fiche ne les modifie : la liste est en consultation.
    /// </summary>
    public class ListCarteInterne : ManagingWindow
    {
        public ListCarteInterne()
        {
            SuspendLayout();
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = browse.AjouteColonne("c.code", "Carte", 150, ColumnCasing.Upper);
            Recherche.OrdreCroissant = true;
            browse.ColonnesRecherche.Add(Recherche);
            browse.AjouteColonne("cp.valeur", "Valeur", 90, ColumnCasing.Numeric);
            browse.AjouteColonne("cp.date_validite", "Validité", 90, ColumnCasing.Date);
            browse.SqlAddTable = "cp_carte AS cp LEFT JOIN code AS c ON (c.no_code = cp.no_code)";
            browse.SqlAddWhere = "cp.vendue";
            browse.SqlChampDeReference = "cp.no_cp_carte";
            browse.AutorisationDeModification = false;
            Intro = "Les cartes pré-payées émises, avec la valeur qui leur reste.";
            Name = "ListCarteInterne";
            Text = "Fenêtre des cartes pré-payées";
            ResumeLayout(false);
        }
    }
}
