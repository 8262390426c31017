/*
 * Lets the user pick an EDI message type and a file, parse the file into a tree of segments, and
 * preview the export lines and column order drawn from it. Analyser builds a reader for the chosen
 * type and hands it to ConstructionEDI, which fills the tree first and then the line and order
 * lists. A click in the tree toggles an element's export through that same ConstructionEDI. Any
 * exception during analysis drops the construction and shows its message in the window instead.
 */
using System;
using System.Windows.Forms;
using LoadResources;
using mellaNia.Common;

namespace Referencier.EDI
{
    /// <summary>
    /// Analyseur EDI : un fichier EANCOM lu selon la structure de son type de message (arbre des
    /// segments, ConstructionEDI), les lignes qu'en tire le paramétrage d'export et l'ordre de ses
    /// colonnes (BrowseOrdre). La structure des messages et l'aide de la norme viennent des ressources
    /// de 057 (mellaNia.NextGenEDI.Ressources.*) ; sans elles l'analyse rend son erreur dans la fenêtre.
    /// </summary>
    public class ParametrageEDI : ObnoTor.VForm
    {
        /// <summary>
        /// Positions of the Structure, Valeur and Informations columns of bDonnees, in the order
        /// InitializeComponent adds them.
        /// </summary>
        private const int IndexPrincipal = 0, IndexValue = 1, IndexInfo = 2;

        /// <summary>
        /// Null until an analysis succeeds, and set back to null on failure, so a click in the tree
        /// does nothing without a parsed file.
        /// </summary>
        private ConstructionEDI _Construction = null;
        private MelnoBex.VLabel vLabelType;
        private ComboBox vTypes;
        private MelnoBex.VLabel vLabelFichier;
        private MelnoBex.VTextBox vFichier;
        private MelnoBex.VButton vParcourir;
        private MelnoBex.VButton vAnalyser;
        private MelnoBex.VLabel vMessage;
        private Listes.BListView bDonnees;
        private Listes.BListView bLignes;
        private BrowseOrdre bOrdre;
        private OpenFileDialog openFileDialog1;

        public ParametrageEDI()
        {
            InitializeComponent();
            foreach (TypeEDIImport Type in Enum.GetValues(typeof(TypeEDIImport))) vTypes.Items.Add(Type.ToString());
            // Selecting the first enum name means SelectedItem is already set when Analyser is
            // clicked.
            vTypes.SelectedIndex = 0;
        }

