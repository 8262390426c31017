using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Listes;
using Browse;
using Templates;
using AvControl;
using IOLicence;


namespace iCatalog.ManageWebsites
{
	public class WebsitesList : ManagingWindow
	{
		#region Variables
		private Browse.BrowseColumnHeader bColumnNom;
		private Browse.BrowseColumnHeader bColumnDomainName;
		private Browse.BrowseColumnHeader bColumnDesc;
		private Browse.BrowseColumnHeader bColumnKeywords;
		private Browse.BrowseColumnHeader bColumnMagasin;
        private Browse.BrowseColumnHeader bColumnTemplate;
        private System.ComponentModel.IContainer components = null;
		#endregion


		#region Constructeur
		public WebsitesList()
		{
			this.InitializeComponent();
		}
		#endregion


		#region protected override void Dispose( bool disposing )
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion


		#region private void InitializeComponent()
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.bColumnNom = new Browse.BrowseColumnHeader();
            this.bColumnDomainName = new Browse.BrowseColumnHeader();
            this.bColumnDesc = new Browse.BrowseColumnHeader();
            this.bColumnKeywords = new Browse.BrowseColumnHeader();
            this.bColumnMagasin = new Browse.BrowseColumnHeader();
            this.bColumnTemplate = new Browse.BrowseColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(372, 40);
            this.vLabelTxt.Text = "Gérer dans cette fenêtre la liste de vos sites Internet.";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vButtonModify.Location = new System.Drawing.Point(89, 249);
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Location = new System.Drawing.Point(170, 249);
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            //             
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnNom,
            this.bColumnDomainName,
            this.bColumnDesc,
            this.bColumnKeywords,
            this.bColumnMagasin,
            this.bColumnTemplate});
            this.browse.SqlAddTable = "si_site AS s LEFT JOIN magasin AS m ON (m.no_magasin = s.no_magasin) LEFT JOIN si_tem" +
    "plate AS st ON (st.no_si_template = s.no_si_template)";
            this.browse.SqlChampDeReference = "s.no_si_site";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "iCatalog.ManageWebsites.WebsiteModif, iCatalog";
            // 
            // bColumnNom
            // 
            this.bColumnNom.ChampSQL = "s.libelle";
            this.bColumnNom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnNom.ColForeColor = System.Drawing.Color.Black;
            this.bColumnNom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnNom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnNom.IconPackImg = null;
            this.bColumnNom.ListView = this.browse;
            this.bColumnNom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnNom.PosIndex = 0;
            this.bColumnNom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnNom.Text = "Nom du site";
            this.bColumnNom.Width = 120;
            // 
            // bColumnDomainName
            // 
            this.bColumnDomainName.ChampSQL = "s.main_domain_name";
            this.bColumnDomainName.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDomainName.ColForeColor = System.Drawing.Color.Black;
            this.bColumnDomainName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDomainName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnDomainName.IconPackImg = null;
            this.bColumnDomainName.ListView = this.browse;
            this.bColumnDomainName.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnDomainName.PosIndex = 1;
            this.bColumnDomainName.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDomainName.Text = "Nom de domaine";
            this.bColumnDomainName.Width = 120;
            // 
            // bColumnDesc
            // 
            this.bColumnDesc.ChampSQL = "s.description";
            this.bColumnDesc.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDesc.ColForeColor = System.Drawing.Color.Black;
            this.bColumnDesc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDesc.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnDesc.IconPackImg = null;
            this.bColumnDesc.ListView = this.browse;
            this.bColumnDesc.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnDesc.PosIndex = 2;
            this.bColumnDesc.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnDesc.Text = "Description";
            this.bColumnDesc.Width = 200;
            // 
            // bColumnKeywords
            // 
            this.bColumnKeywords.ChampSQL = "s.keywords";
            this.bColumnKeywords.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnKeywords.ColForeColor = System.Drawing.Color.Black;
            this.bColumnKeywords.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnKeywords.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnKeywords.IconPackImg = null;
            this.bColumnKeywords.ListView = this.browse;
            this.bColumnKeywords.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnKeywords.PosIndex = 3;
            this.bColumnKeywords.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnKeywords.Text = "Mots-clé";
            this.bColumnKeywords.Width = 120;
            // 
            // bColumnMagasin
            // 
            this.bColumnMagasin.ChampSQL = "m.nom";
            this.bColumnMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bColumnMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnMagasin.IconPackImg = null;
            this.bColumnMagasin.ListView = this.browse;
            this.bColumnMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnMagasin.PosIndex = 4;
            this.bColumnMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnMagasin.Text = "Magasin de référence";
            this.bColumnMagasin.Width = 90;
            // 
            // bColumnTemplate
            // 
            this.bColumnTemplate.ChampSQL = "st.libelle";
            this.bColumnTemplate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnTemplate.ColForeColor = System.Drawing.Color.Black;
            this.bColumnTemplate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnTemplate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnTemplate.IconPackImg = null;
            this.bColumnTemplate.ListView = this.browse;
            this.bColumnTemplate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnTemplate.PosIndex = 5;
            this.bColumnTemplate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnTemplate.Text = "Canevas";
            this.bColumnTemplate.Width = 90;
            // 
            // WebsitesList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 286);
            this.Intro = "Gérer dans cette fenêtre la liste de vos sites Internet.";
            this.Name = "WebsitesList";
            this.Rights = IOLicence.CSTRights.SITemplate_write;
            this.Text = "Liste des sites Internet";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
