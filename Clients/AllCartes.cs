using IOLicence;
using Listes;
using Templates;

namespace Clients
{
    /// <summary>
    /// Liste de toutes les cartes de fidélité (menu Clients › Fidélisation › Liste des cartes), avec leur code et leur client ;
    /// une carte ouvre la fiche de son client.
    /// </summary>
    public class AllCartes : ManagingWindow
    {
        public AllCartes()
        {
            this.SuspendLayout();
            ListeOngletMembre.AjouteColonnes(this.browse, "co.code", "Code", ColumnCasing.Normal, "t.libelle", "Type de carte", ColumnCasing.Normal,
                "m.nom", "Nom", ColumnCasing.Upper, "m.prenom", "Prénom", ColumnCasing.Style, "c.date_validite", "Validité", ColumnCasing.Date,
                "c.n_passage", "Passages", ColumnCasing.Entier, "c.n_point", "Points", ColumnCasing.Entier);
            this.browse.SqlAddTable = "carte AS c LEFT JOIN membre AS m ON m.no_membre = c.no_membre LEFT JOIN typecarte AS t ON t.no_typecarte = c.no_typecarte " +
                "LEFT JOIN codecarte AS cc ON cc.no_carte = c.no_carte LEFT JOIN code AS co ON co.no_code = cc.no_code";
            this.browse.SqlChampDeReference = "c.no_membre";
            this.browse.TypeFormSaisie = "Clients.ClientsModif, Clients";
            this.Intro = "Les cartes de fidélité de tous les clients.";
            this.Rights = CSTRights.Client_WriteCarte;
            this.Text = "Liste des cartes";
            // Une carte se crée et se supprime avec son client
            this.vButtonCreate.Visible = false;
            this.vButtonDelete.Visible = false;
            this.Name = "AllCartes";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}
