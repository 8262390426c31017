/*
 * Lists loyalty cards whose gift-voucher amount is not zero, with their member and card type. The
 * constructor configures the inherited browse (columns, tables, filter, key) between SuspendLayout
 * and ResumeLayout. With no entry form set and the create, modify and delete buttons hidden, the
 * list only displays.
 */
using IOLicence;
using Listes;
using Templates;

namespace Clients.Carte
{
    /// <summary>
    /// Chèques cadeaux en automatique (menu Clients › Fidélisation) : les cartes dont les ventes ont cumulé un montant de chèques cadeaux, avec leur client.
    /// </summary>
    public class ChAuto : ManagingWindow
    {
        public ChAuto()
        {
            this.SuspendLayout();
            Clients.ListeOngletMembre.AjouteColonnes(this.browse, "m.nom", "Nom", ColumnCasing.Upper, "m.prenom", "Prénom", ColumnCasing.Style,
                "t.libelle", "Type de carte", ColumnCasing.Normal, "c.montant_cadeaux", "Chèques cadeaux", ColumnCasing.Normal, "c.date_passage", "Dernier passage", ColumnCasing.Date);
            // The inner join drops cards with no member, while the LEFT JOIN keeps cards with no
            // type and leaves that column blank.
            this.browse.SqlAddTable = "carte AS c JOIN membre AS m ON m.no_membre = c.no_membre LEFT JOIN typecarte AS t ON t.no_typecarte = c.no_typecarte";
            // The filter is "not zero", so negative amounts are listed too.
            this.browse.SqlAddWhere = "c.montant_cadeaux <> 0";
            // Rows are keyed by card number, giving one row per card.
            this.browse.SqlChampDeReference = "c.no_carte";
            this.Intro = "Les cartes dont les achats ont donné droit à des chèques cadeaux.";
            this.Rights = CSTRights.Client_ChequeAuto;
            this.Text = "Chèques cadeaux en automatique";
            this.vButtonCreate.Visible = false;
            this.vButtonModify.Visible = false;
            this.vButtonDelete.Visible = false;
            this.Name = "ChAuto";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}
