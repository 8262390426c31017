using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Browse;
using Listes;

namespace AvControl
{
    /// <summary>
    /// Popup d'un AvTreeSelect : liste à cocher des regroupements (par exemple les sociétés) du
    /// Browse de la fenêtre. Cocher ou décocher un regroupement coche ou décoche, dans la colonne
    /// Column du Browse, toutes ses lignes : celles dont la première donnée supplémentaire
    /// (premier champ de SqlAddColSelect) vaut la référence du regroupement. CalculMax est lancé
    /// après chaque changement.
    /// </summary>
    internal class AvTreeSelectForm : Form
    {
        public Browse.Browse MyBrowse;
        public BrowseColumnHeader browseColumnHeader1;

        public Browse.Browse Browse = null;
        public BrowseColumnHeader Column = null;
        public ThreadStart CalculMax = null;

        /// <summary>
        /// Vrai pendant UpdateSelection, pour ne pas reporter sur le Browse les coches posées
        /// d'après lui.
        /// </summary>
        private bool _MiseAJour = false;

        public AvTreeSelectForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Coche un regroupement quand toutes ses lignes sont cochées, le grise quand une partie
        /// l'est, le décoche sinon.
        /// </summary>
        public void UpdateSelection()
        {
            if (Browse == null || Column == null) return;
            int Colonne = Browse.Columns.IndexOf(Column);
            if (Colonne < 0) return;

            _MiseAJour = true;
            try
            {
                foreach (BListViewItem Groupe in MyBrowse.Items)
                {
                    string Reference = Convert.ToString(MyBrowse.GetChampDeReference(Groupe));
                    int Total = 0, Coches = 0;
                    foreach (BListViewItem Ligne in Browse.Items)
                    {
                        if (Convert.ToString(Browse.GetCustomData(Ligne, 0)) != Reference) continue;
                        Total++;
                        if (Ligne.data[Colonne].Check == CheckState.Checked) Coches++;
                    }
                    if (Coches == 0) Groupe.data[0].Check = CheckState.Unchecked;
                    else if (Coches == Total) Groupe.data[0].Check = CheckState.Checked;
                    else Groupe.data[0].Check = CheckState.Indeterminate;
                }
            }
            finally
            {
                _MiseAJour = false;
            }
            MyBrowse.Invalidate();
        }

        /// <summary>
        /// Ajuste la hauteur à la liste (au plus 15 lignes).
        /// </summary>
        public void ResizeMyself()
        {
            int Lignes = Math.Min(Math.Max(MyBrowse.Items.Count, 1), 15);
            ClientSize = new Size(ClientSize.Width, MyBrowse.TailleHeader + Lignes * MyBrowse.Tailleligne + 4);
        }

        private void MyBrowse_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            if (_MiseAJour || Browse == null || Column == null || e.Items == null) return;
            int Colonne = Browse.Columns.IndexOf(Column);
            if (Colonne < 0) return;

            foreach (BListViewItem Groupe in e.Items)
            {
                string Reference = Convert.ToString(MyBrowse.GetChampDeReference(Groupe));
                CheckState Etat = Groupe.data[0].Check == CheckState.Checked ? CheckState.Checked : CheckState.Unchecked;
                foreach (BListViewItem Ligne in Browse.Items)
                {
                    if (Convert.ToString(Browse.GetCustomData(Ligne, 0)) == Reference)
                        Ligne.data[Colonne].Check = Etat;
                }
            }
            Browse.Invalidate();
            if (CalculMax != null) CalculMax();
        }

        private void MyBrowse_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            ResizeMyself();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void InitializeComponent()
        {
            this.MyBrowse = new Browse.Browse();
            this.browseColumnHeader1 = new BrowseColumnHeader();
            this.SuspendLayout();
            //
            // browseColumnHeader1
            //
            this.browseColumnHeader1.CheckBox = true;
            this.browseColumnHeader1.Width = 180;
            //
            // MyBrowse
            //
            this.MyBrowse.ActiveLecture = false;
            this.MyBrowse.BCreer = null;
            this.MyBrowse.BModifier = null;
            this.MyBrowse.BSelect = null;
            this.MyBrowse.BSupprimer = null;
            this.MyBrowse.Columns.Add(this.browseColumnHeader1);
            this.MyBrowse.Dock = DockStyle.Fill;
            this.MyBrowse.SauveFiltre = false;
            this.MyBrowse.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(this.MyBrowse_EvCheckBoxChange);
            this.MyBrowse.ApresConstructionListe += new EventBrowse(this.MyBrowse_ApresConstructionListe);
            //
            // AvTreeSelectForm
            //
            this.ClientSize = new Size(200, 150);
            this.Controls.Add(this.MyBrowse);
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ResumeLayout(false);
        }
    }
}
