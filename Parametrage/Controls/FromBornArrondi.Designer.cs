namespace Parametrage.Controls
{
    partial class FromBornArrondi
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

        #region Code généré par le Concepteur Windows Form

        private void InitializeComponent()
        {
            this.vSeparator2 = new MelnoBex.VSeparator();
            this.vSeparator1 = new MelnoBex.VSeparator();
            this.vCType = new MelnoBex.AvComboBoxEnum();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vCTerminerPar2 = new MelnoBex.VCheckBox();
            this.vCTerminerPar1 = new MelnoBex.VCheckBox();
            this.vNRound2 = new MelnoBex.VNumericUpDown();
            this.vNTerminerPar2 = new MelnoBex.VNumericUpDown();
            this.vNRound1 = new MelnoBex.VNumericUpDown();
            this.vNTerminerPar1 = new MelnoBex.VNumericUpDown();
            this.vNBorne = new MelnoBex.VNumericUpDown();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vOk = new MelnoBex.Templates.VButtonTemplate();
            this.vAnnuler = new MelnoBex.Templates.VButtonTemplate();
            this.vCRester = new MelnoBex.VCheckBox();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.InverseColor = true;
            this.vSeparator2.Location = new System.Drawing.Point(177, 88);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(10, 45);
            this.vSeparator2.TabIndex = 12;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            this.vSeparator2.VerticalSeparator = true;
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(6, 74);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(376, 8);
            this.vSeparator1.TabIndex = 11;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vCType
            // 
            this.vCType.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vCType.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vCType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vCType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vCType.DropDownWidth = 114;
            this.vCType.Enumeration = "TemplateObjet.ParamsControl.TypeParametre.BorneArrondi+TypeArrondi,TemplateObjet";
            this.vCType.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vCType.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vCType.FormattingEnabled = true;
            this.vCType.Location = new System.Drawing.Point(227, 47);
            this.vCType.Name = "vCType";
            this.vCType.Size = new System.Drawing.Size(110, 21);
            this.vCType.TabIndex = 10;
            this.vToolTip.SetToolTip(this.vCType, "");
            this.vCType.SelectedIndexChanged += new System.EventHandler(this.vCType_SelectedIndexChanged);
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 47);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(188, 21);
            this.vLabel3.TabIndex = 9;
            this.vLabel3.Text = "Type d'arrondi";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(296, 18);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(87, 20);
            this.vLabel2.TabIndex = 8;
            this.vLabel2.Text = "seront arrondies";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // vCTerminerPar2
            // 
            this.vCTerminerPar2.BackColor = System.Drawing.SystemColors.Control;
            this.vCTerminerPar2.Enabled = false;
            this.vCTerminerPar2.ImageFromIconPack = null;
            this.vCTerminerPar2.Location = new System.Drawing.Point(191, 88);
            this.vCTerminerPar2.Name = "vCTerminerPar2";
            this.vCTerminerPar2.Size = new System.Drawing.Size(99, 20);
            this.vCTerminerPar2.TabIndex = 7;
            this.vCTerminerPar2.Text = "Terminer par";
            this.vToolTip.SetToolTip(this.vCTerminerPar2, "");
            this.vCTerminerPar2.UseVisualStyleBackColor = true;
            this.vCTerminerPar2.CheckedChanged += new System.EventHandler(this.vCTerminerPar2_CheckedChanged);
            // 
            // vCTerminerPar1
            // 
            this.vCTerminerPar1.BackColor = System.Drawing.SystemColors.Control;
            this.vCTerminerPar1.ImageFromIconPack = null;
            this.vCTerminerPar1.Location = new System.Drawing.Point(9, 88);
            this.vCTerminerPar1.Name = "vCTerminerPar1";
            this.vCTerminerPar1.Size = new System.Drawing.Size(94, 20);
            this.vCTerminerPar1.TabIndex = 6;
            this.vCTerminerPar1.Text = "Terminer par";
            this.vToolTip.SetToolTip(this.vCTerminerPar1, "");
            this.vCTerminerPar1.UseVisualStyleBackColor = true;
            this.vCTerminerPar1.CheckedChanged += new System.EventHandler(this.vCTerminerPar1_CheckedChanged);
            // 
            // vNRound2
            // 
            this.vNRound2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vNRound2.BackColor = System.Drawing.SystemColors.Window;
            this.vNRound2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNRound2.Location = new System.Drawing.Point(316, 115);
            this.vNRound2.Maximum = 10000m;
            this.vNRound2.Name = "vNRound2";
            this.vNRound2.Size = new System.Drawing.Size(62, 20);
            this.vNRound2.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vNRound2, "");
            this.vNRound2.Value = 0.01m;
            this.vNRound2.ValueChanged += new System.EventHandler(this.vNRound1_ValueChanged);
            this.vNRound2.EventInc += new System.EventHandler(this.vNRound1_EventInc);
            this.vNRound2.EventDec += new System.EventHandler(this.vNRound1_EventDec);
            // 
            // vNTerminerPar2
            // 
            this.vNTerminerPar2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vNTerminerPar2.BackColor = System.Drawing.SystemColors.Window;
            this.vNTerminerPar2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNTerminerPar2.Location = new System.Drawing.Point(316, 88);
            this.vNTerminerPar2.Name = "vNTerminerPar2";
            this.vNTerminerPar2.Size = new System.Drawing.Size(62, 20);
            this.vNTerminerPar2.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vNTerminerPar2, "");
            // 
            // vNRound1
            // 
            this.vNRound1.BackColor = System.Drawing.SystemColors.Window;
            this.vNRound1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNRound1.Location = new System.Drawing.Point(109, 115);
            this.vNRound1.Maximum = 10000m;
            this.vNRound1.Name = "vNRound1";
            this.vNRound1.Size = new System.Drawing.Size(62, 20);
            this.vNRound1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vNRound1, "");
            this.vNRound1.Value = 0.01m;
            this.vNRound1.ValueChanged += new System.EventHandler(this.vNRound1_ValueChanged);
            this.vNRound1.EventInc += new System.EventHandler(this.vNRound1_EventInc);
            this.vNRound1.EventDec += new System.EventHandler(this.vNRound1_EventDec);
            // 
            // vNTerminerPar1
            // 
            this.vNTerminerPar1.BackColor = System.Drawing.SystemColors.Window;
            this.vNTerminerPar1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNTerminerPar1.Location = new System.Drawing.Point(109, 88);
            this.vNTerminerPar1.Name = "vNTerminerPar1";
            this.vNTerminerPar1.Size = new System.Drawing.Size(62, 20);
            this.vNTerminerPar1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vNTerminerPar1, "");
            // 
            // vNBorne
            // 
            this.vNBorne.BackColor = System.Drawing.SystemColors.Window;
            this.vNBorne.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNBorne.Location = new System.Drawing.Point(227, 18);
            this.vNBorne.Maximum = 10000000000m;
            this.vNBorne.Name = "vNBorne";
            this.vNBorne.Size = new System.Drawing.Size(63, 20);
            this.vNBorne.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vNBorne, "");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoEllipsis = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 18);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(215, 20);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Toutes valeurs supérieures ou égales à ";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.vSeparator2);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vSeparator1);
            this.vGroupBox1.Controls.Add(this.vNRound2);
            this.vGroupBox1.Controls.Add(this.vCTerminerPar1);
            this.vGroupBox1.Controls.Add(this.vCType);
            this.vGroupBox1.Controls.Add(this.vNTerminerPar2);
            this.vGroupBox1.Controls.Add(this.vNBorne);
            this.vGroupBox1.Controls.Add(this.vCTerminerPar2);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.vNRound1);
            this.vGroupBox1.Controls.Add(this.vNTerminerPar1);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(388, 142);
            this.vGroupBox1.TabIndex = 6004;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Borne d'arrondi";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // vOk
            // 
            this.vOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vOk.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vOk.IconSize = 32;
            this.vOk.Image = null;
            this.vOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vOk.ImageFromIconPack = "Ok";
            this.vOk.Location = new System.Drawing.Point(247, 160);
            this.vOk.MultiLineLabel = true;
            this.vOk.Name = "vOk";
            this.vOk.Size = new System.Drawing.Size(75, 23);
            this.vOk.TabIndex = 6005;
            this.vOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vOk_Click);
            // 
            // vAnnuler
            // 
            this.vAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vAnnuler.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vAnnuler.IconSize = 32;
            this.vAnnuler.Image = null;
            this.vAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vAnnuler.ImageFromIconPack = "Annuler";
            this.vAnnuler.Location = new System.Drawing.Point(328, 160);
            this.vAnnuler.MultiLineLabel = true;
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.Size = new System.Drawing.Size(75, 23);
            this.vAnnuler.TabIndex = 6006;
            this.vAnnuler.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vCRester
            // 
            this.vCRester.AutoSize = true;
            this.vCRester.BackColor = System.Drawing.SystemColors.Control;
            this.vCRester.ImageFromIconPack = null;
            this.vCRester.Location = new System.Drawing.Point(12, 160);
            this.vCRester.Name = "vCRester";
            this.vCRester.Size = new System.Drawing.Size(113, 17);
            this.vCRester.TabIndex = 6007;
            this.vCRester.Text = "Rester en création";
            this.vToolTip.SetToolTip(this.vCRester, "");
            this.vCRester.UseVisualStyleBackColor = true;
            // 
            // FromBornArrondi
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(410, 195);
            this.Controls.Add(this.vCRester);
            this.Controls.Add(this.vAnnuler);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FromBornArrondi";
            this.Text = "Paramétrage d'une borne d'arrondi";
            this.vToolTip.SetToolTip(this, "");
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MelnoBex.VNumericUpDown vNBorne;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VLabel vLabel2;
        private MelnoBex.VCheckBox vCTerminerPar2;
        private MelnoBex.VCheckBox vCTerminerPar1;
        private MelnoBex.VNumericUpDown vNRound2;
        private MelnoBex.VNumericUpDown vNTerminerPar2;
        private MelnoBex.VNumericUpDown vNRound1;
        private MelnoBex.VNumericUpDown vNTerminerPar1;
        private MelnoBex.AvComboBoxEnum vCType;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VSeparator vSeparator2;
        private MelnoBex.VSeparator vSeparator1;
        private MelnoBex.VGroupBox vGroupBox1;
        private MelnoBex.Templates.VButtonTemplate vOk;
        private MelnoBex.Templates.VButtonTemplate vAnnuler;
        private MelnoBex.VCheckBox vCRester;
    }
}
