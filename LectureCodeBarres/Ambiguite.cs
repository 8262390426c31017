using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Listes;
using ObnoTor;
using static LectureCodeBarres.QueVeuxTu;

namespace LectureCodeBarres
{
    /// <summary>
    /// Fenêtre de choix quand une recherche par code trouve plusieurs informations :
    /// la liste (BrowseInfo) les affiche, la sélection d'une ligne déclenche EventSelect
    /// avec l'information de la ligne et ferme la fenêtre.
    /// </summary>
    public class Ambiguite : VForm
    {
        /// <summary>
        /// Se produit quand une information est choisie dans la liste
        /// </summary>
        public event EventHandler<EventArgsSelect> EventSelect = null;

        private BrowseInfo browseInfo1;
        private BColumnHeader bColumnType;
        private BColumnHeader bColumnLibelle;
        private MelnoBex.VButton vButtonSelection;

        public Ambiguite(List<RetourRecherche> Informations)
        {
            InitializeComponent();
            this.browseInfo1.Liste = Informations;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.browseInfo1.GeneListeNonThread();
        }

        /// <summary>
        /// La case après la dernière colonne garde l'information de la ligne (voir BrowseInfo).
        /// </summary>
        private void browseInfo1_EventSelection(object sender, BrowseEventDataArgs e)
        {
            BListViewItem ligne = this.browseInfo1.SelectedItem;
            if (ligne != null && EventSelect != null)
                EventSelect(this, new EventArgsSelect((RetourRecherche)ligne.data[this.browseInfo1.Columns.Count].donnee));
        }

        private void InitializeComponent()
        {
            this.browseInfo1 = new BrowseInfo();
            this.bColumnType = new BColumnHeader();
            this.bColumnLibelle = new BColumnHeader();
            this.vButtonSelection = new MelnoBex.VButton();
            this.SuspendLayout();
            // bColumnType
            this.bColumnType.Text = "Type";
            this.bColumnType.Width = 0;
            // bColumnLibelle
            this.bColumnLibelle.Text = "Information";
            this.bColumnLibelle.Width = 440;
            // vButtonSelection
            this.vButtonSelection.Dock = DockStyle.Bottom;
            this.vButtonSelection.Text = "Sélectionner";
            // browseInfo1
            this.browseInfo1.Columns.Add(this.bColumnType);
            this.browseInfo1.Columns.Add(this.bColumnLibelle);
            this.browseInfo1.BSelect = this.vButtonSelection;
            this.browseInfo1.Dock = DockStyle.Fill;
            this.browseInfo1.EventSelection += new EventData(this.browseInfo1_EventSelection);
            // Ambiguite
            this.ClientSize = new System.Drawing.Size(460, 300);
            this.Controls.Add(this.browseInfo1);
            this.Controls.Add(this.vButtonSelection);
            this.Text = "Plusieurs informations correspondent au code";
            this.ResumeLayout(false);
        }
    }
}
