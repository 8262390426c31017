using Templates;
using Listes;
using Browse;

namespace GestionVte.Bons
{
    /// <summary>
    /// Liste des bons (bons d'achat, avoirs, bons consommables : table bon), modifiés par
    /// ModifBons nommée dans TypeFormSaisie.
    /// </summary>
    public class ListeBon : ManagingWindow
    {
        public ListeBon()
        {
            SuspendLayout();
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = browse.AjouteColonne("b.libelle", "Libellé", 200, ColumnCasing.Style);
            Recherche.OrdreCroissant = true;
            browse.ColonnesRecherche.Add(Recherche);
            browse.AjouteColonne("b.montant", "Montant", 90, ColumnCasing.Numeric);
            browse.AjouteColonne("b.date_validite", "Validité", 90, ColumnCasing.Date);
            browse.SqlAddTable = "bon AS b";
            browse.SqlChampDeReference = "b.no_bon";
            browse.TypeFormSaisie = "GestionVte.Bons.ModifBons, GestionVte";
            ClientSize = new System.Drawing.Size(448, 291);
            Intro = "Les bons d'achat, avoirs et bons consommables émis par les caisses ou saisis ici.";
            Name = "ListeBon";
            Rights = IOLicence.CSTRights.Bons_Write;
            Text = "Fenêtre des bons";
            // Un bon naît d'une caisse (sa fiche, ModifBons, ne sait que le modifier)
            vButtonCreate.Visible = false;
            browse.BCreer = null;
            ResumeLayout(false);
        }
    }
}
