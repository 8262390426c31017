namespace FicheStock
{
    partial class PrixSolde
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrixSolde));
            this.vPanel1 = new MelnoBex.VPanel();
            this.vPanel2 = new MelnoBex.VPanel();
            this.vModification = new MelnoBex.Templates.VButtonTemplate();
            this.vSolde = new MelnoBex.VButton();
            this.vButton1 = new MelnoBex.Templates.VButtonTemplate();
            this.browse2 = new Browse.Browse();
            this.bPlan = new Browse.BrowseColumnHeader();
            this.bDate1 = new Browse.BrowseColumnHeader();
            this.bDate2 = new Browse.BrowseColumnHeader();
            this.bDate3 = new Browse.BrowseColumnHeader();
            this.bDate4 = new Browse.BrowseColumnHeader();
            this.bDate5 = new Browse.BrowseColumnHeader();
            this.bDate6 = new Browse.BrowseColumnHeader();
            this.bDateFin = new Browse.BrowseColumnHeader();
            this.bTaille = new Browse.BrowseColumnHeader();
            this.bPva = new Browse.BrowseColumnHeader();
            this.bP1 = new Browse.BrowseColumnHeader();
            this.bPvs1 = new Browse.BrowseColumnHeader();
            this.bP2 = new Browse.BrowseColumnHeader();
            this.bPvs2 = new Browse.BrowseColumnHeader();
            this.bP3 = new Browse.BrowseColumnHeader();
            this.bPvs3 = new Browse.BrowseColumnHeader();
            this.bP4 = new Browse.BrowseColumnHeader();
            this.bPvs4 = new Browse.BrowseColumnHeader();
            this.bP5 = new Browse.BrowseColumnHeader();
            this.bPvs5 = new Browse.BrowseColumnHeader();
            this.bP6 = new Browse.BrowseColumnHeader();
            this.bPvs6 = new Browse.BrowseColumnHeader();
            this.bProm = new Browse.BrowseColumnHeader();
            this.bInternet = new Browse.BrowseColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.bStyle1 = new Listes.BStyle();
            this.bStyle2 = new Listes.BStyle();
            this.bErr = new Listes.BStyle();
            this.bOk = new Listes.BStyle();
            this.bAtt = new Listes.BStyle();
            this.vPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // vPanel1
            // 
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel1.Location = new System.Drawing.Point(0, 0);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(1026, 25);
            this.vPanel1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // vPanel2
            // 
            this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel2.Controls.Add(this.vModification);
            this.vPanel2.Controls.Add(this.vSolde);
            this.vPanel2.Controls.Add(this.vButton1);
            this.vPanel2.Controls.Add(this.browse2);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel2.Location = new System.Drawing.Point(0, 25);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(1026, 493);
            this.vPanel2.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vPanel2, "");
            // 
            // vModification
            // 
            this.vModification.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vModification.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
            this.vModification.IconSize = 32;
            this.vModification.Image = null;
            this.vModification.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vModification.ImageFromIconPack = "Modifier";
            this.vModification.Location = new System.Drawing.Point(123, 470);
            this.vModification.MultiLineLabel = true;
            this.vModification.Name = "vModification";
            this.vModification.Size = new System.Drawing.Size(75, 23);
            this.vModification.TabIndex = 5;
            this.vModification.Text = "&Modifier";
            this.vToolTip.SetToolTip(this.vModification, "Modifie l\'enregistrement actuellement sélectionné");
            this.vModification.UseVisualStyleBackColor = true;
            // 
            // vSolde
            // 
            this.vSolde.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vSolde.IconSize = 32;
            this.vSolde.ImageFromIconPack = null;
            this.vSolde.Location = new System.Drawing.Point(0, 470);
            this.vSolde.MultiLineLabel = true;
            this.vSolde.Name = "vSolde";
            this.vSolde.Size = new System.Drawing.Size(117, 23);
            this.vSolde.TabIndex = 4;
            this.vSolde.Text = "Solde ou &promotion";
            this.vToolTip.SetToolTip(this.vSolde, "");
            this.vSolde.UseVisualStyleBackColor = true;
            this.vSolde.Click += new System.EventHandler(this.vSolde_Click);
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButton1.IconSize = 32;
            this.vButton1.Image = null;
            this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "Fermer";
            this.vButton1.Location = new System.Drawing.Point(951, 470);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(75, 23);
            this.vButton1.TabIndex = 3;
            this.vButton1.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButton1, "Ferme la fenêtre");
            this.vButton1.UseVisualStyleBackColor = false;
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // browse2
            // 
            this.browse2.ActiveGroupeBy = true;
            this.browse2.ActiveLecture = false;
            this.browse2.AllowDrop = true;
            this.browse2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browse2.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.browse2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browse2.BCreer = null;
            this.browse2.BLien = null;
            this.browse2.BModifier = this.vModification;
            this.browse2.BSelect = null;
            this.browse2.BSupprimer = null;
            this.browse2.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browse2.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browse2.ColorGrille = System.Drawing.Color.LightGray;
            this.browse2.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browse2.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browse2.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browse2.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browse2.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bPlan,
            this.bDate1,
            this.bDate2,
            this.bDate3,
            this.bDate4,
            this.bDate5,
            this.bDate6,
            this.bDateFin,
            this.bTaille,
            this.bPva,
            this.bP1,
            this.bPvs1,
            this.bP2,
            this.bPvs2,
            this.bP3,
            this.bPvs3,
            this.bP4,
            this.bPvs4,
            this.bP5,
            this.bPvs5,
            this.bP6,
            this.bPvs6,
            this.bProm,
            this.bInternet});
            this.browse2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browse2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browse2.FormatChamp = Listes.ColumnCasing.Style;
            this.browse2.Join_collapse_limit = 10;
            this.browse2.LinkedTabForms = null;
            this.browse2.Location = new System.Drawing.Point(0, 0);
            this.browse2.Metro = false;
            this.browse2.Name = "browse2";
            this.browse2.SelectNiveauTree = 0;
            this.browse2.Size = new System.Drawing.Size(1026, 463);
            this.browse2.SmallImageList = this.imageList;
            this.browse2.SqlAddColSelect = "max(e.ndemarque), e.no_soldeEntete, " +
    " returnconcurrencesolde(array_accum(p.no_article) :: bigint[], e.no_soldeentete)" +
    ", bool_or(c.pm)";
            this.browse2.SqlAddTable = resources.GetString("browse2.SqlAddTable");
            this.browse2.SqlAddWhereAvancer = "";
            this.browse2.SqlChampDeReference = "CASE WHEN c.pm THEN a.no_libtaille ELSE e.no_soldeentete END";
            this.browse2.SqlHavingFiltre = "";
            this.browse2.SQLLien = "";
            this.browse2.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2});
            this.browse2.SupHeaderVisible = true;
            this.browse2.SupportLocalization = false;
            this.browse2.TabIndex = 0;
            this.browse2.TailleHeader = 20;
            this.browse2.Tailleligne = 18;
            this.browse2.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse2, "");
            this.browse2.TreeColumn = null;
            this.browse2.TypeFormSaisie = "TrucPourPasserLesControles";
            this.browse2.ApresConstructionListe += new Listes.EventBrowse(this.browse2_ApresConstructionListe);
            this.browse2.EventModification += new Listes.EventData(this.browse2_EventModification);
            // 
            // bPlan
            // 
            this.bPlan.ChampSQL = "e.libelle";
            this.bPlan.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPlan.ColForeColor = System.Drawing.Color.Black;
            this.bPlan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPlan.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPlan.IconPackImg = null;
            this.bPlan.ImageIndex = 0;
            this.bPlan.Lieur = 8;
            this.bPlan.ListView = this.browse2;
            this.bPlan.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPlan.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPlan.Text = "Plan de solde";
            this.bPlan.VideSiDouble = true;
            this.bPlan.Width = 90;
            // 
            // bDate1
            // 
            this.bDate1.ChampSQL = "ms.date1";
            this.bDate1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate1.ColForeColor = System.Drawing.Color.Black;
            this.bDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate1.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate1.IconPackImg = null;
            this.bDate1.InfoToolTip = "Date début 1er démarque";
            this.bDate1.Lieur = 1;
            this.bDate1.ListView = this.browse2;
            this.bDate1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate1.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bDate1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate1.Text = "Date 1er";
            this.bDate1.TitreSuperieur = "Dates";
            this.bDate1.VideSiDouble = true;
            this.bDate1.Width = 60;
            // 
            // bDate2
            // 
            this.bDate2.ChampSQL = "ms.date2";
            this.bDate2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate2.ColForeColor = System.Drawing.Color.Black;
            this.bDate2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate2.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate2.IconPackImg = null;
            this.bDate2.InfoToolTip = "Date début 2éme démarque";
            this.bDate2.Lieur = 1;
            this.bDate2.ListView = this.browse2;
            this.bDate2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate2.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bDate2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate2.Text = "Date 2éme";
            this.bDate2.TitreSuperieur = "Dates";
            this.bDate2.VideSiDouble = true;
            this.bDate2.Width = 60;
            // 
            // bDate3
            // 
            this.bDate3.ChampSQL = "ms.date3";
            this.bDate3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate3.ColForeColor = System.Drawing.Color.Black;
            this.bDate3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate3.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate3.IconPackImg = null;
            this.bDate3.InfoToolTip = "Date début 3éme démarque";
            this.bDate3.Lieur = 1;
            this.bDate3.ListView = this.browse2;
            this.bDate3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate3.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bDate3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate3.Text = "Date 3éme";
            this.bDate3.TitreSuperieur = "Dates";
            this.bDate3.VideSiDouble = true;
            this.bDate3.Width = 60;
            // 
            // bDate4
            // 
            this.bDate4.ChampSQL = "ms.date4";
            this.bDate4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate4.ColForeColor = System.Drawing.Color.Black;
            this.bDate4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate4.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate4.IconPackImg = null;
            this.bDate4.InfoToolTip = "Date début 4éme démarque";
            this.bDate4.Lieur = 1;
            this.bDate4.ListView = this.browse2;
            this.bDate4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate4.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bDate4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate4.Text = "Date 4éme";
            this.bDate4.TitreSuperieur = "Dates";
            this.bDate4.VideSiDouble = true;
            this.bDate4.Width = 60;
            // 
            // bDate5
            // 
            this.bDate5.ChampSQL = "ms.date5";
            this.bDate5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate5.ColForeColor = System.Drawing.Color.Black;
            this.bDate5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate5.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate5.IconPackImg = null;
            this.bDate5.InfoToolTip = "Date début 5éme démarque";
            this.bDate5.Lieur = 1;
            this.bDate5.ListView = this.browse2;
            this.bDate5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate5.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bDate5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate5.Text = "Date 5éme";
            this.bDate5.TitreSuperieur = "Dates";
            this.bDate5.VideSiDouble = true;
            this.bDate5.Width = 60;
            // 
            // bDate6
            // 
            this.bDate6.ChampSQL = "ms.date6";
            this.bDate6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate6.ColForeColor = System.Drawing.Color.Black;
            this.bDate6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate6.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate6.IconPackImg = null;
            this.bDate6.InfoToolTip = "Date début 6éme démarque";
            this.bDate6.Lieur = 1;
            this.bDate6.ListView = this.browse2;
            this.bDate6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate6.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bDate6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate6.Text = "Date 6éme";
            this.bDate6.TitreSuperieur = "Dates";
            this.bDate6.VideSiDouble = true;
            this.bDate6.Width = 60;
            // 
            // bDateFin
            // 
            this.bDateFin.ChampSQL = "ms.date_fin";
            this.bDateFin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateFin.ColForeColor = System.Drawing.Color.Black;
            this.bDateFin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateFin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDateFin.FormatChamp = Listes.ColumnCasing.Date;
            this.bDateFin.IconPackImg = null;
            this.bDateFin.Lieur = 1;
            this.bDateFin.ListView = this.browse2;
            this.bDateFin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDateFin.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bDateFin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDateFin.Text = "Date de fin";
            this.bDateFin.TitreSuperieur = "Dates";
            this.bDateFin.VideSiDouble = true;
            this.bDateFin.Width = 60;
            // 
            // bTaille
            // 
            this.bTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.ColForeColor = System.Drawing.Color.Black;
            this.bTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTaille.FormatChamp = Listes.ColumnCasing.Lower;
            this.bTaille.IconPackImg = null;
            this.bTaille.ImageIndex = 0;
            this.bTaille.Lieur = 9;
            this.bTaille.ListView = this.browse2;
            this.bTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.Text = "Tailles";
            this.bTaille.Width = 60;
            // 
            // bPva
            // 
            this.bPva.ChampSQL = "AVG(a.pva)";
            this.bPva.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPva.ColForeColor = System.Drawing.Color.Black;
            this.bPva.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPva.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPva.IconPackImg = null;
            this.bPva.Lieur = 10;
            this.bPva.ListView = this.browse2;
            this.bPva.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPva.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPva.Text = "Prix de vente";
            this.bPva.Width = 60;
            // 
            // bP1
            // 
            this.bP1.ChampSQL = "avg(p.p1)";
            this.bP1.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bP1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP1.ColForeColor = System.Drawing.Color.Black;
            this.bP1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP1.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bP1.IconPackImg = null;
            this.bP1.Lieur = 2;
            this.bP1.ListView = this.browse2;
            this.bP1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP1.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bP1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP1.Text = "%1 : Pourcentage du PVS 1er démarque";
            this.bP1.TitreSuperieur = "1er démarque";
            this.bP1.Width = 60;
            // 
            // bPvs1
            // 
            this.bPvs1.ChampSQL = "avg(p.pvs1)";
            this.bPvs1.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPvs1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs1.ColForeColor = System.Drawing.Color.Black;
            this.bPvs1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvs1.IconPackImg = null;
            this.bPvs1.Lieur = 2;
            this.bPvs1.ListView = this.browse2;
            this.bPvs1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvs1.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bPvs1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs1.Text = "1 : PVS 1er démarque";
            this.bPvs1.TitreSuperieur = "1er démarque";
            this.bPvs1.Width = 60;
            // 
            // bP2
            // 
            this.bP2.ChampSQL = "avg(p.p2)";
            this.bP2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bP2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP2.ColForeColor = System.Drawing.Color.Black;
            this.bP2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP2.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bP2.IconPackImg = null;
            this.bP2.Lieur = 3;
            this.bP2.ListView = this.browse2;
            this.bP2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP2.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bP2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP2.Text = "%2 : Pourcentage du PVS 2eme démarque";
            this.bP2.TitreSuperieur = "2éme démarque";
            this.bP2.Width = 60;
            // 
            // bPvs2
            // 
            this.bPvs2.ChampSQL = "avg(p.pvs2)";
            this.bPvs2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPvs2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs2.ColForeColor = System.Drawing.Color.Black;
            this.bPvs2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvs2.IconPackImg = null;
            this.bPvs2.Lieur = 3;
            this.bPvs2.ListView = this.browse2;
            this.bPvs2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvs2.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bPvs2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs2.Text = "2 : PVS 2eme démarque";
            this.bPvs2.TitreSuperieur = "2éme démarque";
            this.bPvs2.Width = 60;
            // 
            // bP3
            // 
            this.bP3.ChampSQL = "avg(p.p3)";
            this.bP3.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bP3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP3.ColForeColor = System.Drawing.Color.Black;
            this.bP3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP3.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bP3.IconPackImg = null;
            this.bP3.Lieur = 4;
            this.bP3.ListView = this.browse2;
            this.bP3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP3.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bP3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP3.Text = "%3 : Pourcentage du PVS 3eme démarque";
            this.bP3.TitreSuperieur = "3éme démarque";
            this.bP3.Width = 60;
            // 
            // bPvs3
            // 
            this.bPvs3.ChampSQL = "avg(p.pvs3)";
            this.bPvs3.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPvs3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs3.ColForeColor = System.Drawing.Color.Black;
            this.bPvs3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvs3.IconPackImg = null;
            this.bPvs3.Lieur = 4;
            this.bPvs3.ListView = this.browse2;
            this.bPvs3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvs3.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bPvs3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs3.Text = "%4 : Pourcentage du PVS 4eme démarque";
            this.bPvs3.TitreSuperieur = "3éme démarque";
            this.bPvs3.Width = 60;
            // 
            // bP4
            // 
            this.bP4.ChampSQL = "avg(p.p4)";
            this.bP4.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bP4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP4.ColForeColor = System.Drawing.Color.Black;
            this.bP4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP4.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bP4.IconPackImg = null;
            this.bP4.Lieur = 5;
            this.bP4.ListView = this.browse2;
            this.bP4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP4.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bP4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP4.Text = "%4 : Pourcentage du PVS 4eme démarque";
            this.bP4.TitreSuperieur = "4éme démarque";
            this.bP4.Width = 60;
            // 
            // bPvs4
            // 
            this.bPvs4.ChampSQL = "avg(p.pvs4)";
            this.bPvs4.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPvs4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs4.ColForeColor = System.Drawing.Color.Black;
            this.bPvs4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvs4.IconPackImg = null;
            this.bPvs4.Lieur = 5;
            this.bPvs4.ListView = this.browse2;
            this.bPvs4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvs4.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bPvs4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs4.Text = "Prix de vente soldé";
            this.bPvs4.TitreSuperieur = "4éme démarque";
            this.bPvs4.Width = 60;
            // 
            // bP5
            // 
            this.bP5.ChampSQL = "avg(p.p5)";
            this.bP5.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bP5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP5.ColForeColor = System.Drawing.Color.Black;
            this.bP5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP5.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bP5.IconPackImg = null;
            this.bP5.Lieur = 6;
            this.bP5.ListView = this.browse2;
            this.bP5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP5.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bP5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP5.Text = "%5 : Pourcentage du PVS 5eme démarque";
            this.bP5.TitreSuperieur = "5éme démarque";
            this.bP5.Width = 60;
            // 
            // bPvs5
            // 
            this.bPvs5.ChampSQL = "avg(p.pvs5)";
            this.bPvs5.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPvs5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs5.ColForeColor = System.Drawing.Color.Black;
            this.bPvs5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvs5.IconPackImg = null;
            this.bPvs5.Lieur = 6;
            this.bPvs5.ListView = this.browse2;
            this.bPvs5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvs5.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bPvs5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs5.Text = "Prix de vente soldé";
            this.bPvs5.TitreSuperieur = "5éme démarque";
            this.bPvs5.Width = 60;
            // 
            // bP6
            // 
            this.bP6.ChampSQL = "avg(p.p6)";
            this.bP6.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bP6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP6.ColForeColor = System.Drawing.Color.Black;
            this.bP6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP6.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bP6.IconPackImg = null;
            this.bP6.Lieur = 7;
            this.bP6.ListView = this.browse2;
            this.bP6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP6.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bP6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP6.Text = "%6 : Pourcentage du PVS 6eme démarque";
            this.bP6.TitreSuperieur = "6éme démarque";
            this.bP6.Width = 60;
            // 
            // bPvs6
            // 
            this.bPvs6.ChampSQL = "avg(p.pvs6)";
            this.bPvs6.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPvs6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs6.ColForeColor = System.Drawing.Color.Black;
            this.bPvs6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvs6.IconPackImg = null;
            this.bPvs6.Lieur = 7;
            this.bPvs6.ListView = this.browse2;
            this.bPvs6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvs6.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bPvs6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvs6.Text = "Prix de vente soldé";
            this.bPvs6.TitreSuperieur = "6éme démarque";
            this.bPvs6.Width = 60;
            // 
            // bProm
            // 
            this.bProm.ChampSQL = "e.promotion";
            this.bProm.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bProm.ColForeColor = System.Drawing.Color.Black;
            this.bProm.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bProm.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bProm.FormatChamp = Listes.ColumnCasing.StringOrdre;
            this.bProm.IconPackImg = null;
            this.bProm.Lieur = 11;
            this.bProm.ListView = this.browse2;
            this.bProm.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bProm.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bProm.Text = "Plan de promotion";
            // 
            // bInternet
            // 
            this.bInternet.ChampSQL = "e.internet";
            this.bInternet.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bInternet.ColForeColor = System.Drawing.Color.Black;
            this.bInternet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bInternet.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bInternet.FormatChamp = Listes.ColumnCasing.StringOrdre;
            this.bInternet.IconPackImg = null;
            this.bInternet.Lieur = 12;
            this.bInternet.ListView = this.browse2;
            this.bInternet.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bInternet.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bInternet.Text = "Disponibilité sur le site internet";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.ImageIndex = 0;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
            this.bStyle2.ImageIndex = 1;
            this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bErr
            // 
            this.bErr.BackColor = System.Drawing.Color.White;
            this.bErr.CadreColor = System.Drawing.Color.Black;
            this.bErr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bErr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bErr.IconPackImg = null;
            this.bErr.IconSize = 32;
            this.bErr.ImageIndex = 1;
            this.bErr.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bErr.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bErr.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bOk
            // 
            this.bOk.BackColor = System.Drawing.Color.White;
            this.bOk.CadreColor = System.Drawing.Color.Black;
            this.bOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOk.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bOk.IconPackImg = null;
            this.bOk.IconSize = 32;
            this.bOk.ImageIndex = 0;
            this.bOk.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bOk.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOk.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bAtt
            // 
            this.bAtt.BackColor = System.Drawing.Color.White;
            this.bAtt.CadreColor = System.Drawing.Color.Black;
            this.bAtt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAtt.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bAtt.IconPackImg = null;
            this.bAtt.IconSize = 32;
            this.bAtt.ImageIndex = 2;
            this.bAtt.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bAtt.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bAtt.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // PrixSolde
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(200, 200);
            this.Controls.Add(this.vPanel2);
            this.Controls.Add(this.vPanel1);
            this.FormHeight = 300;
            this.FormMinimumSize = new System.Drawing.Size(624, 300);
            this.FormSize = new System.Drawing.Size(624, 300);
            this.FormWidth = 624;
            this.Name = "PrixSolde";
            this.NomDeSauveGarde = "";
            this.Size = new System.Drawing.Size(1026, 518);
            this.Titre = "Prix de solde";
            this.vToolTip.SetToolTip(this, "");
            this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Transfert_EventEncrage);
            this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Transfert_EventFlotant);
            this.vPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private MelnoBex.VPanel vPanel1;
        private MelnoBex.VPanel vPanel2;
        private Browse.Browse browse2;
        private MelnoBex.Templates.VButtonTemplate vButton1;
        private System.Windows.Forms.ImageList imageList;
        private Listes.BStyle bErr;
        private Listes.BStyle bOk;
        private Listes.BStyle bAtt;
        private Browse.BrowseColumnHeader bDate1;
        private Browse.BrowseColumnHeader bDate2;
        private Browse.BrowseColumnHeader bDate3;
        private Browse.BrowseColumnHeader bDate4;
        private Browse.BrowseColumnHeader bDate5;
        private Browse.BrowseColumnHeader bDate6;
        private Browse.BrowseColumnHeader bDateFin;
        private Browse.BrowseColumnHeader bPvs1;
        private Browse.BrowseColumnHeader bPvs2;
        private Browse.BrowseColumnHeader bPvs3;
        private Browse.BrowseColumnHeader bPvs4;
        private Browse.BrowseColumnHeader bPvs5;
        private Browse.BrowseColumnHeader bPvs6;
        private Browse.BrowseColumnHeader bPlan;
        private Browse.BrowseColumnHeader bP1;
        private Browse.BrowseColumnHeader bP2;
        private Browse.BrowseColumnHeader bP3;
        private Browse.BrowseColumnHeader bP4;
        private Browse.BrowseColumnHeader bP5;
        private Browse.BrowseColumnHeader bP6;
        private Browse.BrowseColumnHeader bProm;
        private Browse.BrowseColumnHeader bInternet;
        private Browse.BrowseColumnHeader bTaille;
        private Browse.BrowseColumnHeader bPva;
        private MelnoBex.VButton vSolde;
        private MelnoBex.Templates.VButtonTemplate vModification;
        private Listes.BStyle bStyle1;
        private Listes.BStyle bStyle2;
    }
}
