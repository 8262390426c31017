/*
 * Shows a list of receptions in a tabbed dialog and hands back the delivery code of the row the
 * user picks. The constructor sets the row-styling callback, forces column formats and hides price
 * columns when the user lacks a right. Each tab change moves the single browse onto the new tab
 * and rebuilds its sort markers and column order. SetCollection stores a SQL restriction and
 * reloads the list if the window is visible. The select button reads the chosen row's code into a
 * field and closes, so GetSelectedCode is meant to be read after the window closes.
 */
#region

using System;
using Listes;
using static AvControl.AvBonsSelect;
using System.Collections.Generic;
    using System.Data;
using Parametre;
using Filters;
using System.Windows.Forms;
using System.Drawing;
using Browse;
using System.ComponentModel;
using ObnoTor;
using ObnoTor.FormFlottante;
using IOLicence;
using LienSGBDM;
using DalvaFen;
using MelnoBex;
using MelnoBex.Templates;

#endregion

namespace AvControl {
    /// <summary>
    /// Lists receptions in one browse moved between sort tabs and returns the chosen delivery code.
    /// </summary>
    class ListeREC : VForm, IListeMvts {
        /// <summary>
        /// Cached ordinal of the maj column in the data reader. -1 means not yet resolved, and
        /// nothing resets it for the life of the form.
        /// </summary>
        int _Pos = -1;
        /// <summary>
        /// Changed only by the select button.
        /// </summary>
        string _SelectedCode = "";
        private System.ComponentModel.IContainer components = null;

        public ListeREC() {
            // Must run first, because every field used below is created here.
            InitializeComponent();
            // Sets the row hook before any list generation so that every added row is styled.
            this.browseRec.procGT = IconMaj;
            // Each alias array names the table alias in that column's ChampSQL: e for e.code_ent
            // and ecde for ecde.code_ent. The three price columns get mag, the alias of the store
            // table that also supplies the currency symbols.
            AutoFormat.ForceFormat(bColumnRecCodeEnt, FormatHeaderType.Code_Ent, new[] { "e" });
            AutoFormat.ForceFormat(bColumnRecCodeEntCde, FormatHeaderType.Code_Ent, new[] { "ecde" });
            AutoFormat.ForceFormat(bColumnRecMag, FormatHeaderType.Magasin, new[] { "mag" });
            AutoFormat.ForceFormat(bColumnRecType, FormatHeaderType.TypeRecep, new[] { "e" });
            AutoFormat.ForceFormat(bColumnRecPa, FormatHeaderType.Prix, new[] { "mag" });
            AutoFormat.ForceFormat(bColumnRecPv, FormatHeaderType.Prix, new[] { "mag" });
            AutoFormat.ForceFormat(bColumnRecFrais, FormatHeaderType.Prix, new[] { "mag" });
            // Collection is kept out of the filter's extractions. Any collection restriction on
            // this list comes from SetCollection through SqlAddWhere.
            browseRec.CurrentFilter.AddImpossibleExtraction(new[] { "collection" }); //Ergo le filtre est deja utilisé 
            // Rights are read once, here. A rights change after construction does not bring the
            // columns back.
            var r = LienSGBDM.SGBDM.Replicateur.CurrentRights;
            // Purchase price and coefficient are hidden unless the user holds perm_pv.
            if (!r.ContainsAll(new[] { CSTRights.PaFicheST })) {
                bColumnRecPa.NonVisible = true;
                bColumnRecCoeff.NonVisible = true;
            }
        }

