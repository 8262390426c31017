namespace AvControl
{
    partial class AvNotation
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
            this.vStar1 = (new MelnoBex.VPictureBox());
            this.vStar2 = (new MelnoBex.VPictureBox());
            this.vStar3 = (new MelnoBex.VPictureBox());
            this.vStar4 = (new MelnoBex.VPictureBox());
            this.vStar5 = (new MelnoBex.VPictureBox());
            ((System.ComponentModel.ISupportInitialize)(this.vStar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vStar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vStar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vStar4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vStar5)).BeginInit();
            this.SuspendLayout();
            //
            // vStar1
            //
            this.vStar1.ImageFromIconPack = "Star_nb16";
            this.vStar1.Location = new System.Drawing.Point(0, 0);
            this.vStar1.Name = "vStar1";
            this.vStar1.Size = new System.Drawing.Size(13, 13);
            this.vStar1.TabIndex = 0;
            this.vStar1.TabStop = false;
            this.vStar1.Tag = "1";
            this.vStar1.MouseLeave += new System.EventHandler(this.vStar_MouseLeave);
            this.vStar1.Click += new System.EventHandler(this.vStar_Click);
            this.vStar1.MouseEnter += new System.EventHandler(this.vStar_MouseEnter);
            //
            // vStar2
            //
            this.vStar2.ImageFromIconPack = "Star_nb16";
            this.vStar2.Location = new System.Drawing.Point(19, 0);
            this.vStar2.Name = "vStar2";
            this.vStar2.Size = new System.Drawing.Size(13, 13);
            this.vStar2.TabIndex = 1;
            this.vStar2.TabStop = false;
            this.vStar2.Tag = "2";
            this.vStar2.MouseLeave += new System.EventHandler(this.vStar_MouseLeave);
            this.vStar2.Click += new System.EventHandler(this.vStar_Click);
            this.vStar2.MouseEnter += new System.EventHandler(this.vStar_MouseEnter);
            //
            // vStar3
            //
            this.vStar3.ImageFromIconPack = "Star_nb16";
            this.vStar3.Location = new System.Drawing.Point(38, 0);
            this.vStar3.Name = "vStar3";
            this.vStar3.Size = new System.Drawing.Size(13, 13);
            this.vStar3.TabIndex = 2;
            this.vStar3.TabStop = false;
            this.vStar3.Tag = "3";
            this.vStar3.MouseLeave += new System.EventHandler(this.vStar_MouseLeave);
            this.vStar3.Click += new System.EventHandler(this.vStar_Click);
            this.vStar3.MouseEnter += new System.EventHandler(this.vStar_MouseEnter);
            //
            // vStar4
            //
            this.vStar4.ImageFromIconPack = "Star_nb16";
            this.vStar4.Location = new System.Drawing.Point(57, 0);
            this.vStar4.Name = "vStar4";
            this.vStar4.Size = new System.Drawing.Size(13, 13);
            this.vStar4.TabIndex = 3;
            this.vStar4.TabStop = false;
            this.vStar4.Tag = "4";
            this.vStar4.MouseLeave += new System.EventHandler(this.vStar_MouseLeave);
            this.vStar4.Click += new System.EventHandler(this.vStar_Click);
            this.vStar4.MouseEnter += new System.EventHandler(this.vStar_MouseEnter);
            //
            // vStar5
            //
            this.vStar5.ImageFromIconPack = "Star_nb16";
            this.vStar5.Location = new System.Drawing.Point(76, 0);
            this.vStar5.Name = "vStar5";
            this.vStar5.Size = new System.Drawing.Size(13, 13);
            this.vStar5.TabIndex = 4;
            this.vStar5.TabStop = false;
            this.vStar5.Tag = "5";
            this.vStar5.MouseLeave += new System.EventHandler(this.vStar_MouseLeave);
            this.vStar5.Click += new System.EventHandler(this.vStar_Click);
            this.vStar5.MouseEnter += new System.EventHandler(this.vStar_MouseEnter);
            //
            // AvNotation
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vStar5);
            this.Controls.Add(this.vStar4);
            this.Controls.Add(this.vStar3);
            this.Controls.Add(this.vStar2);
            this.Controls.Add(this.vStar1);
            this.MaximumSize = new System.Drawing.Size(90, 13);
            this.MinimumSize = new System.Drawing.Size(90, 13);
            this.Name = "AvNotation";
            this.Size = new System.Drawing.Size(90, 13);
            ((System.ComponentModel.ISupportInitialize)(this.vStar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vStar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vStar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vStar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vStar5)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private MelnoBex.VPictureBox vStar1;
        private MelnoBex.VPictureBox vStar2;
        private MelnoBex.VPictureBox vStar3;
        private MelnoBex.VPictureBox vStar4;
        private MelnoBex.VPictureBox vStar5;
    }
}
