namespace BaseSetup
{
    partial class ParamModeReglModif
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
            this.vGroupMain = new MelnoBex.VGroupBox();
            this.vCheckBox1 = new MelnoBex.VCheckBox();
            this.vCarte = new MelnoBex.VCheckBox();
            this.bListView1 = new Listes.BListView();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.vCheckBoxMonnaie = new MelnoBex.VCheckBox();
            this.avRechFileMonnaie = new AvTextBox.AvRechFile();
            this.vLabelModeRegl = new MelnoBex.VLabel();
            this.vLabelLibelleCourt = new MelnoBex.VLabel();
            this.schemaTextBoxCourt = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelLibelle = new MelnoBex.VLabel();
            this.schemaTextBoxLibelle = new LienSGBDM.UIs.SchemaTextBox();
            this.schemaTextBoxAbrev = new LienSGBDM.UIs.SchemaTextBox();
            this.vGroupMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupMain
            // 
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.vCheckBox1);
            this.vGroupMain.Controls.Add(this.vCarte);
            this.vGroupMain.Controls.Add(this.bListView1);
            this.vGroupMain.Controls.Add(this.vCheckBoxMonnaie);
            this.vGroupMain.Controls.Add(this.avRechFileMonnaie);
            this.vGroupMain.Controls.Add(this.vLabelModeRegl);
            this.vGroupMain.Controls.Add(this.vLabelLibelleCourt);
            this.vGroupMain.Controls.Add(this.schemaTextBoxCourt);
            this.vGroupMain.Controls.Add(this.vLabelLibelle);
            this.vGroupMain.Controls.Add(this.schemaTextBoxLibelle);
            this.vGroupMain.Controls.Add(this.schemaTextBoxAbrev);
            this.vGroupMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupMain.Location = new System.Drawing.Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(311, 226);
            this.vGroupMain.TabIndex = 0;
            this.vGroupMain.TabStop = false;
            this.vGroupMain.Text = "Mode de règlement";
            // 
            // vCarte
            // 
            this.vCarte.AutoSize = true;
            this.vCarte.BackColor = System.Drawing.SystemColors.Control;
            this.vCarte.ImageFromIconPack = null;
            this.vCarte.Location = new System.Drawing.Point(9, 105);
            this.vCarte.Name = "vCarte";
            this.vCarte.Size = new System.Drawing.Size(95, 17);
            this.vCarte.TabIndex = 8;
            this.vCarte.Text = "&Carte de crédit";
            this.vCarte.UseVisualStyleBackColor = true;
            this.vCarte.CheckedChanged += new System.EventHandler(this.vCarte_CheckedChanged);
            // 
            // bListView1
            // 
            this.bListView1.AllowDrop = true;
            this.bListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListView1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListView1.ColorGrille = System.Drawing.Color.LightGray;
            this.bListView1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListView1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bListView1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListView1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
            this.bListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListView1.Location = new System.Drawing.Point(9, 128);
            this.bListView1.Name = "bListView1";
            this.bListView1.Size = new System.Drawing.Size(293, 92);
            this.bListView1.TabIndex = 9;
            this.bListView1.TailleHeader = 20;
            this.bListView1.Tailleligne = 18;
            this.bListView1.TailleSupHeader = 20;
            this.bListView1.Text = "bListView1";
            this.bListView1.TreeColumn = null;
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListView1;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Comportement du mode de règlement";
            this.bColumnHeader1.Width = 270;
            // 
            // vCheckBoxMonnaie
            // 
            this.vCheckBoxMonnaie.AutoSize = true;
            this.vCheckBoxMonnaie.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMonnaie.Checked = true;
            this.vCheckBoxMonnaie.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxMonnaie.ImageFromIconPack = null;
            this.vCheckBoxMonnaie.Location = new System.Drawing.Point(160, 61);
            this.vCheckBoxMonnaie.Name = "vCheckBoxMonnaie";
            this.vCheckBoxMonnaie.Size = new System.Drawing.Size(67, 17);
            this.vCheckBoxMonnaie.TabIndex = 6;
            this.vCheckBoxMonnaie.Text = "&Monnaie";
            this.vCheckBoxMonnaie.UseVisualStyleBackColor = true;
            this.vCheckBoxMonnaie.CheckedChanged += new System.EventHandler(this.vCheckBoxMonnaie_CheckedChanged);
            // 
            // avRechFileMonnaie
            // 
            this.avRechFileMonnaie.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFileMonnaie.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileMonnaie.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileMonnaie.IgnoreRef = "";
            this.avRechFileMonnaie.Location = new System.Drawing.Point(160, 79);
            this.avRechFileMonnaie.Name = "avRechFileMonnaie";
            this.avRechFileMonnaie.PreActiveRechereche = false;
            this.avRechFileMonnaie.Size = new System.Drawing.Size(145, 21);
            this.avRechFileMonnaie.TabIndex = 7;
            this.avRechFileMonnaie.TableToUse = AvTextBox.AvRechFile.table.Monnaie;
            this.avRechFileMonnaie.Titre = "";
            // 
            // vLabelModeRegl
            // 
            this.vLabelModeRegl.AutoSize = true;
            this.vLabelModeRegl.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelModeRegl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelModeRegl.Location = new System.Drawing.Point(6, 22);
            this.vLabelModeRegl.Name = "vLabelModeRegl";
            this.vLabelModeRegl.Size = new System.Drawing.Size(98, 13);
            this.vLabelModeRegl.TabIndex = 0;
            this.vLabelModeRegl.Text = "Mode de &règlement";
            // 
            // vLabelLibelleCourt
            // 
            this.vLabelLibelleCourt.AutoSize = true;
            this.vLabelLibelleCourt.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLibelleCourt.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLibelleCourt.Location = new System.Drawing.Point(6, 62);
            this.vLabelLibelleCourt.Name = "vLabelLibelleCourt";
            this.vLabelLibelleCourt.Size = new System.Drawing.Size(64, 13);
            this.vLabelLibelleCourt.TabIndex = 4;
            this.vLabelLibelleCourt.Text = "Libellé c&ourt";
            // 
            // schemaTextBoxCourt
            // 
            this.schemaTextBoxCourt.Champs = "libellecourt";
            this.schemaTextBoxCourt.FileSchema = this.TableSchema;
            this.schemaTextBoxCourt.ForceColor = false;
            this.schemaTextBoxCourt.Location = new System.Drawing.Point(9, 80);
            this.schemaTextBoxCourt.Name = "schemaTextBoxCourt";
            this.schemaTextBoxCourt.Size = new System.Drawing.Size(145, 20);
            this.schemaTextBoxCourt.TabIndex = 5;
            // 
            // vLabelLibelle
            // 
            this.vLabelLibelle.AutoSize = true;
            this.vLabelLibelle.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLibelle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLibelle.Location = new System.Drawing.Point(157, 22);
            this.vLabelLibelle.Name = "vLabelLibelle";
            this.vLabelLibelle.Size = new System.Drawing.Size(77, 13);
            this.vLabelLibelle.TabIndex = 2;
            this.vLabelLibelle.Text = "&Libellé complet";
            // 
            // schemaTextBoxLibelle
            // 
            this.schemaTextBoxLibelle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextBoxLibelle.Champs = "libelle";
            this.schemaTextBoxLibelle.FileSchema = this.TableSchema;
            this.schemaTextBoxLibelle.ForceColor = false;
            this.schemaTextBoxLibelle.Location = new System.Drawing.Point(160, 39);
            this.schemaTextBoxLibelle.Name = "schemaTextBoxLibelle";
            this.schemaTextBoxLibelle.Size = new System.Drawing.Size(145, 20);
            this.schemaTextBoxLibelle.TabIndex = 3;
            // 
            // schemaTextBoxAbrev
            // 
            this.schemaTextBoxAbrev.Champs = "type_reg";
            this.schemaTextBoxAbrev.Enabled = false;
            this.schemaTextBoxAbrev.FileSchema = this.TableSchema;
            this.schemaTextBoxAbrev.ForceColor = false;
            this.schemaTextBoxAbrev.Location = new System.Drawing.Point(9, 39);
            this.schemaTextBoxAbrev.Name = "schemaTextBoxAbrev";
            this.schemaTextBoxAbrev.Size = new System.Drawing.Size(145, 20);
            this.schemaTextBoxAbrev.TabIndex = 1;
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(160, 106);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(102, 17);
            this.vCheckBox1.TabIndex = 10;
            this.vCheckBox1.Text = "&Remise aveugle";
            this.vToolTip.SetToolTip(this.vCheckBox1, "le montant est demander lors de la remise en banque en aveugle");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            // 
            // ParamModeReglModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupMain);
            this.Name = "ParamModeReglModif";
            this.Size = new System.Drawing.Size(311, 226);
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MelnoBex.VLabel vLabelLibelle;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLibelle;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxAbrev;
        private MelnoBex.VLabel vLabelLibelleCourt;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxCourt;
        private MelnoBex.VGroupBox vGroupMain;
        private MelnoBex.VLabel vLabelModeRegl;
        private AvTextBox.AvRechFile avRechFileMonnaie;
        private MelnoBex.VCheckBox vCheckBoxMonnaie;
        private Listes.BListView bListView1;
        private Listes.BColumnHeader bColumnHeader1;
        private MelnoBex.VCheckBox vCarte;
        private MelnoBex.VCheckBox vCheckBox1;
    }
}
