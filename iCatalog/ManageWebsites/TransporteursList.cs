/*
 * Sets up a browse list of carriers, each joined to the site it belongs to. The columns show
 * carrier name, description and site label. The window requires the site-template write right.
 */
using Listes;

namespace iCatalog.ManageWebsites
{
    /// <summary>
    /// Liste des transporteurs (si_transporteur) des sites Internet
    /// </summary>
    public class TransporteursList : Templates.ManagingWindow
    {
        public TransporteursList()
        {
            // The LEFT JOIN keeps carriers whose site row is missing, and their site column is
            // then empty.
            this.browse.SqlAddTable = "si_transporteur AS t LEFT JOIN si_site AS s ON (s.no_si_site = t.no_si_site)";
            // The carrier number identifies the chosen row.
            this.browse.SqlChampDeReference = "t.no_si_transporteur";
            Clients.ListeOngletMembre.AjouteColonnes(this.browse, "t.nom", "Transporteur", ColumnCasing.Normal,
                "t.description", "Description", ColumnCasing.Normal, "s.libelle", "Site Internet", ColumnCasing.Normal);
            // Aucune fiche de transporteur : la liste se consulte et se choisit
            this.vButtonCreate.Visible = false;
            this.vButtonModify.Visible = false;
            this.Intro = "Gérer dans cette fenêtre la liste des transporteurs de vos sites Internet.";
            this.Name = "TransporteursList";
            this.Rights = IOLicence.CSTRights.SITemplate_write;
            this.Text = "Liste des transporteurs";
        }
    }
}
