/*
 * Shows a small fixed dialog filled with the current name. Both buttons close it, and their
 * DialogResult values tell the caller whether to read CollectionName.
 */
using System;
using System.Windows.Forms;
using LoadResources;

namespace SqlPhotosCollection
{
	/// <summary>
	/// Saisie du nom d'un diaporama (menu Renommer du diaporama). CollectionName rend le nom saisi
	/// quand la fenêtre se ferme sur Valider.
	/// </summary>
	public class SqlSequenceName : ObnoTor.VForm
	{
		private MelnoBex.VTextBox vTextBoxNom;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateOK;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateCancel;

		public SqlSequenceName(string Nom)
		{
			InitializeComponent();
			vTextBoxNom.Text = Nom;
		}

		/// <summary>
		/// Nom saisi pour le diaporama
		/// </summary>
		public string CollectionName
		{
			// Surrounding spaces are dropped, so a name made only of spaces comes back as an empty
			// string.
			get { return vTextBoxNom.Text.Trim(); }
		}

		private void vButtonTemplateOK_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void vButtonTemplateCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void InitializeComponent()
		{
			vTextBoxNom = new MelnoBex.VTextBox();
			vButtonTemplateOK = new MelnoBex.Templates.VButtonTemplate();
			vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
			SuspendLayout();
			// 
			// vTextBoxNom
			// 
			vTextBoxNom.Location = new System.Drawing.Point(12, 12);
			vTextBoxNom.Name = "vTextBoxNom";
			vTextBoxNom.Size = new System.Drawing.Size(277, 20);
			vTextBoxNom.TabIndex = 0;
			// 
			// vButtonTemplateOK
			// 
			vButtonTemplateOK.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			vButtonTemplateOK.DialogResult = DialogResult.OK;
			vButtonTemplateOK.Location = new System.Drawing.Point(133, 44);
			vButtonTemplateOK.Name = "vButtonTemplateOK";
			vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
			vButtonTemplateOK.TabIndex = 1;
			vButtonTemplateOK.Text = "&Valider";
			vButtonTemplateOK.Click += new EventHandler(vButtonTemplateOK_Click);
			// 
			// vButtonTemplateCancel
			// 
			vButtonTemplateCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			vButtonTemplateCancel.DialogResult = DialogResult.Cancel;
			vButtonTemplateCancel.Location = new System.Drawing.Point(214, 44);
			vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
			vButtonTemplateCancel.TabIndex = 2;
			vButtonTemplateCancel.Text = "&Annuler";
			vButtonTemplateCancel.Click += new EventHandler(vButtonTemplateCancel_Click);
			// 
			// SqlSequenceName
			// 
			this.AcceptButton = vButtonTemplateOK;
			this.CancelButton = vButtonTemplateCancel;
			this.ClientSize = new System.Drawing.Size(301, 79);
			this.Controls.Add(vTextBoxNom);
			this.Controls.Add(vButtonTemplateOK);
			this.Controls.Add(vButtonTemplateCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SqlSequenceName";
			this.Text = LoadPack.Translate("Nom du diaporama");
			ResumeLayout(false);
		}
	}
}
