namespace GestionVte.Lot
{
    sealed partial class SaisiePlanLot
    {

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Listes.ORecherche oRecherche1 = new Listes.ORecherche();
            Listes.ORecherche oRecherche2 = new Listes.ORecherche();
            Listes.ORecherche oRecherche3 = new Listes.ORecherche();
            GestionVte.Lot.GestionPromo.ClassWrites.TPromoGroup tpromoGroup1 = new GestionVte.Lot.GestionPromo.ClassWrites.TPromoGroup();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisiePlanLot));
            this.bModele = new Listes.BColumnHeader();
            this.vListModeleLot = new GestionVte.Lot.BrowseAddModele();
            this.bNiv1 = new Listes.BColumnHeader();
            this.bNiv2 = new Listes.BColumnHeader();
            this.bNiv3 = new Listes.BColumnHeader();
            this.bNiv4 = new Listes.BColumnHeader();
            this.bQte = new Listes.BColumnHeader();
            this.bPv = new Listes.BColumnHeader();
            this.vListeQuantiteLot = new GestionVte.Lot.BrowseSaisieQte();
            this.bQteStock = new Listes.BColumnHeader();
            this.bMag = new Listes.BColumnHeader();
            this.bTaille = new Listes.BColumnHeader();
            this.bPa = new Listes.BColumnHeader();
            this.bP100 = new Listes.BColumnHeader();
            this.bNewPv = new Listes.BColumnHeader();
            this.bQteMax = new Listes.BColumnHeader();
            this.vLabel5 = new MelnoBex.VLabel();
            this.vSeparator1 = new MelnoBex.VSeparator();
            this.avMultiMag1 = new AvControl.AvMultiMag();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vLabel2 = new MelnoBex.VLabel();
            this.avDateFin = new ObnoTor.AvDateNull();
            this.avDateDeb = new ObnoTor.AvDateNull();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vLibelle = new LienSGBDM.UIs.SchemaTextBox();
            this.FilePlan = new LienSGBDM.UIs.FileSchema(this.components);
            this.vAnnuler = new MelnoBex.Templates.VButtonTemplate();
            this.vOk = new MelnoBex.Templates.VButtonTemplate();
            this.vBlock1 = new MelnoBex.VSplitContainer();
            this.vRetractEntete = new MelnoBex.VRetractGroup2();
            this.vSauveEntete = new MelnoBex.VButton();
            this.vTabEntete = new MelnoBex.VTabControl();
            this.vTabMagasin = new MelnoBex.VTabPage();
            this.vTabArrondi = new MelnoBex.VTabPage();
            this.controlArrondi1 = new Parametrage.Controls.ControlArrondi();
            this.vSeparator2 = new MelnoBex.VSeparator();
            this.vBlock3 = new MelnoBex.VSplitContainer();
            this.vTabSaisie = new MelnoBex.VTabControl();
            this.vTabLotQ = new MelnoBex.VTabPage();
            this.vBlock4 = new MelnoBex.VSplitContainer();
            this.avListeRecherCriteres1 = new SelectionUniversel.AvListeRecherCriteres();
            this.vQteSui = new MelnoBex.VButton();
            this.vQtePre = new MelnoBex.VButton();
            this.vNumericQte = new MelnoBex.VNumericUpDown();
            this.vLabel6 = new MelnoBex.VLabel();
            this.vSaisieLotQuantite = new GestionVte.Lot.BrowseSaisieQte();
            this.bMagasinQte = new Listes.BColumnHeader();
            this.bTailleQte = new Listes.BColumnHeader();
            this.bPaQte = new Listes.BColumnHeader();
            this.bPvQte = new Listes.BColumnHeader();
            this.bP100Qte = new Listes.BColumnHeader();
            this.bNewPvQte = new Listes.BColumnHeader();
            this.bMaxQteQte = new Listes.BColumnHeader();
            this.bQteQte = new Listes.BColumnHeader();
            this.vTabModele = new MelnoBex.VTabPage();
            this.vSplitContainer1 = new MelnoBex.VSplitContainer();
            this.avGrille = new AvTextBox.AvRechFile();
            this.vLabel15 = new MelnoBex.VLabel();
            this.avCritModSelect1 = new SelectionUniversel.AvSelectCritere();
            this.vSupModele = new MelnoBex.VButton();
            this.vAddModele = new MelnoBex.VButton();
            this.vBlock5 = new System.Windows.Forms.SplitContainer();
            this.champModele1 = new GestionVte.Lot.ChampModele();
            this.vTabEnsemble = new MelnoBex.VTabPage();
            this.saisiePormo1 = new GestionVte.Lot.GestionPromo.SaisiePormo();
            this.vModeleLot = new MelnoBex.VRetractGroup2();
            this.vTabListe = new MelnoBex.VTabControl();
            this.vTabMPlan = new MelnoBex.VTabPage();
            this.vSupp = new MelnoBex.Templates.VButtonTemplate();
            this.bModeleLot = new Browse.Browse();
            this.vModif = new MelnoBex.Templates.VButtonTemplate();
            this.b2CodeModele = new Browse.BrowseColumnHeader();
            this.b2Marque = new Browse.BrowseColumnHeader();
            this.b2Rfs = new Browse.BrowseColumnHeader();
            this.b2Cat1 = new Browse.BrowseColumnHeader();
            this.b2Cat2 = new Browse.BrowseColumnHeader();
            this.b2Cat3 = new Browse.BrowseColumnHeader();
            this.b2Cat4 = new Browse.BrowseColumnHeader();
            this.b2Niv1 = new Browse.BrowseColumnHeader();
            this.b2Niv2 = new Browse.BrowseColumnHeader();
            this.b2Niv3 = new Browse.BrowseColumnHeader();
            this.b2Niv4 = new Browse.BrowseColumnHeader();
            this.b2Saison = new Browse.BrowseColumnHeader();
            this.b2Collection = new Browse.BrowseColumnHeader();
            this.b2LibelleModele = new Browse.BrowseColumnHeader();
            this.b2LibelleCritere = new Browse.BrowseColumnHeader();
            this.vTabPromo = new MelnoBex.VTabPage();
            this.vSupp2 = new MelnoBex.Templates.VButtonTemplate();
            this.bElement = new Browse.Browse();
            this.vModif2 = new MelnoBex.Templates.VButtonTemplate();
            this.bNameElement = new Browse.BrowseColumnHeader();
            this.bP100Element = new Browse.BrowseColumnHeader();
            this.bPvFixe = new Browse.BrowseColumnHeader();
            this.fileModele = new LienSGBDM.UIs.FileSchema(this.components);
            this.fileCritmod = new LienSGBDM.UIs.FileSchema(this.components);
            this.vEngSuivant = new MelnoBex.VButton();
            ((System.ComponentModel.ISupportInitialize)(this.vBlock1)).BeginInit();
            this.vBlock1.Panel1.SuspendLayout();
            this.vBlock1.Panel2.SuspendLayout();
            this.vBlock1.SuspendLayout();
            this.vRetractEntete.vPanelContainer.SuspendLayout();
            this.vRetractEntete.SuspendLayout();
            this.vTabEntete.SuspendLayout();
            this.vTabMagasin.SuspendLayout();
            this.vTabArrondi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vBlock3)).BeginInit();
            this.vBlock3.Panel1.SuspendLayout();
            this.vBlock3.Panel2.SuspendLayout();
            this.vBlock3.SuspendLayout();
            this.vTabSaisie.SuspendLayout();
            this.vTabLotQ.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vBlock4)).BeginInit();
            this.vBlock4.Panel1.SuspendLayout();
            this.vBlock4.Panel2.SuspendLayout();
            this.vBlock4.SuspendLayout();
            this.vTabModele.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vBlock5)).BeginInit();
            this.vBlock5.Panel1.SuspendLayout();
            this.vBlock5.Panel2.SuspendLayout();
            this.vBlock5.SuspendLayout();
            this.vTabEnsemble.SuspendLayout();
            this.vModeleLot.vPanelContainer.SuspendLayout();
            this.vModeleLot.SuspendLayout();
            this.vTabListe.SuspendLayout();
            this.vTabMPlan.SuspendLayout();
            this.vTabPromo.SuspendLayout();
            this.SuspendLayout();
            // 
            // bModele
            // 
            this.bModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModele.ColForeColor = System.Drawing.Color.Black;
            this.bModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bModele.IconPackImg = null;
            this.bModele.ImageIndex = 1;
            this.bModele.ListView = this.vListModeleLot;
            this.bModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bModele.Text = "Code modèle";
            this.bModele.Width = 60;
            // 
            // vListModeleLot
            // 
            this.vListModeleLot.ActiveLecture = false;
            this.vListModeleLot.AllowDrop = true;
            this.vListModeleLot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.vListModeleLot.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vListModeleLot.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vListModeleLot.BCreer = null;
            this.vListModeleLot.BModifier = null;
            this.vListModeleLot.BSelect = null;
            this.vListModeleLot.BSupprimer = null;
            oRecherche1.ColonneRecherche = this.bModele;
            oRecherche1.OrdreCroissant = false;
            this.vListModeleLot.ColonnesRecherche.Add(oRecherche1);
            this.vListModeleLot.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.vListModeleLot.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.vListModeleLot.ColorGrille = System.Drawing.Color.LightGray;
            this.vListModeleLot.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.vListModeleLot.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.vListModeleLot.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.vListModeleLot.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.vListModeleLot.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bModele,
            this.bNiv1,
            this.bNiv2,
            this.bNiv3,
            this.bNiv4,
            this.bQte});
            this.vListModeleLot.FenetrePop = false;
            this.vListModeleLot.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vListModeleLot.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vListModeleLot.Location = new System.Drawing.Point(0, 42);
            this.vListModeleLot.Metro = false;
            this.vListModeleLot.Name = "vListModeleLot";
            this.vListModeleLot.SaisieBox = true;
            this.vListModeleLot.SelectNiveauTree = 0;
            this.vListModeleLot.Size = new System.Drawing.Size(972, 147);
            this.vListModeleLot.TabIndex = 4;
            this.vListModeleLot.TailleHeader = 20;
            this.vListModeleLot.Tailleligne = 18;
            this.vListModeleLot.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.vListModeleLot, "");
            this.vListModeleLot.TreeColumn = null;
            this.vListModeleLot.TypeFormSaisie = "";
            this.vListModeleLot.ValideChampSaisie += new Listes.BListView.PEdit(this.vListModeleLot_ValideChampSaisie);
            // 
            // bNiv1
            // 
            this.bNiv1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv1.ColForeColor = System.Drawing.Color.Black;
            this.bNiv1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNiv1.IconPackImg = null;
            this.bNiv1.ListView = this.vListModeleLot;
            this.bNiv1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNiv1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv1.Text = "Niveau1";
            this.bNiv1.Width = 60;
            // 
            // bNiv2
            // 
            this.bNiv2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv2.ColForeColor = System.Drawing.Color.Black;
            this.bNiv2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNiv2.IconPackImg = null;
            this.bNiv2.ListView = this.vListModeleLot;
            this.bNiv2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNiv2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv2.Text = "Niveau2";
            this.bNiv2.Width = 60;
            // 
            // bNiv3
            // 
            this.bNiv3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv3.ColForeColor = System.Drawing.Color.Black;
            this.bNiv3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNiv3.IconPackImg = null;
            this.bNiv3.ListView = this.vListModeleLot;
            this.bNiv3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNiv3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv3.Text = "Niveau3";
            this.bNiv3.Width = 60;
            // 
            // bNiv4
            // 
            this.bNiv4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv4.ColForeColor = System.Drawing.Color.Black;
            this.bNiv4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNiv4.IconPackImg = null;
            this.bNiv4.ListView = this.vListModeleLot;
            this.bNiv4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNiv4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNiv4.Text = "Niveau4";
            this.bNiv4.Width = 60;
            // 
            // bQte
            // 
            this.bQte.AutoTrie = false;
            this.bQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.ColForeColor = System.Drawing.Color.Black;
            this.bQte.ColonneEdit = true;
            this.bQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bQte.FormatChamp = Listes.ColumnCasing.Entier;
            this.bQte.IconPackImg = null;
            this.bQte.ListView = this.vListModeleLot;
            this.bQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.Text = "Quantité";
            this.bQte.TypeSaisie = 2;
            this.bQte.Width = 60;
            // 
            // bPv
            // 
            this.bPv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPv.ColForeColor = System.Drawing.Color.Black;
            this.bPv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPv.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPv.IconPackImg = null;
            this.bPv.ListView = this.vListeQuantiteLot;
            this.bPv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPv.Text = "Prix de ventes";
            this.bPv.Width = 90;
            // 
            // vListeQuantiteLot
            // 
            this.vListeQuantiteLot.ActiveLecture = false;
            this.vListeQuantiteLot.AllowDrop = true;
            this.vListeQuantiteLot.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vListeQuantiteLot.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vListeQuantiteLot.BCreer = null;
            this.vListeQuantiteLot.BModifier = null;
            this.vListeQuantiteLot.BSelect = null;
            this.vListeQuantiteLot.BSupprimer = null;
            oRecherche2.ColonneRecherche = this.bPv;
            oRecherche2.OrdreCroissant = true;
            oRecherche3.ColonneRecherche = this.bQteStock;
            oRecherche3.OrdreCroissant = false;
            this.vListeQuantiteLot.ColonnesRecherche.Add(oRecherche2);
            this.vListeQuantiteLot.ColonnesRecherche.Add(oRecherche3);
            this.vListeQuantiteLot.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.vListeQuantiteLot.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.vListeQuantiteLot.ColorGrille = System.Drawing.Color.LightGray;
            this.vListeQuantiteLot.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.vListeQuantiteLot.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.vListeQuantiteLot.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.vListeQuantiteLot.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.vListeQuantiteLot.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bMag,
            this.bTaille,
            this.bPa,
            this.bPv,
            this.bP100,
            this.bNewPv,
            this.bQteMax,
            this.bQteStock});
            this.vListeQuantiteLot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vListeQuantiteLot.FenetrePop = false;
            this.vListeQuantiteLot.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vListeQuantiteLot.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vListeQuantiteLot.Location = new System.Drawing.Point(0, 0);
            this.vListeQuantiteLot.Metro = false;
            this.vListeQuantiteLot.Modification = false;
            this.vListeQuantiteLot.Name = "vListeQuantiteLot";
            this.vListeQuantiteLot.QteLot = 0;
            this.vListeQuantiteLot.Quantitatif = false;
            this.vListeQuantiteLot.SaisieBox = true;
            this.vListeQuantiteLot.SelectNiveauTree = 0;
            this.vListeQuantiteLot.Size = new System.Drawing.Size(515, 131);
            this.vListeQuantiteLot.TabIndex = 5;
            this.vListeQuantiteLot.TailleHeader = 20;
            this.vListeQuantiteLot.Tailleligne = 18;
            this.vListeQuantiteLot.TailleSupHeader = 20;
            this.vListeQuantiteLot.Text = "listeAvecBouton2";
            this.vToolTip.SetToolTip(this.vListeQuantiteLot, "");
            this.vListeQuantiteLot.TreeColumn = null;
            this.vListeQuantiteLot.TypeFormSaisie = "";
            // 
            // bQteStock
            // 
            this.bQteStock.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bQteStock.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteStock.ColForeColor = System.Drawing.Color.Black;
            this.bQteStock.ColonneEdit = true;
            this.bQteStock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteStock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bQteStock.FormatChamp = Listes.ColumnCasing.Entier;
            this.bQteStock.IconPackImg = null;
            this.bQteStock.ListView = this.vListeQuantiteLot;
            this.bQteStock.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bQteStock.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteStock.Text = "Quantité";
            this.bQteStock.TypeSaisie = 3;
            this.bQteStock.Width = 90;
            // 
            // bMag
            // 
            this.bMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMag.ColForeColor = System.Drawing.Color.Black;
            this.bMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMag.IconPackImg = null;
            this.bMag.ImageIndex = 0;
            this.bMag.ListView = this.vListeQuantiteLot;
            this.bMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMag.Text = "Magasins";
            this.bMag.VideSiDouble = true;
            this.bMag.Width = 90;
            // 
            // bTaille
            // 
            this.bTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.ColForeColor = System.Drawing.Color.Black;
            this.bTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTaille.FormatChamp = Listes.ColumnCasing.StringOrdre;
            this.bTaille.IconPackImg = null;
            this.bTaille.ImageIndex = 0;
            this.bTaille.ListView = this.vListeQuantiteLot;
            this.bTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTaille.Text = "Tailles";
            this.bTaille.Width = 60;
            // 
            // bPa
            // 
            this.bPa.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPa.ColForeColor = System.Drawing.Color.Black;
            this.bPa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPa.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPa.IconPackImg = null;
            this.bPa.ListView = this.vListeQuantiteLot;
            this.bPa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPa.Text = "Prix d\'achats";
            this.bPa.Width = 60;
            // 
            // bP100
            // 
            this.bP100.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bP100.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100.ColForeColor = System.Drawing.Color.Black;
            this.bP100.ColonneEdit = true;
            this.bP100.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP100.FormatChamp = Listes.ColumnCasing.Entier;
            this.bP100.IconPackImg = null;
            this.bP100.ListView = this.vListeQuantiteLot;
            this.bP100.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP100.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100.Text = "Pourcentage de remise";
            this.bP100.TypeSaisie = 2;
            this.bP100.Width = 90;
            // 
            // bNewPv
            // 
            this.bNewPv.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bNewPv.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNewPv.ColForeColor = System.Drawing.Color.Black;
            this.bNewPv.ColonneEdit = true;
            this.bNewPv.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNewPv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNewPv.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bNewPv.IconPackImg = null;
            this.bNewPv.ListView = this.vListeQuantiteLot;
            this.bNewPv.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNewPv.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNewPv.Text = "Nouveau prix de ventes";
            this.bNewPv.TypeSaisie = 1;
            this.bNewPv.Width = 90;
            // 
            // bQteMax
            // 
            this.bQteMax.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bQteMax.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteMax.ColForeColor = System.Drawing.Color.Black;
            this.bQteMax.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteMax.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bQteMax.FormatChamp = Listes.ColumnCasing.Entier;
            this.bQteMax.IconPackImg = null;
            this.bQteMax.ListView = this.vListeQuantiteLot;
            this.bQteMax.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bQteMax.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteMax.Text = "Quantité Maximum";
            this.bQteMax.Width = 90;
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(364, 7);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(370, 20);
            this.vLabel5.TabIndex = 9;
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel5, "");
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.Location = new System.Drawing.Point(348, 7);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(10, 89);
            this.vSeparator1.TabIndex = 6;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            this.vSeparator1.VerticalSeparator = true;
            // 
            // avMultiMag1
            // 
            this.avMultiMag1.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiMag1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avMultiMag1.Location = new System.Drawing.Point(0, 0);
            this.avMultiMag1.Name = "avMultiMag1";
            this.avMultiMag1.Size = new System.Drawing.Size(591, 67);
            this.avMultiMag1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.avMultiMag1, "");
            this.avMultiMag1.BrowseGenerated += new System.EventHandler(this.avMultiMag1_BrowseGenerated);
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(1, 33);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(90, 20);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "Date de début";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(1, 59);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(90, 20);
            this.vLabel2.TabIndex = 4;
            this.vLabel2.Text = "Date de fin";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel2, "");
            // 
            // avDateFin
            // 
            this.avDateFin.BackColor = System.Drawing.SystemColors.Control;
            this.avDateFin.IsUsed = false;
            this.avDateFin.Location = new System.Drawing.Point(92, 59);
            this.avDateFin.Name = "avDateFin";
            this.avDateFin.Size = new System.Drawing.Size(125, 20);
            this.avDateFin.TabIndex = 5;
            this.vToolTip.SetToolTip(this.avDateFin, "");
            // 
            // avDateDeb
            // 
            this.avDateDeb.BackColor = System.Drawing.SystemColors.Control;
            this.avDateDeb.IsUsed = false;
            this.avDateDeb.Location = new System.Drawing.Point(92, 33);
            this.avDateDeb.Name = "avDateDeb";
            this.avDateDeb.Size = new System.Drawing.Size(125, 20);
            this.avDateDeb.TabIndex = 3;
            this.vToolTip.SetToolTip(this.avDateDeb, "");
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(1, 7);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(85, 20);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Libellé";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // vLibelle
            // 
            this.vLibelle.Champs = "libelle";
            this.vLibelle.FileSchema = this.FilePlan;
            this.vLibelle.ForceColor = false;
            this.vLibelle.Location = new System.Drawing.Point(92, 7);
            this.vLibelle.Name = "vLibelle";
            this.vLibelle.Size = new System.Drawing.Size(250, 20);
            this.vLibelle.SupportTransparency = false;
            this.vLibelle.TabIndex = 1;
            this.vLibelle.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vLibelle, "");
            // 
            // FilePlan
            // 
            this.FilePlan.Table = "lotplan";
            // 
            // vAnnuler
            // 
            this.vAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vAnnuler.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vAnnuler.IconSize = 32;
            this.vAnnuler.Image = null;
            this.vAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vAnnuler.ImageFromIconPack = "Fermer";
            this.vAnnuler.Location = new System.Drawing.Point(917, 752);
            this.vAnnuler.MultiLineLabel = true;
            this.vAnnuler.Name = "vAnnuler";
            this.vAnnuler.Size = new System.Drawing.Size(75, 23);
            this.vAnnuler.TabIndex = 3;
            this.vAnnuler.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vAnnuler, "Ferme la fenêtre");
            this.vAnnuler.UseVisualStyleBackColor = true;
            this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
            // 
            // vOk
            // 
            this.vOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vOk.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vOk.IconSize = 32;
            this.vOk.Image = null;
            this.vOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vOk.ImageFromIconPack = "Ok";
            this.vOk.Location = new System.Drawing.Point(836, 752);
            this.vOk.MultiLineLabel = true;
            this.vOk.Name = "vOk";
            this.vOk.Size = new System.Drawing.Size(75, 23);
            this.vOk.TabIndex = 2;
            this.vOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vOk_Click);
            // 
            // vBlock1
            // 
            this.vBlock1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vBlock1.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock1.Location = new System.Drawing.Point(12, 12);
            this.vBlock1.Name = "vBlock1";
            this.vBlock1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vBlock1.Panel1
            // 
            this.vBlock1.Panel1.AutoScroll = true;
            this.vBlock1.Panel1.AutoScrollMinSize = new System.Drawing.Size(100, 133);
            this.vBlock1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock1.Panel1.Controls.Add(this.vRetractEntete);
            this.vToolTip.SetToolTip(this.vBlock1.Panel1, "");
            this.vBlock1.Panel1MinSize = 10;
            // 
            // vBlock1.Panel2
            // 
            this.vBlock1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock1.Panel2.Controls.Add(this.vBlock3);
            this.vToolTip.SetToolTip(this.vBlock1.Panel2, "");
            this.vBlock1.Size = new System.Drawing.Size(980, 734);
            this.vBlock1.SplitterDistance = 183;
            this.vBlock1.TabIndex = 0;
            this.vBlock1.TabStop = false;
            this.vToolTip.SetToolTip(this.vBlock1, "");
            this.vBlock1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.vBlock1_SplitterMoved);
            // 
            // vRetractEntete
            // 
            this.vRetractEntete.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractEntete.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractEntete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vRetractEntete.Location = new System.Drawing.Point(0, 0);
            this.vRetractEntete.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractEntete.Name = "vRetractEntete";
            this.vRetractEntete.Size = new System.Drawing.Size(963, 133);
            this.vRetractEntete.TabIndex = 0;
            this.vRetractEntete.Title = "Configuration du plan";
            this.vToolTip.SetToolTip(this.vRetractEntete, "");
            this.vRetractEntete.UseLeftMargin = false;
            // 
            // vRetractEntete.vPanelContainer
            // 
            this.vRetractEntete.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vSauveEntete);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vTabEntete);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vSeparator2);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vLabel5);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vLabel1);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vSeparator1);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vLibelle);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vLabel3);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.vLabel2);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.avDateDeb);
            this.vRetractEntete.vPanelContainer.Controls.Add(this.avDateFin);
            this.vRetractEntete.vPanelContainer.Location = new System.Drawing.Point(0, 21);
            this.vRetractEntete.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractEntete.vPanelContainer.Size = new System.Drawing.Size(963, 112);
            this.vRetractEntete.vPanelContainer.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vRetractEntete.vPanelContainer, "");
            this.vRetractEntete.Collapsed += new System.EventHandler(this.vRetractEntete_Collapsed);
            this.vRetractEntete.Expanded += new System.EventHandler(this.vRetractEntete_Expanded);
            // 
            // vSauveEntete
            // 
            this.vSauveEntete.IconSize = 32;
            this.vSauveEntete.ImageFromIconPack = null;
            this.vSauveEntete.Location = new System.Drawing.Point(267, 58);
            this.vSauveEntete.MultiLineLabel = true;
            this.vSauveEntete.Name = "vSauveEntete";
            this.vSauveEntete.Size = new System.Drawing.Size(75, 23);
            this.vSauveEntete.TabIndex = 10;
            this.vSauveEntete.Text = "&Sauvegarde";
            this.vToolTip.SetToolTip(this.vSauveEntete, "Sauvegarde seulement les données de l\'entête");
            this.vSauveEntete.UseVisualStyleBackColor = true;
            this.vSauveEntete.Click += new System.EventHandler(this.vSauveEntete_Click);
            // 
            // vTabEntete
            // 
            this.vTabEntete.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabEntete.Controls.Add(this.vTabMagasin);
            this.vTabEntete.Controls.Add(this.vTabArrondi);
            this.vTabEntete.Location = new System.Drawing.Point(364, 7);
            this.vTabEntete.Name = "vTabEntete";
            this.vTabEntete.SelectedIndex = 0;
            this.vTabEntete.Size = new System.Drawing.Size(599, 93);
            this.vTabEntete.TabIndex = 7;
            this.vToolTip.SetToolTip(this.vTabEntete, "");
            // 
            // vTabMagasin
            // 
            this.vTabMagasin.Controls.Add(this.avMultiMag1);
            this.vTabMagasin.Location = new System.Drawing.Point(4, 22);
            this.vTabMagasin.Name = "vTabMagasin";
            this.vTabMagasin.Size = new System.Drawing.Size(591, 67);
            this.vTabMagasin.TabIndex = 0;
            this.vTabMagasin.Text = "Sélection des magasins";
            this.vToolTip.SetToolTip(this.vTabMagasin, "");
            // 
            // vTabArrondi
            // 
            this.vTabArrondi.Controls.Add(this.controlArrondi1);
            this.vTabArrondi.Location = new System.Drawing.Point(4, 22);
            this.vTabArrondi.Name = "vTabArrondi";
            this.vTabArrondi.Size = new System.Drawing.Size(591, 67);
            this.vTabArrondi.TabIndex = 1;
            this.vTabArrondi.Text = "Arrondis";
            this.vToolTip.SetToolTip(this.vTabArrondi, "");
            // 
            // controlArrondi1
            // 
            this.controlArrondi1.BackColor = System.Drawing.SystemColors.Control;
            this.controlArrondi1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlArrondi1.Location = new System.Drawing.Point(0, 0);
            this.controlArrondi1.Name = "controlArrondi1";
            this.controlArrondi1.Size = new System.Drawing.Size(591, 67);
            this.controlArrondi1.TabIndex = 2;
            this.vToolTip.SetToolTip(this.controlArrondi1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vSeparator2.Location = new System.Drawing.Point(0, 102);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(963, 10);
            this.vSeparator2.TabIndex = 8;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vBlock3
            // 
            this.vBlock3.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vBlock3.Location = new System.Drawing.Point(0, 0);
            this.vBlock3.Name = "vBlock3";
            this.vBlock3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vBlock3.Panel1
            // 
            this.vBlock3.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock3.Panel1.Controls.Add(this.vTabSaisie);
            this.vToolTip.SetToolTip(this.vBlock3.Panel1, "");
            // 
            // vBlock3.Panel2
            // 
            this.vBlock3.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock3.Panel2.Controls.Add(this.vModeleLot);
            this.vToolTip.SetToolTip(this.vBlock3.Panel2, "");
            this.vBlock3.Panel2MinSize = 10;
            this.vBlock3.Size = new System.Drawing.Size(980, 547);
            this.vBlock3.SplitterDistance = 351;
            this.vBlock3.TabIndex = 1;
            this.vBlock3.TabStop = false;
            this.vToolTip.SetToolTip(this.vBlock3, "");
            this.vBlock3.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.vBlock3_SplitterMoved);
            // 
            // vTabSaisie
            // 
            this.vTabSaisie.Controls.Add(this.vTabLotQ);
            this.vTabSaisie.Controls.Add(this.vTabModele);
            this.vTabSaisie.Controls.Add(this.vTabEnsemble);
            this.vTabSaisie.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabSaisie.Location = new System.Drawing.Point(0, 0);
            this.vTabSaisie.Name = "vTabSaisie";
            this.vTabSaisie.SelectedIndex = 0;
            this.vTabSaisie.Size = new System.Drawing.Size(980, 351);
            this.vTabSaisie.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vTabSaisie, "");
            this.vTabSaisie.SelectedIndexChanged += new System.EventHandler(this.vTabSaisie_SelectedIndexChanged);
            // 
            // vTabLotQ
            // 
            this.vTabLotQ.Controls.Add(this.vBlock4);
            this.vTabLotQ.Location = new System.Drawing.Point(4, 22);
            this.vTabLotQ.Name = "vTabLotQ";
            this.vTabLotQ.Size = new System.Drawing.Size(972, 325);
            this.vTabLotQ.TabIndex = 0;
            this.vTabLotQ.Text = "Lots quantitatifs";
            this.vToolTip.SetToolTip(this.vTabLotQ, "");
            // 
            // vBlock4
            // 
            this.vBlock4.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vBlock4.Location = new System.Drawing.Point(0, 0);
            this.vBlock4.Name = "vBlock4";
            this.vBlock4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vBlock4.Panel1
            // 
            this.vBlock4.Panel1.AutoScroll = true;
            this.vBlock4.Panel1.AutoScrollMinSize = new System.Drawing.Size(300, 120);
            this.vBlock4.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock4.Panel1.Controls.Add(this.avListeRecherCriteres1);
            this.vToolTip.SetToolTip(this.vBlock4.Panel1, "");
            // 
            // vBlock4.Panel2
            // 
            this.vBlock4.Panel2.AutoScroll = true;
            this.vBlock4.Panel2.AutoScrollMinSize = new System.Drawing.Size(300, 120);
            this.vBlock4.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vBlock4.Panel2.Controls.Add(this.vQteSui);
            this.vBlock4.Panel2.Controls.Add(this.vQtePre);
            this.vBlock4.Panel2.Controls.Add(this.vNumericQte);
            this.vBlock4.Panel2.Controls.Add(this.vLabel6);
            this.vBlock4.Panel2.Controls.Add(this.vSaisieLotQuantite);
            this.vToolTip.SetToolTip(this.vBlock4.Panel2, "");
            this.vBlock4.Size = new System.Drawing.Size(972, 325);
            this.vBlock4.SplitterDistance = 164;
            this.vBlock4.TabIndex = 2;
            this.vBlock4.TabStop = false;
            this.vToolTip.SetToolTip(this.vBlock4, "");
            // 
            // avListeRecherCriteres1
            // 
            this.avListeRecherCriteres1.BackColor = System.Drawing.SystemColors.Control;
            this.avListeRecherCriteres1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avListeRecherCriteres1.Location = new System.Drawing.Point(0, 0);
            this.avListeRecherCriteres1.MinimumSize = new System.Drawing.Size(816, 110);
            this.avListeRecherCriteres1.Name = "avListeRecherCriteres1";
            this.avListeRecherCriteres1.Size = new System.Drawing.Size(972, 164);
            this.avListeRecherCriteres1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.avListeRecherCriteres1, "");
            this.avListeRecherCriteres1.EvAvantSelectModele += new System.EventHandler<System.ComponentModel.CancelEventArgs>(this.avListeRecherCriteres1_EvAvantSelectModele);
            this.avListeRecherCriteres1.EvNewSelectModele += new System.EventHandler(this.avListeRecherCriteres1_EvNewSelectModele);
            this.avListeRecherCriteres1.EvSelectAutreControl += new System.EventHandler(this.avListeRecherCriteres1_EvSelectAutreControl);
            // 
            // vQteSui
            // 
            this.vQteSui.Enabled = false;
            this.vQteSui.IconSize = 32;
            this.vQteSui.ImageFromIconPack = "sqlpc_play";
            this.vQteSui.Location = new System.Drawing.Point(233, 0);
            this.vQteSui.MultiLineLabel = true;
            this.vQteSui.Name = "vQteSui";
            this.vQteSui.Size = new System.Drawing.Size(21, 21);
            this.vQteSui.TabIndex = 3;
            this.vQteSui.TabStop = false;
            this.vToolTip.SetToolTip(this.vQteSui, "Quantité suivante");
            this.vQteSui.UseVisualStyleBackColor = true;
            this.vQteSui.Click += new System.EventHandler(this.vQteSui_Click);
            // 
            // vQtePre
            // 
            this.vQtePre.Enabled = false;
            this.vQtePre.IconSize = 32;
            this.vQtePre.ImageFromIconPack = "sqlpc_back";
            this.vQtePre.Location = new System.Drawing.Point(209, 0);
            this.vQtePre.MultiLineLabel = true;
            this.vQtePre.Name = "vQtePre";
            this.vQtePre.Size = new System.Drawing.Size(21, 21);
            this.vQtePre.TabIndex = 2;
            this.vQtePre.TabStop = false;
            this.vToolTip.SetToolTip(this.vQtePre, "Quantité précédente");
            this.vQtePre.UseVisualStyleBackColor = true;
            this.vQtePre.Click += new System.EventHandler(this.vQtePre_Click);
            // 
            // vNumericQte
            // 
            this.vNumericQte.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericQte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericQte.Location = new System.Drawing.Point(115, 0);
            this.vNumericQte.Name = "vNumericQte";
            this.vNumericQte.Size = new System.Drawing.Size(88, 21);
            this.vNumericQte.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vNumericQte, "Quantité dans le lot");
            this.vNumericQte.DataChanged += new System.EventHandler(this.vNumericUpDown1_DataChanged);
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(1, 0);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(108, 20);
            this.vLabel6.TabIndex = 0;
            this.vLabel6.Text = "Quantité dans le lot";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel6, "");
            // 
            // vSaisieLotQuantite
            // 
            this.vSaisieLotQuantite.ActiveLecture = false;
            this.vSaisieLotQuantite.AllowDrop = true;
            this.vSaisieLotQuantite.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSaisieLotQuantite.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vSaisieLotQuantite.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vSaisieLotQuantite.BCreer = null;
            this.vSaisieLotQuantite.BModifier = null;
            this.vSaisieLotQuantite.BSelect = null;
            this.vSaisieLotQuantite.BSupprimer = null;
            this.vSaisieLotQuantite.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.vSaisieLotQuantite.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.vSaisieLotQuantite.ColorGrille = System.Drawing.Color.LightGray;
            this.vSaisieLotQuantite.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.vSaisieLotQuantite.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.vSaisieLotQuantite.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.vSaisieLotQuantite.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.vSaisieLotQuantite.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bMagasinQte,
            this.bTailleQte,
            this.bPaQte,
            this.bPvQte,
            this.bP100Qte,
            this.bNewPvQte,
            this.bMaxQteQte,
            this.bQteQte});
            this.vSaisieLotQuantite.FenetrePop = false;
            this.vSaisieLotQuantite.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vSaisieLotQuantite.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vSaisieLotQuantite.Location = new System.Drawing.Point(0, 27);
            this.vSaisieLotQuantite.Metro = false;
            this.vSaisieLotQuantite.Modification = false;
            this.vSaisieLotQuantite.Name = "vSaisieLotQuantite";
            this.vSaisieLotQuantite.QteLot = 0;
            this.vSaisieLotQuantite.Quantitatif = true;
            this.vSaisieLotQuantite.Quarantaine = false;
            this.vSaisieLotQuantite.SaisieBox = true;
            this.vSaisieLotQuantite.SelectNiveauTree = 0;
            this.vSaisieLotQuantite.Size = new System.Drawing.Size(972, 130);
            this.vSaisieLotQuantite.TabIndex = 4;
            this.vSaisieLotQuantite.TailleHeader = 20;
            this.vSaisieLotQuantite.Tailleligne = 18;
            this.vSaisieLotQuantite.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.vSaisieLotQuantite, "");
            this.vSaisieLotQuantite.TreeColumn = null;
            this.vSaisieLotQuantite.TypeFormSaisie = "";
            this.vSaisieLotQuantite.ApresConstructionListe += new Listes.EventBrowse(this.SaisieLotQuantite_ApresConstructionListe);
            // 
            // bMagasinQte
            // 
            this.bMagasinQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinQte.ColForeColor = System.Drawing.Color.Black;
            this.bMagasinQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasinQte.IconPackImg = null;
            this.bMagasinQte.ImageIndex = 0;
            this.bMagasinQte.ListView = this.vSaisieLotQuantite;
            this.bMagasinQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasinQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasinQte.Text = "Magasins";
            this.bMagasinQte.VideSiDouble = true;
            this.bMagasinQte.Width = 90;
            // 
            // bTailleQte
            // 
            this.bTailleQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTailleQte.ColForeColor = System.Drawing.Color.Black;
            this.bTailleQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTailleQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bTailleQte.FormatChamp = Listes.ColumnCasing.StringOrdre;
            this.bTailleQte.IconPackImg = null;
            this.bTailleQte.ImageIndex = 0;
            this.bTailleQte.ListView = this.vSaisieLotQuantite;
            this.bTailleQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bTailleQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bTailleQte.Text = "Tailles";
            this.bTailleQte.Width = 60;
            // 
            // bPaQte
            // 
            this.bPaQte.AutoTrie = false;
            this.bPaQte.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPaQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPaQte.ColForeColor = System.Drawing.Color.Black;
            this.bPaQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPaQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPaQte.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPaQte.IconPackImg = null;
            this.bPaQte.InfoToolTip = "Prix d\'achat pour toutes les pièces";
            this.bPaQte.ListView = this.vSaisieLotQuantite;
            this.bPaQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPaQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPaQte.Text = "Prix d\'achats";
            this.bPaQte.Width = 90;
            // 
            // bPvQte
            // 
            this.bPvQte.AutoTrie = false;
            this.bPvQte.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPvQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvQte.ColForeColor = System.Drawing.Color.Black;
            this.bPvQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvQte.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bPvQte.IconPackImg = null;
            this.bPvQte.InfoToolTip = "Prix de ventes original pour toutes les quantités";
            this.bPvQte.ListView = this.vSaisieLotQuantite;
            this.bPvQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvQte.Text = "Prix de vente";
            this.bPvQte.Width = 90;
            // 
            // bP100Qte
            // 
            this.bP100Qte.AutoTrie = false;
            this.bP100Qte.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bP100Qte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100Qte.ColForeColor = System.Drawing.Color.Black;
            this.bP100Qte.ColonneEdit = true;
            this.bP100Qte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100Qte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP100Qte.FormatChamp = Listes.ColumnCasing.Entier;
            this.bP100Qte.IconPackImg = null;
            this.bP100Qte.InfoToolTip = "Pourcentage du prix de vente";
            this.bP100Qte.ListView = this.vSaisieLotQuantite;
            this.bP100Qte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP100Qte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100Qte.Text = "Pourcentage";
            this.bP100Qte.TypeSaisie = 2;
            this.bP100Qte.Width = 60;
            // 
            // bNewPvQte
            // 
            this.bNewPvQte.AutoTrie = false;
            this.bNewPvQte.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bNewPvQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNewPvQte.ColForeColor = System.Drawing.Color.Black;
            this.bNewPvQte.ColonneEdit = true;
            this.bNewPvQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNewPvQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNewPvQte.FormatChamp = Listes.ColumnCasing.Numeric;
            this.bNewPvQte.IconPackImg = null;
            this.bNewPvQte.InfoToolTip = "Prix de vente du lot";
            this.bNewPvQte.ListView = this.vSaisieLotQuantite;
            this.bNewPvQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNewPvQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNewPvQte.Text = "Nouveau prix de vente";
            this.bNewPvQte.TypeSaisie = 1;
            this.bNewPvQte.Width = 90;
            // 
            // bMaxQteQte
            // 
            this.bMaxQteQte.AutoTrie = false;
            this.bMaxQteQte.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bMaxQteQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMaxQteQte.ColForeColor = System.Drawing.Color.Black;
            this.bMaxQteQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMaxQteQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMaxQteQte.FormatChamp = Listes.ColumnCasing.Entier;
            this.bMaxQteQte.IconPackImg = null;
            this.bMaxQteQte.InfoToolTip = "Quantité maximum de lots";
            this.bMaxQteQte.ListView = this.vSaisieLotQuantite;
            this.bMaxQteQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMaxQteQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMaxQteQte.Text = "Quantité maximum";
            this.bMaxQteQte.Width = 90;
            // 
            // bQteQte
            // 
            this.bQteQte.AutoTrie = false;
            this.bQteQte.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bQteQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteQte.ColForeColor = System.Drawing.Color.Black;
            this.bQteQte.ColonneEdit = true;
            this.bQteQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bQteQte.FormatChamp = Listes.ColumnCasing.Entier;
            this.bQteQte.IconPackImg = null;
            this.bQteQte.InfoToolTip = "Quantité de lot géneré ";
            this.bQteQte.ListView = this.vSaisieLotQuantite;
            this.bQteQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bQteQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQteQte.Text = "Quantité";
            this.bQteQte.TypeSaisie = 3;
            this.bQteQte.Width = 90;
            // 
            // vTabModele
            // 
            this.vTabModele.Controls.Add(this.vSplitContainer1);
            this.vTabModele.Location = new System.Drawing.Point(4, 22);
            this.vTabModele.Name = "vTabModele";
            this.vTabModele.Size = new System.Drawing.Size(972, 325);
            this.vTabModele.TabIndex = 1;
            this.vTabModele.Text = "Modèles par lots";
            this.vToolTip.SetToolTip(this.vTabModele, "");
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.vSplitContainer1.Name = "vSplitContainer1";
            this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.avGrille);
            this.vSplitContainer1.Panel1.Controls.Add(this.vLabel15);
            this.vSplitContainer1.Panel1.Controls.Add(this.vListModeleLot);
            this.vSplitContainer1.Panel1.Controls.Add(this.avCritModSelect1);
            this.vSplitContainer1.Panel1.Controls.Add(this.vSupModele);
            this.vSplitContainer1.Panel1.Controls.Add(this.vAddModele);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vBlock5);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.Size = new System.Drawing.Size(972, 325);
            this.vSplitContainer1.SplitterDistance = 190;
            this.vSplitContainer1.TabIndex = 6;
            this.vSplitContainer1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer1, "");
            // 
            // avGrille
            // 
            this.avGrille.BackColor = System.Drawing.SystemColors.Control;
            this.avGrille.FormSize = new System.Drawing.Size(0, 0);
            this.avGrille.IgnoreRef = "";
            this.avGrille.Location = new System.Drawing.Point(796, 8);
            this.avGrille.Name = "avGrille";
            this.avGrille.PreActiveRechereche = false;
            this.avGrille.Size = new System.Drawing.Size(151, 21);
            this.avGrille.TabIndex = 1;
            this.avGrille.TableToUse = AvTextBox.AvRechFile.table.Grille_tailles;
            this.avGrille.Titre = "";
            this.vToolTip.SetToolTip(this.avGrille, "Grille de tailles utilisé par le nouveau modèles");
            this.avGrille.DataValidated += new System.EventHandler(this.avRechGrille_DataValidated);
            // 
            // vLabel15
            // 
            this.vLabel15.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel15.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel15.Location = new System.Drawing.Point(688, 8);
            this.vLabel15.Name = "vLabel15";
            this.vLabel15.Size = new System.Drawing.Size(102, 20);
            this.vLabel15.TabIndex = 0;
            this.vLabel15.Text = "Grille de tailles";
            this.vLabel15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel15, "");
            // 
            // avCritModSelect1
            // 
            this.avCritModSelect1.BackColor = System.Drawing.SystemColors.Control;
            this.avCritModSelect1.Location = new System.Drawing.Point(0, 3);
            this.avCritModSelect1.Name = "avCritModSelect1";
            this.avCritModSelect1.Size = new System.Drawing.Size(633, 33);
            this.avCritModSelect1.TabIndex = 5;
            this.vToolTip.SetToolTip(this.avCritModSelect1, "");
            this.avCritModSelect1.ApresSelectionParBouton += new Templates.ManagingParent.SelectEventHandler(this.avCritModSelect1_ApresSelectionParBouton);
            this.avCritModSelect1.EvRechercheTerminee += new System.EventHandler<LectureCodeBarres.EventArgsSelect>(this.avCritModSelect1_EvRechercheTerminee);
            // 
            // vSupModele
            // 
            this.vSupModele.IconSize = 32;
            this.vSupModele.ImageFromIconPack = null;
            this.vSupModele.Location = new System.Drawing.Point(661, 8);
            this.vSupModele.MultiLineLabel = true;
            this.vSupModele.Name = "vSupModele";
            this.vSupModele.Size = new System.Drawing.Size(21, 21);
            this.vSupModele.TabIndex = 3;
            this.vSupModele.Text = "-";
            this.vToolTip.SetToolTip(this.vSupModele, "");
            this.vSupModele.UseVisualStyleBackColor = true;
            this.vSupModele.Click += new System.EventHandler(this.vSupModele_Click);
            // 
            // vAddModele
            // 
            this.vAddModele.IconSize = 32;
            this.vAddModele.ImageFromIconPack = null;
            this.vAddModele.Location = new System.Drawing.Point(639, 8);
            this.vAddModele.MultiLineLabel = true;
            this.vAddModele.Name = "vAddModele";
            this.vAddModele.Size = new System.Drawing.Size(21, 21);
            this.vAddModele.TabIndex = 2;
            this.vAddModele.Text = "+";
            this.vToolTip.SetToolTip(this.vAddModele, "");
            this.vAddModele.UseVisualStyleBackColor = true;
            this.vAddModele.Click += new System.EventHandler(this.vAddModele_Click);
            // 
            // vBlock5
            // 
            this.vBlock5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vBlock5.Location = new System.Drawing.Point(0, 0);
            this.vBlock5.Name = "vBlock5";
            // 
            // vBlock5.Panel1
            // 
            this.vBlock5.Panel1.AutoScroll = true;
            this.vBlock5.Panel1.AutoScrollMinSize = new System.Drawing.Size(200, 200);
            this.vBlock5.Panel1.Controls.Add(this.champModele1);
            this.vToolTip.SetToolTip(this.vBlock5.Panel1, "");
            // 
            // vBlock5.Panel2
            // 
            this.vBlock5.Panel2.Controls.Add(this.vListeQuantiteLot);
            this.vToolTip.SetToolTip(this.vBlock5.Panel2, "");
            this.vBlock5.Size = new System.Drawing.Size(972, 131);
            this.vBlock5.SplitterDistance = 453;
            this.vBlock5.TabIndex = 6;
            this.vToolTip.SetToolTip(this.vBlock5, "");
            // 
            // champModele1
            // 
            this.champModele1.BackColor = System.Drawing.SystemColors.Control;
            this.champModele1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.champModele1.Location = new System.Drawing.Point(0, 0);
            this.champModele1.Name = "champModele1";
            this.champModele1.Size = new System.Drawing.Size(436, 200);
            this.champModele1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.champModele1, "");
            // 
            // vTabEnsemble
            // 
            this.vTabEnsemble.Controls.Add(this.saisiePormo1);
            this.vTabEnsemble.Location = new System.Drawing.Point(4, 22);
            this.vTabEnsemble.Name = "vTabEnsemble";
            this.vTabEnsemble.Size = new System.Drawing.Size(972, 325);
            this.vTabEnsemble.TabIndex = 2;
            this.vTabEnsemble.Text = "Promotions par ensembles";
            this.vToolTip.SetToolTip(this.vTabEnsemble, "");
            // 
            // saisiePormo1
            // 
            this.saisiePormo1.BackColor = System.Drawing.SystemColors.Control;
            this.saisiePormo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.saisiePormo1.Location = new System.Drawing.Point(0, 0);
            this.saisiePormo1.Name = "saisiePormo1";
            tpromoGroup1.AddJoin = "";
            tpromoGroup1.AddOn = "";
            tpromoGroup1.AliasTable = "";
            tpromoGroup1.Conditions = "";
            tpromoGroup1.IsFixe = false;
            tpromoGroup1.Jointure = "LEFT";
            tpromoGroup1.Libelle = null;
            tpromoGroup1.No_LotPlan = null;
            tpromoGroup1.Pourcentage = new decimal(new int[] {
            0,
            0,
            0,
            0});
            tpromoGroup1.PvFixe = new decimal(new int[] {
            0,
            0,
            0,
            0});
            tpromoGroup1.Solde = false;
            tpromoGroup1.Traitment = null;
            tpromoGroup1.VteRFS = true;
            this.saisiePormo1.PromoGroup = tpromoGroup1;
            this.saisiePormo1.Size = new System.Drawing.Size(972, 325);
            this.saisiePormo1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.saisiePormo1, "");
            // 
            // vModeleLot
            // 
            this.vModeleLot.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vModeleLot.BackColor = System.Drawing.SystemColors.Control;
            this.vModeleLot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vModeleLot.Location = new System.Drawing.Point(0, 0);
            this.vModeleLot.MinimumSize = new System.Drawing.Size(1, 1);
            this.vModeleLot.Name = "vModeleLot";
            this.vModeleLot.Size = new System.Drawing.Size(980, 126);
            this.vModeleLot.TabIndex = 1;
            this.vModeleLot.Title = "Modèles et ensembles promotionnels";
            this.vToolTip.SetToolTip(this.vModeleLot, "");
            this.vModeleLot.UseLeftMargin = false;
            // 
            // vModeleLot.vPanelContainer
            // 
            this.vModeleLot.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vModeleLot.vPanelContainer.Controls.Add(this.vTabListe);
            this.vModeleLot.vPanelContainer.Location = new System.Drawing.Point(0, 21);
            this.vModeleLot.vPanelContainer.Name = "_vPanelContainer";
            this.vModeleLot.vPanelContainer.Size = new System.Drawing.Size(980, 105);
            this.vModeleLot.vPanelContainer.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vModeleLot.vPanelContainer, "");
            this.vModeleLot.Collapsed += new System.EventHandler(this.vModeleLot_Collapsed);
            this.vModeleLot.Expanded += new System.EventHandler(this.vModeleLot_Expanded);
            // 
            // vTabListe
            // 
            this.vTabListe.Controls.Add(this.vTabMPlan);
            this.vTabListe.Controls.Add(this.vTabPromo);
            this.vTabListe.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabListe.Location = new System.Drawing.Point(0, 0);
            this.vTabListe.Name = "vTabListe";
            this.vTabListe.SelectedIndex = 0;
            this.vTabListe.Size = new System.Drawing.Size(980, 105);
            this.vTabListe.TabIndex = 4;
            this.vToolTip.SetToolTip(this.vTabListe, "");
            this.vTabListe.SelectedIndexChanged += new System.EventHandler(this.vTabListe_SelectedIndexChanged);
            // 
            // vTabMPlan
            // 
            this.vTabMPlan.Controls.Add(this.vSupp);
            this.vTabMPlan.Controls.Add(this.bModeleLot);
            this.vTabMPlan.Controls.Add(this.vModif);
            this.vTabMPlan.Location = new System.Drawing.Point(4, 22);
            this.vTabMPlan.Name = "vTabMPlan";
            this.vTabMPlan.Size = new System.Drawing.Size(972, 79);
            this.vTabMPlan.TabIndex = 0;
            this.vTabMPlan.Text = "Modèles du plan de lots";
            this.vToolTip.SetToolTip(this.vTabMPlan, "");
            // 
            // vSupp
            // 
            this.vSupp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vSupp.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.vSupp.IconSize = 32;
            this.vSupp.Image = null;
            this.vSupp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vSupp.ImageFromIconPack = "Supprimer";
            this.vSupp.Location = new System.Drawing.Point(81, 57);
            this.vSupp.MultiLineLabel = true;
            this.vSupp.Name = "vSupp";
            this.vSupp.Size = new System.Drawing.Size(83, 23);
            this.vSupp.TabIndex = 2;
            this.vSupp.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vSupp, "Supprime l\'enregistrement actuellement sélectionné");
            this.vSupp.UseVisualStyleBackColor = true;
            // 
            // bModeleLot
            // 
            this.bModeleLot.ActiveGroupeBy = true;
            this.bModeleLot.AllowDrop = true;
            this.bModeleLot.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bModeleLot.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bModeleLot.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bModeleLot.BCreer = null;
            this.bModeleLot.BLien = null;
            this.bModeleLot.BModifier = this.vModif;
            this.bModeleLot.BSelect = null;
            this.bModeleLot.BSupprimer = this.vSupp;
            this.bModeleLot.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bModeleLot.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bModeleLot.ColorGrille = System.Drawing.Color.LightGray;
            this.bModeleLot.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bModeleLot.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bModeleLot.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bModeleLot.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bModeleLot.Columns.AddRange(new Browse.BrowseColumnHeader[] {
            this.b2CodeModele,
            this.b2Marque,
            this.b2Rfs,
            this.b2Cat1,
            this.b2Cat2,
            this.b2Cat3,
            this.b2Cat4,
            this.b2Niv1,
            this.b2Niv2,
            this.b2Niv3,
            this.b2Niv4,
            this.b2Saison,
            this.b2Collection,
            this.b2LibelleModele,
            this.b2LibelleCritere});
            this.bModeleLot.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bModeleLot.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bModeleLot.LinkedTabForms = null;
            this.bModeleLot.Location = new System.Drawing.Point(0, 0);
            this.bModeleLot.Metro = false;
            this.bModeleLot.Name = "bModeleLot";
            this.bModeleLot.SelectNiveauTree = 0;
            this.bModeleLot.Size = new System.Drawing.Size(972, 50);
            this.bModeleLot.SqlAddColSelect = "lo.qte, MIN(lc.no_critmod)";
            this.bModeleLot.SqlAddTable = resources.GetString("bModeleLot.SqlAddTable");
            this.bModeleLot.SqlAddWhereAvancer = "";
            this.bModeleLot.SqlChampDeReference = "c.no_critmod";
            this.bModeleLot.SqlHavingFiltre = "";
            this.bModeleLot.SQLLien = "";
            this.bModeleLot.SqlUseDistinct = true;
            this.bModeleLot.SupportLocalization = false;
            this.bModeleLot.TabIndex = 0;
            this.bModeleLot.TailleHeader = 20;
            this.bModeleLot.Tailleligne = 18;
            this.bModeleLot.TailleSupHeader = 20;
            this.bModeleLot.Text = "browse1";
            this.vToolTip.SetToolTip(this.bModeleLot, "");
            this.bModeleLot.TreeColumn = null;
            this.bModeleLot.TypeFormSaisie = "GestionVte.Lot.TemplateLot, GestionVte";
            this.bModeleLot.EventModification += new Listes.EventData(this.bModeleLot_EventModification);
            // 
            // vModif
            // 
            this.vModif.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vModif.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
            this.vModif.IconSize = 32;
            this.vModif.Image = null;
            this.vModif.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vModif.ImageFromIconPack = "Modifier";
            this.vModif.Location = new System.Drawing.Point(0, 56);
            this.vModif.MultiLineLabel = true;
            this.vModif.Name = "vModif";
            this.vModif.Size = new System.Drawing.Size(75, 23);
            this.vModif.TabIndex = 1;
            this.vModif.Text = "&Modifier";
            this.vToolTip.SetToolTip(this.vModif, "Modifie l\'enregistrement actuellement sélectionné");
            this.vModif.UseVisualStyleBackColor = true;
            // 
            // b2CodeModele
            // 
            this.b2CodeModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2CodeModele.ColForeColor = System.Drawing.Color.Black;
            this.b2CodeModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2CodeModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2CodeModele.IconPackImg = null;
            this.b2CodeModele.ImageIndex = 0;
            this.b2CodeModele.ListView = this.bModeleLot;
            this.b2CodeModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2CodeModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2CodeModele.Width = 90;
            // 
            // b2Marque
            // 
            this.b2Marque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Marque.ColForeColor = System.Drawing.Color.Black;
            this.b2Marque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Marque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Marque.IconPackImg = null;
            this.b2Marque.ListView = this.bModeleLot;
            this.b2Marque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Marque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Marque.Width = 90;
            // 
            // b2Rfs
            // 
            this.b2Rfs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Rfs.ColForeColor = System.Drawing.Color.Black;
            this.b2Rfs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Rfs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Rfs.IconPackImg = null;
            this.b2Rfs.ListView = this.bModeleLot;
            this.b2Rfs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Rfs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Rfs.Width = 90;
            // 
            // b2Cat1
            // 
            this.b2Cat1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat1.ColForeColor = System.Drawing.Color.Black;
            this.b2Cat1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Cat1.IconPackImg = null;
            this.b2Cat1.ListView = this.bModeleLot;
            this.b2Cat1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Cat1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat1.Width = 90;
            // 
            // b2Cat2
            // 
            this.b2Cat2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat2.ColForeColor = System.Drawing.Color.Black;
            this.b2Cat2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Cat2.IconPackImg = null;
            this.b2Cat2.ListView = this.bModeleLot;
            this.b2Cat2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Cat2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat2.Width = 90;
            // 
            // b2Cat3
            // 
            this.b2Cat3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat3.ColForeColor = System.Drawing.Color.Black;
            this.b2Cat3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Cat3.IconPackImg = null;
            this.b2Cat3.ListView = this.bModeleLot;
            this.b2Cat3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Cat3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat3.Width = 90;
            // 
            // b2Cat4
            // 
            this.b2Cat4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat4.ColForeColor = System.Drawing.Color.Black;
            this.b2Cat4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Cat4.IconPackImg = null;
            this.b2Cat4.ListView = this.bModeleLot;
            this.b2Cat4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Cat4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Cat4.Width = 90;
            // 
            // b2Niv1
            // 
            this.b2Niv1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv1.ColForeColor = System.Drawing.Color.Black;
            this.b2Niv1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Niv1.IconPackImg = null;
            this.b2Niv1.ListView = this.bModeleLot;
            this.b2Niv1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Niv1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv1.Width = 90;
            // 
            // b2Niv2
            // 
            this.b2Niv2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv2.ColForeColor = System.Drawing.Color.Black;
            this.b2Niv2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Niv2.IconPackImg = null;
            this.b2Niv2.ListView = this.bModeleLot;
            this.b2Niv2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Niv2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv2.Width = 90;
            // 
            // b2Niv3
            // 
            this.b2Niv3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv3.ColForeColor = System.Drawing.Color.Black;
            this.b2Niv3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Niv3.IconPackImg = null;
            this.b2Niv3.ListView = this.bModeleLot;
            this.b2Niv3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Niv3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv3.Width = 90;
            // 
            // b2Niv4
            // 
            this.b2Niv4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv4.ColForeColor = System.Drawing.Color.Black;
            this.b2Niv4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Niv4.IconPackImg = null;
            this.b2Niv4.ListView = this.bModeleLot;
            this.b2Niv4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Niv4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Niv4.Width = 90;
            // 
            // b2Saison
            // 
            this.b2Saison.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Saison.ColForeColor = System.Drawing.Color.Black;
            this.b2Saison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Saison.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Saison.IconPackImg = null;
            this.b2Saison.ListView = this.bModeleLot;
            this.b2Saison.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Saison.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Saison.Width = 90;
            // 
            // b2Collection
            // 
            this.b2Collection.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Collection.ColForeColor = System.Drawing.Color.Black;
            this.b2Collection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Collection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2Collection.IconPackImg = null;
            this.b2Collection.ListView = this.bModeleLot;
            this.b2Collection.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2Collection.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2Collection.Width = 90;
            // 
            // b2LibelleModele
            // 
            this.b2LibelleModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2LibelleModele.ColForeColor = System.Drawing.Color.Black;
            this.b2LibelleModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2LibelleModele.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2LibelleModele.IconPackImg = null;
            this.b2LibelleModele.ListView = this.bModeleLot;
            this.b2LibelleModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2LibelleModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2LibelleModele.Width = 90;
            // 
            // b2LibelleCritere
            // 
            this.b2LibelleCritere.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2LibelleCritere.ColForeColor = System.Drawing.Color.Black;
            this.b2LibelleCritere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2LibelleCritere.ForeColor = System.Drawing.SystemColors.ControlText;
            this.b2LibelleCritere.IconPackImg = null;
            this.b2LibelleCritere.ListView = this.bModeleLot;
            this.b2LibelleCritere.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.b2LibelleCritere.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2LibelleCritere.Width = 90;
            // 
            // vTabPromo
            // 
            this.vTabPromo.Controls.Add(this.vSupp2);
            this.vTabPromo.Controls.Add(this.bElement);
            this.vTabPromo.Controls.Add(this.vModif2);
            this.vTabPromo.Location = new System.Drawing.Point(4, 22);
            this.vTabPromo.Name = "vTabPromo";
            this.vTabPromo.Size = new System.Drawing.Size(972, 79);
            this.vTabPromo.TabIndex = 1;
            this.vTabPromo.Text = "Promotions";
            this.vToolTip.SetToolTip(this.vTabPromo, "");
            // 
            // vSupp2
            // 
            this.vSupp2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vSupp2.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
            this.vSupp2.IconSize = 32;
            this.vSupp2.Image = null;
            this.vSupp2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vSupp2.ImageFromIconPack = "Supprimer";
            this.vSupp2.Location = new System.Drawing.Point(81, 56);
            this.vSupp2.MultiLineLabel = true;
            this.vSupp2.Name = "vSupp2";
            this.vSupp2.Size = new System.Drawing.Size(83, 23);
            this.vSupp2.TabIndex = 5;
            this.vSupp2.Text = "&Supprimer";
            this.vToolTip.SetToolTip(this.vSupp2, "Supprime l\'enregistrement actuellement sélectionné");
            this.vSupp2.UseVisualStyleBackColor = true;
            // 
            // bElement
            // 
            this.bElement.AllowDrop = true;
            this.bElement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bElement.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bElement.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bElement.BCreer = null;
            this.bElement.BLien = null;
            this.bElement.BModifier = this.vModif2;
            this.bElement.BSelect = null;
            this.bElement.BSupprimer = this.vSupp2;
            this.bElement.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bElement.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bElement.ColorGrille = System.Drawing.Color.LightGray;
            this.bElement.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bElement.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bElement.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bElement.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bElement.Columns.AddRange(new Browse.BrowseColumnHeader[] {
            this.bNameElement,
            this.bP100Element,
            this.bPvFixe});
            this.bElement.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bElement.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bElement.LinkedTabForms = null;
            this.bElement.Location = new System.Drawing.Point(0, 0);
            this.bElement.Metro = false;
            this.bElement.Name = "bElement";
            this.bElement.SelectNiveauTree = 0;
            this.bElement.Size = new System.Drawing.Size(972, 50);
            this.bElement.SqlAddTable = "promogroup AS pg";
            this.bElement.SqlAddWhereAvancer = "";
            this.bElement.SqlChampDeReference = "pg.no_promogroup";
            this.bElement.SqlHavingFiltre = "";
            this.bElement.SQLLien = "";
            this.bElement.SupportLocalization = false;
            this.bElement.TabIndex = 0;
            this.bElement.TailleHeader = 20;
            this.bElement.Tailleligne = 18;
            this.bElement.TailleSupHeader = 20;
            this.bElement.Text = "browse1";
            this.vToolTip.SetToolTip(this.bElement, "");
            this.bElement.TreeColumn = null;
            this.bElement.TypeFormSaisie = "GestionVte.Lot.TemplateLot2, GestionVte";
            this.bElement.EventModification += new Listes.EventData(this.bElement_EventModification);
            // 
            // vModif2
            // 
            this.vModif2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vModif2.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
            this.vModif2.IconSize = 32;
            this.vModif2.Image = null;
            this.vModif2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vModif2.ImageFromIconPack = "Modifier";
            this.vModif2.Location = new System.Drawing.Point(0, 56);
            this.vModif2.MultiLineLabel = true;
            this.vModif2.Name = "vModif2";
            this.vModif2.Size = new System.Drawing.Size(75, 23);
            this.vModif2.TabIndex = 4;
            this.vModif2.Text = "&Modifier";
            this.vToolTip.SetToolTip(this.vModif2, "Modifie l\'enregistrement actuellement sélectionné");
            this.vModif2.UseVisualStyleBackColor = true;
            // 
            // bNameElement
            // 
            this.bNameElement.ChampSQL = "pg.libelle";
            this.bNameElement.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNameElement.ColForeColor = System.Drawing.Color.Black;
            this.bNameElement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNameElement.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNameElement.IconPackImg = null;
            this.bNameElement.ListView = this.bElement;
            this.bNameElement.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNameElement.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNameElement.Text = "Eléments";
            this.bNameElement.Width = 360;
            // 
            // bP100Element
            // 
            this.bP100Element.ChampSQL = "pg.pourcentage";
            this.bP100Element.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100Element.ColForeColor = System.Drawing.Color.Black;
            this.bP100Element.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100Element.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bP100Element.FormatChamp = Listes.ColumnCasing.Entier;
            this.bP100Element.IconPackImg = null;
            this.bP100Element.ListView = this.bElement;
            this.bP100Element.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bP100Element.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bP100Element.Text = "Pourcentage";
            this.bP100Element.Width = 60;
            // 
            // bPvFixe
            // 
            this.bPvFixe.ChampSQL = "pg.pvfixe";
            this.bPvFixe.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvFixe.ColForeColor = System.Drawing.Color.Black;
            this.bPvFixe.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvFixe.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPvFixe.IconPackImg = null;
            this.bPvFixe.ListView = this.bElement;
            this.bPvFixe.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPvFixe.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPvFixe.Text = "Prix de vente fixe";
            this.bPvFixe.Width = 60;
            // 
            // fileModele
            // 
            this.fileModele.Table = "modele";
            // 
            // fileCritmod
            // 
            this.fileCritmod.Table = "critmod";
            // 
            // vEngSuivant
            // 
            this.vEngSuivant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vEngSuivant.IconSize = 32;
            this.vEngSuivant.ImageFromIconPack = null;
            this.vEngSuivant.Location = new System.Drawing.Point(705, 752);
            this.vEngSuivant.MultiLineLabel = true;
            this.vEngSuivant.Name = "vEngSuivant";
            this.vEngSuivant.Size = new System.Drawing.Size(125, 23);
            this.vEngSuivant.TabIndex = 1;
            this.vEngSuivant.Text = "Valider et s&uivant";
            this.vToolTip.SetToolTip(this.vEngSuivant, "");
            this.vEngSuivant.UseVisualStyleBackColor = true;
            this.vEngSuivant.Click += new System.EventHandler(this.vEngSuivant_Click);
            // 
            // SaisiePlanLot
            // 
            this.AcceptButton = this.vEngSuivant;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.vAnnuler;
            this.ClientSize = new System.Drawing.Size(1004, 787);
            this.Controls.Add(this.vEngSuivant);
            this.Controls.Add(this.vBlock1);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vAnnuler);
            this.Name = "SaisiePlanLot";
            this.Text = "Saisie d\'un plan de lots et ensembles";
            this.vToolTip.SetToolTip(this, "");
            this.ApresLectureXml += new System.EventHandler(this.SaisiePlanLot_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.SaisiePlanLot_AvantSauvegardXml);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SaisiePlanLot_FormClosed);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SaisiePlanLot_KeyUp);
            this.vBlock1.Panel1.ResumeLayout(false);
            this.vBlock1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vBlock1)).EndInit();
            this.vBlock1.ResumeLayout(false);
            this.vRetractEntete.vPanelContainer.ResumeLayout(false);
            this.vRetractEntete.vPanelContainer.PerformLayout();
            this.vRetractEntete.ResumeLayout(false);
            this.vRetractEntete.PerformLayout();
            this.vTabEntete.ResumeLayout(false);
            this.vTabMagasin.ResumeLayout(false);
            this.vTabArrondi.ResumeLayout(false);
            this.vBlock3.Panel1.ResumeLayout(false);
            this.vBlock3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vBlock3)).EndInit();
            this.vBlock3.ResumeLayout(false);
            this.vTabSaisie.ResumeLayout(false);
            this.vTabLotQ.ResumeLayout(false);
            this.vBlock4.Panel1.ResumeLayout(false);
            this.vBlock4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vBlock4)).EndInit();
            this.vBlock4.ResumeLayout(false);
            this.vTabModele.ResumeLayout(false);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.vBlock5.Panel1.ResumeLayout(false);
            this.vBlock5.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vBlock5)).EndInit();
            this.vBlock5.ResumeLayout(false);
            this.vTabEnsemble.ResumeLayout(false);
            this.vModeleLot.vPanelContainer.ResumeLayout(false);
            this.vModeleLot.ResumeLayout(false);
            this.vModeleLot.PerformLayout();
            this.vTabListe.ResumeLayout(false);
            this.vTabMPlan.ResumeLayout(false);
            this.vTabPromo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Inclus


        /// <summary>
        /// Colonne : nom modèle
        /// </summary>
        internal Listes.BColumnHeader bModele;
        /// <summary>
        /// Liste grille
        /// </summary>
        private GestionVte.Lot.BrowseAddModele vListModeleLot;

        /// <summary>
        /// Colonne filtre : niv1
        /// </summary>
        internal Listes.BColumnHeader bNiv1;
        /// <summary>
        /// Colonne filtre : niv2
        /// </summary>
        internal Listes.BColumnHeader bNiv2;
        /// <summary>
        /// Colonne filtre : niv3
        /// </summary>
        internal Listes.BColumnHeader bNiv3;
        /// <summary>
        /// Colonne filtre : niv4
        /// </summary>
        internal Listes.BColumnHeader bNiv4;
        /// <summary>
        /// Colonne : quantité arrondie par modèle
        /// </summary>
        internal Listes.BColumnHeader bQte;
        /// <summary>
        /// Colonne saisie quantité : prix de vente
        /// </summary>
        internal Listes.BColumnHeader bPv;
        /// <summary>
        /// Liste de saisie des quantités
        /// </summary>
        private BrowseSaisieQte vListeQuantiteLot;

        /// <summary>
        /// Colonne saisie quantité : quantité de stock
        /// </summary>
        internal Listes.BColumnHeader bQteStock;
        /// <summary>
        /// Colonne saisie quantité : magasin
        /// </summary>
        internal Listes.BColumnHeader bMag;
        /// <summary>
        /// Colonne browse : noms taille
        /// </summary>
        internal Listes.BColumnHeader bTaille;
        /// <summary>
        /// Colonne saisie quantité : pa
        /// </summary>
        internal Listes.BColumnHeader bPa;
        /// <summary>
        /// Colonne saisie quantité : prix de base
        /// </summary>
        internal Listes.BColumnHeader bP100;
        /// <summary>
        /// Colonne saisie quantité : nouveau prix de vente
        /// </summary>
        internal Listes.BColumnHeader bNewPv;
        /// <summary>
        /// Colonne saisie quantité : quantité max
        /// </summary>
        private Listes.BColumnHeader bQteMax;
        /// <summary>
        /// Label generic
        /// </summary>
        private MelnoBex.VLabel vLabel5;
        /// <summary>
        /// Separateur orange
        /// </summary>
        internal MelnoBex.VSeparator vSeparator1;
        /// <summary>
        /// Liste des magasins
        /// </summary>
        internal AvControl.AvMultiMag avMultiMag1;
        /// <summary>
        /// Label generic
        /// </summary>
        private MelnoBex.VLabel vLabel3;
        /// <summary>
        /// Label generic
        /// </summary>
        private MelnoBex.VLabel vLabel2;
        /// <summary>
        /// Date de fin
        /// </summary>
        private ObnoTor.AvDateNull avDateFin;
        /// <summary>
        /// Date de début
        /// </summary>
        private ObnoTor.AvDateNull avDateDeb;
        /// <summary>
        /// Label generic
        /// </summary>
        private MelnoBex.VLabel vLabel1;
        /// <summary>
        /// Champs libellé plan lot
        /// </summary>
        private LienSGBDM.UIs.SchemaTextBox vLibelle;
        /// <summary>
        /// Schéma fichier liste item plan lot
        /// </summary>
        private LienSGBDM.UIs.FileSchema FilePlan;
        /// <summary>
        /// Bouton Annuler
        /// </summary>
        private MelnoBex.Templates.VButtonTemplate vAnnuler;
        /// <summary>
        /// Bouton 'Ok'
        /// </summary>
        private MelnoBex.Templates.VButtonTemplate vOk;
        /// <summary>
        /// Split container >> Modèle lot
        /// </summary>
        private MelnoBex.VSplitContainer vBlock1;
        /// <summary>
        /// Onglet rétractable liste des modèles
        /// </summary>
        private MelnoBex.VRetractGroup2 vRetractEntete;
        /// <summary>
        /// Sauve le plan de lot actif
        /// </summary>
        private MelnoBex.VButton vSauveEntete;
        /// <summary>
        /// Onlget  entëte + arrondi prix
        /// </summary>
        private MelnoBex.VTabControl vTabEntete;
        /// <summary>
        /// Onglet Magasin
        /// </summary>
        private MelnoBex.VTabPage vTabMagasin;
        /// <summary>
        /// Onglet arrondi pour les prix
        /// </summary>
        private MelnoBex.VTabPage vTabArrondi;
        /// <summary>
        /// Control arrondi
        /// </summary>
        private Parametrage.Controls.ControlArrondi controlArrondi1;
        /// <summary>
        /// Séparateur grille 
        /// </summary>
        internal MelnoBex.VSeparator vSeparator2;
        /// <summary>
        /// Split container sépare generation modèle & taille des modèles
        /// </summary>
        private MelnoBex.VSplitContainer vBlock3;
        /// <summary>
        /// Split container >> entete + modif prix
        /// </summary>
        private MelnoBex.VTabControl vTabSaisie;
        /// <summary>
        /// Onglet saisie lot quantité
        /// </summary>
        private MelnoBex.VTabPage vTabLotQ;
        /// <summary>
        /// Split container >> option liste item
        /// </summary>
        private MelnoBex.VSplitContainer vBlock4;
        /// <summary>
        /// Liste recherche critere
        /// </summary>
        private SelectionUniversel.AvListeRecherCriteres avListeRecherCriteres1;
        /// <summary>
        /// Flèche suivante de la saisie TQuis
        /// </summary>
        private MelnoBex.VButton vQteSui;
        /// <summary>
        /// Flèche précédente de la saisie TQuis
        /// </summary>
        private MelnoBex.VButton vQtePre;
        /// <summary>
        /// Saise pour l'arrondi d'une quantité sur l'ensemble des modèles
        /// </summary>
        private MelnoBex.VNumericUpDown vNumericQte;
        /// <summary>
        /// Message liste par modèle
        /// </summary>
        private MelnoBex.VLabel vLabel6;
        /// <summary>
        /// Liste item par modèle
        /// </summary>
        private BrowseSaisieQte vSaisieLotQuantite;
        /// <summary>
        /// Colonne saisie quantité : magasin
        /// </summary>
        internal Listes.BColumnHeader bMagasinQte;
        /// <summary>
        /// Colonne saisie quantité : taille du produit
        /// </summary>
        internal Listes.BColumnHeader bTailleQte;
        /// <summary>
        /// Colonne saisie quantité : pa
        /// </summary>
        internal Listes.BColumnHeader bPaQte;
        /// <summary>
        /// Colonne par modèle : prix de vente
        /// </summary>
        internal Listes.BColumnHeader bPvQte;
        /// <summary>
        /// Colonne par modèle : prix du magasin
        /// </summary>
        internal Listes.BColumnHeader bP100Qte;
        /// <summary>
        /// Colonne par modèle : nouveau prix de vente
        /// </summary>
        internal Listes.BColumnHeader bNewPvQte;
        /// <summary>
        /// Colonne par modèle : quantité max
        /// </summary>
        internal Listes.BColumnHeader bMaxQteQte;
        /// <summary>
        /// Colonne par modèle : qte saisie
        /// </summary>
        internal Listes.BColumnHeader bQteQte;
        /// <summary>
        /// Onglet liste des modèles
        /// </summary>
        private MelnoBex.VTabPage vTabModele;
        /// <summary>
        /// Sépare la liste modèle de la saisie des quantités
        /// </summary>
        private MelnoBex.VSplitContainer vSplitContainer1;
        /// <summary>
        /// Grille de taille
        /// </summary>
        private AvTextBox.AvRechFile avGrille;
        /// <summary>
        /// Label generic
        /// </summary>
        private MelnoBex.VLabel vLabel15;
        /// <summary>
        /// Sélection des critères
        /// </summary>
        private SelectionUniversel.AvSelectCritere avCritModSelect1;
        /// <summary>
        /// Supprime les modèles sélectionés dans la liste grille
        /// </summary>
        private MelnoBex.VButton vSupModele;
        /// <summary>
        /// Ajoute des modèles à la grille
        /// </summary>
        private MelnoBex.VButton vAddModele;
        /// <summary>
        /// Split container >> liste taille
        /// </summary>
        private System.Windows.Forms.SplitContainer vBlock5;
        /// <summary>
        /// Saii du modele par champs
        /// </summary>
        private GestionVte.Lot.ChampModele champModele1;
        /// <summary>
        /// Onglet Liste ensemble du plan (modèle + quantité)
        /// </summary>
        private MelnoBex.VTabPage vTabEnsemble;
        /// <summary>
        /// Saisie promo
        /// </summary>
        private GestionVte.Lot.GestionPromo.SaisiePormo saisiePormo1;
        /// <summary>
        /// Onglet rétractable saisie des critères : modèle + taille
        /// </summary>
        private MelnoBex.VRetractGroup2 vModeleLot;
        /// <summary>
        /// Onglet liste entete + promo
        /// </summary>
        private MelnoBex.VTabControl vTabListe;
        /// <summary>
        /// Onglet entete du plan de lot
        /// </summary>
        private MelnoBex.VTabPage vTabMPlan;
        /// <summary>
        /// Supprimer
        /// </summary>
        private MelnoBex.Templates.VButtonTemplate vSupp;
        /// <summary>
        /// Browse option modèle
        /// </summary>
        private Browse.Browse bModeleLot;
        /// <summary>
        /// Modifier
        /// </summary>
        private MelnoBex.Templates.VButtonTemplate vModif;
        /// <summary>
        /// Colonne browse : CODE MODELE
        /// </summary>
        private Browse.BrowseColumnHeader b2CodeModele;
        /// <summary>
        /// Colonne browse : MARQUE/FOURNISSEUR
        /// </summary>
        private Browse.BrowseColumnHeader b2Marque;
        /// <summary>
        /// Colonne browse : RFS
        /// </summary>
        private Browse.BrowseColumnHeader b2Rfs;
        /// <summary>
        /// Colonne browse : categorie 1
        /// </summary>
        private Browse.BrowseColumnHeader b2Cat1;
        /// <summary>
        /// Colonne browse : categorie 2
        /// </summary>
        private Browse.BrowseColumnHeader b2Cat2;
        /// <summary>
        /// Colonne browse : categorie 3
        /// </summary>
        private Browse.BrowseColumnHeader b2Cat3;
        /// <summary>
        /// Colonne browse : categorie 4
        /// </summary>
        private Browse.BrowseColumnHeader b2Cat4;
        /// <summary>
        /// Colonne browse : niveau 1
        /// </summary>
        private Browse.BrowseColumnHeader b2Niv1;
        /// <summary>
        /// Colonne browse : niveau 2
        /// </summary>
        private Browse.BrowseColumnHeader b2Niv2;
        /// <summary>
        /// Colonne browse : niveau 3
        /// </summary>
        private Browse.BrowseColumnHeader b2Niv3;
        /// <summary>
        /// Colonne browse : niveau 4
        /// </summary>
        private Browse.BrowseColumnHeader b2Niv4;
        /// <summary>
        /// Colonne browse : saison
        /// </summary>
        private Browse.BrowseColumnHeader b2Saison;
        /// <summary>
        /// Colonne browse : collection
        /// </summary>
        private Browse.BrowseColumnHeader b2Collection;
        /// <summary>
        /// Colonne browse : libellé modele
        /// </summary>
        private Browse.BrowseColumnHeader b2LibelleModele;
        /// <summary>
        /// Colonne browse : libellé critere
        /// </summary>
        private Browse.BrowseColumnHeader b2LibelleCritere;
        /// <summary>
        /// Onglet liste des promo
        /// </summary>
        private MelnoBex.VTabPage vTabPromo;
        /// <summary>
        /// supprimer
        /// </summary>
        private MelnoBex.Templates.VButtonTemplate vSupp2;
        /// <summary>
        /// Liste des écharts
        /// </summary>
        private Browse.Browse bElement;
        /// <summary>
        /// Modifier
        /// </summary>
        private MelnoBex.Templates.VButtonTemplate vModif2;
        /// <summary>
        /// Colonne browse : nom echart
        /// </summary>
        private Browse.BrowseColumnHeader bNameElement;
        /// <summary>
        /// Colonne browse : prix reference montant minimum
        /// </summary>
        private Browse.BrowseColumnHeader bP100Element;
        /// <summary>
        /// Colonne saisie quantité : prix de vente plein au barcode
        /// </summary>
        private Browse.BrowseColumnHeader bPvFixe;
        /// <summary>
        /// Schéma fichier modele
        /// </summary>
        private LienSGBDM.UIs.FileSchema fileModele;
        /// <summary>
        /// Schéma fichier critmod
        /// </summary>
        private LienSGBDM.UIs.FileSchema fileCritmod;
        /// <summary>
        /// Passer à l'engagement suivant
        /// </summary>
        private MelnoBex.VButton vEngSuivant;
        #endregion
    }
}
