/*
 * Dialog that fetches certificates for the current licence from a remote service and lets the user
 * pick one. The constructor hands GetCertificates to the list as its fill delegate.
 * GetCertificates posts the licence credentials over HTTPS and turns each valid response line into
 * a row that keeps the parsed certificate object. Valid copies the selected row's certificate into
 * ChoosedCertificate and then closes the dialog. Cancel closes without setting it.
 */
using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ObnoTor;
using Listes;
using MelnoBex;
using MelnoBex.Templates;

namespace Parametrage.Replication
{
	public class StoreCertificatesChooser : VForm
	{
		private VExplainations vExplainations1;
		private ListeAvecBouton listeAvecBouton1;
		private VButtonTemplate vButtonTemplateCancel;
		private VButtonTemplate vButtonTemplateValid;
		private BColumnHeader bColumnHeader1;
		private BColumnHeader bColumnHeader2;
		private BColumnHeader bColumnHeader3;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Result of the dialog; it stays null unless Valid is clicked while a selection is valid.
		/// </summary>
		public X509Certificate2 ChoosedCertificate=null;

		public StoreCertificatesChooser()
		{
			InitializeComponent();

			// The direct handler call sets the Valid button's enabled state before the user
			// changes the selection.
			this.listeAvecBouton1.ThreadStart=new ListeAvecBouton.ListDelegateOrder(GetCertificates);
			listeAvecBouton1_SelectedIndexChanged(this,EventArgs.Empty);
		}

		private void vButtonTemplateCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void vButtonTemplateValid_Click(object sender, EventArgs e)
		{
			if (this.listeAvecBouton1.SelectValide())
			{
				// Slot 3 is the fourth module added in GetCertificates, which holds the
				// X509Certificate2 object rather than text.
				ChoosedCertificate=(X509Certificate2)this.listeAvecBouton1.Items[this.listeAvecBouton1.Selected].data[3].donnee;
			}
			this.Close();
		}

