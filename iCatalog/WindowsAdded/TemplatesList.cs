using Listes;

namespace iCatalog.WindowsAdded
{
    /// <summary>
    /// Liste des canevas (si_template) dont les sites Internet prennent leur présentation
    /// </summary>
    public class TemplatesList : Templates.ManagingWindow
    {
        public TemplatesList()
        {
            this.browse.SqlAddTable = "si_template AS st";
            this.browse.SqlChampDeReference = "st.no_si_template";
            Clients.ListeOngletMembre.AjouteColonnes(this.browse, "st.libelle", "Canevas", ColumnCasing.Normal,
                "st.domain_name", "Nom de domaine", ColumnCasing.Normal, "st.path", "Chemin", ColumnCasing.Normal);
            // Aucune fiche de canevas : la liste se consulte et se choisit
            this.vButtonCreate.Visible = false;
            this.vButtonModify.Visible = false;
            this.Intro = "Gérer dans cette fenêtre la liste des canevas de vos sites Internet.";
            this.Name = "TemplatesList";
            this.Rights = IOLicence.CSTRights.SITemplate_write;
            this.Text = "Liste des canevas";
        }
    }
}
