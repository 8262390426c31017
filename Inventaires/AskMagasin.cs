/*
 * Shows a store lookup preselected with the current service's store, and exposes the choice
 * through No_Magasin, which reads and writes the lookup directly. Validating closes the dialog
 * only when the lookup accepts the store as existing; otherwise the OK result is withdrawn so the
 * dialog stays open.
 */
using System;
using ObnoTor;
using TelleLio;
using AvTextBox;
using DesignProgress;
using FicheStock;
using IOLicence;
using Listes;
using LoadResources;
using LienSGBDM;
using Parametre;
using RepClient;
using RepGestionBase;
using RepGestionSQL;
using SaisieCodeBarres;
using TemplateObjet;
using MelnoBex;
using MelnoBex.Templates;

namespace Inventaires
{	
	/// <summary>
	/// Asks which store a barcode count belongs to; the caller reads No_Magasin.
	/// </summary>
	public class AskMagasin : ObnoTor.VForm
	{

		private MelnoBex.Templates.VExplainations vExplainations1;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateCancel;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateOK;
		private AvTextBox.AvRechFile avRechFile1;
		private MelnoBex.VGroupBox vGroupBox1;

		public string No_Magasin
		{
			get 
			{
				return avRechFile1.Choix;
			}
			set
			{
				avRechFile1.Choix = value;
			}
		}

		private System.ComponentModel.IContainer components = null;

		public AskMagasin()
		{
            InitializeComponent();
			// Preselects the store of the current service.
			avRechFile1.Choix = SGBDM.Replicateur.CurrentService.NoMagasin;
		}

		/// <summary>
		/// Focus goes to the lookup once shown, so the user can type straight away.
		/// </summary>
		private void AskMagasin_Shown(object sender, System.EventArgs e)
		{
			avRechFile1.Focus();
		}

		private void vButtonTemplateOK_Click(object sender, System.EventArgs e)
		{
			// The choice must be an existing store; on failure the lookup regains focus.
			if( avRechFile1.CheckMustExist(true) )
			{
				this.Close();
			}
			else
			{
				// The OK button carries DialogResult.OK; resetting it to None keeps a modal dialog
				// from closing on this click.
				this.DialogResult = System.Windows.Forms.DialogResult.None;
				avRechFile1.Focus();
			}
		}

		private void vButtonTemplateCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Enter triggers vButtonTemplateOK and Escape triggers vButtonTemplateCancel, through
		/// AcceptButton and CancelButton set below; the lookup searches the Magasin table.
		/// </summary>
		private void InitializeComponent()
		{
			vExplainations1 = new MelnoBex.Templates.VExplainations();
			vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
			vButtonTemplateOK = new MelnoBex.Templates.VButtonTemplate();
			avRechFile1 = new AvTextBox.AvRechFile();
			vGroupBox1 = new MelnoBex.VGroupBox();
			this.vGroupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// vExplainations1
			// 
			this.vExplainations1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
			vExplainations1.Image = null;
			vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			vExplainations1.Location = new System.Drawing.Point(12, 9);
			vExplainations1.Name = "vExplainations1";
			vExplainations1.Size = new System.Drawing.Size(277, 43);
			vExplainations1.TabIndex = 0;
			vExplainations1.Text = "Sélectionnez le magasin pour lequel cette saisie se rapporte, puis cliquez sur le bouton valider pour procéder à la saisie des codes barres...";
			vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// vButtonTemplateCancel
			// 
			this.vButtonTemplateCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			vButtonTemplateCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			vButtonTemplateCancel.IconSize = 32;
			vButtonTemplateCancel.Image = null;
			this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			vButtonTemplateCancel.ImageFromIconPack = "Annuler";
			vButtonTemplateCancel.Location = new System.Drawing.Point(214, 129);
			this.vButtonTemplateCancel.MultiLineLabel = true;
			vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
			vButtonTemplateCancel.TabIndex = 3;
			vButtonTemplateCancel.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "");
			this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
			vButtonTemplateCancel.Click += new System.EventHandler(vButtonTemplateCancel_Click);
			// 
			// vButtonTemplateOK
			// 
			this.vButtonTemplateOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			vButtonTemplateOK.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			vButtonTemplateOK.IconSize = 32;
			vButtonTemplateOK.Image = null;
			this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			vButtonTemplateOK.ImageFromIconPack = "Ok";
			vButtonTemplateOK.Location = new System.Drawing.Point(133, 129);
			this.vButtonTemplateOK.MultiLineLabel = true;
			vButtonTemplateOK.Name = "vButtonTemplateOK";
			vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
			vButtonTemplateOK.TabIndex = 2;
			vButtonTemplateOK.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonTemplateOK, "");
			this.vButtonTemplateOK.UseVisualStyleBackColor = true;
			vButtonTemplateOK.Click += new System.EventHandler(vButtonTemplateOK_Click);
			// 
			// avRechFile1
			// 
			avRechFile1.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFile1.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFile1.IgnoreRef = "";
			avRechFile1.Location = new System.Drawing.Point(6, 19);
			avRechFile1.Name = "avRechFile1";
			avRechFile1.Size = new System.Drawing.Size(262, 21);
			avRechFile1.TabIndex = 3;
			this.avRechFile1.TableToUse = AvTextBox.AvRechFile.table.Magasin;
			avRechFile1.Titre = "";
			this.vToolTip.SetToolTip(this.avRechFile1, "");
			// 
			// vGroupBox1
			// 
			vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(avRechFile1);
			vGroupBox1.Location = new System.Drawing.Point(15, 64);
			vGroupBox1.Name = "vGroupBox1";
			vGroupBox1.Size = new System.Drawing.Size(274, 50);
			vGroupBox1.TabIndex = 4;
			vGroupBox1.TabStop = false;
			vGroupBox1.Text = "Magasin de saisie";
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			// 
			// AskMagasin
			// 
			this.AcceptButton = this.vButtonTemplateOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonTemplateCancel;
			this.ClientSize = new System.Drawing.Size(301, 164);
			this.Controls.Add(vGroupBox1);
			this.Controls.Add(this.vButtonTemplateOK);
			this.Controls.Add(this.vButtonTemplateCancel);
			this.Controls.Add(this.vExplainations1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AskMagasin";
			this.Text = "Magasin de la saisie d\'inventaire";
			this.vToolTip.SetToolTip(this, "");
			this.Shown += new System.EventHandler(this.AskMagasin_Shown);
			this.vGroupBox1.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion
	}
}