		private void listeAvecBouton1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.listeAvecBouton1.SelectValide())
			{
				this.vButtonTemplateValid.Enabled=true;
			}
			else
			{
				this.vButtonTemplateValid.Enabled=false;
			}
		}

		private void GetCertificates(ref BListViewItem IndexSelectionne,BListViewItemCollection Items)
		{
			// Clearing first means that with no licence the list ends up empty instead of keeping
			// old rows.
			Items.Clear();
			IOLicence.IOLicence licence= LienSGBDM.SGBDM.Replicateur.CurrentLicence;
			if (licence!=null)
			{
				WebClient client=new WebClient();
				System.Collections.Specialized.NameValueCollection POSTparam=new System.Collections.Specialized.NameValueCollection();
				POSTparam.Add("action","certificates");
				POSTparam.Add("licence_id",licence.LicenceID);
				POSTparam.Add("passphrase",licence.Passphrase);
				// Bypassing the cache forces a fresh answer from the service on every fill.
				client.CachePolicy=new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.BypassCache);
				string rep=System.Text.Encoding.UTF8.GetString(client.UploadValues("https://licences.example/licence-validation/".Replace("http:","https:"),"POST",POSTparam));
				// Splitting on both CR and LF leaves empty entries between CRLF pairs, which the
				// empty-string test below skips.
				string[] lrep=rep.Split('\n','\r');
				foreach(string buf in lrep)
				{
					if (buf!="")
					{
						string[] param=buf.Split(';');
						// Lines have the form field0;base64 text;base64 certificate, and a line is
						// dropped if it has fewer than three fields or an empty certificate field.
						// For example, a second field of Qg== is shown as B.
						if (param.Length>2 && param[2]!="")
						{
							X509Certificate2 cert=new X509Certificate2(Convert.FromBase64String(param[2]));
							// The first three modules follow the column headers, and the
							// certificate goes in a fourth module with no header so it can be
							// retrieved later.
							BListViewItem item=new BListViewItem(
								new BListViewModule(cert.Subject),
								new BListViewModule(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(param[1]))),
								new BListViewModule(param[0]),
								new BListViewModule(cert)
								);
							Items.Add(item);
						}
					}
				}
			}
		}
		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StoreCertificatesChooser));
			this.vExplainations1 = new MelnoBex.Templates.VExplainations();
			this.listeAvecBouton1 = new Listes.ListeAvecBouton();
			this.vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonTemplateValid = new MelnoBex.Templates.VButtonTemplate();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.bColumnHeader3 = new Listes.BColumnHeader();
			this.SuspendLayout();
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
			this.vExplainations1.Size = new System.Drawing.Size(666, 32);
			this.vExplainations1.TabIndex = 0;
			this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// listeAvecBouton1
			// 
			this.listeAvecBouton1.AllowDrop = true;
			this.listeAvecBouton1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listeAvecBouton1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.listeAvecBouton1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.BCreer = null;
            this.listeAvecBouton1.BModifier = null;
            this.listeAvecBouton1.BSelect = null;
            this.listeAvecBouton1.BSupprimer = null;
			this.listeAvecBouton1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.listeAvecBouton1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.listeAvecBouton1.ColorGrille = System.Drawing.Color.LightGray;
			this.listeAvecBouton1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(231)), ((System.Byte)(237)), ((System.Byte)(245)));
			this.listeAvecBouton1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.listeAvecBouton1.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(185)), ((System.Byte)(203)), ((System.Byte)(231)));
			this.listeAvecBouton1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.listeAvecBouton1.Columns.AddRange(new BColumnHeader[] {
                                                                          this.bColumnHeader1,
                                                                          this.bColumnHeader2,
                                                                          this.bColumnHeader3});
			this.listeAvecBouton1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.listeAvecBouton1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.listeAvecBouton1.Location = new System.Drawing.Point(12, 44);
			this.listeAvecBouton1.Name = "listeAvecBouton1";
			this.listeAvecBouton1.SelectNiveauTree = 0;
			this.listeAvecBouton1.Size = new System.Drawing.Size(666, 195);
			this.listeAvecBouton1.TabIndex = 0;
			this.listeAvecBouton1.TailleHeader = 20;
			this.listeAvecBouton1.Tailleligne = 18;
			this.listeAvecBouton1.TailleSupHeader = 20;
			this.listeAvecBouton1.Text = "listeAvecBouton1";
			this.vToolTip.SetToolTip(this.listeAvecBouton1, "");
			this.listeAvecBouton1.TreeColumn = null;
			this.listeAvecBouton1.TypeFormSaisie = "";
			this.listeAvecBouton1.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.listeAvecBouton1_SelectedIndexChanged);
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
			this.vButtonTemplateCancel.Location = new System.Drawing.Point(603, 245);
			this.vButtonTemplateCancel.MultiLineLabel = true;
			this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateCancel.TabIndex = 1;
			this.vButtonTemplateCancel.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "");
			this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
			this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
			// 
			// vButtonTemplateValid
			// 
			this.vButtonTemplateValid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplateValid.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			this.vButtonTemplateValid.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.vButtonTemplateValid.IconSize = 32;
			this.vButtonTemplateValid.Image = null;
			this.vButtonTemplateValid.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateValid.ImageFromIconPack = "Ok";
			this.vButtonTemplateValid.Location = new System.Drawing.Point(522, 245);
			this.vButtonTemplateValid.MultiLineLabel = true;
			this.vButtonTemplateValid.Name = "vButtonTemplateValid";
			this.vButtonTemplateValid.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateValid.TabIndex = 2;
			this.vButtonTemplateValid.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonTemplateValid, "");
			this.vButtonTemplateValid.UseVisualStyleBackColor = true;
			this.vButtonTemplateValid.Click += new System.EventHandler(this.vButtonTemplateValid_Click);
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ListView = this.listeAvecBouton1;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.PosIndex = 0;
			this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.Text = "Certificat attribué à :";
			this.bColumnHeader1.Width = 200;
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.ListView = this.listeAvecBouton1;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.PosIndex = 1;
			this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.Text = "Nom de la machine installée";
			this.bColumnHeader2.Width = 160;
			// 
			// bColumnHeader3
			// 
			this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader3.IconPackImg = null;
			this.bColumnHeader3.ListView = this.listeAvecBouton1;
			this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader3.PosIndex = 2;
			this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.Text = "N.U.R.";
			this.bColumnHeader3.Width = 60;
			// 
			// StoreCertificatesChooser
			// 
			this.AcceptButton = this.vButtonTemplateValid;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonTemplateCancel;
			this.ClientSize = new System.Drawing.Size(690, 280);
			this.Controls.Add(this.vButtonTemplateValid);
			this.Controls.Add(this.vButtonTemplateCancel);
			this.Controls.Add(this.listeAvecBouton1);
			this.Controls.Add(this.vExplainations1);
			this.Name = "StoreCertificatesChooser";
			this.Text = "Magasin de certificats publiques";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);

		}
		#endregion

    }
}
