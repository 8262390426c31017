/*
 * Dialog for choosing one criterion of an SModele. Each SCritMod becomes a four-column row of its
 * Niveau1 to Niveau4 labels, and the column headers take their titles from the current user's
 * behaviour settings. Selecting a row with the select button, Enter or a double-click stores that
 * row's index in NoIndex and closes the form. The close button or Escape leaves NoIndex at -1.
 * Callers read NoIndex once the dialog has closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Listes ;
using GestionBase.ClassWrite ;

namespace AvTextBox
{
	/// <summary>
	/// Description résumée de SelectCritere.
	/// </summary>
	internal class SelectCritere : ObnoTor.VForm
	{
		private GestionBase.ClassWrite.SModele _ListCrit ;
		/// <summary>
		/// Stays -1 when the dialog is closed without a selection, which is not the index of any
		/// row.
		/// </summary>
		private int _NoIndex = -1 ;
		public int NoIndex { get{ return _NoIndex ; } }
		private MelnoBex.Templates.VButtonTemplate vButtonFermer;
		private MelnoBex.Templates.VButtonTemplate vButtonSelect;
		private Listes.BListView BListViewListeCrit;
		private Listes.BColumnHeader bColumnHeader1;
		private Listes.BColumnHeader bColumnHeader2;
		private Listes.BColumnHeader bColumnHeader3;
		private Listes.BColumnHeader bColumnHeader4;
		private System.ComponentModel.IContainer components = null;

		public SelectCritere(GestionBase.ClassWrite.SModele liste )
		{
			InitializeComponent();
			this.bColumnHeader1.Text = Parametre.CurrentUser.Params.Comportement.Niveau1 ;
			this.bColumnHeader2.Text = Parametre.CurrentUser.Params.Comportement.Niveau2 ;
			this.bColumnHeader3.Text = Parametre.CurrentUser.Params.Comportement.Niveau3 ;
			this.bColumnHeader4.Text = Parametre.CurrentUser.Params.Comportement.Niveau4 ;
			_ListCrit = liste ;
			BListViewItem Item ;
			// Rows are added in enumeration order, so row n is the nth element of CritMods, which
			// is the index that NoIndex reports.
			foreach( SCritMod Scr in liste.CritMods )
			{
				Item = new BListViewItem( 
					new BListViewModule(Scr.Niveau1.Libelle) , 
					new BListViewModule(Scr.Niveau2.Libelle) , 
					new BListViewModule(Scr.Niveau3.Libelle) , 
					new BListViewModule(Scr.Niveau4.Libelle) ) ;
				this.BListViewListeCrit.Items.Add( Item ) ;
			}
		}

		private void Selection()
		{
			// A negative Selected means no row is chosen, and the dialog then stays open.
			if( BListViewListeCrit.Selected >= 0 )
			{
				_NoIndex = BListViewListeCrit.Selected ;
				this.Close();
			}
		}

		/// <summary>
		/// Also reached with Enter, because this button is the AcceptButton. It has no
		/// DialogResult, so the form stays open unless a row is selected.
		/// </summary>
		private void vButtonSelect_Click(object sender, System.EventArgs e)
		{
			Selection();
		}

		private void BListViewListeCrit_DoubleClick(object sender, System.EventArgs e)
		{
			Selection();
		}

		private void vButtonFermer_Click(object sender, System.EventArgs e)
		{
			// Escape reaches this too, as this button is the CancelButton.
			this.Close();
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.BListViewListeCrit = new Listes.BListView();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.bColumnHeader3 = new Listes.BColumnHeader();
			this.bColumnHeader4 = new Listes.BColumnHeader();
			this.vButtonFermer = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonSelect = new MelnoBex.Templates.VButtonTemplate();
			this.SuspendLayout();
			// 
			// BListViewListeCrit
			// 
			this.BListViewListeCrit.AllowDrop = true;
			this.BListViewListeCrit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.BListViewListeCrit.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.BListViewListeCrit.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.BListViewListeCrit.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.BListViewListeCrit.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.BListViewListeCrit.ColorGrille = System.Drawing.Color.LightGray;
			this.BListViewListeCrit.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.BListViewListeCrit.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.BListViewListeCrit.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.BListViewListeCrit.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.BListViewListeCrit.Columns.AddRange(new Listes.BColumnHeader[] {
																					this.bColumnHeader1,
																					this.bColumnHeader2,
																					this.bColumnHeader3,
																					this.bColumnHeader4});
			this.BListViewListeCrit.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.BListViewListeCrit.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.BListViewListeCrit.Location = new System.Drawing.Point(12, 12);
			this.BListViewListeCrit.Name = "BListViewListeCrit";
			this.BListViewListeCrit.Size = new System.Drawing.Size(459, 206);
			this.BListViewListeCrit.TabIndex = 0;
			this.BListViewListeCrit.TailleHeader = 20;
			this.BListViewListeCrit.Tailleligne = 18;
			this.BListViewListeCrit.Text = "browse1";
			this.vToolTip.SetToolTip(this.BListViewListeCrit, "");
			this.BListViewListeCrit.TreeColumn = null;
			this.BListViewListeCrit.DoubleClick += new System.EventHandler(this.BListViewListeCrit_DoubleClick);
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ListView = this.BListViewListeCrit;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.PosIndex = 0;
			this.bColumnHeader1.Width = 85;
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.ListView = this.BListViewListeCrit;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.PosIndex = 1;
			this.bColumnHeader2.Width = 85;
			// 
			// bColumnHeader3
			// 
			this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader3.IconPackImg = null;
			this.bColumnHeader3.ListView = this.BListViewListeCrit;
			this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader3.PosIndex = 2;
			this.bColumnHeader3.Width = 85;
			// 
			// bColumnHeader4
			// 
			this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader4.IconPackImg = null;
			this.bColumnHeader4.ListView = this.BListViewListeCrit;
			this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader4.PosIndex = 3;
			this.bColumnHeader4.Width = 85;
			// 
			// vButtonFermer
			// 
			this.vButtonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonFermer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
			this.vButtonFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonFermer.IconSize = 32;
			this.vButtonFermer.Image = null;
			this.vButtonFermer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonFermer.ImageFromIconPack = "Fermer";
			this.vButtonFermer.Location = new System.Drawing.Point(396, 224);
			this.vButtonFermer.MultiLineLabel = true;
			this.vButtonFermer.Name = "vButtonFermer";
			this.vButtonFermer.Size = new System.Drawing.Size(75, 23);
			this.vButtonFermer.TabIndex = 2;
			this.vButtonFermer.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
			this.vButtonFermer.UseVisualStyleBackColor = true;
			this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
			// 
			// vButtonSelect
			// 
			this.vButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonSelect.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			this.vButtonSelect.IconSize = 32;
			this.vButtonSelect.Image = null;
			this.vButtonSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSelect.ImageFromIconPack = "Ok";
			this.vButtonSelect.Location = new System.Drawing.Point(299, 224);
			this.vButtonSelect.MultiLineLabel = true;
			this.vButtonSelect.Name = "vButtonSelect";
			this.vButtonSelect.Size = new System.Drawing.Size(91, 23);
			this.vButtonSelect.TabIndex = 1;
			this.vButtonSelect.Text = "Sé&lectionner";
			this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
			this.vButtonSelect.UseVisualStyleBackColor = true;
			this.vButtonSelect.Click += new System.EventHandler(this.vButtonSelect_Click);
			// 
			// SelectCritere
			// 
			this.AcceptButton = this.vButtonSelect;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.vButtonFermer;
			this.ClientSize = new System.Drawing.Size(483, 259);
			this.Controls.Add(this.BListViewListeCrit);
			this.Controls.Add(this.vButtonSelect);
			this.Controls.Add(this.vButtonFermer);
			this.Name = "SelectCritere";
			this.Text = "Selection d\'un critère";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);

		}
		#endregion
	}
}