        /// <summary>
        /// Only Reader and items are used. The column table, index and item arguments are ignored.
        /// </summary>
        void IconMaj(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item) {
            // Styles the row just appended for the current reader record, so this relies on being
            // called right after each row is added.
            var it = items[items.Count - 1];
            // The ordinal of "maj" is resolved once and reused, which assumes every query keeps
            // the same select-column layout.
            if (this._Pos == -1)
                this._Pos = Reader.GetOrdinal("maj");
            // The maj value picks the status appearance: 1 gives 3, 2 gives 4, and any other value
            // gives 2.
            switch (Reader.GetInt32(this._Pos)) {
                case 1:
                    //Bonne Qte mais PA non correctement récupéré
                    it.data[0].Apparence = 3;
                    break;
                case 2:
                    //Mauvaise Qte !
                    it.data[0].Apparence = 4;
                    break;
                default:
                    it.data[0].Apparence = 2;
                    break;
            }
        }

        /// <summary>
        /// Does nothing while the window is hidden, so a refresh requested then is lost unless
        /// GeneListe runs later.
        /// </summary>
        public void RefreshBrowse() {
            if (this.Visible)
                this.browseRec.GeneListe();
        }

        #region Triage

        private void vTabControlRec_SelectedIndexChanged(object sender, EventArgs e) {
            // The single browseRec is moved onto the selected tab, because a control has only one
            // parent.
            this.vTabControlRec.SelectedTab.Controls.Add(this.browseRec);
            // Every tab switch clears every sort marker and restores natural positions
            // before this tab sets its own.
            for (int i = 0; i < this.browseRec.Columns.Count; i++) {
                this.browseRec.Columns[i].ImageIndex = -1;
                this.browseRec.Columns[i].PosIndex = this.browseRec.Columns[i].Index;
            }
            // Tabs 1 to 4 also re-show any hidden key column, so the sort key is never invisible.
            // For example, on the date / store tab the delivery date gets marker 1, the store gets
            // marker 0, and the date moves to sort position 0.
            if (this.vTabControlRec.SelectedTab == this.vTabPageRec1) {
                this.bColumnRecColl.ImageIndex = 0;
                this.bColumnRecCodeEnt.ImageIndex = 0;
                if (this.bColumnRecColl.IsCacher())
                    this.bColumnRecColl.Montrer();
                if (this.bColumnRecCodeEnt.IsCacher())
                    this.bColumnRecCodeEnt.Montrer();
            } else if (this.vTabControlRec.SelectedTab == this.vTabPageRec2) {
                this.bColumnRecDateLiv.ImageIndex = 1;
                this.bColumnRecMag.ImageIndex = 0;
                if (this.bColumnRecDateLiv.IsCacher())
                    this.bColumnRecDateLiv.Montrer();
                if (this.bColumnRecMag.IsCacher())
                    this.bColumnRecMag.Montrer();
                // PosIndex 0 makes the delivery date the first sort key for this view.
                this.bColumnRecDateLiv.PosIndex = 0;
            } else if (this.vTabControlRec.SelectedTab == this.vTabPageRec3) {
                this.bColumnRecDateLiv.ImageIndex = 1;
                this.bColumnRecFourn.ImageIndex = 0;
                if (this.bColumnRecDateLiv.IsCacher())
                    this.bColumnRecDateLiv.Montrer();
                if (this.bColumnRecFourn.IsCacher())
                    this.bColumnRecFourn.Montrer();
                this.bColumnRecFourn.PosIndex = 0;
            } else if (this.vTabControlRec.SelectedTab == this.vTabPageRec4) {
                this.bColumnRecLib.ImageIndex = 0;
                if (this.bColumnRecLib.IsCacher())
                    this.bColumnRecLib.Montrer();
                this.bColumnRecLib.PosIndex = 0;
            } else if (this.vTabControlRec.SelectedTab == this.vTabPageRec0) {
                this.bColumnRecDateLiv.ImageIndex = 0;
                this.bColumnRecCodeEnt.ImageIndex = 0;
            }
            // The order is rebuilt from the markers set above, then the headers are redrawn.
            this.browseRec.OrderList(null);
            this.browseRec.RefreshColumns();
        }
        #endregion

        /// <summary>
        /// Reloads on collection data changes, subject to the visibility check in RefreshBrowse.
        /// </summary>
        private void avCollection1_DataChanged(object sender, EventArgs e) {
            this.RefreshBrowse();
        }

