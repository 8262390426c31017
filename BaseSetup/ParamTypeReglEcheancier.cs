/*
 * Shows the echeancier payment types from table regech as a one-column browse list of their
 * labels, sorted ascending. It opens ParamTypeReglEcheancierModif to create or edit an entry.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Templates;
using Listes;
using Browse;
using BrowseOutil = Browse.AutoFormat;
using MelnoBex;

namespace BaseSetup
{
    public class ParamTypeReglEcheancier : ManagingWindow
    {
        // Variables de formulaire
        private BrowseColumnHeader browseColumnHeader1;
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        // Constructeurs & Destructeurs
        public ParamTypeReglEcheancier()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();
            
            // Runs after InitializeComponent so that the header exists. It applies the
            // payment-label column format with alias "r", matching the browse's table alias.
            BrowseOutil.ForceFormat(this.browseColumnHeader1, 
                FormatHeaderType.LibelleReglement, new string[] { "r" });
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing, while base cleanup runs in both
            // cases.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.components = new System.ComponentModel.Container();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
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
            this.vLabelTxt.Size = new System.Drawing.Size(376, 40);
            this.vLabelTxt.Text = "Les types de réglement échéancier vous permettent de choisir la manière de payer v" +
                "os fournisseurs.";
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
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "paramModReg";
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
            ORecherche orecherche1 = new ORecherche();
            orecherche1.ColonneRecherche = null;
            orecherche1.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(orecherche1);
            ORecherche orecherche2 = new ORecherche();
            orecherche2.ColonneRecherche = this.browseColumnHeader1;
            orecherche2.OrdreCroissant = true;
            this.browse.ColonnesRecherche.Add(orecherche2);
            BColumnHeader[] headers=new BColumnHeader[] {
            this.browseColumnHeader1};
            this.browse.Columns.AddRange(headers);
            this.browse.SqlAddTable = "regech AS r";
            this.browse.SqlChampDeReference = "r.no_regech";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "BaseSetup.ParamTypeReglEcheancierModif, BaseSetup";
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "r.libelle";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ImageIndex = 0;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.browseColumnHeader1.Text = "Règlement";
            this.browseColumnHeader1.Width = 150;
            // 
            // ParamTypeReglEcheancier
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(448, 291);
            this.Intro = "Les types de réglement échéancier vous permettent de choisir la manière de payer v" +
                "os fournisseurs.";
            this.Name = "ParamTypeReglEcheancier";
            this.Picture = "paramModReg";
            this.Rights = ((IOLicence.CSTRights)(193));
            this.Text = "Fenêtre des types de réglement échéancier fournisseurs";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion        
    }
}
