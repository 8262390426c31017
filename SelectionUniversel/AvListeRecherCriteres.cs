using System;
using System.ComponentModel;
using System.Windows.Forms;
using Browse;
using Listes;
using LoadResources;
using MelnoBex;

namespace SelectionUniversel
{
    /// <summary>
    /// Liste des modèles (coloris) retenus par le filtre et la restriction SQL, parcourue un à un :
    /// chaque changement de modèle est annoncé avant (annulable) et après.
    /// </summary>
    public class AvListeRecherCriteres : VUserControl
    {
        private Browse.Browse browseModeles;

        /// <summary>Avant le changement de modèle : Cancel garde le modèle courant.</summary>
        public event EventHandler<CancelEventArgs> EvAvantSelectModele = null;
        /// <summary>Un nouveau modèle est sélectionné (Choix).</summary>
        public event EventHandler EvNewSelectModele = null;
        /// <summary>Entrée dans la liste : la saisie passe au contrôle suivant.</summary>
        public event EventHandler EvSelectAutreControl = null;

        /// <summary>Une saisie sur le modèle courant n'est pas enregistrée.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasBeenAModification { get; set; }

        public AvListeRecherCriteres()
        {
            browseModeles = new Browse.Browse();
            browseModeles.AjouteColonne("m.code_modele", "Modèle", 120, ColumnCasing.Normal);
            browseModeles.AjouteColonne("m.libelle", "Libellé", 250, ColumnCasing.Normal);
            browseModeles.AjouteColonne("c.libelle", "Coloris", 150, ColumnCasing.Normal);
            browseModeles.SqlAddTable = "critmod AS c INNER JOIN modele AS m ON m.no_modele = c.no_modele";
            browseModeles.SqlChampDeReference = "c.no_critmod";
            browseModeles.Dock = DockStyle.Fill;
            browseModeles.EvAvantSelectedIndexChanged += new EventHandler<CancelEventArgs>(browseModeles_EvAvantSelectedIndexChanged);
            browseModeles.SelectedIndexChanged += new BListView.PSelectedIndexChanged(browseModeles_SelectedIndexChanged);
            browseModeles.KeyDown += new KeyEventHandler(browseModeles_KeyDown);
            Controls.Add(browseModeles);
        }

        /// <summary>Restriction ajoutée à la lecture des modèles (alias m du modèle, c du coloris).</summary>
        [DefaultValue("")]
        public string SQLAddWhere
        {
            get { return browseModeles.SqlAddWhere; }
            set { browseModeles.SqlAddWhere = value; }
        }

        /// <summary>no_critmod du modèle sélectionné, "" sans sélection.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Choix
        {
            get { return browseModeles.SelectValide() ? Convert.ToString(browseModeles.ChampDeReference) : ""; }
        }

        public void SetFilterComponent(Filters.FilterComponent FilterComponent)
        {
            if (FilterComponent != null)
                browseModeles.SetFilters(FilterComponent.XMLFilter);
            browseModeles.GeneListe();
        }

        /// <summary>Sélectionne le modèle donné, la liste relue s'il n'y est pas encore.</summary>
        public void SetForceSelection(string No_CritMod)
        {
            if (Index(No_CritMod) < 0)
                browseModeles.GeneListeNonThread(No_CritMod);
            // Already the selected row (the list selects its first row once read): announced again, as a new selection
            if (browseModeles.Selected == Index(No_CritMod)) browseModeles_SelectedIndexChanged(browseModeles, EventArgs.Empty);
            else browseModeles.Selected = Index(No_CritMod);
        }

        /// <summary>Ligne du modèle (les clés lues sont des nombres), -1 s'il n'est pas listé.</summary>
        private int Index(string No_CritMod)
        {
            for (int i = 0; i < browseModeles.Items.Count; i++)
                if (Convert.ToString(browseModeles.GetChampDeReference(i)) == No_CritMod)
                    return i;
            return -1;
        }

        /// <summary>Passe au modèle suivant de la liste.</summary>
        public void OnSuivant()
        {
            if (browseModeles.Selected + 1 < browseModeles.Items.Count)
                browseModeles.Selected = browseModeles.Selected + 1;
        }

        private void browseModeles_EvAvantSelectedIndexChanged(object sender, CancelEventArgs e)
        {
            if (EvAvantSelectModele != null)
                EvAvantSelectModele(this, e);
            if (!e.Cancel && HasBeenAModification)
                e.Cancel = MessageBox.Show(this, LoadPack.Translate("La dernière saisie n'est pas enregistrée. Voulez-vous annuler les modifications?"),
                    LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No;
        }

        private void browseModeles_SelectedIndexChanged(object sender, EventArgs e)
        {
            HasBeenAModification = false;
            if (EvNewSelectModele != null)
                EvNewSelectModele(this, EventArgs.Empty);
        }

        private void browseModeles_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && EvSelectAutreControl != null)
                EvSelectAutreControl(this, EventArgs.Empty);
        }
    }
}
