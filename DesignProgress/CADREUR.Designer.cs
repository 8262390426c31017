namespace DesignProgress
{
	partial class Cadreur
	{
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vPanel1 = new MelnoBex.VPanel();
            this.zoomeur1 = new DesignProgress.Zoomeur();
            this.vExplainations1 = new MelnoBex.Templates.VExplainations();
            this.vButton1 = new MelnoBex.VButton();
            this.vClose = new MelnoBex.Templates.VButtonTemplate();
            this.vOk = new MelnoBex.Templates.VButtonTemplate();
            this.vTrackBarH = new MelnoBex.VTrackBar();
            this.vTrackBarV = new MelnoBex.VTrackBar();
            this.vPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vTrackBarH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vTrackBarV)).BeginInit();
            this.SuspendLayout();
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.vPanel1.Controls.Add(this.zoomeur1);
            this.vPanel1.Location = new System.Drawing.Point(12, 43);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(450, 335);
            this.vPanel1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // zoomeur1
            // 
            this.zoomeur1.BackColor = System.Drawing.SystemColors.Control;
            this.zoomeur1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zoomeur1.Img = null;
            this.zoomeur1.Location = new System.Drawing.Point(0, 0);
            this.zoomeur1.Name = "zoomeur1";
            this.zoomeur1.Size = new System.Drawing.Size(446, 331);
            this.zoomeur1.SnapArea = new System.Drawing.Rectangle(0, 0, 100, 100);
            this.zoomeur1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.zoomeur1, "");
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(12, 9);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(495, 31);
            this.vExplainations1.TabIndex = 1;
            this.vExplainations1.Text = "Servez-vous de cet utilitaire pour positionner la partie de la photo que vous dés" +
                "irez découper :";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vExplainations1, "");
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButton1.IconSize = 32;
            this.vButton1.ImageFromIconPack = null;
            this.vButton1.Location = new System.Drawing.Point(12, 435);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(137, 23);
            this.vButton1.TabIndex = 4;
            this.vButton1.Text = "&Sélectionner une image";
            this.vToolTip.SetToolTip(this.vButton1, "");
            this.vButton1.UseVisualStyleBackColor = true;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // vClose
            // 
            this.vClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vClose.IconSize = 32;
            this.vClose.Image = null;
            this.vClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vClose.ImageFromIconPack = "Annuler";
            this.vClose.Location = new System.Drawing.Point(434, 435);
            this.vClose.MultiLineLabel = true;
            this.vClose.Name = "vClose";
            this.vClose.Size = new System.Drawing.Size(75, 23);
            this.vClose.TabIndex = 6;
            this.vClose.Text = "&Annuler";
            this.vToolTip.SetToolTip(this.vClose, "Annule la modification des données et revient aux valeurs précédentes");
            this.vClose.UseVisualStyleBackColor = true;
            this.vClose.Click += new System.EventHandler(this.vButtonTemplate1_Click);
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
            this.vOk.Location = new System.Drawing.Point(353, 435);
            this.vOk.MultiLineLabel = true;
            this.vOk.Name = "vOk";
            this.vOk.Size = new System.Drawing.Size(75, 23);
            this.vOk.TabIndex = 5;
            this.vOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vButtonTemplate2_Click);
            // 
            // vTrackBarH
            // 
            this.vTrackBarH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTrackBarH.LargeChange = 1;
            this.vTrackBarH.Location = new System.Drawing.Point(12, 384);
            this.vTrackBarH.Name = "vTrackBarH";
            this.vTrackBarH.Size = new System.Drawing.Size(450, 45);
            this.vTrackBarH.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vTrackBarH, "");
            this.vTrackBarH.Scroll += new System.EventHandler(this.vTrackBarH_Scroll);
            // 
            // vTrackBarV
            // 
            this.vTrackBarV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTrackBarV.LargeChange = 1;
            this.vTrackBarV.Location = new System.Drawing.Point(468, 45);
            this.vTrackBarV.Name = "vTrackBarV";
            this.vTrackBarV.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.vTrackBarV.Size = new System.Drawing.Size(45, 331);
            this.vTrackBarV.TabIndex = 2;
            this.vTrackBarV.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.vToolTip.SetToolTip(this.vTrackBarV, "");
            this.vTrackBarV.Scroll += new System.EventHandler(this.vTrackBarV_Scroll);
            // 
            // Cadreur
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vClose;
            this.ClientSize = new System.Drawing.Size(521, 470);
            this.Controls.Add(this.vTrackBarV);
            this.Controls.Add(this.vTrackBarH);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vClose);
            this.Controls.Add(this.vButton1);
            this.Controls.Add(this.vExplainations1);
            this.Controls.Add(this.vPanel1);
            this.MinimumSize = new System.Drawing.Size(333, 333);
            this.Name = "Cadreur";
            this.Text = "Cadreur de photos";
            this.vToolTip.SetToolTip(this, "");
            this.vPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vTrackBarH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vTrackBarV)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private MelnoBex.VPanel vPanel1;
        private Zoomeur zoomeur1;
        private MelnoBex.Templates.VExplainations vExplainations1;
        private MelnoBex.VButton vButton1;
        private MelnoBex.Templates.VButtonTemplate vClose;
        private MelnoBex.Templates.VButtonTemplate vOk;
        private MelnoBex.VTrackBar vTrackBarH;
        private MelnoBex.VTrackBar vTrackBarV;
	}
}
