/*
 * Dialog that lets the user pick a profile and reads that profile's rights string from the profil
 * table. The OK button starts an asynchronous scalar query through SQLReader. Its DatasTraitment
 * callback stores the result in LoadedRights for the caller to read after the dialog closes, and
 * its completion callback closes the form only when no error occurred.
 */
using System;
using System.Windows.Forms;
using MelnoBex;
using MelnoBex.Templates;
namespace AvControl
{
	internal class CopyRights : ObnoTor.VForm
	{
		#region " " + "CopyRights" + " -   "
		#region Variables

		private MelnoBex.Templates.VExplainations vExplainations1;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateOK;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateCancel;
		private AvTextBox.AvRechFile avRechFile1;
		private MelnoBex.VSeparator vSeparator1;

		/// <summary>
		/// Stays empty unless the query returned a result.
		/// </summary>
		public String LoadedRights = "";
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Constructeurs
		public CopyRights()
		{
			InitializeComponent();
		}
		#endregion
		#endregion

		#region " " + "CopyRights" + " - Private Virtual Functions & events "

		private void vButtonTemplateCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void vButtonTemplateOK_Click(object sender, EventArgs e)
		{
			// The query runs only when the chooser's CheckMustExist(true) check passes.
			if (avRechFile1.CheckMustExist(true))
			{
				// Doubles single quotes so the chosen profile number stays inside the quoted SQL
				// string literal.
				string profil = Convert.ToString((object)avRechFile1.Choix).Replace("'", "''");
				LienSGBDM.SQLReader reader = new LienSGBDM.SQLReader(RepGestionSQL.TypeQuery.Scalar, String.Format("SELECT rights FROM profil WHERE no_profil = '{0}'", profil));
				reader.Title = LoadResources.LoadPack.Translate("Lecture des droits du profil");
				reader.DatasTraitment += new LienSGBDM.SQLReader.DataTraitmentEventHandler(readRights_DatasTraitment);
				reader.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(readRights_TraitmentComplete);
				reader.BeginExecute(this, new object[0]);
			}
		}

		private void readRights_TraitmentComplete(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled)
		{
			// On error the dialog stays open, so the user can pick again or cancel.
			if (Error == null)
				this.Close();
		}

		private void readRights_DatasTraitment(LienSGBDM.SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
		{
			// Converts the scalar result to a string, so a missing value ends up as an empty
			// string or the text of whatever object is returned.
			LoadedRights = Convert.ToString(SqlDataResult.ScalarResult);
		}
		#endregion

		#region " " + "CopyRights" + " - Designer generated code "
		/// <summary>
		/// Libérer les ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.vExplainations1 = new MelnoBex.Templates.VExplainations();
			this.vButtonTemplateOK = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
			this.avRechFile1 = new AvTextBox.AvRechFile();
			this.vSeparator1 = new MelnoBex.VSeparator();
			this.SuspendLayout();
			// 
			// vExplainations1
			// 
			this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vExplainations1.ColorFix = true;
			this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations1.Image = null;
			this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations1.Location = new System.Drawing.Point(12, 9);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(331, 32);
			this.vExplainations1.TabIndex = 0;
			this.vExplainations1.Text = "Sélectionnez ci-dessous le profil dont il faut copier les droits pour l\'attribuer " +
				"au profil en cours d\'édition :";
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// vButtonTemplateOK
			// 
			this.vButtonTemplateOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplateOK.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			this.vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.vButtonTemplateOK.IconSize = 32;
			this.vButtonTemplateOK.Image = null;
			this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateOK.ImageFromIconPack = "Ok";
			this.vButtonTemplateOK.Location = new System.Drawing.Point(187, 99);
			this.vButtonTemplateOK.MultiLineLabel = true;
			this.vButtonTemplateOK.Name = "vButtonTemplateOK";
			this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateOK.TabIndex = 3;
			this.vButtonTemplateOK.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
			this.vButtonTemplateOK.UseVisualStyleBackColor = true;
			this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
			// 
			// vButtonTemplateCancel
			// 
			this.vButtonTemplateCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplateCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplateCancel.IconSize = 32;
			this.vButtonTemplateCancel.Image = null;
			this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
			this.vButtonTemplateCancel.Location = new System.Drawing.Point(268, 99);
			this.vButtonTemplateCancel.MultiLineLabel = true;
			this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateCancel.TabIndex = 4;
			this.vButtonTemplateCancel.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
			this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
			// 
			// avRechFile1
			// 
			this.avRechFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avRechFile1.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFile1.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFile1.IgnoreRef = "";
			this.avRechFile1.Location = new System.Drawing.Point(30, 53);
			this.avRechFile1.Name = "avRechFile1";
			this.avRechFile1.PreActiveRechereche = false;
			this.avRechFile1.Size = new System.Drawing.Size(313, 21);
			this.avRechFile1.SqlAddTable = "profil";
			this.avRechFile1.SqlChampDeReference = "no_profil";
			this.avRechFile1.TabIndex = 1;
			this.avRechFile1.TableToUse = AvTextBox.AvRechFile.table.Profils;
			this.avRechFile1.Titre = "";
			this.vToolTip.SetToolTip(this.avRechFile1, "");
			// 
			// vSeparator1
			// 
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.Location = new System.Drawing.Point(12, 86);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(331, 10);
			this.vSeparator1.TabIndex = 2;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// CopyRights
			// 
			this.AcceptButton = this.vButtonTemplateOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonTemplateCancel;
			this.ClientSize = new System.Drawing.Size(355, 134);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.avRechFile1);
			this.Controls.Add(this.vButtonTemplateCancel);
			this.Controls.Add(this.vButtonTemplateOK);
			this.Controls.Add(this.vExplainations1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CopyRights";
			this.Text = "Copier les droits depuis un autre profil";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	}
}
