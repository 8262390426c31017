using System.Drawing;
using System.Windows.Forms;

using Listes;

namespace Clients.TabForms
{
    /// <summary>
    /// Liste des adresses d'un client (toute sa famille), à choisir dans une fenêtre.
    /// </summary>
    public class BrowseAdresses : UserControl
    {
        public Browse.Browse browse1;
        private Browse.Browse _BrowseParent;
        private bool _ShowButtonAdrPrincipale = true;

        public BrowseAdresses()
        {
            this.SuspendLayout();
            this.browse1 = ListeOngletMembre.NouvelleListe("browse1", "adresses AS a", "a.no_adresses",
                "a.libelle", "Libellé", ColumnCasing.Normal, "a.adresse1", "Adresse", ColumnCasing.Normal,
                "a.code_postal", "Code postal", ColumnCasing.Normal, "a.ville", "Ville", ColumnCasing.Upper);
            this.Controls.Add(this.browse1);
            this.Name = "BrowseAdresses";
            this.Size = new Size(560, 160);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Liste dont la sélection donne le client (aucune : le client est donné par LoadFromTabForm)
        /// </summary>
        public Browse.Browse BrowseParent
        {
            get { return _BrowseParent; }
            set { _BrowseParent = value; }
        }

        /// <summary>
        /// Affiche le bouton qui fait d'une adresse l'adresse principale (sans objet dans un choix)
        /// </summary>
        public bool ShowButtonAdrPrincipale
        {
            get { return _ShowButtonAdrPrincipale; }
            set { _ShowButtonAdrPrincipale = value; }
        }

        /// <summary>
        /// Charge les adresses de la famille du membre donné
        /// </summary>
        public void LoadFromTabForm(string NoMembre)
        {
            browse1.SqlAddWhere = string.Format("a.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN (SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))", (NoMembre ?? "").Replace("'", "''"));
            browse1.GeneListe();
        }
    }
}
