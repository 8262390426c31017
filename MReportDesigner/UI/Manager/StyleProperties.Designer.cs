namespace MReportDesigner.UI.Manager
{
    partial class StyleProperties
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
            this.vGroupBox2 = new MelnoBex.VGroupBox();
            this.vCheckBox5 = new MelnoBex.VCheckBox();
            this.vCheckBox4 = new MelnoBex.VCheckBox();
            this.vCheckBox2 = new MelnoBex.VCheckBox();
            this.vCheckBox1 = new MelnoBex.VCheckBox();
            this.avCouleurs2 = new AvTextBox.AvCouleurs();
            this.avCouleurs1 = new AvTextBox.AvCouleurs();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vLabel2 = new MelnoBex.VLabel();
            this.vGroupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.Controls.Add(this.vCheckBox5);
            this.vGroupBox2.Controls.Add(this.vCheckBox4);
            this.vGroupBox2.Controls.Add(this.vCheckBox2);
            this.vGroupBox2.Controls.Add(this.vCheckBox1);
            this.vGroupBox2.Controls.Add(this.avCouleurs2);
            this.vGroupBox2.Controls.Add(this.avCouleurs1);
            this.vGroupBox2.Controls.Add(this.vLabel3);
            this.vGroupBox2.Controls.Add(this.vLabel2);
            this.vGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(295, 101);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Couleur et texte";
            // 
            // vCheckBox5
            // 
            this.vCheckBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox5.ImageFromIconPack = null;
            this.vCheckBox5.Location = new System.Drawing.Point(86, 77);
            this.vCheckBox5.Name = "vCheckBox5";
            this.vCheckBox5.Size = new System.Drawing.Size(75, 18);
            this.vCheckBox5.TabIndex = 5;
            this.vCheckBox5.Text = "Souligné";
            this.vCheckBox5.UseVisualStyleBackColor = true;
            this.vCheckBox5.CheckedChanged += new System.EventHandler(this.vCheckBox5_CheckedChanged);
            // 
            // vCheckBox4
            // 
            this.vCheckBox4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox4.ImageFromIconPack = null;
            this.vCheckBox4.Location = new System.Drawing.Point(27, 76);
            this.vCheckBox4.Name = "vCheckBox4";
            this.vCheckBox4.Size = new System.Drawing.Size(57, 18);
            this.vCheckBox4.TabIndex = 4;
            this.vCheckBox4.Text = "Barré";
            this.vCheckBox4.UseVisualStyleBackColor = true;
            this.vCheckBox4.CheckedChanged += new System.EventHandler(this.vCheckBox4_CheckedChanged);
            // 
            // vCheckBox2
            // 
            this.vCheckBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox2.ImageFromIconPack = null;
            this.vCheckBox2.Location = new System.Drawing.Point(167, 76);
            this.vCheckBox2.Name = "vCheckBox2";
            this.vCheckBox2.Size = new System.Drawing.Size(55, 19);
            this.vCheckBox2.TabIndex = 6;
            this.vCheckBox2.Text = "Gras";
            this.vCheckBox2.UseVisualStyleBackColor = true;
            this.vCheckBox2.CheckedChanged += new System.EventHandler(this.vCheckBox2_CheckedChanged);
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(228, 77);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(62, 18);
            this.vCheckBox1.TabIndex = 7;
            this.vCheckBox1.Text = "Italique";
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // avCouleurs2
            // 
            this.avCouleurs2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avCouleurs2.BackColor = System.Drawing.SystemColors.Control;
            this.avCouleurs2.Color = System.Drawing.Color.White;
            this.avCouleurs2.DefaultColor = System.Drawing.Color.Empty;
            this.avCouleurs2.Location = new System.Drawing.Point(200, 19);
            this.avCouleurs2.Name = "avCouleurs2";
            this.avCouleurs2.Size = new System.Drawing.Size(89, 22);
            this.avCouleurs2.TabIndex = 1;
            this.avCouleurs2.DataChanged += new System.EventHandler(this.avCouleurs2_DataChanged);
            // 
            // avCouleurs1
            // 
            this.avCouleurs1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avCouleurs1.BackColor = System.Drawing.SystemColors.Control;
            this.avCouleurs1.Color = System.Drawing.Color.White;
            this.avCouleurs1.DefaultColor = System.Drawing.Color.Empty;
            this.avCouleurs1.Location = new System.Drawing.Point(200, 47);
            this.avCouleurs1.Name = "avCouleurs1";
            this.avCouleurs1.Size = new System.Drawing.Size(89, 22);
            this.avCouleurs1.TabIndex = 3;
            this.avCouleurs1.DataChanged += new System.EventHandler(this.avCouleurs1_DataChanged);
            // 
            // vLabel3
            // 
            this.vLabel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(9, 47);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(185, 22);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "Couleur de fond";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(9, 19);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(185, 22);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "Couleur d\'écriture";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StyleProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBox2);
            this.Name = "StyleProperties";
            this.Size = new System.Drawing.Size(295, 102);
            this.vGroupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private MelnoBex.VGroupBox vGroupBox2;
        private MelnoBex.VCheckBox vCheckBox5;
        private MelnoBex.VCheckBox vCheckBox4;
        private MelnoBex.VCheckBox vCheckBox2;
        private MelnoBex.VCheckBox vCheckBox1;
        private AvTextBox.AvCouleurs avCouleurs2;
        private AvTextBox.AvCouleurs avCouleurs1;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VLabel vLabel2;
    }
}