        private void vParcourir_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK) vFichier.Text = openFileDialog1.FileName;
        }

        /// <summary>Lit le fichier dans la structure de son message et montre l'arbre et les lignes</summary>
        private void vAnalyser_Click(object sender, EventArgs e)
        {
            vMessage.Text = "";
            try
            {
                mellaNia.NextGenEDI.NextGenEDI Lecteur = new mellaNia.NextGenEDI.NextGenEDI((string)vTypes.SelectedItem);
                _Construction = new ConstructionEDI(Lecteur, 3, IndexPrincipal, IndexValue, IndexInfo, 0, 0, 0, 0, 0, 0, 0, 0, 0);
                bDonnees.Items = _Construction.Construction(null, vFichier.Text, false, true);
                // Runs only after the tree has been built from the file, because the export lines
                // are computed from that construction.
                _Construction.CalculListCSV(bLignes, bOrdre, true);
            }
            catch (Exception Erreur)
            {
                _Construction = null;
                vMessage.Text = LoadPack.StringFormat("Analyse impossible : {0}", Erreur.Message);
            }
        }

        /// <summary>Un clic sur la colonne des valeurs ajoute l'élément aux colonnes exportées ou l'en retire</summary>
        private void bDonnees_Click(object sender, EventArgs e)
        {
            // Requires a parsed construction and a valid selected row, otherwise the click is
            // ignored.
            if (_Construction != null && bDonnees.SelectValide()) _Construction.CommentOnExporte(bDonnees, bLignes, bOrdre, IndexValue);
        }

        private void InitializeComponent()
        {
            this.vLabelType = new MelnoBex.VLabel();
            this.vTypes = new ComboBox();
            this.vLabelFichier = new MelnoBex.VLabel();
            this.vFichier = new MelnoBex.VTextBox();
            this.vParcourir = new MelnoBex.VButton();
            this.vAnalyser = new MelnoBex.VButton();
            this.vMessage = new MelnoBex.VLabel();
            this.bDonnees = new Listes.BListView();
            this.bLignes = new Listes.BListView();
            this.bOrdre = new BrowseOrdre();
            this.openFileDialog1 = new OpenFileDialog();
            Listes.BColumnHeader cSegment = new Listes.BColumnHeader();
            Listes.BColumnHeader cValeur = new Listes.BColumnHeader();
            Listes.BColumnHeader cInfo = new Listes.BColumnHeader();
            Listes.BColumnHeader cOrdre = new Listes.BColumnHeader();
            this.SuspendLayout();
            this.vLabelType.Location = new System.Drawing.Point(8, 8);
            this.vLabelType.Size = new System.Drawing.Size(110, 21);
            this.vLabelType.Text = "Type de message";
            this.vTypes.DropDownStyle = ComboBoxStyle.DropDownList;
            this.vTypes.Location = new System.Drawing.Point(124, 8);
            this.vTypes.Name = "vTypes";
            this.vTypes.Size = new System.Drawing.Size(120, 21);
            this.vLabelFichier.Location = new System.Drawing.Point(8, 34);
            this.vLabelFichier.Size = new System.Drawing.Size(110, 21);
            this.vLabelFichier.Text = "Fichier EDI";
            this.vFichier.Location = new System.Drawing.Point(124, 34);
            this.vFichier.Name = "vFichier";
            this.vFichier.Size = new System.Drawing.Size(400, 20);
            this.vParcourir.Location = new System.Drawing.Point(530, 33);
            this.vParcourir.Size = new System.Drawing.Size(26, 21);
            this.vParcourir.Text = "...";
            this.vParcourir.Click += new EventHandler(this.vParcourir_Click);
            this.vAnalyser.Location = new System.Drawing.Point(564, 33);
            this.vAnalyser.Name = "vAnalyser";
            this.vAnalyser.Size = new System.Drawing.Size(100, 23);
            this.vAnalyser.Text = "&Analyser";
            this.vAnalyser.Click += new EventHandler(this.vAnalyser_Click);
            this.vMessage.Location = new System.Drawing.Point(8, 60);
            this.vMessage.Name = "vMessage";
            this.vMessage.Size = new System.Drawing.Size(656, 21);
            cSegment.Text = "Structure"; cSegment.Width = 260;
            cValeur.Text = "Valeur"; cValeur.Width = 120;
            cInfo.Text = "Informations"; cInfo.Width = 120;
            this.bDonnees.Columns.AddRange(new Listes.BColumnHeader[] { cSegment, cValeur, cInfo });
            this.bDonnees.Location = new System.Drawing.Point(8, 86);
            this.bDonnees.Name = "bDonnees";
            this.bDonnees.Size = new System.Drawing.Size(500, 260);
            this.bDonnees.TreeColumn = cSegment;
            this.bDonnees.Click += new EventHandler(this.bDonnees_Click);
            cOrdre.Text = "Ordre des colonnes"; cOrdre.Width = 150;
            this.bOrdre.Columns.AddRange(new Listes.BColumnHeader[] { cOrdre });
            this.bOrdre.Location = new System.Drawing.Point(514, 86);
            this.bOrdre.Name = "bOrdre";
            this.bOrdre.Size = new System.Drawing.Size(150, 260);
            this.bLignes.Location = new System.Drawing.Point(8, 352);
            this.bLignes.Name = "bLignes";
            this.bLignes.Size = new System.Drawing.Size(656, 140);
            this.ClientSize = new System.Drawing.Size(672, 500);
            this.Controls.AddRange(new Control[] { vLabelType, vTypes, vLabelFichier, vFichier, vParcourir, vAnalyser, vMessage, bDonnees, bOrdre, bLignes });
            this.Name = "ParametrageEDI";
            this.Text = "Analyseur EDI";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