        #region btns

        /// <summary>
        /// Leaves _SelectedCode unchanged. This button is also the CancelButton and carries
        /// DialogResult.Cancel.
        /// </summary>
        private void vButtonFermer_Click(object sender, EventArgs e) {
            this.Close();
        }

        /// <summary>
        /// The bounds check rejects -1 and an index left over after a reload shortened the list.
        /// </summary>
        private void vButtonTemplate1_Click(object sender, EventArgs e) {
            Browse.Browse browse = this.browseRec;
            // With no valid selection the previous code is kept, which starts as "", and the
            // window still closes.
            if (browse.Selected >= 0 && browse.Selected < browse.Items.Count)
                this._SelectedCode =
                    ProcedureFormatage.PCode(Parametre.CurrentUser.Params, (object[])browse.Items[browse.Selected].data[2].donnee);
            // Close runs whether or not a code was read, so callers must test for "".
            this.Close();
        }
        #endregion

        /// <summary>
        /// Returns "" if the window closed without a valid selection.
        /// </summary>
        public string GetSelectedCode() {
            return this._SelectedCode;
        }

        /// <summary>
        /// Runs on every call, so the last collection set wins.
        /// </summary>
        public void SetCollection(string NoCollection) {
            // Replaces any earlier restriction rather than adding to it. Quotes are doubled so the
            // value stays one SQL literal, so O'Brien becomes 'O''Brien'. Null is filtered as an
            // empty collection, not left unfiltered.
            this.browseRec.SqlAddWhere = string.Format("e.no_collection = '{0}'", (NoCollection ?? "").Replace("'", "''"));
            // A hidden window only stores the filter. It is applied on the next GeneListe.
            if (this.Visible)
                this.browseRec.GeneListe();
        }
        #region Windows Form Designer generated code



        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes only the container's components. Controls are released by base.Dispose.
            if( disposing && (this.components != null) )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListeREC));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.vTabControlRec = new MelnoBex.VTabControl();
            this.vTabPageRec0 = new MelnoBex.VTabPage();
            this.browseRec = new Browse.Browse();
            this.vButtonTemplate1 = new MelnoBex.Templates.VButtonTemplate();
            this.bColumnRecColl = new Browse.BrowseColumnHeader();
            this.bColumnRecDateLiv = new Browse.BrowseColumnHeader();
            this.bColumnRecCodeEnt = new Browse.BrowseColumnHeader();
            this.bColumnRecMag = new Browse.BrowseColumnHeader();
            this.bColumnRecCodeEntCde = new Browse.BrowseColumnHeader();
            this.bColumnRecFourn = new Browse.BrowseColumnHeader();
            this.bColumnRecType = new Browse.BrowseColumnHeader();
            this.bColumnRecFrais = new Browse.BrowseColumnHeader();
            this.bColumnRecQtLiv = new Browse.BrowseColumnHeader();
            this.bColumnRecLib = new Browse.BrowseColumnHeader();
            this.bColumnRecCoeff = new Browse.BrowseColumnHeader();
            this.bColumnRecPa = new Browse.BrowseColumnHeader();
            this.bColumnRecPv = new Browse.BrowseColumnHeader();
            this.bColumnRecSymb2 = new Browse.BrowseColumnHeader();
            this.browseColumnTag = new Browse.BrowseColumnHeader();
            this.bStyleRecAucun = new Listes.BStyle();
            this.bStyleRecPartiel = new Listes.BStyle();
            this.bStyleRecTotal = new Listes.BStyle();
            this.vTabPageRec1 = new MelnoBex.VTabPage();
            this.vTabPageRec2 = new MelnoBex.VTabPage();
            this.vTabPageRec3 = new MelnoBex.VTabPage();
            this.vTabPageRec4 = new MelnoBex.VTabPage();
            this.vButtonFermer = new MelnoBex.Templates.VButtonTemplate();
            this.vTabControlRec.SuspendLayout();
            this.vTabPageRec0.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "MajAucun.png");
            this.imageList1.Images.SetKeyName(1, "MajPartielle.png");
            this.imageList1.Images.SetKeyName(2, "MajTotale.png");
            // 
            // vTabControlRec
            // 
            this.vTabControlRec.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControlRec.Controls.Add(this.vTabPageRec0);
            this.vTabControlRec.Controls.Add(this.vTabPageRec1);
            this.vTabControlRec.Controls.Add(this.vTabPageRec2);
            this.vTabControlRec.Controls.Add(this.vTabPageRec3);
            this.vTabControlRec.Controls.Add(this.vTabPageRec4);
            this.vTabControlRec.Location = new System.Drawing.Point(12, 12);
            this.vTabControlRec.Name = "vTabControlRec";
            this.vTabControlRec.SelectedIndex = 0;
            this.vTabControlRec.Size = new System.Drawing.Size(587, 335);
            this.vTabControlRec.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTabControlRec, "");
            this.vTabControlRec.SelectedIndexChanged += new System.EventHandler(this.vTabControlRec_SelectedIndexChanged);
            // 
            // vTabPageRec0
            // 
            this.vTabPageRec0.Controls.Add(this.browseRec);
            this.vTabPageRec0.Location = new System.Drawing.Point(4, 22);
            this.vTabPageRec0.Name = "vTabPageRec0";
            this.vTabPageRec0.Size = new System.Drawing.Size(579, 309);
            this.vTabPageRec0.TabIndex = 4;
            this.vTabPageRec0.Text = "Par défaut";
            this.vToolTip.SetToolTip(this.vTabPageRec0, "");
            // 
            // browseRec
            // 
            this.browseRec.AllowDrop = true;
            this.browseRec.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseRec.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browseRec.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseRec.BCreer = null;
            this.browseRec.BLien = null;
            this.browseRec.BModifier = null;
            this.browseRec.BSelect = this.vButtonTemplate1;
            this.browseRec.BSupprimer = null;
            this.browseRec.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseRec.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseRec.ColorGrille = System.Drawing.Color.LightGray;
            this.browseRec.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseRec.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseRec.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseRec.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseRec.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnRecColl,
            this.bColumnRecDateLiv,
            this.bColumnRecCodeEnt,
            this.bColumnRecMag,
            this.bColumnRecCodeEntCde,
            this.bColumnRecFourn,
            this.bColumnRecType,
            this.bColumnRecFrais,
            this.bColumnRecQtLiv,
            this.bColumnRecLib,
            this.bColumnRecCoeff,
            this.bColumnRecPa,
            this.bColumnRecPv,
            this.bColumnRecSymb2,
            this.browseColumnTag});
            this.browseRec.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseRec.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseRec.LinkedTabForms = null;
            this.browseRec.Location = new System.Drawing.Point(3, 3);
            this.browseRec.Name = "browseRec";
            this.browseRec.SelectNiveauTree = 0;
            this.browseRec.Size = new System.Drawing.Size(573, 303);
            this.browseRec.SmallImageList = this.imageList1;
            this.browseRec.SqlAddColSelect = "e.entmulti, e.maj";
            this.browseRec.SqlAddTable = resources.GetString("browseRec.SqlAddTable");
            this.browseRec.SqlAddWhereAvancer = "";
            this.browseRec.SqlChampDeReference = "e.no_entmvt";
            this.browseRec.SqlHavingFiltre = "";
            this.browseRec.SQLLien = "";
            this.browseRec.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyleRecAucun,
            this.bStyleRecPartiel,
            this.bStyleRecTotal});
            this.browseRec.SupportLocalization = false;
            this.browseRec.TabIndex = 0;
            this.browseRec.TailleHeader = 20;
            this.browseRec.Tailleligne = 18;
            this.browseRec.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browseRec, "");
            this.browseRec.TreeColumn = null;
            this.browseRec.TypeFormSaisie = "Mouvements.EnteteReception, Mouvements";
            // 
            // vButtonTemplate1
            // 
            this.vButtonTemplate1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonTemplate1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Select;
            this.vButtonTemplate1.IconSize = 8;
            this.vButtonTemplate1.Image = null;
            this.vButtonTemplate1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonTemplate1.ImageFromIconPack = "Ok";
            this.vButtonTemplate1.Location = new System.Drawing.Point(427, 352);
            this.vButtonTemplate1.MultiLineLabel = true;
            this.vButtonTemplate1.Name = "vButtonTemplate1";
            this.vButtonTemplate1.Size = new System.Drawing.Size(91, 23);
            this.vButtonTemplate1.TabIndex = 1;
            this.vButtonTemplate1.Text = "Sé&lectionner";
            this.vToolTip.SetToolTip(this.vButtonTemplate1, "Sélectionne l\'élément");
            this.vButtonTemplate1.UseVisualStyleBackColor = true;
            this.vButtonTemplate1.Click += new System.EventHandler(this.vButtonTemplate1_Click);
            // 
            // bColumnRecColl
            // 
            this.bColumnRecColl.ChampSQL = "c.libelle";
            this.bColumnRecColl.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecColl.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecColl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecColl.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecColl.IconPackImg = null;
            this.bColumnRecColl.ListView = this.browseRec;
            this.bColumnRecColl.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecColl.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecColl.Text = "Collection";
            this.bColumnRecColl.Width = 65;
            // 
            // bColumnRecDateLiv
            // 
            this.bColumnRecDateLiv.ChampSQL = "e.date_ent";
            this.bColumnRecDateLiv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecDateLiv.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecDateLiv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecDateLiv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecDateLiv.FormatChamp = Listes.ColumnCasing.Date;
            this.bColumnRecDateLiv.IconPackImg = null;
            this.bColumnRecDateLiv.ImageIndex = 0;
            this.bColumnRecDateLiv.ListView = this.browseRec;
            this.bColumnRecDateLiv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecDateLiv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecDateLiv.Text = "Date de livraison";
            this.bColumnRecDateLiv.Width = 75;
            // 
            // bColumnRecCodeEnt
            // 
            this.bColumnRecCodeEnt.ChampSQL = "e.code_ent";
            this.bColumnRecCodeEnt.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCodeEnt.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecCodeEnt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCodeEnt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecCodeEnt.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColumnRecCodeEnt.IconPackImg = null;
            this.bColumnRecCodeEnt.ImageIndex = 0;
            this.bColumnRecCodeEnt.ListView = this.browseRec;
            this.bColumnRecCodeEnt.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecCodeEnt.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCodeEnt.Text = "N° de livraison";
            this.bColumnRecCodeEnt.Width = 75;
            // 
            // bColumnRecMag
            // 
            this.bColumnRecMag.ChampSQL = "mag.nom";
            this.bColumnRecMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecMag.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecMag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecMag.IconPackImg = null;
            this.bColumnRecMag.ListView = this.browseRec;
            this.bColumnRecMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecMag.Text = "Magasin";
            this.bColumnRecMag.Width = 75;
            // 
            // bColumnRecCodeEntCde
            // 
            this.bColumnRecCodeEntCde.ChampSQL = "ecde.code_ent";
            this.bColumnRecCodeEntCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCodeEntCde.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecCodeEntCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCodeEntCde.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecCodeEntCde.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bColumnRecCodeEntCde.IconPackImg = null;
            this.bColumnRecCodeEntCde.ListView = this.browseRec;
            this.bColumnRecCodeEntCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecCodeEntCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCodeEntCde.Text = "N° de commande";
            this.bColumnRecCodeEntCde.Width = 75;
            // 
            // bColumnRecFourn
            // 
            this.bColumnRecFourn.ChampSQL = "f.nom";
            this.bColumnRecFourn.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecFourn.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecFourn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecFourn.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecFourn.IconPackImg = null;
            this.bColumnRecFourn.ListView = this.browseRec;
            this.bColumnRecFourn.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecFourn.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecFourn.Text = "Fournisseur";
            this.bColumnRecFourn.Width = 75;
            // 
            // bColumnRecType
            // 
            this.bColumnRecType.ChampSQL = "e.flag_type";
            this.bColumnRecType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecType.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecType.IconPackImg = null;
            this.bColumnRecType.ListView = this.browseRec;
            this.bColumnRecType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecType.Text = "Type";
            this.bColumnRecType.Width = 40;
            // 
            // bColumnRecFrais
            // 
            this.bColumnRecFrais.ChampSQL = "e.frais, mag.t_symbole";
            this.bColumnRecFrais.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColumnRecFrais.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecFrais.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecFrais.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecFrais.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecFrais.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bColumnRecFrais.IconPackImg = null;
            this.bColumnRecFrais.ListView = this.browseRec;
            this.bColumnRecFrais.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecFrais.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecFrais.Text = "Frais";
            this.bColumnRecFrais.Width = 45;
            // 
            // bColumnRecQtLiv
            // 
            this.bColumnRecQtLiv.ChampSQL = "e.qt_liv";
            this.bColumnRecQtLiv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColumnRecQtLiv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecQtLiv.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecQtLiv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecQtLiv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecQtLiv.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bColumnRecQtLiv.IconPackImg = null;
            this.bColumnRecQtLiv.ListView = this.browseRec;
            this.bColumnRecQtLiv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecQtLiv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecQtLiv.Text = "Quantité";
            this.bColumnRecQtLiv.Width = 55;
            // 
            // bColumnRecLib
            // 
            this.bColumnRecLib.ChampSQL = "e.libelle";
            this.bColumnRecLib.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecLib.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecLib.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecLib.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecLib.IconPackImg = null;
            this.bColumnRecLib.ListView = this.browseRec;
            this.bColumnRecLib.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecLib.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecLib.Text = "Libellé";
            this.bColumnRecLib.Width = 75;
            // 
            // bColumnRecCoeff
            // 
            this.bColumnRecCoeff.ChampSQL = "e.coef_pa";
            this.bColumnRecCoeff.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColumnRecCoeff.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCoeff.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecCoeff.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCoeff.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecCoeff.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bColumnRecCoeff.IconPackImg = null;
            this.bColumnRecCoeff.ListView = this.browseRec;
            this.bColumnRecCoeff.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecCoeff.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecCoeff.Text = "Coefficient";
            this.bColumnRecCoeff.Width = 55;
            // 
            // bColumnRecPa
            // 
            this.bColumnRecPa.ChampSQL = "e.pa";
            this.bColumnRecPa.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColumnRecPa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecPa.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecPa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecPa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecPa.IconPackImg = null;
            this.bColumnRecPa.ListView = this.browseRec;
            this.bColumnRecPa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecPa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecPa.Text = "PA HT";
            this.bColumnRecPa.Width = 55;
            // 
            // bColumnRecPv
            // 
            this.bColumnRecPv.ChampSQL = "e.pv";
            this.bColumnRecPv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColumnRecPv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecPv.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecPv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecPv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecPv.IconPackImg = null;
            this.bColumnRecPv.ListView = this.browseRec;
            this.bColumnRecPv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecPv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecPv.Text = "PV TTC";
            this.bColumnRecPv.Width = 55;
            // 
            // bColumnRecSymb2
            // 
            this.bColumnRecSymb2.ChampSQL = "mag.t_symbole2";
            this.bColumnRecSymb2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecSymb2.ColForeColor = System.Drawing.Color.Black;
            this.bColumnRecSymb2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecSymb2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnRecSymb2.IconPackImg = null;
            this.bColumnRecSymb2.ListView = this.browseRec;
            this.bColumnRecSymb2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnRecSymb2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnRecSymb2.Text = "2de monnaie";
            this.bColumnRecSymb2.Width = 65;
            // 
            // browseColumnTag
            // 
            this.browseColumnTag.ChampSQL = "e.tag";
            this.browseColumnTag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnTag.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnTag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnTag.IconPackImg = null;
            this.browseColumnTag.ListView = this.browseRec;
            this.browseColumnTag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnTag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnTag.Text = "Tag";
            // 
            // bStyleRecAucun
            // 
            this.bStyleRecAucun.BackColor = System.Drawing.Color.White;
            this.bStyleRecAucun.CadreColor = System.Drawing.Color.Black;
            this.bStyleRecAucun.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleRecAucun.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyleRecAucun.IconPackImg = null;
            this.bStyleRecAucun.IconSize = 32;
            this.bStyleRecAucun.ImageIndex = 0;
            this.bStyleRecAucun.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyleRecAucun.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleRecAucun.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyleRecPartiel
            // 
            this.bStyleRecPartiel.BackColor = System.Drawing.Color.White;
            this.bStyleRecPartiel.CadreColor = System.Drawing.Color.Black;
            this.bStyleRecPartiel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleRecPartiel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyleRecPartiel.IconPackImg = null;
            this.bStyleRecPartiel.IconSize = 32;
            this.bStyleRecPartiel.ImageIndex = 1;
            this.bStyleRecPartiel.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyleRecPartiel.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleRecPartiel.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyleRecTotal
            // 
            this.bStyleRecTotal.BackColor = System.Drawing.Color.White;
            this.bStyleRecTotal.CadreColor = System.Drawing.Color.Black;
            this.bStyleRecTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleRecTotal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyleRecTotal.IconPackImg = null;
            this.bStyleRecTotal.IconSize = 32;
            this.bStyleRecTotal.ImageIndex = 2;
            this.bStyleRecTotal.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyleRecTotal.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyleRecTotal.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vTabPageRec1
            // 
            this.vTabPageRec1.Location = new System.Drawing.Point(4, 22);
            this.vTabPageRec1.Name = "vTabPageRec1";
            this.vTabPageRec1.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPageRec1.Size = new System.Drawing.Size(579, 309);
            this.vTabPageRec1.TabIndex = 0;
            this.vTabPageRec1.Text = "Par collection / n° BL";
            this.vToolTip.SetToolTip(this.vTabPageRec1, "");
            this.vTabPageRec1.UseVisualStyleBackColor = true;
            // 
            // vTabPageRec2
            // 
            this.vTabPageRec2.Location = new System.Drawing.Point(4, 22);
            this.vTabPageRec2.Name = "vTabPageRec2";
            this.vTabPageRec2.Padding = new System.Windows.Forms.Padding(3);
            this.vTabPageRec2.Size = new System.Drawing.Size(579, 309);
            this.vTabPageRec2.TabIndex = 1;
            this.vTabPageRec2.Text = "Par date / magasin";
            this.vToolTip.SetToolTip(this.vTabPageRec2, "");
            this.vTabPageRec2.UseVisualStyleBackColor = true;
            // 
            // vTabPageRec3
            // 
            this.vTabPageRec3.Location = new System.Drawing.Point(4, 22);
            this.vTabPageRec3.Name = "vTabPageRec3";
            this.vTabPageRec3.Size = new System.Drawing.Size(579, 309);
            this.vTabPageRec3.TabIndex = 2;
            this.vTabPageRec3.Text = "Par fournisseur / date";
            this.vToolTip.SetToolTip(this.vTabPageRec3, "");
            // 
            // vTabPageRec4
            // 
            this.vTabPageRec4.Location = new System.Drawing.Point(4, 22);
            this.vTabPageRec4.Name = "vTabPageRec4";
            this.vTabPageRec4.Size = new System.Drawing.Size(579, 309);
            this.vTabPageRec4.TabIndex = 3;
            this.vTabPageRec4.Text = "Par libellé";
            this.vToolTip.SetToolTip(this.vTabPageRec4, "");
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
            this.vButtonFermer.Location = new System.Drawing.Point(524, 352);
            this.vButtonFermer.MultiLineLabel = true;
            this.vButtonFermer.Name = "vButtonFermer";
            this.vButtonFermer.Size = new System.Drawing.Size(75, 23);
            this.vButtonFermer.TabIndex = 2;
            this.vButtonFermer.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButtonFermer, "Ferme la fenêtre");
            this.vButtonFermer.UseVisualStyleBackColor = true;
            this.vButtonFermer.Click += new System.EventHandler(this.vButtonFermer_Click);
            // 
            // ListeREC
            // 
            this.AcceptButton = this.vButtonTemplate1;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vButtonFermer;
            this.ClientSize = new System.Drawing.Size(611, 387);
            this.Controls.Add(this.vButtonTemplate1);
            this.Controls.Add(this.vTabControlRec);
            this.Controls.Add(this.vButtonFermer);
            this.MinimumSize = new System.Drawing.Size(406, 317);
            this.Name = "ListeREC";
            this.Text = "Liste des réceptions";
            this.vToolTip.SetToolTip(this, "");
            this.vTabControlRec.ResumeLayout(false);
            this.vTabPageRec0.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Its extra select columns include e.maj, which IconMaj reads by name. Removing maj from
        /// SqlAddColSelect makes GetOrdinal fail on the first row.
        /// </summary>
        internal Browse.Browse browseRec;
        /// <summary>
        /// Each column header below maps one ChampSQL expression. Their order in Columns sets the
        /// Index that the tab handler restores as PosIndex.
        /// </summary>
        private BrowseColumnHeader bColumnRecColl;
        private BrowseColumnHeader bColumnRecCodeEnt;
        private BrowseColumnHeader bColumnRecCodeEntCde;
        private BrowseColumnHeader bColumnRecDateLiv;
        private BrowseColumnHeader bColumnRecMag;
        private BrowseColumnHeader bColumnRecFourn;
        private BrowseColumnHeader bColumnRecType;
        private BrowseColumnHeader bColumnRecLib;
        private BrowseColumnHeader bColumnRecFrais;
        private BrowseColumnHeader bColumnRecQtLiv;
        /// <summary>
        /// Hidden together with bColumnRecCoeff when the rights check fails.
        /// </summary>
        private BrowseColumnHeader bColumnRecPa;
        private BrowseColumnHeader bColumnRecPv;
        private BrowseColumnHeader bColumnRecCoeff;
        private BrowseColumnHeader bColumnRecSymb2;
        private VButtonTemplate vButtonFermer;
        private ImageList imageList1;
        /// <summary>
        /// These three styles are added to StyleCase in this order, with image indices 0, 1 and 2
        /// in imageList1.
        /// </summary>
        private BStyle bStyleRecAucun;
        private BStyle bStyleRecPartiel;
        private BStyle bStyleRecTotal;
        /// <summary>
        /// Its SelectedIndexChanged event drives the tab handler that re-hosts browseRec.
        /// </summary>
        private VTabControl vTabControlRec;
        private VTabPage vTabPageRec1;
        private VTabPage vTabPageRec2;
        private VTabPage vTabPageRec3;
        private VTabPage vTabPageRec4;
        /// <summary>
        /// Hosts browseRec at startup, before any tab switch moves it.
        /// </summary>
        private VTabPage vTabPageRec0;
        /// <summary>
        /// Bound as the browse's BSelect and as the form's AcceptButton.
        /// </summary>
        private VButtonTemplate vButtonTemplate1;
        private BrowseColumnHeader browseColumnTag;
        #endregion
    }
}
