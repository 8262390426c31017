namespace AvControl
{
    partial class AvBonsSelect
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
            this.listeBons = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.bColumnHeader2 = new Listes.BColumnHeader();
            this.vButtonDelBon = new MelnoBex.Templates.VButtonTemplate();
            this.vExplainations1 = new MelnoBex.Templates.VExplainations();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vButton1 = new MelnoBex.VButton();
            this.vButton2 = new MelnoBex.VButton();
            this.controlCode2 = new ControlCode();
            this.controlCode1 = new ControlCode();
            this.SuspendLayout();
            // 
            // listeBons
            // 
            this.listeBons.AllowDrop = true;
            this.listeBons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listeBons.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeBons.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeBons.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeBons.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeBons.ColorGrille = System.Drawing.Color.LightGray;
            this.listeBons.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.listeBons.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeBons.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.listeBons.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeBons.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2});
            this.listeBons.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeBons.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeBons.Location = new System.Drawing.Point(3, 57);
            this.listeBons.MultiSelect = true;
            this.listeBons.Name = "listeBons";
            this.listeBons.Size = new System.Drawing.Size(221, 78);
            this.listeBons.TabIndex = 5;
            this.listeBons.TailleHeader = 20;
            this.listeBons.Tailleligne = 18;
            this.listeBons.TailleSupHeader = 20;
            this.listeBons.Text = "Liste des bons";
            this.listeBons.TreeColumn = null;
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.FormatChamp = ((Listes.ColumnCasing)(13));
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.listeBons;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.PosIndex = 0;
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Début";
            this.bColumnHeader1.Width = 90;
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader2.FormatChamp = ((Listes.ColumnCasing)(13));
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ListView = this.listeBons;
            this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.PosIndex = 1;
            this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Fin de la plage";
            this.bColumnHeader2.Width = 90;
            // 
            // vButtonDelBon
            // 
            this.vButtonDelBon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonDelBon.ButtonTemplate = ((MelnoBex.Templates.VButtonTemplateType)(8));
            this.vButtonDelBon.IconSize = 32;
            this.vButtonDelBon.Image = null;
            this.vButtonDelBon.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonDelBon.ImageFromIconPack = "Supprimer";
            this.vButtonDelBon.Location = new System.Drawing.Point(3, 138);
            this.vButtonDelBon.MultiLineLabel = true;
            this.vButtonDelBon.Name = "vButtonDelBon";
            this.vButtonDelBon.Size = new System.Drawing.Size(83, 23);
            this.vButtonDelBon.TabIndex = 6;
            this.vButtonDelBon.Text = "&Supprimer";
            this.vButtonDelBon.UseVisualStyleBackColor = true;
            this.vButtonDelBon.Click += new System.EventHandler(this.vButtonDelBon_Click);
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(3, 0);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(221, 26);
            this.vExplainations1.TabIndex = 0;
            this.vExplainations1.Text = "Note : si vous ne le précisez pas, c'est votre numéro de site qui sera utilisé pour la plage.";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(3, 34);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(21, 13);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.Text = "De";
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(117, 34);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(19, 13);
            this.vLabel2.TabIndex = 3;
            this.vLabel2.Text = " à ";
            // 
            // vButton1
            // 
            this.vButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageFromIconPack = null;
            this.vButton1.Location = new System.Drawing.Point(89, 29);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(23, 23);
            this.vButton1.TabIndex = 7;
            this.vButton1.Text = "?";
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // vButton2
            // 
            this.vButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vButton2.IconSize = 32;
            this.vButton2.ImageFromIconPack = null;
            this.vButton2.Location = new System.Drawing.Point(201, 29);
            this.vButton2.MultiLineLabel = true;
            this.vButton2.Name = "vButton2";
            this.vButton2.Size = new System.Drawing.Size(23, 23);
            this.vButton2.TabIndex = 8;
            this.vButton2.Text = "?";
            this.vButton2.UseVisualStyleBackColor = true;
            this.vButton2.Click += new System.EventHandler(this.vButton2_Click);
            // 
            // controlCode2
            // 
            this.controlCode2.ForceColor = false;
            this.controlCode2.Location = new System.Drawing.Point(142, 31);
            this.controlCode2.Name = "controlCode2";
            this.controlCode2.Size = new System.Drawing.Size(56, 20);
            this.controlCode2.TabIndex = 4;
            this.controlCode2.Value = ((long)(0));
            this.controlCode2.Validated += new System.EventHandler(this.controlCode2_Validated);
            // 
            // controlCode1
            // 
            this.controlCode1.ForceColor = false;
            this.controlCode1.Location = new System.Drawing.Point(30, 31);
            this.controlCode1.Name = "controlCode1";
            this.controlCode1.Size = new System.Drawing.Size(56, 20);
            this.controlCode1.TabIndex = 2;
            this.controlCode1.Value = ((long)(0));
            this.controlCode1.Validated += new System.EventHandler(this.controlCode1_Validated);
            this.controlCode1.Leave += new System.EventHandler(this.controlCode1_Leave);
            this.controlCode1.PressTabKey += new System.EventHandler<MelnoBex.VTextBox.EventArgTab>(this.controlCode1_PressTabKey_1);
            // 
            // AvBonsSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vButton2);
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.controlCode2);
            this.Controls.Add(this.controlCode1);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vButtonDelBon);
            this.Controls.Add(this.listeBons);
            this.MinimumSize = new System.Drawing.Size(227, 162);
            this.Name = "AvBonsSelect";
            this.Size = new System.Drawing.Size(227, 162);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Listes.BListView listeBons;
        private MelnoBex.Templates.VButtonTemplate vButtonDelBon;
        private MelnoBex.Templates.VExplainations vExplainations1;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VLabel vLabel2;
        private ControlCode controlCode1;
        private ControlCode controlCode2;
        private Listes.BColumnHeader bColumnHeader1;
        private Listes.BColumnHeader bColumnHeader2;
        private MelnoBex.VButton vButton1;
        private MelnoBex.VButton vButton2;
    }
}
