namespace BaseSetup.AideSaisie
{
    public partial class SaisieGrilleNiveau
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {
            this.listDragDropper1 = new Listes.DragDroppers.ListDragDropper();
            this.browseGrilleNiveau = new BrowseGrilleNiveau();
            this.boutonSwap1 = new Listes.DragDroppers.BoutonSwap();
            this.vLNiveaux = new MelnoBex.VLabel();
            this.avRechFile1 = new AvTextBox.AvRechFile();
            this.vPlus = new MelnoBex.VButton();
            this.vMoins = new MelnoBex.VButton();
            this.vLLibelle = new MelnoBex.VLabel();
            this.schemaTextBox1 = new LienSGBDM.UIs.SchemaTextBox();
            this.SuspendLayout();
            // 
            // listDragDropper1
            // 
            this.listDragDropper1.ParentListView = this.browseGrilleNiveau;
            this.listDragDropper1.Restriction = Listes.DragDroppers.ListDragDropper.RestrictMode.AcceptOnlyFromThis;
            this.listDragDropper1.EvAvantSwap += new System.EventHandler<Listes.DragDroppers.SwapEventArgs>(this.listDragDropper1_EvAvantSwap);
            // 
            // browseGrilleNiveau
            // 
            this.browseGrilleNiveau.ActiveLecture = false;
            this.browseGrilleNiveau.AllowDrop = true;
            this.browseGrilleNiveau.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseGrilleNiveau.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseGrilleNiveau.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseGrilleNiveau.BCreer = null;
            this.browseGrilleNiveau.BModifier = null;
            this.browseGrilleNiveau.BSelect = null;
            this.browseGrilleNiveau.BSupprimer = null;
            this.browseGrilleNiveau.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseGrilleNiveau.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseGrilleNiveau.ColorGrille = System.Drawing.Color.LightGray;
            this.browseGrilleNiveau.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseGrilleNiveau.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseGrilleNiveau.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseGrilleNiveau.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseGrilleNiveau.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseGrilleNiveau.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseGrilleNiveau.Location = new System.Drawing.Point(0, 53);
            this.browseGrilleNiveau.Name = "browseGrilleNiveau1";
            this.browseGrilleNiveau.SelectNiveauTree = 0;
            this.browseGrilleNiveau.Size = new System.Drawing.Size(342, 180);
            this.browseGrilleNiveau.TabIndex = 6;
            this.browseGrilleNiveau.TailleHeader = 20;
            this.browseGrilleNiveau.Tailleligne = 18;
            this.browseGrilleNiveau.TailleSupHeader = 20;
            this.browseGrilleNiveau.Text = "browseGrilleNiveau1";
            this.browseGrilleNiveau.TreeColumn = null;
            this.browseGrilleNiveau.TypeFormSaisie = "";
            // 
            // boutonSwap1
            // 
            this.boutonSwap1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.boutonSwap1.BackColor = System.Drawing.SystemColors.Control;
            this.boutonSwap1.Liste = this.browseGrilleNiveau;
            this.boutonSwap1.Location = new System.Drawing.Point(348, 53);
            this.boutonSwap1.Name = "boutonSwap1";
            this.boutonSwap1.Size = new System.Drawing.Size(20, 180);
            this.boutonSwap1.TabIndex = 7;
            this.boutonSwap1.EvAvantSwap += new System.EventHandler<Listes.DragDroppers.SwapEventArgs>(this.boutonSwap1_EvAvantSwap);
            // 
            // vLNiveaux
            // 
            this.vLNiveaux.BackColor = System.Drawing.SystemColors.Control;
            this.vLNiveaux.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLNiveaux.Location = new System.Drawing.Point(-3, 26);
            this.vLNiveaux.Name = "vLNiveaux";
            this.vLNiveaux.Size = new System.Drawing.Size(136, 21);
            this.vLNiveaux.TabIndex = 2;
            this.vLNiveaux.Text = "Niveaux";
            this.vLNiveaux.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avRechFile1
            // 
            this.avRechFile1.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFile1.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFile1.IgnoreRef = "";
            this.avRechFile1.Location = new System.Drawing.Point(139, 26);
            this.avRechFile1.Name = "avRechFile1";
            this.avRechFile1.PreActiveRechereche = false;
            this.avRechFile1.Size = new System.Drawing.Size(176, 21);
            this.avRechFile1.TabIndex = 3;
            this.avRechFile1.Titre = "";
            // 
            // vPlus
            // 
            this.vPlus.IconSize = 32;
            this.vPlus.ImageFromIconPack = null;
            this.vPlus.Location = new System.Drawing.Point(321, 26);
            this.vPlus.MultiLineLabel = true;
            this.vPlus.Name = "vPlus";
            this.vPlus.Size = new System.Drawing.Size(21, 21);
            this.vPlus.TabIndex = 4;
            this.vPlus.TabStop = false;
            this.vPlus.Text = "+";
            this.vPlus.UseVisualStyleBackColor = true;
            this.vPlus.Click += new System.EventHandler(this.vPlus_Click);
            // 
            // vMoins
            // 
            this.vMoins.IconSize = 32;
            this.vMoins.ImageFromIconPack = null;
            this.vMoins.Location = new System.Drawing.Point(348, 26);
            this.vMoins.MultiLineLabel = true;
            this.vMoins.Name = "vMoins";
            this.vMoins.Size = new System.Drawing.Size(21, 21);
            this.vMoins.TabIndex = 5;
            this.vMoins.TabStop = false;
            this.vMoins.Text = "-";
            this.vMoins.UseVisualStyleBackColor = true;
            this.vMoins.Click += new System.EventHandler(this.vMoins_Click);
            // 
            // vLLibelle
            // 
            this.vLLibelle.BackColor = System.Drawing.SystemColors.Control;
            this.vLLibelle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLLibelle.Location = new System.Drawing.Point(-3, -1);
            this.vLLibelle.Name = "label1";
            this.vLLibelle.Size = new System.Drawing.Size(136, 21);
            this.vLLibelle.TabIndex = 0;
            this.vLLibelle.Text = "Libellé";
            this.vLLibelle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // schemaTextBox1
            // 
            this.schemaTextBox1.Champs = "libelle";
            this.schemaTextBox1.FileSchema = TableSchema;
            this.schemaTextBox1.ForceColor = false;
            this.schemaTextBox1.Location = new System.Drawing.Point(139, 0);
            this.schemaTextBox1.Name = "schemaTextBox1";
            this.schemaTextBox1.Size = new System.Drawing.Size(176, 20);
            this.schemaTextBox1.TabIndex = 1;
            // 
            // SaisieGrilleNiveau
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.schemaTextBox1);
            this.Controls.Add(this.vLLibelle);
            this.Controls.Add(this.vMoins);
            this.Controls.Add(this.vPlus);
            this.Controls.Add(this.avRechFile1);
            this.Controls.Add(this.vLNiveaux);
            this.Controls.Add(this.boutonSwap1);
            this.Controls.Add(this.browseGrilleNiveau);
            this.MinimumSize = new System.Drawing.Size(367, 233);
            this.Name = "SaisieGrilleNiveau";
            this.Size = new System.Drawing.Size(368, 233);
            this.Load += new System.EventHandler(this.SaisieGrilleNiveau_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private BrowseGrilleNiveau browseGrilleNiveau;
        private Listes.DragDroppers.ListDragDropper listDragDropper1;
        private Listes.DragDroppers.BoutonSwap boutonSwap1;
        private MelnoBex.VLabel vLNiveaux;
        private AvTextBox.AvRechFile avRechFile1;
        private MelnoBex.VButton vPlus;
        private MelnoBex.VButton vMoins;
        private MelnoBex.VLabel vLLibelle;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBox1;
    }
}
