using System;
using ObnoTor;
using Browse;
using Listes;
using LoadResources;
using Parametre;
using Templates;

namespace SelectionUniversel.Filtres
{

    public class ListeFiltre : ManagingWindow
    {
        #region  Code généré par le Concepteur Windows Form 
        private BrowseColumnHeader browseColumnHeader1;
        private BrowseColumnHeader browseColumnHeader3;
        private System.ComponentModel.IContainer components = null;

        public ListeFiltre() : base()
        {
            InitializeComponent();

            if (CurrentUser.Params.No_Profil != "16384")
                browse.SqlAddWhere = string.Format("f.no_profil = '{0}'", (CurrentUser.Params.No_Profil ?? "").Replace("'", "''"));
        }

        private void vButtonCreate_EnabledChanged(object sender, EventArgs e)
        {
            if (vButtonCreate.Enabled)
                vButtonCreate.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //REMARQUE : la procédure suivante est requise par le Concepteur Windows Form
        //Elle peut être modifiée en utilisant le Concepteur Windows Form.
        //Ne la modifiez pas en utilisant l'éditeur de code.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var ORecherche1 = new Listes.ORecherche();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.vPictureBox.BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            //'vSeparator1
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            //'vSeparator2
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            //'vLabelTxt
            this.vLabelTxt.Text = "Gestion des filtres. ";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            //'vButtonClose
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            //'vButtonSelect
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l'élément");
            //'vButtonCreate
            this.vButtonCreate.Enabled = false;
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            this.vButtonCreate.EnabledChanged += vButtonCreate_EnabledChanged;
            //'vButtonModify
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l'enregistrement actuellement sélectionné");
            //'vButtonDelete
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l'enregistrement actuellement sélectionné");
            //'vPictureBox
            this.vPictureBox.ImageFromIconPack = "filtre";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            //'vTabControl
            this.vToolTip.SetToolTip(this.vTabControl, "");
            //'vTabPageMain
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            //'browse
            ORecherche1.ColonneRecherche = this.browseColumnHeader1;
            ORecherche1.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(ORecherche1);

            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
				this.browseColumnHeader1,
				this.browseColumnHeader3
			});
            this.browse.SqlAddTable = "mr_filtre AS f LEFT JOIN profil AS pf ON(pf.no_profil = f.no_profil)";
            this.browse.SqlChampDeReference = "f.no_mr_filtre";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "SelectionUniversel.Filtres.Modificationfiltres, SelectionUniversel";
            //'browseColumnHeader1
            this.browseColumnHeader1.ChampSQL = "f.nom";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ImageIndex = 0;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.browseColumnHeader1.Text = "Nom du filtre";
            this.browseColumnHeader1.Width = 150;
            //'browseColumnHeader3
            this.browseColumnHeader3.ChampSQL = "pf.utilisateur";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            this.browseColumnHeader3.Text = "Utilisateurs";
            this.browseColumnHeader3.Width = 90;
            //'ListeFiltre
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(448, 286);
            this.Intro = "Gestion des filtres. ";
            this.Name = "ListeFiltre";
            this.Picture = "filtre";
            this.Rights = IOLicence.CSTRights.ChangeZooms;
            this.Text = "Gestion des filtres";
            this.vToolTip.SetToolTip(this, "");
            this.vPictureBox.EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }

}
