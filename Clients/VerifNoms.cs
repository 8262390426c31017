/*
 * A dialog that lists rows of the membre table whose nom and prenom start with the typed values.
 * The constructor builds a lowercase LIKE prefix filter, and the Select handler copies the chosen
 * row's first two columns into NomToSend and PrenomToSend. The Close button closes the dialog
 * without changing those fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using Browse;
using ObnoTor;
using MelnoBex;
using MelnoBex.Templates;

namespace Clients
{
	/// <summary>
	/// Permet de vérifier les nom et prénom
	/// dans la fenêtre de création d'un client.
	/// </summary>
	public class VerifNoms : VForm
	{
        private Browse.Browse browseCheckNames;
        /// <summary>
        /// Read by the caller after closing. They hold the constructor arguments unless a row was
        /// selected.
        /// </summary>
        public string NomToSend;
        public string PrenomToSend;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplateSelect;
        private MelnoBex.Templates.VButtonTemplate vButtonTemplateClose;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Construtcteur de la fenêtre VerifNoms.
        /// </summary>
        /// <param name="firstname">Nom possible</param>
        /// <param name="lastname">Prénom possible</param>
		public VerifNoms(string firstname, string lastname)
		{
			InitializeComponent();

            this.NomToSend = firstname;
            this.PrenomToSend = lastname;

            // The firstname argument filters the nom column and lastname filters prenom. For
            // example, ("Dupont", "Jean") gives "nom LIKE 'dupont%' AND prenom LIKE 'jean%' ".
            // Doubling apostrophes keeps each value inside its quotes.
            this.browseCheckNames.SqlAddWhere = "nom LIKE '" + firstname.ToLower().Replace("'", "''") + "%' AND prenom LIKE '" + lastname.ToLower().Replace("'", "''") + "%' ";
		}
        
        /// <summary>
        /// Sélectionne le nom et le prénom
        /// </summary>
        private void vButtonTemplateSelect_Click(object sender, System.EventArgs e)
        {
            // A negative Selected means no row is chosen, so the passed-in names are kept and the
            // dialog still closes.
            if (browseCheckNames.Selected >= 0)
            {
                // Column 0 holds nom and column 1 holds prenom, per PosIndex.
                this.NomToSend = browseCheckNames.Items[browseCheckNames.Selected].data[0].Text;
                this.PrenomToSend = browseCheckNames.Items[browseCheckNames.Selected].data[1].Text;
            }

            this.Close();
        }

        /// <summary>
        /// On ferme la fenêtre
        /// </summary>
        private void vButtonTemplateClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing) 
				if	(components != null)
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.

		/// </summary>
		private void InitializeComponent()
		{
            this.browseCheckNames = new Browse.Browse();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.vButtonTemplateClose = new MelnoBex.Templates.VButtonTemplate();
            this.vButtonTemplateSelect = new MelnoBex.Templates.VButtonTemplate();
            this.SuspendLayout();
            // 
            // browseCheckNames
            // 
            this.browseCheckNames.AllowDrop = true;
            this.browseCheckNames.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseCheckNames.AutorisationDeModification = false;
            this.browseCheckNames.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseCheckNames.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseCheckNames.BCreer = null;
            this.browseCheckNames.BLien = null;
            this.browseCheckNames.BModifier = null;
            this.browseCheckNames.BSelect = this.vButtonTemplateSelect;
            this.browseCheckNames.BSupprimer = null;
            this.browseCheckNames.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseCheckNames.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseCheckNames.ColorGrille = System.Drawing.Color.LightGray;
            this.browseCheckNames.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseCheckNames.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseCheckNames.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseCheckNames.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseCheckNames.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2});
            this.browseCheckNames.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseCheckNames.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseCheckNames.LinkedTabForms = null;
            this.browseCheckNames.Location = new System.Drawing.Point(12, 12);
            this.browseCheckNames.Name = "browseCheckNames";
            this.browseCheckNames.Size = new System.Drawing.Size(338, 113);
            this.browseCheckNames.SqlAddTable = "membre";
            this.browseCheckNames.SqlChampDeReference = "no_membre";
            this.browseCheckNames.SQLLien = "";
            this.browseCheckNames.SupportLocalization = false;
            this.browseCheckNames.TabIndex = 0;
            this.browseCheckNames.TailleHeader = 20;
            this.browseCheckNames.Tailleligne = 18;
            this.browseCheckNames.Text = "browseCheckNames";
            this.vToolTip.SetToolTip(this.browseCheckNames, "");
            this.browseCheckNames.TreeColumn = null;
            this.browseCheckNames.TypeFormSaisie = "";
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "nom";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ListView = this.browseCheckNames;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.PosIndex = 0;
            this.browseColumnHeader1.Text = "Nom";
            this.browseColumnHeader1.Width = 150;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "prenom";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browseCheckNames;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.PosIndex = 1;
            this.browseColumnHeader2.Text = "Prénom";
            this.browseColumnHeader2.Width = 150;
            // 
            // vButtonTemplateClose
            // 
            this.vButtonTemplateClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
            this.vButtonTemplateClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButtonTemplateClose.IconSize = 32;
            this.vButtonTemplateClose.Image = null;
            this.vButtonTemplateClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateClose.ImageFromIconPack = "Fermer";
            this.vButtonTemplateClose.Location = new System.Drawing.Point(275, 131);
            this.vButtonTemplateClose.MultiLineLabel = true;
            this.vButtonTemplateClose.Name = "vButtonTemplateClose";
            this.vButtonTemplateClose.Size = new System.Drawing.Size(75, 23);
            this.vButtonTemplateClose.TabIndex = 2;
            this.vButtonTemplateClose.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonTemplateClose, "Ferme la fenêtre");
            this.vButtonTemplateClose.UseVisualStyleBackColor = true;
            this.vButtonTemplateClose.Click += new System.EventHandler(this.vButtonTemplateClose_Click);
            // 
            // vButtonTemplateSelect
            // 
            this.vButtonTemplateSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplateSelect.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vButtonTemplateSelect.IconSize = 32;
            this.vButtonTemplateSelect.Image = null;
            this.vButtonTemplateSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplateSelect.ImageFromIconPack = "Ok";
            this.vButtonTemplateSelect.Location = new System.Drawing.Point(178, 131);
            this.vButtonTemplateSelect.MultiLineLabel = true;
            this.vButtonTemplateSelect.Name = "vButtonTemplateSelect";
            this.vButtonTemplateSelect.Size = new System.Drawing.Size(91, 23);
            this.vButtonTemplateSelect.TabIndex = 1;
            this.vButtonTemplateSelect.Text = "Sé&lectionner";
            this.vToolTip.SetToolTip(this.vButtonTemplateSelect, "Sélectionne l\'élément");
            this.vButtonTemplateSelect.UseVisualStyleBackColor = true;
            this.vButtonTemplateSelect.Click += new System.EventHandler(this.vButtonTemplateSelect_Click);
            // 
            // VerifNoms
            // 
            this.AcceptButton = this.vButtonTemplateSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vButtonTemplateClose;
            this.ClientSize = new System.Drawing.Size(362, 166);
            this.Controls.Add(this.browseCheckNames);
            this.Controls.Add(this.vButtonTemplateClose);
            this.Controls.Add(this.vButtonTemplateSelect);
            this.MinimumSize = new System.Drawing.Size(370, 200);
            this.Name = "VerifNoms";
            this.Text = "Vérification de noms/prénoms";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);

		}
		#endregion
	}
}
