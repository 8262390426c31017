namespace SaisieCodeBarres.Transfert
{
    partial class EnteteTra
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

        private void InitializeComponent()
        {
            this.vLabelCoef = new MelnoBex.VLabel();
            this.vLabelColl = new MelnoBex.VLabel();
            this.vLabelLib = new MelnoBex.VLabel();
            this.vLabelDate = new MelnoBex.VLabel();
            this.vLabelType = new MelnoBex.VLabel();
            this.vComboBoxTypeTra = new MelnoBex.AvComboBoxEnum();
            this.schemaNumUpDownCoef = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.AvRechFileCollection = new AvTextBox.AvRechFile();
            this.schemaTextBoxLib = new LienSGBDM.UIs.SchemaTextBox();
            this.avDate = new ObnoTor.AvDate();
            this.vGroupBoxEntete = new MelnoBex.VGroupBox();
            this.vCal = new MelnoBex.VButton();
            this.vTabCtrlCde = new MelnoBex.VTabControl();
            this.tabPage1 = new MelnoBex.VTabPage();
            this.buttonRemoveTransfert = new MelnoBex.Templates.VButtonTemplate();
            this.buttonAddTransfert = new MelnoBex.Templates.VButtonTemplate();
            this.browseTransfertsLies = new Browse.Browse();
            this.bColumnCodeEnt = new Browse.BrowseColumnHeader();
            this.bColumnDate = new Browse.BrowseColumnHeader();
            this.bColumnLib = new Browse.BrowseColumnHeader();
            this.bColumnColl = new Browse.BrowseColumnHeader();
            this.vGroupBoxEntete.SuspendLayout();
            this.vTabCtrlCde.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "enttrabar";
            // 
            // vLabelCoef
            // 
            this.vLabelCoef.AutoSize = true;
            this.vLabelCoef.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCoef.Location = new System.Drawing.Point(3, 111);
            this.vLabelCoef.Name = "vLabelCoef";
            this.vLabelCoef.Size = new System.Drawing.Size(57, 13);
            this.vLabelCoef.TabIndex = 8;
            this.vLabelCoef.Text = "Coe&fficient";
            // 
            // vLabelColl
            // 
            this.vLabelColl.AutoSize = true;
            this.vLabelColl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelColl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelColl.Location = new System.Drawing.Point(3, 68);
            this.vLabelColl.Name = "vLabelColl";
            this.vLabelColl.Size = new System.Drawing.Size(53, 13);
            this.vLabelColl.TabIndex = 4;
            this.vLabelColl.Text = "&Collection";
            // 
            // vLabelLib
            // 
            this.vLabelLib.AutoSize = true;
            this.vLabelLib.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLib.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLib.Location = new System.Drawing.Point(184, 68);
            this.vLabelLib.Name = "vLabelLib";
            this.vLabelLib.Size = new System.Drawing.Size(37, 13);
            this.vLabelLib.TabIndex = 6;
            this.vLabelLib.Text = "&Libellé";
            // 
            // vLabelDate
            // 
            this.vLabelDate.AutoSize = true;
            this.vLabelDate.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDate.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDate.Location = new System.Drawing.Point(184, 22);
            this.vLabelDate.Name = "vLabelDate";
            this.vLabelDate.Size = new System.Drawing.Size(30, 13);
            this.vLabelDate.TabIndex = 2;
            this.vLabelDate.Text = "&Date";
            // 
            // vLabelType
            // 
            this.vLabelType.AutoSize = true;
            this.vLabelType.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelType.Location = new System.Drawing.Point(3, 22);
            this.vLabelType.Name = "vLabelType";
            this.vLabelType.Size = new System.Drawing.Size(31, 13);
            this.vLabelType.TabIndex = 0;
            this.vLabelType.Text = "&Type";
            // 
            // vComboBoxTypeTra
            // 
            this.vComboBoxTypeTra.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxTypeTra.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxTypeTra.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxTypeTra.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxTypeTra.DropDownWidth = 263;
            this.vComboBoxTypeTra.Enumeration = "DalvaFen.OpTra, DalvaFen";
            this.vComboBoxTypeTra.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeTra.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxTypeTra.FormattingEnabled = true;
            this.vComboBoxTypeTra.Location = new System.Drawing.Point(6, 38);
            this.vComboBoxTypeTra.Name = "vComboBoxTypeTra";
            this.vComboBoxTypeTra.Size = new System.Drawing.Size(160, 21);
            this.vComboBoxTypeTra.TabIndex = 1;
            this.vComboBoxTypeTra.SelectedIndexChanged += new System.EventHandler(this.vCboBxTypeRec_SelectedIndexChanged);
            // 
            // schemaNumUpDownCoef
            // 
            this.schemaNumUpDownCoef.BackColor = System.Drawing.SystemColors.Window;
            this.schemaNumUpDownCoef.Champs = "coef_pa ";
            this.schemaNumUpDownCoef.FileSchema = this.TableSchema;
            this.schemaNumUpDownCoef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaNumUpDownCoef.Increment = new decimal(new int[] {
            1,
            0,
            0,
            327680});
            this.schemaNumUpDownCoef.Location = new System.Drawing.Point(6, 128);
            this.schemaNumUpDownCoef.Name = "schemaNumUpDownCoef";
            this.schemaNumUpDownCoef.Size = new System.Drawing.Size(83, 20);
            this.schemaNumUpDownCoef.TabIndex = 9;
            this.schemaNumUpDownCoef.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // AvRechFileCollection
            // 
            this.AvRechFileCollection.BackColor = System.Drawing.SystemColors.Control;
            this.AvRechFileCollection.FormSize = new System.Drawing.Size(0, 0);
            this.AvRechFileCollection.IgnoreRef = "";
            this.AvRechFileCollection.Location = new System.Drawing.Point(6, 84);
            this.AvRechFileCollection.Name = "AvRechFileCollection";
            this.AvRechFileCollection.PreActiveRechereche = false;
            this.AvRechFileCollection.Size = new System.Drawing.Size(160, 21);
            this.AvRechFileCollection.TabIndex = 5;
            this.AvRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            this.AvRechFileCollection.Titre = "";
            // 
            // schemaTextBoxLib
            // 
            this.schemaTextBoxLib.Champs = "libelle";
            this.schemaTextBoxLib.FileSchema = this.TableSchema;
            this.schemaTextBoxLib.ForceColor = false;
            this.schemaTextBoxLib.Location = new System.Drawing.Point(187, 84);
            this.schemaTextBoxLib.Name = "schemaTextBoxLib";
            this.schemaTextBoxLib.Size = new System.Drawing.Size(160, 20);
            this.schemaTextBoxLib.TabIndex = 7;
            // 
            // avDate
            // 
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.Location = new System.Drawing.Point(187, 38);
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(160, 21);
            this.avDate.TabIndex = 3;
            // 
            // vGroupBoxEntete
            // 
            this.vGroupBoxEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxEntete.Controls.Add(this.vCal);
            this.vGroupBoxEntete.Controls.Add(this.vComboBoxTypeTra);
            this.vGroupBoxEntete.Controls.Add(this.avDate);
            this.vGroupBoxEntete.Controls.Add(this.schemaTextBoxLib);
            this.vGroupBoxEntete.Controls.Add(this.AvRechFileCollection);
            this.vGroupBoxEntete.Controls.Add(this.vLabelCoef);
            this.vGroupBoxEntete.Controls.Add(this.schemaNumUpDownCoef);
            this.vGroupBoxEntete.Controls.Add(this.vLabelColl);
            this.vGroupBoxEntete.Controls.Add(this.vLabelType);
            this.vGroupBoxEntete.Controls.Add(this.vLabelLib);
            this.vGroupBoxEntete.Controls.Add(this.vLabelDate);
            this.vGroupBoxEntete.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxEntete.Name = "vGroupBoxEntete";
            this.vGroupBoxEntete.Size = new System.Drawing.Size(355, 159);
            this.vGroupBoxEntete.TabIndex = 0;
            this.vGroupBoxEntete.TabStop = false;
            this.vGroupBoxEntete.Text = "Saisie de l'entête";
            // 
            // vCal
            // 
            this.vCal.IconSize = 32;
            this.vCal.ImageFromIconPack = "paramCalc16";
            this.vCal.Location = new System.Drawing.Point(95, 128);
            this.vCal.MultiLineLabel = true;
            this.vCal.Name = "vCal";
            this.vCal.Size = new System.Drawing.Size(21, 21);
            this.vCal.TabIndex = 15;
            this.vToolTip.SetToolTip(this.vCal, "Calcul du coefficient sur prix d'achat");
            this.vCal.UseVisualStyleBackColor = true;
            this.vCal.Click += new System.EventHandler(this.vCal_Click);
            // 
            // vTabCtrlCde
            // 
            this.vTabCtrlCde.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabCtrlCde.Controls.Add(this.tabPage1);
            this.vTabCtrlCde.Enabled = false;
            this.vTabCtrlCde.Location = new System.Drawing.Point(0, 165);
            this.vTabCtrlCde.Name = "vTabCtrlCde";
            this.vTabCtrlCde.SelectedIndex = 0;
            this.vTabCtrlCde.Size = new System.Drawing.Size(355, 225);
            this.vTabCtrlCde.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTabCtrlCde, "Liste des transferts liés");
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonRemoveTransfert);
            this.tabPage1.Controls.Add(this.buttonAddTransfert);
            this.tabPage1.Controls.Add(this.browseTransfertsLies);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(347, 199);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Transferts liés";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // buttonRemoveTransfert
            // 
            this.buttonRemoveTransfert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRemoveTransfert.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.buttonRemoveTransfert.IconSize = 32;
            this.buttonRemoveTransfert.Image = null;
            this.buttonRemoveTransfert.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonRemoveTransfert.ImageFromIconPack = "Supprimer";
            this.buttonRemoveTransfert.Location = new System.Drawing.Point(79, 176);
            this.buttonRemoveTransfert.MultiLineLabel = true;
            this.buttonRemoveTransfert.Name = "buttonRemoveTransfert";
            this.buttonRemoveTransfert.Size = new System.Drawing.Size(83, 23);
            this.buttonRemoveTransfert.TabIndex = 2;
            this.buttonRemoveTransfert.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.buttonRemoveTransfert, "Supprime un transfert");
            this.buttonRemoveTransfert.UseVisualStyleBackColor = true;
            this.buttonRemoveTransfert.Click += new System.EventHandler(this.buttonRemoveTransfert_Click);
            // 
            // buttonAddTransfert
            // 
            this.buttonAddTransfert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAddTransfert.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Add;
            this.buttonAddTransfert.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAddTransfert.IconSize = 32;
            this.buttonAddTransfert.Image = null;
            this.buttonAddTransfert.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonAddTransfert.ImageFromIconPack = "Modifier";
            this.buttonAddTransfert.Location = new System.Drawing.Point(2, 176);
            this.buttonAddTransfert.MultiLineLabel = true;
            this.buttonAddTransfert.Name = "buttonAddTransfert";
            this.buttonAddTransfert.Size = new System.Drawing.Size(75, 23);
            this.buttonAddTransfert.TabIndex = 1;
            this.buttonAddTransfert.Text = "A&jouter";
            this.vToolTip.SetToolTip(this.buttonAddTransfert, "Ajoute un transfert");
            this.buttonAddTransfert.UseVisualStyleBackColor = true;
            this.buttonAddTransfert.Click += new System.EventHandler(this.buttonAddTransfert_Click);
            // 
            // browseTransfertsLies
            // 
            this.browseTransfertsLies.AllowDrop = true;
            this.browseTransfertsLies.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseTransfertsLies.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseTransfertsLies.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseTransfertsLies.BCreer = null;
            this.browseTransfertsLies.BLien = null;
            this.browseTransfertsLies.BModifier = null;
            this.browseTransfertsLies.BSelect = null;
            this.browseTransfertsLies.BSupprimer = null;
            this.browseTransfertsLies.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseTransfertsLies.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseTransfertsLies.ColorGrille = System.Drawing.Color.LightGray;
            this.browseTransfertsLies.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseTransfertsLies.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseTransfertsLies.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseTransfertsLies.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseTransfertsLies.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnCodeEnt,
            this.bColumnDate,
            this.bColumnLib,
            this.bColumnColl});
            this.browseTransfertsLies.DesActiveFiltre = true;
            this.browseTransfertsLies.FenetrePop = false;
            this.browseTransfertsLies.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseTransfertsLies.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseTransfertsLies.LinkedTabForms = null;
            this.browseTransfertsLies.Location = new System.Drawing.Point(2, 0);
            this.browseTransfertsLies.Name = "browseTransfertsLies";
            this.browseTransfertsLies.SelectNiveauTree = 0;
            this.browseTransfertsLies.Size = new System.Drawing.Size(345, 170);
            this.browseTransfertsLies.SqlAddTable = "enttra AS e LEFT JOIN collection AS c ON (e.no_collection = c.no_collection)";
            this.browseTransfertsLies.SqlAddWhere = "e.no_enttra = -1";
            this.browseTransfertsLies.SqlAddWhereAvancer = "";
            this.browseTransfertsLies.SqlChampDeReference = "e.no_enttra";
            this.browseTransfertsLies.SqlHavingFiltre = "";
            this.browseTransfertsLies.SQLLien = "";
            this.browseTransfertsLies.SupportLocalization = false;
            this.browseTransfertsLies.TabIndex = 0;
            this.browseTransfertsLies.TailleHeader = 20;
            this.browseTransfertsLies.Tailleligne = 18;
            this.browseTransfertsLies.TailleSupHeader = 20;
            this.browseTransfertsLies.Text = "browse2";
            this.browseTransfertsLies.TreeColumn = null;
            this.browseTransfertsLies.TypeFormSaisie = "";
            // 
            // bColumnCodeEnt
            // 
            this.bColumnCodeEnt.ChampSQL = "e.code_ent";
            this.bColumnCodeEnt.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.ColForeColor = System.Drawing.Color.Black;
            this.bColumnCodeEnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnCodeEnt.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bColumnCodeEnt.IconPackImg = null;
            this.bColumnCodeEnt.ImageIndex = 0;
            this.bColumnCodeEnt.InfoToolTip = "Code entête";
            this.bColumnCodeEnt.ListView = this.browseTransfertsLies;
            this.bColumnCodeEnt.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnCodeEnt.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnCodeEnt.Text = "Code entête";
            this.bColumnCodeEnt.Width = 75;
            // 
            // bColumnDate
            // 
            this.bColumnDate.ChampSQL = "e.date_ent";
            this.bColumnDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.ColForeColor = System.Drawing.Color.Black;
            this.bColumnDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnDate.FormatChamp = Listes.ColumnCasing.Date;
            this.bColumnDate.IconPackImg = null;
            this.bColumnDate.ListView = this.browseTransfertsLies;
            this.bColumnDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDate.Text = "Date";
            this.bColumnDate.Width = 90;
            // 
            // bColumnLib
            // 
            this.bColumnLib.ChampSQL = "e.libelle";
            this.bColumnLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.ColForeColor = System.Drawing.Color.Black;
            this.bColumnLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnLib.IconPackImg = null;
            this.bColumnLib.ListView = this.browseTransfertsLies;
            this.bColumnLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnLib.Text = "Libellé";
            this.bColumnLib.Width = 90;
            // 
            // bColumnColl
            // 
            this.bColumnColl.ChampSQL = "c.libelle";
            this.bColumnColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.ColForeColor = System.Drawing.Color.Black;
            this.bColumnColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnColl.IconPackImg = null;
            this.bColumnColl.ListView = this.browseTransfertsLies;
            this.bColumnColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnColl.Text = "Collection";
            this.bColumnColl.Width = 75;
            // 
            // EnteteTra
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vTabCtrlCde);
            this.Controls.Add(this.vGroupBoxEntete);
            this.MinimumSize = new System.Drawing.Size(355, 390);
            this.Name = "EnteteTra";
            this.Size = new System.Drawing.Size(355, 390);
            this.ApresLectureXml += new System.EventHandler(this.EnteteTra_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.EnteteTra_AvantSauvegardXml);
            this.vGroupBoxEntete.ResumeLayout(false);
            this.vGroupBoxEntete.PerformLayout();
            this.vTabCtrlCde.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private MelnoBex.VLabel vLabelCoef;
        private MelnoBex.VLabel vLabelColl;
        private MelnoBex.VLabel vLabelLib;
        private MelnoBex.VLabel vLabelDate;
        private MelnoBex.VLabel vLabelType;
        private MelnoBex.AvComboBoxEnum vComboBoxTypeTra;
        private LienSGBDM.UIs.SchemaNumericUpDown schemaNumUpDownCoef;
        private AvTextBox.AvRechFile AvRechFileCollection;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLib;
        private ObnoTor.AvDate avDate;
        private MelnoBex.VGroupBox vGroupBoxEntete;
        private MelnoBex.VTabControl vTabCtrlCde;
        private MelnoBex.VTabPage tabPage1;
        private MelnoBex.Templates.VButtonTemplate buttonRemoveTransfert;
        private MelnoBex.Templates.VButtonTemplate buttonAddTransfert;
        private Browse.Browse browseTransfertsLies;
        private Browse.BrowseColumnHeader bColumnCodeEnt;
        private Browse.BrowseColumnHeader bColumnDate;
        private Browse.BrowseColumnHeader bColumnLib;
        private Browse.BrowseColumnHeader bColumnColl;
        private MelnoBex.VButton vCal;
    }
}
