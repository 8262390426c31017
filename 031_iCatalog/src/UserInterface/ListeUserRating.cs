using Listes;

namespace iCatalog.UserInterface
{
    /// <summary>
    /// Commentaires laissés par les internautes sur les modèles (si_userrating)
    /// </summary>
    public class ListeUserRating : Templates.ManagingWindow
    {
        public ListeUserRating()
        {
            this.browse.SqlAddTable = "si_userrating AS u LEFT JOIN si_site AS s ON (s.no_si_site = u.no_si_site) LEFT JOIN modele AS m ON (m.no_modele = u.no_modele) LEFT JOIN membre AS mb ON (mb.no_membre = u.no_membre)";
            this.browse.SqlChampDeReference = "u.no_si_userrating";
            Clients.ListeOngletMembre.AjouteColonnes(this.browse, "u.date_rating", "Date", ColumnCasing.Date,
                "s.libelle", "Site Internet", ColumnCasing.Normal, "m.libelle", "Modèle", ColumnCasing.Upper,
                "mb.nom", "Client", ColumnCasing.Upper, "u.rate", "Note", ColumnCasing.Entier,
                "u.libelle", "Titre", ColumnCasing.Normal, "u.avis", "Avis", ColumnCasing.Normal, "u.published <> 0", "Publié", ColumnCasing.Boolean);
            this.vButtonCreate.Visible = false;
            this.vButtonModify.Visible = false;
            this.Intro = "Consulter dans cette fenêtre les commentaires des internautes.";
            this.Name = "ListeUserRating";
            this.Rights = IOLicence.CSTRights.SICatalogue_write;
            this.Text = "Commentaires internet";
        }
    }
}
