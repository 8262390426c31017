/*
 * Windows that list category records in a browse grid with five columns: label, tax group, season,
 * tag and size grid. The base window's designer code sets the layout and a default query on
 * categorie1. Each numbered subclass overrides one hook to point the grid at its own categorieN
 * table, reference column and edit form, and to show the user's configured category name. The hook
 * runs once after construction and again on every UpdateIU outside design mode.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using MelnoBex;
using Templates;
using TemplateObjet;
using Parametrage;
using Parametre;
using Listes;
using Filters;
using LoadResources;
using IOLicence;

namespace BaseSetup
{
    /// <summary>
    /// Base window whose SetHandledCategorySpecifics hook is the single place where subclasses
    /// change which category table is managed.
    /// </summary>
    public class ParamCategorie : ManagingWindow
    {
        /// <summary>
        /// Grid columns whose ChampSQL values use the aliases c, tax, s, e and gt, which the
        /// subclass join strings define.
        /// </summary>
        private BrowseColumnHeader browseColumnHeader1;
        private BrowseColumnHeader browseColumnHeader2;
        private BrowseColumnHeader browseColumnHeader3;
        private BrowseColumnHeader browseColumnHeader4;
        private BrowseColumnHeader browseColumnHeader5;
        private IContainer components = null;

        public ParamCategorie()
        {
            // Must run before the hook, because the hook writes to vLabelTxt and browse, which the
            // designer code sets up.
            InitializeComponent();
            SetHandledCategorySpecifics();
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            // Designer tools call UpdateIU too, and there the hook's user settings are not
            // applied.
            if(Params.DesignMode)
                return;

            base.UpdateIU(UserConfort);
            // Runs after base.UpdateIU, so the label, intro and query values written by the hook
            // are the last ones set.
            SetHandledCategorySpecifics();
        }

        /// <summary>
        /// Empty by default, so a plain ParamCategorie keeps the designer values from
        /// InitializeComponent.
        /// </summary>
        protected virtual void SetHandledCategorySpecifics()
        {
        }

        /// <summary>
        /// Designer code: sizes and positions, tooltips, the five columns with fixed widths, and
        /// the default categorie1 query settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(449, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Location = new System.Drawing.Point(8, 245);
            this.vSeparator2.Size = new System.Drawing.Size(505, 16);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(449, 40);
            this.vLabelTxt.Text = "Gérer ici les catégories 1.";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(438, 261);
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(341, 261);
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vButtonCreate.Location = new System.Drawing.Point(8, 261);
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            // 
            // vButtonModify
            // 
            this.vButtonModify.Location = new System.Drawing.Point(88, 261);
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Location = new System.Drawing.Point(168, 261);
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "paramCategorie";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(509, 183);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Size = new System.Drawing.Size(501, 157);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4,
            this.browseColumnHeader5});
            this.browse.SauveIcone = true;
            this.browse.Size = new System.Drawing.Size(501, 157);
            this.browse.SqlAddTable = "categorie1";
            this.browse.SqlAddWhere = "c.libelle != \'\'";
            this.browse.SqlChampDeReference = "no_categorie1";
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "BaseSetup.ParamCategorie1Modif,BaseSetup";
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "c.libelle";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ImageIndex = 0;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Libellé";
            this.browseColumnHeader1.Width = 100;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "tax.libelle";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "Groupe Taxe";
            this.browseColumnHeader2.Width = 95;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "s.libelle";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Saison";
            this.browseColumnHeader3.Width = 65;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ChampSQL = "e.libelle";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browse;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "Etiquette";
            this.browseColumnHeader4.Width = 75;
            // 
            // browseColumnHeader5
            // 
            this.browseColumnHeader5.ChampSQL = "gt.libelle";
            this.browseColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.browseColumnHeader5.IconPackImg = null;
            this.browseColumnHeader5.ListView = this.browse;
            this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.Text = "Grille de tailles";
            this.browseColumnHeader5.Width = 95;
            // 
            // ParamCategorie
            // 
            this.ClientSize = new System.Drawing.Size(521, 291);
            this.Intro = "Gérer ici les catégories 1.";
            this.MinimumSize = new System.Drawing.Size(529, 325);
            this.Name = "ParamCategorie";
            this.Picture = "paramCategorie";
            this.Rights = IOLicence.CSTRights.Params_WriteCategorie;
            this.Text = "Fenêtre des catégories";
            this.vToolTip.SetToolTip(this, "");
            ((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Manages categorie1 and titles the window with the name the user configured for category 1.
    /// </summary>
    public class ParamCategorie1 : ParamCategorie
    {
        protected override void SetHandledCategorySpecifics()
        {
            // The label and Intro get the same formatted text.
            vLabelTxt.Text =
                LoadPack.StringFormat("Gérer ici les catégories '{0}'.",
                                      CurrentUser.Params.Comportement.Categorie1);
            Intro = LoadPack.StringFormat("Gérer ici les catégories '{0}'.",
                                          CurrentUser.Params.Comportement.Categorie1);

            // LEFT JOINs keep categories that have no tax group, season, tag or size grid; those
            // columns then come back empty.
            browse.SqlAddTable =
                "categorie1 AS c LEFT JOIN groupe_taxe AS tax ON (c.no_groupe_taxe = tax.no_groupe_taxe) LEFT JOIN saison AS s ON (c.no_saison = s.no_saison) LEFT JOIN etiquette AS e ON (c.no_etiquette = e.no_etiquette) LEFT JOIN grille_taille AS gt ON (c.no_grille_taille = gt.no_grille_taille)";
            // Key column that identifies the selected row for the edit form.
            browse.SqlChampDeReference = "no_categorie1";
            // Edit form given as a "Namespace.Type,Assembly" string.
            browse.TypeFormSaisie = "BaseSetup.ParamCategorie1Modif,BaseSetup";
        }
    }

    /// <summary>
    /// Same as ParamCategorie1, with the categorie2 table, key and form.
    /// </summary>
    public class ParamCategorie2 : ParamCategorie
    {
        protected override void SetHandledCategorySpecifics()
        {
            vLabelTxt.Text =
                LoadPack.StringFormat("Gérer ici les catégories '{0}'.",
                                      CurrentUser.Params.Comportement.Categorie2);
            Intro = LoadPack.StringFormat("Gérer ici les catégories '{0}'.",
                                          CurrentUser.Params.Comportement.Categorie2);

            browse.SqlAddTable =
                "categorie2 AS c LEFT JOIN groupe_taxe AS tax ON (c.no_groupe_taxe = tax.no_groupe_taxe) LEFT JOIN saison AS s ON (c.no_saison = s.no_saison) LEFT JOIN etiquette AS e ON (c.no_etiquette = e.no_etiquette) LEFT JOIN grille_taille AS gt ON (c.no_grille_taille = gt.no_grille_taille)";
            browse.SqlChampDeReference = "no_categorie2";
            browse.TypeFormSaisie = "BaseSetup.ParamCategorie2Modif,BaseSetup";
        }
    }

    /// <summary>
    /// Same pattern for categorie3.
    /// </summary>
    public class ParamCategorie3 : ParamCategorie
    {
        protected override void SetHandledCategorySpecifics()
        {
            vLabelTxt.Text =
                LoadPack.StringFormat("Gérer ici les catégories '{0}'.",
                                      CurrentUser.Params.Comportement.Categorie3);
            Intro = LoadPack.StringFormat("Gérer ici les catégories '{0}'.",
                                          CurrentUser.Params.Comportement.Categorie3);

            browse.SqlAddTable =
                "categorie3 AS c LEFT JOIN groupe_taxe AS tax ON (c.no_groupe_taxe = tax.no_groupe_taxe) LEFT JOIN saison AS s ON (c.no_saison = s.no_saison) LEFT JOIN etiquette AS e ON (c.no_etiquette = e.no_etiquette) LEFT JOIN grille_taille AS gt ON (c.no_grille_taille = gt.no_grille_taille)";
            browse.SqlChampDeReference = "no_categorie3";
            browse.TypeFormSaisie = "BaseSetup.ParamCategorie3Modif,BaseSetup";
        }
    }

    /// <summary>
    /// Same pattern for categorie4.
    /// </summary>
    public class ParamCategorie4 : ParamCategorie
    {
        protected override void SetHandledCategorySpecifics()
        {
            vLabelTxt.Text =
                LoadPack.StringFormat("Gérer ici les catégories '{0}'.",
                                      CurrentUser.Params.Comportement.Categorie4);
            Intro = LoadPack.StringFormat("Gérer ici les catégories '{0}'.",
                                          CurrentUser.Params.Comportement.Categorie4);

            browse.SqlAddTable =
                "categorie4 AS c LEFT JOIN groupe_taxe AS tax ON (c.no_groupe_taxe = tax.no_groupe_taxe) LEFT JOIN saison AS s ON (c.no_saison = s.no_saison) LEFT JOIN etiquette AS e ON (c.no_etiquette = e.no_etiquette) LEFT JOIN grille_taille AS gt ON (c.no_grille_taille = gt.no_grille_taille)";
            browse.SqlChampDeReference = "no_categorie4";
            browse.TypeFormSaisie = "BaseSetup.ParamCategorie4Modif,BaseSetup";
        }
    }
}
