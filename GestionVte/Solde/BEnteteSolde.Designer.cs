namespace GestionVte.Solde
{
    partial class BEnteteSolde
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BEnteteSolde));
            this.vLabel1 = new MelnoBex.VLabel();
            this.vLibelle = new LienSGBDM.UIs.SchemaTextBox();
            this.fileSoldeEntete = new LienSGBDM.UIs.FileSchema(this.components);
            this.vLabel2 = new MelnoBex.VLabel();
            this.vNDemarque = new MelnoBex.VNumericUpDown();
            this.vCode = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vTooltip1 = new MelnoBex.VTooltip();
            this.vPromo = new MelnoBex.VCheckBox();
            this.vMagasin = new MelnoBex.VCheckBox();
            this.vInternet = new MelnoBex.VCheckBox();
            this.vDateIndentique = new MelnoBex.VCheckBox();
            this.avDate1 = new ObnoTor.AvDate();
            this.avDate2 = new ObnoTor.AvDate();
            this.vLabel4 = new MelnoBex.VLabel();
            this.vLabel5 = new MelnoBex.VLabel();
            this.vChoixSolde = new TemplateRecord.Block.VChoixBouton();
            this.vPanel1 = new MelnoBex.VPanel();
            this.vChoixMagasin = new TemplateRecord.Block.VChoixBouton();
            this.browseMagasin = new GestionVte.Solde.BrowseMagasin();
            this.browsePeriode1 = new GestionVte.Solde.BrowsePeriode();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Location = new System.Drawing.Point(0, 10);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(37, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "&Libelle";
            this.vTooltip1.SetToolTip(this.vLabel1, "");
            // 
            // vLibelle
            // 
            this.vLibelle.Champs = "libelle";
            this.vLibelle.FileSchema = this.fileSoldeEntete;
            this.vLibelle.ForceColor = false;
            this.vLibelle.Location = new System.Drawing.Point(138, 7);
            this.vLibelle.Name = "vLibelle";
            this.vLibelle.Size = new System.Drawing.Size(211, 20);
            this.vLibelle.SupportTransparency = false;
            this.vLibelle.TabIndex = 1;
            this.vLibelle.TextInterieur = "";
            this.vTooltip1.SetToolTip(this.vLibelle, "Libélle de plan de solde");
            this.vLibelle.TextChanged += new System.EventHandler(this.vLibelle_TextChanged);
            // 
            // fileSoldeEntete
            // 
            this.fileSoldeEntete.Table = "soldeentete";
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.Location = new System.Drawing.Point(0, 70);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(119, 21);
            this.vLabel2.TabIndex = 2;
            this.vLabel2.Text = "&Nombre de démarque";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vTooltip1.SetToolTip(this.vLabel2, "");
            // 
            // vNDemarque
            // 
            this.vNDemarque.BackColor = System.Drawing.SystemColors.Window;
            this.vNDemarque.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNDemarque.Location = new System.Drawing.Point(138, 70);
            this.vNDemarque.Name = "vNDemarque";
            this.vNDemarque.Size = new System.Drawing.Size(211, 21);
            this.vNDemarque.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.vNDemarque, "Nombre de démarque sur ce plan de solde");
            this.vNDemarque.DataChanged += new System.EventHandler(this.vNDemarque_DataChanged);
            // 
            // vCode
            // 
            this.vCode.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Upper;
            this.vCode.Champs = "code";
            this.vCode.FileSchema = this.fileSoldeEntete;
            this.vCode.ForceColor = false;
            this.vCode.Location = new System.Drawing.Point(138, 38);
            this.vCode.Name = "vCode";
            this.vCode.Size = new System.Drawing.Size(211, 20);
            this.vCode.SupportTransparency = false;
            this.vCode.TabIndex = 8;
            this.vCode.TextInterieur = "";
            this.vTooltip1.SetToolTip(this.vCode, "Code promotionnel pour les sites web");
            this.vCode.DataChanged += new System.EventHandler(this.vCode_DataChanged);
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.Location = new System.Drawing.Point(0, 41);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(89, 13);
            this.vLabel3.TabIndex = 7;
            this.vLabel3.Text = "Code d\'a&ctivation";
            this.vTooltip1.SetToolTip(this.vLabel3, "");
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            // 
            // vPromo
            // 
            this.vPromo.AutoSize = true;
            this.vPromo.BackColor = System.Drawing.SystemColors.Control;
            this.vPromo.ImageFromIconPack = null;
            this.vPromo.Location = new System.Drawing.Point(355, 9);
            this.vPromo.Name = "vPromo";
            this.vPromo.Size = new System.Drawing.Size(111, 17);
            this.vPromo.TabIndex = 5;
            this.vPromo.Text = "Plan de &promotion";
            this.vTooltip1.SetToolTip(this.vPromo, "Ce plan est un plan promotionnel sinon c\'est un plan de solde");
            this.vPromo.UseVisualStyleBackColor = true;
            this.vPromo.DataChanged += new System.EventHandler(this.vPromo_DataChanged);
            // 
            // vMagasin
            // 
            this.vMagasin.AutoSize = true;
            this.vMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.vMagasin.ImageFromIconPack = null;
            this.vMagasin.Location = new System.Drawing.Point(355, 41);
            this.vMagasin.Name = "vMagasin";
            this.vMagasin.Size = new System.Drawing.Size(205, 17);
            this.vMagasin.TabIndex = 6;
            this.vMagasin.Text = "Disponible sur les magasins ph&ysiques";
            this.vTooltip1.SetToolTip(this.vMagasin, "Ce plan est disponible sur les magasins réels");
            this.vMagasin.UseVisualStyleBackColor = true;
            this.vMagasin.DataChanged += new System.EventHandler(this.vMagasin_DataChanged);
            // 
            // vInternet
            // 
            this.vInternet.AutoSize = true;
            this.vInternet.BackColor = System.Drawing.SystemColors.Control;
            this.vInternet.ImageFromIconPack = null;
            this.vInternet.Location = new System.Drawing.Point(355, 73);
            this.vInternet.Name = "vInternet";
            this.vInternet.Size = new System.Drawing.Size(198, 17);
            this.vInternet.TabIndex = 9;
            this.vInternet.Text = "&Disponible sur les magasins internets";
            this.vTooltip1.SetToolTip(this.vInternet, "Ce plan est disponible sur les magasins virtuels");
            this.vInternet.UseVisualStyleBackColor = true;
            this.vInternet.DataChanged += new System.EventHandler(this.vInternet_DataChanged);
            // 
            // vDateIndentique
            // 
            this.vDateIndentique.AutoSize = true;
            this.vDateIndentique.BackColor = System.Drawing.SystemColors.Control;
            this.vDateIndentique.ImageFromIconPack = null;
            this.vDateIndentique.Location = new System.Drawing.Point(0, 257);
            this.vDateIndentique.Name = "vDateIndentique";
            this.vDateIndentique.Size = new System.Drawing.Size(105, 17);
            this.vDateIndentique.TabIndex = 10;
            this.vDateIndentique.Text = "Dates &identiques";
            this.vTooltip1.SetToolTip(this.vDateIndentique, "Dates de soldes ou de promotions identiques pour tous les magasins");
            this.vDateIndentique.UseVisualStyleBackColor = true;
            this.vDateIndentique.DataChanged += new System.EventHandler(this.vDateIndentique_DataChanged);
            // 
            // avDate1
            // 
            this.avDate1.BackColor = System.Drawing.SystemColors.Control;
            this.avDate1.DateMin = this.avDate1;
            this.avDate1.Location = new System.Drawing.Point(138, 282);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new System.Drawing.Size(101, 21);
            this.avDate1.TabIndex = 12;
            this.vTooltip1.SetToolTip(this.avDate1, "Date de début du plan");
            this.avDate1.DataChanged += new System.EventHandler(this.avDate1_DataChanged);
            // 
            // avDate2
            // 
            this.avDate2.BackColor = System.Drawing.SystemColors.Control;
            this.avDate2.DateMin = this.avDate1;
            this.avDate2.Location = new System.Drawing.Point(388, 282);
            this.avDate2.Name = "avDate2";
            this.avDate2.Size = new System.Drawing.Size(101, 21);
            this.avDate2.TabIndex = 14;
            this.vTooltip1.SetToolTip(this.avDate2, "Date de fin du plan");
            this.avDate2.DataChanged += new System.EventHandler(this.avDate2_DataChanged);
            // 
            // vLabel4
            // 
            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.Location = new System.Drawing.Point(40, 286);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(75, 13);
            this.vLabel4.TabIndex = 11;
            this.vLabel4.Text = "Date de &début";
            this.vTooltip1.SetToolTip(this.vLabel4, "");
            // 
            // vLabel5
            // 
            this.vLabel5.AutoSize = true;
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.Location = new System.Drawing.Point(290, 286);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(59, 13);
            this.vLabel5.TabIndex = 13;
            this.vLabel5.Text = "Date de &fin";
            this.vTooltip1.SetToolTip(this.vLabel5, "");
            // 
            // vChoixSolde
            // 
            this.vChoixSolde.Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixSolde.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixSolde.IconSize = 32;
            this.vChoixSolde.ImageFromIconPack = null;
            this.vChoixSolde.Location = new System.Drawing.Point(0, 0);
            this.vChoixSolde.MultiLineLabel = true;
            this.vChoixSolde.Name = "vChoixSolde";
            this.vChoixSolde.Size = new System.Drawing.Size(748, 37);
            this.vChoixSolde.TabIndex = 0;
            this.vChoixSolde.TabStop = false;
            this.vChoixSolde.Text = "Options générales";
            this.vChoixSolde.TitreInfo = "Options générales";
            this.vTooltip1.SetToolTip(this.vChoixSolde, "");
            this.vChoixSolde.UseVisualStyleBackColor = true;
            // 
            // vPanel1
            // 
            this.vPanel1.Controls.Add(this.vLabel1);
            this.vPanel1.Controls.Add(this.vLibelle);
            this.vPanel1.Controls.Add(this.vLabel2);
            this.vPanel1.Controls.Add(this.vNDemarque);
            this.vPanel1.Controls.Add(this.vLabel5);
            this.vPanel1.Controls.Add(this.browsePeriode1);
            this.vPanel1.Controls.Add(this.vLabel4);
            this.vPanel1.Controls.Add(this.vLabel3);
            this.vPanel1.Controls.Add(this.avDate2);
            this.vPanel1.Controls.Add(this.vCode);
            this.vPanel1.Controls.Add(this.avDate1);
            this.vPanel1.Controls.Add(this.vPromo);
            this.vPanel1.Controls.Add(this.vDateIndentique);
            this.vPanel1.Controls.Add(this.vMagasin);
            this.vPanel1.Controls.Add(this.vInternet);
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel1.Location = new System.Drawing.Point(0, 37);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(748, 312);
            this.vPanel1.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.vPanel1, "");
            // 
            // vChoixMagasin
            // 
            this.vChoixMagasin.Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixMagasin.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixMagasin.IconSize = 32;
            this.vChoixMagasin.ImageFromIconPack = null;
            this.vChoixMagasin.InfoFormation = ((string)(resources.GetObject("vChoixMagasin.InfoFormation")));
            this.vChoixMagasin.Location = new System.Drawing.Point(0, 349);
            this.vChoixMagasin.MultiLineLabel = true;
            this.vChoixMagasin.Name = "vChoixMagasin";
            this.vChoixMagasin.Size = new System.Drawing.Size(748, 82);
            this.vChoixMagasin.TabIndex = 2;
            this.vChoixMagasin.TabStop = false;
            this.vChoixMagasin.Text = "Magasins concernés";
            this.vChoixMagasin.TitreInfo = "Magasins concernés";
            this.vTooltip1.SetToolTip(this.vChoixMagasin, "");
            this.vChoixMagasin.UseVisualStyleBackColor = true;
            // 
            // browseMagasin
            // 
            this.browseMagasin.ActiveLecture = false;
            this.browseMagasin.AllowDrop = true;
            this.browseMagasin.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseMagasin.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseMagasin.BCreer = null;
            this.browseMagasin.BModifier = null;
            this.browseMagasin.BSelect = null;
            this.browseMagasin.BSupprimer = null;
            this.browseMagasin.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseMagasin.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseMagasin.ColorGrille = System.Drawing.Color.LightGray;
            this.browseMagasin.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseMagasin.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseMagasin.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseMagasin.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseMagasin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseMagasin.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseMagasin.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseMagasin.Location = new System.Drawing.Point(0, 431);
            this.browseMagasin.Metro = false;
            this.browseMagasin.Name = "browseMagasin";
            this.browseMagasin.SaisieBox = true;
            this.browseMagasin.SelectNiveauTree = 0;
            this.browseMagasin.Size = new System.Drawing.Size(748, 201);
            this.browseMagasin.TabIndex = 3;
            this.browseMagasin.TailleHeader = 20;
            this.browseMagasin.Tailleligne = 18;
            this.browseMagasin.TailleSupHeader = 20;
            this.browseMagasin.Text = "browseMagasin";
            this.vTooltip1.SetToolTip(this.browseMagasin, "");
            this.browseMagasin.TreeColumn = null;
            this.browseMagasin.TypeFormSaisie = "";
            // 
            // browsePeriode1
            // 
            this.browsePeriode1.ActiveLecture = false;
            this.browsePeriode1.AllowDrop = true;
            this.browsePeriode1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browsePeriode1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browsePeriode1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browsePeriode1.BCreer = null;
            this.browsePeriode1.BModifier = null;
            this.browsePeriode1.BSelect = null;
            this.browsePeriode1.BSupprimer = null;
            this.browsePeriode1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browsePeriode1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browsePeriode1.ColorGrille = System.Drawing.Color.LightGray;
            this.browsePeriode1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browsePeriode1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browsePeriode1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browsePeriode1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browsePeriode1.FenetrePop = false;
            this.browsePeriode1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browsePeriode1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browsePeriode1.Location = new System.Drawing.Point(0, 97);
            this.browsePeriode1.Metro = false;
            this.browsePeriode1.Name = "browsePeriode1";
            this.browsePeriode1.SaisieBox = true;
            this.browsePeriode1.SelectNiveauTree = 0;
            this.browsePeriode1.Size = new System.Drawing.Size(748, 154);
            this.browsePeriode1.TabIndex = 4;
            this.browsePeriode1.TailleHeader = 20;
            this.browsePeriode1.Tailleligne = 18;
            this.browsePeriode1.TailleSupHeader = 20;
            this.browsePeriode1.Text = "browsePeriode1";
            this.vTooltip1.SetToolTip(this.browsePeriode1, "Duré en jour de chaque démarque");
            this.browsePeriode1.TreeColumn = null;
            this.browsePeriode1.TypeFormSaisie = "";
            this.browsePeriode1.ValideChampSaisie += new Listes.BListView.PEdit(this.browsePeriode1_ValideChampSaisie);
            // 
            // BEnteteSolde
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.browseMagasin);
            this.Controls.Add(this.vChoixMagasin);
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.vChoixSolde);
            this.Name = "BEnteteSolde";
            this.Size = new System.Drawing.Size(748, 632);
            this.vTooltip1.SetToolTip(this, "");
            this.vPanel1.ResumeLayout(false);
            this.vPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MelnoBex.VLabel vLabel1;
        private LienSGBDM.UIs.SchemaTextBox vLibelle;
        private LienSGBDM.UIs.FileSchema fileSoldeEntete;
        private MelnoBex.VLabel vLabel2;
        private MelnoBex.VNumericUpDown vNDemarque;
        private BrowsePeriode browsePeriode1;
        private MelnoBex.VTooltip vTooltip1;
        private LienSGBDM.UIs.SchemaTextBox vCode;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VCheckBox vPromo;
        private MelnoBex.VCheckBox vMagasin;
        private MelnoBex.VCheckBox vInternet;
        private BrowseMagasin browseMagasin;
        private MelnoBex.VCheckBox vDateIndentique;
        private ObnoTor.AvDate avDate1;
        private ObnoTor.AvDate avDate2;
        private MelnoBex.VLabel vLabel4;
        private MelnoBex.VLabel vLabel5;
        private TemplateRecord.Block.VChoixBouton vChoixSolde;
        private MelnoBex.VPanel vPanel1;
        private TemplateRecord.Block.VChoixBouton vChoixMagasin;
        private bool _NotMultiModification = true;
    }
}
