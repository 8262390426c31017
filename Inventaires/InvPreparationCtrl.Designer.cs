namespace Inventaires
{
	partial class InvPreparationCtrl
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
			this.avDate1 = new ObnoTor.AvDate();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vLabel2 = new MelnoBex.VLabel();
			this.vTextBox1 = new LienSGBDM.UIs.SchemaTextBox();
			this.fileSchema1 = new LienSGBDM.UIs.FileSchema(this.components);
			this.vCheckBoxKeepQty = new MelnoBex.VCheckBox();
			this.filtersControl1 = new ExtractionWindow.FiltersControl();
			this.vGroupBox1 = new MelnoBex.VGroupBox();
			this.vGroupBox2 = new MelnoBex.VGroupBox();
			this.vCheckBoxInvPrivate = new MelnoBex.VCheckBox();
			this.vGroupBox1.SuspendLayout();
			this.vGroupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// avDate1
			// 
			this.avDate1.BackColor = System.Drawing.SystemColors.Control;
			this.avDate1.DateMin = null;
			this.avDate1.Location = new System.Drawing.Point(17, 42);
			this.avDate1.Name = "avDate1";
			this.avDate1.Size = new System.Drawing.Size(101, 21);
			this.avDate1.TabIndex = 1;
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(14, 23);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(110, 16);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "Date de l\'inventaire";
			// 
			// vLabel2
			// 
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(134, 23);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(116, 16);
			this.vLabel2.TabIndex = 2;
			this.vLabel2.Text = "Libellé de l\'inventaire";
			// 
			// vTextBox1
			// 
			this.vTextBox1.Champs = "libelle";
			this.vTextBox1.FileSchema = this.fileSchema1;
			this.vTextBox1.ForceColor = false;
			this.vTextBox1.Location = new System.Drawing.Point(137, 42);
			this.vTextBox1.Name = "vTextBox1";
			this.vTextBox1.Size = new System.Drawing.Size(359, 20);
			this.vTextBox1.TabIndex = 3;
			// 
			// fileSchema1
			// 
			this.fileSchema1.Table = "invent";
			// 
			// vCheckBoxKeepQty
			// 
			this.vCheckBoxKeepQty.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vCheckBoxKeepQty.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxKeepQty.ImageFromIconPack = null;
			this.vCheckBoxKeepQty.Location = new System.Drawing.Point(0, 524);
			this.vCheckBoxKeepQty.Name = "vCheckBoxKeepQty";
			this.vCheckBoxKeepQty.Size = new System.Drawing.Size(208, 16);
			this.vCheckBoxKeepQty.TabIndex = 2;
			this.vCheckBoxKeepQty.Text = "Conserver les quantités saisies";
			this.vCheckBoxKeepQty.UseVisualStyleBackColor = true;
			// 
			// filtersControl1
			// 
			this.filtersControl1.BackColor = System.Drawing.SystemColors.Control;
			this.filtersControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filtersControl1.ExtractComponent = null;
			this.filtersControl1.Location = new System.Drawing.Point(6, 19);
			this.filtersControl1.MinimumSize = new System.Drawing.Size(507, 205);
			this.filtersControl1.Name = "filtersControl1";
			this.filtersControl1.Size = new System.Drawing.Size(579, 410);
			this.filtersControl1.TabIndex = 0;
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.avDate1);
			this.vGroupBox1.Controls.Add(this.vLabel1);
			this.vGroupBox1.Controls.Add(this.vLabel2);
			this.vGroupBox1.Controls.Add(this.vTextBox1);
			this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(591, 77);
			this.vGroupBox1.TabIndex = 0;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Informations sur l\'inventaire";
			// 
			// vGroupBox2
			// 
			this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox2.Controls.Add(this.filtersControl1);
			this.vGroupBox2.Location = new System.Drawing.Point(0, 83);
			this.vGroupBox2.Name = "vGroupBox2";
			this.vGroupBox2.Padding = new System.Windows.Forms.Padding(6);
			this.vGroupBox2.Size = new System.Drawing.Size(591, 435);
			this.vGroupBox2.TabIndex = 1;
			this.vGroupBox2.TabStop = false;
			this.vGroupBox2.Text = "Données concernées par l\'inventaire";
			// 
			// vCheckBoxInvPrivate
			// 
			this.vCheckBoxInvPrivate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vCheckBoxInvPrivate.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxInvPrivate.ImageFromIconPack = null;
			this.vCheckBoxInvPrivate.Location = new System.Drawing.Point(167, 524);
			this.vCheckBoxInvPrivate.Name = "vCheckBoxInvPrivate";
			this.vCheckBoxInvPrivate.Size = new System.Drawing.Size(418, 16);
			this.vCheckBoxInvPrivate.TabIndex = 3;
			this.vCheckBoxInvPrivate.Text = "Inventaire privé (NE SERA PAS CONSERVE EN CAS DE SYNCHRONISATION)";
			this.vCheckBoxInvPrivate.UseVisualStyleBackColor = true;
			// 
			// InvPreparationCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vCheckBoxInvPrivate);
			this.Controls.Add(this.vCheckBoxKeepQty);
			this.Controls.Add(this.vGroupBox2);
			this.Controls.Add(this.vGroupBox1);
			this.Name = "InvPreparationCtrl";
			this.Size = new System.Drawing.Size(591, 540);
			this.vGroupBox1.ResumeLayout(false);
			this.vGroupBox1.PerformLayout();
			this.vGroupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private ObnoTor.AvDate avDate1;
		private MelnoBex.VLabel vLabel1;
		private MelnoBex.VLabel vLabel2;
		private LienSGBDM.UIs.SchemaTextBox vTextBox1;
		private MelnoBex.VCheckBox vCheckBoxKeepQty;
		private ExtractionWindow.FiltersControl filtersControl1;
		private MelnoBex.VGroupBox vGroupBox1;
		private MelnoBex.VGroupBox vGroupBox2;
		private LienSGBDM.UIs.FileSchema fileSchema1;
		private MelnoBex.VCheckBox vCheckBoxInvPrivate;

	}
}
