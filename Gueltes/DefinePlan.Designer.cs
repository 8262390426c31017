namespace Gueltes
{
    partial class DefinePlan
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
            this.components = new System.ComponentModel.Container();
            this.avDateDebut = new ObnoTor.AvDate();
            this.avDateFin = new ObnoTor.AvDateNull();
            this.vLabelDateDebut = new MelnoBex.VLabel();
            this.vLabelDateFin = new MelnoBex.VLabel();
            this.vLabelIntitulePlan = new MelnoBex.VLabel();
            this.vTextBoxGuelteName = new MelnoBex.VTextBox();
            this.vCheckBoxOptVteSolde = new MelnoBex.VCheckBox();
            this.vCheckBoxOptVteRemise = new MelnoBex.VCheckBox();
            this.vTabControlDefineGuelte = new MelnoBex.VTabControl();
            this.vTabPagePlan = new MelnoBex.VTabPage();
            this.vButtonFiltre = new ExtractionWindow.FiltreBouton();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.avComboBoxEnumDeclencheurs = new MelnoBex.AvComboBoxEnum();
            this.vLabelTypeDeclencheur = new MelnoBex.VLabel();
            this.vLabelFiltre = new MelnoBex.VLabel();
            this.vTabPageGain = new MelnoBex.VTabPage();
            this.avComboBoxEnumGains = new MelnoBex.AvComboBoxEnum();
            this.vLabelTypeGain = new MelnoBex.VLabel();
            this.listPaliers = new Listes.ListeAvecBouton();
            this.bColPaliersQuantite = new Listes.BColumnHeader();
            this.bColPaliersGain = new Listes.BColumnHeader();
            this.vButtonSuppPalier = new MelnoBex.VButton();
            this.vButtonAddPalier = new MelnoBex.VButton();
            this.vTabControlDefineGuelte.SuspendLayout();
            this.vTabPagePlan.SuspendLayout();
            this.vTabPageGain.SuspendLayout();
            this.SuspendLayout();
            // 
            // avDateDebut
            // 
            this.avDateDebut.BackColor = System.Drawing.SystemColors.Control;
            this.avDateDebut.DateMin = null;
            this.avDateDebut.Location = new System.Drawing.Point(9, 66);
            this.avDateDebut.Name = "avDateDebut";
            this.avDateDebut.Size = new System.Drawing.Size(101, 21);
            this.avDateDebut.TabIndex = 3;
            // 
            // avDateFin
            // 
            this.avDateFin.BackColor = System.Drawing.SystemColors.Control;
            this.avDateFin.IsUsed = false;
            this.avDateFin.Location = new System.Drawing.Point(156, 67);
            this.avDateFin.Name = "avDateFin";
            this.avDateFin.Size = new System.Drawing.Size(125, 20);
            this.avDateFin.TabIndex = 5;
            // 
            // vLabelDateDebut
            // 
            this.vLabelDateDebut.AutoSize = true;
            this.vLabelDateDebut.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDateDebut.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDateDebut.Location = new System.Drawing.Point(6, 50);
            this.vLabelDateDebut.Name = "vLabelDateDebut";
            this.vLabelDateDebut.Size = new System.Drawing.Size(75, 13);
            this.vLabelDateDebut.TabIndex = 2;
            this.vLabelDateDebut.Text = "Date de début";
            // 
            // vLabelDateFin
            // 
            this.vLabelDateFin.AutoSize = true;
            this.vLabelDateFin.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDateFin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDateFin.Location = new System.Drawing.Point(153, 51);
            this.vLabelDateFin.Name = "vLabelDateFin";
            this.vLabelDateFin.Size = new System.Drawing.Size(59, 13);
            this.vLabelDateFin.TabIndex = 4;
            this.vLabelDateFin.Text = "Date de fin";
            // 
            // vLabelIntitulePlan
            // 
            this.vLabelIntitulePlan.AutoSize = true;
            this.vLabelIntitulePlan.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelIntitulePlan.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelIntitulePlan.Location = new System.Drawing.Point(9, 17);
            this.vLabelIntitulePlan.Name = "vLabelIntitulePlan";
            this.vLabelIntitulePlan.Size = new System.Drawing.Size(128, 13);
            this.vLabelIntitulePlan.TabIndex = 0;
            this.vLabelIntitulePlan.Text = "Intitulé du plan de gueltes";
            // 
            // vTextBoxGuelteName
            // 
            this.vTextBoxGuelteName.ForceColor = false;
            this.vTextBoxGuelteName.Location = new System.Drawing.Point(156, 14);
            this.vTextBoxGuelteName.Name = "vTextBoxGuelteName";
            this.vTextBoxGuelteName.Size = new System.Drawing.Size(179, 20);
            this.vTextBoxGuelteName.TabIndex = 1;
            // 
            // vCheckBoxOptVteSolde
            // 
            this.vCheckBoxOptVteSolde.AutoSize = true;
            this.vCheckBoxOptVteSolde.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxOptVteSolde.ImageFromIconPack = null;
            this.vCheckBoxOptVteSolde.Location = new System.Drawing.Point(9, 166);
            this.vCheckBoxOptVteSolde.Name = "vCheckBoxOptVteSolde";
            this.vCheckBoxOptVteSolde.Size = new System.Drawing.Size(149, 17);
            this.vCheckBoxOptVteSolde.TabIndex = 8;
            this.vCheckBoxOptVteSolde.Text = "Ignorer les ventes soldées";
            this.vCheckBoxOptVteSolde.UseVisualStyleBackColor = true;
            this.vCheckBoxOptVteSolde.CheckedChanged += new System.EventHandler(this.vCheckBoxOptVteSolde_CheckedChanged);
            // 
            // vCheckBoxOptVteRemise
            // 
            this.vCheckBoxOptVteRemise.AutoSize = true;
            this.vCheckBoxOptVteRemise.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxOptVteRemise.ImageFromIconPack = null;
            this.vCheckBoxOptVteRemise.Location = new System.Drawing.Point(9, 189);
            this.vCheckBoxOptVteRemise.Name = "vCheckBoxOptVteRemise";
            this.vCheckBoxOptVteRemise.Size = new System.Drawing.Size(170, 17);
            this.vCheckBoxOptVteRemise.TabIndex = 9;
            this.vCheckBoxOptVteRemise.Text = "Ignorer les ventes avec remise";
            this.vCheckBoxOptVteRemise.UseVisualStyleBackColor = true;
            this.vCheckBoxOptVteRemise.CheckedChanged += new System.EventHandler(this.vCheckBoxOptVteRemise_CheckedChanged);
            // 
            // vTabControlDefineGuelte
            // 
            this.vTabControlDefineGuelte.Controls.Add(this.vTabPagePlan);
            this.vTabControlDefineGuelte.Controls.Add(this.vTabPageGain);
            this.vTabControlDefineGuelte.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabControlDefineGuelte.Location = new System.Drawing.Point(0, 0);
            this.vTabControlDefineGuelte.Name = "vTabControlDefineGuelte";
            this.vTabControlDefineGuelte.SelectedIndex = 0;
            this.vTabControlDefineGuelte.Size = new System.Drawing.Size(435, 280);
            this.vTabControlDefineGuelte.TabIndex = 0;
            // 
            // vTabPagePlan
            // 
            this.vTabPagePlan.Controls.Add(this.vButtonFiltre);
            this.vTabPagePlan.Controls.Add(this.avComboBoxEnumDeclencheurs);
            this.vTabPagePlan.Controls.Add(this.vLabelTypeDeclencheur);
            this.vTabPagePlan.Controls.Add(this.vLabelFiltre);
            this.vTabPagePlan.Controls.Add(this.vCheckBoxOptVteSolde);
            this.vTabPagePlan.Controls.Add(this.vCheckBoxOptVteRemise);
            this.vTabPagePlan.Controls.Add(this.vLabelIntitulePlan);
            this.vTabPagePlan.Controls.Add(this.avDateFin);
            this.vTabPagePlan.Controls.Add(this.vLabelDateFin);
            this.vTabPagePlan.Controls.Add(this.avDateDebut);
            this.vTabPagePlan.Controls.Add(this.vLabelDateDebut);
            this.vTabPagePlan.Controls.Add(this.vTextBoxGuelteName);
            this.vTabPagePlan.Location = new System.Drawing.Point(4, 22);
            this.vTabPagePlan.Name = "vTabPagePlan";
            this.vTabPagePlan.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPagePlan.Size = new System.Drawing.Size(427, 254);
            this.vTabPagePlan.TabIndex = 0;
            this.vTabPagePlan.Text = "Définition du plan";
            this.vTabPagePlan.UseVisualStyleBackColor = true;
            // 
            // vButtonFiltre
            // 
            this.vButtonFiltre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonFiltre.BackColor = System.Drawing.SystemColors.Control;
            this.vButtonFiltre.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType.Standard;
            this.vButtonFiltre.FilterComponent = this.frontEndFilterComponent1;
            this.vButtonFiltre.Location = new System.Drawing.Point(105, 107);
            this.vButtonFiltre.Name = "vButtonFiltre";
            this.vButtonFiltre.Size = new System.Drawing.Size(107, 31);
            this.vButtonFiltre.TabIndex = 7;
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // avComboBoxEnumDeclencheurs
            // 
            this.avComboBoxEnumDeclencheurs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnumDeclencheurs.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumDeclencheurs.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumDeclencheurs.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumDeclencheurs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumDeclencheurs.DropDownWidth = 287;
            this.avComboBoxEnumDeclencheurs.Enumeration = "piu_Gueltes.TypeDeclencheur";
            this.avComboBoxEnumDeclencheurs.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumDeclencheurs.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumDeclencheurs.FormattingEnabled = true;
            this.avComboBoxEnumDeclencheurs.Location = new System.Drawing.Point(140, 226);
            this.avComboBoxEnumDeclencheurs.Name = "avComboBoxEnumDeclencheurs";
            this.avComboBoxEnumDeclencheurs.Size = new System.Drawing.Size(281, 21);
            this.avComboBoxEnumDeclencheurs.TabIndex = 11;
            // 
            // vLabelTypeDeclencheur
            // 
            this.vLabelTypeDeclencheur.AutoSize = true;
            this.vLabelTypeDeclencheur.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTypeDeclencheur.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTypeDeclencheur.Location = new System.Drawing.Point(6, 229);
            this.vLabelTypeDeclencheur.Name = "vLabelTypeDeclencheur";
            this.vLabelTypeDeclencheur.Size = new System.Drawing.Size(108, 13);
            this.vLabelTypeDeclencheur.TabIndex = 10;
            this.vLabelTypeDeclencheur.Text = "Type de déclencheur";
            // 
            // vLabelFiltre
            // 
            this.vLabelFiltre.AutoSize = true;
            this.vLabelFiltre.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelFiltre.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelFiltre.Location = new System.Drawing.Point(6, 116);
            this.vLabelFiltre.Name = "vLabelFiltre";
            this.vLabelFiltre.Size = new System.Drawing.Size(89, 13);
            this.vLabelFiltre.TabIndex = 6;
            this.vLabelFiltre.Text = "Filtre de sélection";
            // 
            // vTabPageGain
            // 
            this.vTabPageGain.Controls.Add(this.avComboBoxEnumGains);
            this.vTabPageGain.Controls.Add(this.vLabelTypeGain);
            this.vTabPageGain.Controls.Add(this.listPaliers);
            this.vTabPageGain.Controls.Add(this.vButtonSuppPalier);
            this.vTabPageGain.Controls.Add(this.vButtonAddPalier);
            this.vTabPageGain.Location = new System.Drawing.Point(4, 22);
            this.vTabPageGain.Name = "vTabPageGain";
            this.vTabPageGain.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPageGain.Size = new System.Drawing.Size(427, 254);
            this.vTabPageGain.TabIndex = 1;
            this.vTabPageGain.Text = "Gains";
            this.vTabPageGain.UseVisualStyleBackColor = true;
            // 
            // avComboBoxEnumGains
            // 
            this.avComboBoxEnumGains.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnumGains.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumGains.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumGains.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumGains.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumGains.DropDownWidth = 211;
            this.avComboBoxEnumGains.Enumeration = "piu_Gueltes.TypeGain";
            this.avComboBoxEnumGains.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumGains.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumGains.FormattingEnabled = true;
            this.avComboBoxEnumGains.Location = new System.Drawing.Point(105, 6);
            this.avComboBoxEnumGains.Name = "avComboBoxEnumGains";
            this.avComboBoxEnumGains.Size = new System.Drawing.Size(319, 21);
            this.avComboBoxEnumGains.TabIndex = 15;
            // 
            // vLabelTypeGain
            // 
            this.vLabelTypeGain.AutoSize = true;
            this.vLabelTypeGain.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTypeGain.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTypeGain.Location = new System.Drawing.Point(6, 9);
            this.vLabelTypeGain.Name = "vLabelTypeGain";
            this.vLabelTypeGain.Size = new System.Drawing.Size(69, 13);
            this.vLabelTypeGain.TabIndex = 14;
            this.vLabelTypeGain.Text = "Type de gain";
            // 
            // listPaliers
            // 
            this.listPaliers.ActiveLecture = false;
            this.listPaliers.AllowDrop = true;
            this.listPaliers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listPaliers.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listPaliers.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listPaliers.BCreer = null;
            this.listPaliers.BModifier = null;
            this.listPaliers.BSelect = null;
            this.listPaliers.BSupprimer = null;
            this.listPaliers.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listPaliers.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listPaliers.ColorGrille = System.Drawing.Color.LightGray;
            this.listPaliers.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.listPaliers.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listPaliers.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.listPaliers.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listPaliers.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColPaliersQuantite,
            this.bColPaliersGain});
            this.listPaliers.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listPaliers.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listPaliers.Location = new System.Drawing.Point(6, 47);
            this.listPaliers.Name = "listPaliers";
            this.listPaliers.SaisieBox = true;
            this.listPaliers.SelectNiveauTree = 0;
            this.listPaliers.Size = new System.Drawing.Size(418, 172);
            this.listPaliers.TabIndex = 0;
            this.listPaliers.TailleHeader = 20;
            this.listPaliers.Tailleligne = 18;
            this.listPaliers.TailleSupHeader = 20;
            this.listPaliers.Text = "listeAvecBouton1";
            this.listPaliers.TreeColumn = null;
            this.listPaliers.TypeFormSaisie = "";
            this.listPaliers.ValideEdit += new Listes.BListView.PEdit(this.listePaliers_ValideEdit);
            this.listPaliers.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.listPaliers_SelectedIndexChanged);
            // 
            // bColPaliersQuantite
            // 
            this.bColPaliersQuantite.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPaliersQuantite.ColForeColor = System.Drawing.Color.Black;
            this.bColPaliersQuantite.ColonneEdit = true;
            this.bColPaliersQuantite.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPaliersQuantite.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColPaliersQuantite.FormatChamp = Listes.ColumnCasing.Entier;
            this.bColPaliersQuantite.IconPackImg = null;
            this.bColPaliersQuantite.ListView = this.listPaliers;
            this.bColPaliersQuantite.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColPaliersQuantite.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPaliersQuantite.Text = "Palier";
            this.bColPaliersQuantite.TypeSaisie = 1;
            this.bColPaliersQuantite.Width = 80;
            // 
            // bColPaliersGain
            // 
            this.bColPaliersGain.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPaliersGain.ColForeColor = System.Drawing.Color.Black;
            this.bColPaliersGain.ColonneEdit = true;
            this.bColPaliersGain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPaliersGain.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColPaliersGain.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bColPaliersGain.IconPackImg = null;
            this.bColPaliersGain.ListView = this.listPaliers;
            this.bColPaliersGain.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColPaliersGain.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColPaliersGain.Text = "Gain";
            this.bColPaliersGain.TypeSaisie = 2;
            this.bColPaliersGain.Width = 80;
            // 
            // vButtonSuppPalier
            // 
            this.vButtonSuppPalier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonSuppPalier.Enabled = false;
            this.vButtonSuppPalier.IconSize = 32;
            this.vButtonSuppPalier.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonSuppPalier.ImageFromIconPack = "Supprimer";
            this.vButtonSuppPalier.Location = new System.Drawing.Point(152, 225);
            this.vButtonSuppPalier.MultiLineLabel = true;
            this.vButtonSuppPalier.Name = "vButtonSuppPalier";
            this.vButtonSuppPalier.Size = new System.Drawing.Size(136, 23);
            this.vButtonSuppPalier.TabIndex = 2;
            this.vButtonSuppPalier.Text = "&Supprimer un palier";
            this.vButtonSuppPalier.UseVisualStyleBackColor = true;
            this.vButtonSuppPalier.Click += new System.EventHandler(this.vButtonSuppPalier_Click);
            // 
            // vButtonAddPalier
            // 
            this.vButtonAddPalier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonAddPalier.IconSize = 32;
            this.vButtonAddPalier.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonAddPalier.ImageFromIconPack = "Creer";
            this.vButtonAddPalier.Location = new System.Drawing.Point(6, 225);
            this.vButtonAddPalier.MultiLineLabel = true;
            this.vButtonAddPalier.Name = "vButtonAddPalier";
            this.vButtonAddPalier.Size = new System.Drawing.Size(140, 23);
            this.vButtonAddPalier.TabIndex = 1;
            this.vButtonAddPalier.Text = "&Ajouter un palier";
            this.vButtonAddPalier.UseVisualStyleBackColor = true;
            this.vButtonAddPalier.Click += new System.EventHandler(this.vButtonAddPalier_Click);
            // 
            // DefinePlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vTabControlDefineGuelte);
            this.MinimumSize = new System.Drawing.Size(435, 280);
            this.Name = "DefinePlan";
            this.Size = new System.Drawing.Size(435, 280);
            this.vTabControlDefineGuelte.ResumeLayout(false);
            this.vTabPagePlan.ResumeLayout(false);
            this.vTabPagePlan.PerformLayout();
            this.vTabPageGain.ResumeLayout(false);
            this.vTabPageGain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ObnoTor.AvDateNull avDateFin;
        private MelnoBex.VLabel vLabelDateDebut;
        private MelnoBex.VLabel vLabelDateFin;
        private MelnoBex.VLabel vLabelIntitulePlan;
        private MelnoBex.VTextBox vTextBoxGuelteName;
        private MelnoBex.VCheckBox vCheckBoxOptVteSolde;
        private MelnoBex.VCheckBox vCheckBoxOptVteRemise;
        private MelnoBex.VTabControl vTabControlDefineGuelte;
        private MelnoBex.VTabPage vTabPagePlan;
        private MelnoBex.VTabPage vTabPageGain;
        private MelnoBex.VLabel vLabelTypeDeclencheur;
        private MelnoBex.VLabel vLabelFiltre;
        private MelnoBex.AvComboBoxEnum avComboBoxEnumDeclencheurs;
        private ExtractionWindow.FiltreBouton vButtonFiltre;
        private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
        private MelnoBex.VButton vButtonSuppPalier;
        private MelnoBex.VButton vButtonAddPalier;
        private Listes.ListeAvecBouton listPaliers;
        private Listes.BColumnHeader bColPaliersQuantite;
        private Listes.BColumnHeader bColPaliersGain;
        private MelnoBex.AvComboBoxEnum avComboBoxEnumGains;
        private MelnoBex.VLabel vLabelTypeGain;
    }
}
