namespace Clients {
	partial class ListeClients {
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Code généré par le Concepteur de composants

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ListeClients ) );
			this.vTabControl = new MelnoBex.VTabControl();
			this.vTabPageMain = new MelnoBex.VTabPage();
			this.vPanelButtons = new MelnoBex.VPanel();
			this.vButtonEtq = new MelnoBex.VButton();
			this.vButtonDelete = new MelnoBex.Templates.VButtonTemplate();
			this.vCheckBoxChefs = new MelnoBex.VCheckBox();
			this.vLabelCompteur = new MelnoBex.VLabel();
			this.vButtonCreate = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonModify = new MelnoBex.Templates.VButtonTemplate();
			this.browse1 = new Browse.Browse();
			this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader7 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader8 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader9 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader13 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader11 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader12 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader10 = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderMail = new Browse.BrowseColumnHeader();
			this.browseColumnHeader15 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader16 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader17 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader18 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader19 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader20 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader21 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader22 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader23 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader24 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader25 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader26 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader27 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader28 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader29 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader30 = new Browse.BrowseColumnHeader();
			this.bTarification = new Browse.BrowseColumnHeader();
			this.browseColumnHeader32 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader33 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader34 = new Browse.BrowseColumnHeader();
			this.conteneurTabForm = new ObnoTor.FormFlottante.ConteneurTabForm();
			this.vTabPage1 = new MelnoBex.VTabPage();
			this.vTabPage2 = new MelnoBex.VTabPage();
			this.vTabPage3 = new MelnoBex.VTabPage();
			this.vButtonSelect = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonClose = new MelnoBex.Templates.VButtonTemplate();
			this.vSplitContainer1 = new MelnoBex.VSplitContainer();
			this.fcode = new LienSGBDM.UIs.FileSchema( this.components );
			this.rechCarte1 = new LectureCodeBarres.ControlCode();
			this.vTabControl.SuspendLayout();
			this.vTabPageMain.SuspendLayout();
			this.vPanelButtons.SuspendLayout();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			( ( System.ComponentModel.ISupportInitialize )( this.vSplitContainer1 ) ).BeginInit();
			this.vSplitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vTabControl
			// 
			this.vTabControl.Controls.Add( this.vTabPageMain );
			this.vTabControl.Controls.Add( this.vTabPage1 );
			this.vTabControl.Controls.Add( this.vTabPage2 );
			this.vTabControl.Controls.Add( this.vTabPage3 );
			this.vTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl.Location = new System.Drawing.Point( 0, 0 );
			this.vTabControl.Name = "vTabControl";
			this.vTabControl.SelectedIndex = 0;
			this.vTabControl.Size = new System.Drawing.Size( 568, 195 );
			this.vTabControl.TabIndex = 0;
			this.vToolTip.SetToolTip( this.vTabControl, "" );
			this.vTabControl.SelectedIndexChanged += new System.EventHandler( this.vTabControl_SelectedIndexChanged );
			// 
			// vTabPageMain
			// 
			this.vTabPageMain.Controls.Add( this.vPanelButtons );
			this.vTabPageMain.Controls.Add( this.browse1 );
			this.vTabPageMain.Location = new System.Drawing.Point( 4, 22 );
			this.vTabPageMain.Name = "vTabPageMain";
			this.vTabPageMain.Size = new System.Drawing.Size( 560, 169 );
			this.vTabPageMain.TabIndex = 0;
			this.vTabPageMain.Text = "Par défaut";
			this.vToolTip.SetToolTip( this.vTabPageMain, "" );
			// 
			// vPanelButtons
			// 
			this.vPanelButtons.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelButtons.Controls.Add( this.vButtonEtq );
			this.vPanelButtons.Controls.Add( this.vButtonDelete );
			this.vPanelButtons.Controls.Add( this.vCheckBoxChefs );
			this.vPanelButtons.Controls.Add( this.vLabelCompteur );
			this.vPanelButtons.Controls.Add( this.vButtonCreate );
			this.vPanelButtons.Controls.Add( this.vButtonModify );
			this.vPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.vPanelButtons.Location = new System.Drawing.Point( 0, 143 );
			this.vPanelButtons.Name = "vPanelButtons";
			this.vPanelButtons.Size = new System.Drawing.Size( 560, 26 );
			this.vPanelButtons.TabIndex = 1;
			this.vToolTip.SetToolTip( this.vPanelButtons, "" );
			// 
			// vButtonEtq
			// 
			this.vButtonEtq.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonEtq.IconSize = 32;
			this.vButtonEtq.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonEtq.ImageFromIconPack = "imprimer";
			this.vButtonEtq.Location = new System.Drawing.Point( 320, 2 );
			this.vButtonEtq.MultiLineLabel = true;
			this.vButtonEtq.Name = "vButtonEtq";
			this.vButtonEtq.Size = new System.Drawing.Size( 75, 23 );
			this.vButtonEtq.TabIndex = 9;
			this.vButtonEtq.Text = "Etiquette";
			this.vToolTip.SetToolTip( this.vButtonEtq, "Sort une étiquette pour le ou les membres sélectionné" );
			this.vButtonEtq.UseVisualStyleBackColor = true;
			this.vButtonEtq.Click += new System.EventHandler( this.vButtonEtq_Click );
			// 
			// vButtonDelete
			// 
			this.vButtonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonDelete.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
			this.vButtonDelete.IconSize = 32;
			this.vButtonDelete.Image = null;
			this.vButtonDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonDelete.ImageFromIconPack = "Supprimer";
			this.vButtonDelete.Location = new System.Drawing.Point( 162, 2 );
			this.vButtonDelete.MultiLineLabel = true;
			this.vButtonDelete.Name = "vButtonDelete";
			this.vButtonDelete.Size = new System.Drawing.Size( 83, 23 );
			this.vButtonDelete.TabIndex = 2;
			this.vButtonDelete.Text = "&Supprimer";
			this.vToolTip.SetToolTip( this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné" );
			// 
			// vCheckBoxChefs
			// 
			this.vCheckBoxChefs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vCheckBoxChefs.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxChefs.ImageFromIconPack = null;
			this.vCheckBoxChefs.Location = new System.Drawing.Point( 401, 6 );
			this.vCheckBoxChefs.Name = "vCheckBoxChefs";
			this.vCheckBoxChefs.Size = new System.Drawing.Size( 156, 17 );
			this.vCheckBoxChefs.TabIndex = 3;
			this.vCheckBoxChefs.Text = "Afficher tous les membres";
			this.vToolTip.SetToolTip( this.vCheckBoxChefs, "Pour n\'afficher que les chefs de famille, il faut décocher cette case" );
			this.vCheckBoxChefs.UseVisualStyleBackColor = true;
			this.vCheckBoxChefs.CheckedChanged += new System.EventHandler( this.vCheckBoxChefs_CheckedChanged );
			// 
			// vLabelCompteur
			// 
			this.vLabelCompteur.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabelCompteur.AutoEllipsis = true;
			this.vLabelCompteur.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelCompteur.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelCompteur.Location = new System.Drawing.Point( 251, 5 );
			this.vLabelCompteur.Name = "vLabelCompteur";
			this.vLabelCompteur.Size = new System.Drawing.Size( 73, 17 );
			this.vLabelCompteur.TabIndex = 3;
			this.vLabelCompteur.Text = ".";
			this.vToolTip.SetToolTip( this.vLabelCompteur, "" );
			// 
			// vButtonCreate
			// 
			this.vButtonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonCreate.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
			this.vButtonCreate.IconSize = 32;
			this.vButtonCreate.Image = null;
			this.vButtonCreate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonCreate.ImageFromIconPack = "Creer";
			this.vButtonCreate.Location = new System.Drawing.Point( 0, 2 );
			this.vButtonCreate.MultiLineLabel = true;
			this.vButtonCreate.Name = "vButtonCreate";
			this.vButtonCreate.Size = new System.Drawing.Size( 75, 23 );
			this.vButtonCreate.TabIndex = 0;
			this.vButtonCreate.Text = "&Créer";
			this.vToolTip.SetToolTip( this.vButtonCreate, "Crée un nouvel enregistrement" );
			// 
			// vButtonModify
			// 
			this.vButtonModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonModify.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
			this.vButtonModify.IconSize = 32;
			this.vButtonModify.Image = null;
			this.vButtonModify.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonModify.ImageFromIconPack = "Modifier";
			this.vButtonModify.Location = new System.Drawing.Point( 81, 2 );
			this.vButtonModify.MultiLineLabel = true;
			this.vButtonModify.Name = "vButtonModify";
			this.vButtonModify.Size = new System.Drawing.Size( 75, 23 );
			this.vButtonModify.TabIndex = 1;
			this.vButtonModify.Text = "&Modifier";
			this.vToolTip.SetToolTip( this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné" );
			// 
			// browse1
			// 
			this.browse1.ActiveGroupeBy = true;
			this.browse1.ActiveLecture = false;
			this.browse1.AllowDrop = true;
			this.browse1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.browse1.BackColor_ligne1 = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 220 ) ) ) ), ( ( int )( ( ( byte )( 232 ) ) ) ), ( ( int )( ( ( byte )( 255 ) ) ) ) );
			this.browse1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browse1.BCreer = this.vButtonCreate;
			this.browse1.BLien = null;
			this.browse1.BModifier = this.vButtonModify;
			this.browse1.BSelect = null;
			this.browse1.BSupprimer = this.vButtonDelete;
			this.browse1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browse1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browse1.ColorGrille = System.Drawing.Color.LightGray;
			this.browse1.ColorPreSelectFond = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 233 ) ) ) ), ( ( int )( ( ( byte )( 242 ) ) ) ), ( ( int )( ( ( byte )( 250 ) ) ) ) );
			this.browse1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browse1.ColorSelectFond = System.Drawing.Color.FromArgb( ( ( int )( ( ( byte )( 189 ) ) ) ), ( ( int )( ( ( byte )( 219 ) ) ) ), ( ( int )( ( ( byte )( 248 ) ) ) ) );
			this.browse1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browse1.Columns.AddRange( new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4,
            this.browseColumnHeader5,
            this.browseColumnHeader6,
            this.browseColumnHeader7,
            this.browseColumnHeader8,
            this.browseColumnHeader9,
            this.browseColumnHeader13,
            this.browseColumnHeader11,
            this.browseColumnHeader12,
            this.browseColumnHeader10,
            this.browseColumnHeaderMail,
            this.browseColumnHeader15,
            this.browseColumnHeader16,
            this.browseColumnHeader17,
            this.browseColumnHeader18,
            this.browseColumnHeader19,
            this.browseColumnHeader20,
            this.browseColumnHeader21,
            this.browseColumnHeader22,
            this.browseColumnHeader23,
            this.browseColumnHeader24,
            this.browseColumnHeader25,
            this.browseColumnHeader26,
            this.browseColumnHeader27,
            this.browseColumnHeader28,
            this.browseColumnHeader29,
            this.browseColumnHeader30,
            this.bTarification,
            this.browseColumnHeader32,
            this.browseColumnHeader33,
            this.browseColumnHeader34} );
			this.browse1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browse1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browse1.From_collapse_limit = 12;
			this.browse1.Join_collapse_limit = 12;
			this.browse1.LinkedTabForms = this.conteneurTabForm;
			this.browse1.Location = new System.Drawing.Point( 0, 0 );
			this.browse1.Metro = false;
			this.browse1.MultiSelect = true;
			this.browse1.Name = "browse1";
			this.browse1.Rights = IOLicence.CSTRights.Client_ReadMembres;
			this.browse1.SelectNiveauTree = 0;
			this.browse1.Size = new System.Drawing.Size( 560, 141 );
			this.browse1.SqlAddColSelect = "m.no_familleclient, m.memo";
			this.browse1.SqlAddTable = resources.GetString( "browse1.SqlAddTable" );
			this.browse1.SqlAddWhere = "m.chef = true";
			this.browse1.SqlAddWhereAvancer = "";
			this.browse1.SqlChampDeReference = "m.no_membre";
			this.browse1.SqlHavingFiltre = "";
			this.browse1.SQLLien = "m.no_membre";
			this.browse1.SupportLocalization = false;
			this.browse1.TabIndex = 0;
			this.browse1.TailleHeader = 20;
			this.browse1.Tailleligne = 18;
			this.browse1.TailleSupHeader = 20;
			this.browse1.Text = "browse1";
			this.vToolTip.SetToolTip( this.browse1, "" );
			this.browse1.TreeColumn = null;
			this.browse1.TypeFormSaisie = "Clients.ClientsModif,Clients";
			this.browse1.ApresConstructionListe += new Listes.EventBrowse( this.browse1_ApresConstructionListe );
			// 
			// browseColumnHeader1
			// 
			this.browseColumnHeader1.ChampSQL = "m.ident";
			this.browseColumnHeader1.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader1.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader1.IconPackImg = null;
			this.browseColumnHeader1.ListView = this.browse1;
			this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader1.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader1.Text = "Identifiant";
			this.browseColumnHeader1.Width = 61;
			// 
			// browseColumnHeader2
			// 
			this.browseColumnHeader2.ChampSQL = "m.nom";
			this.browseColumnHeader2.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader2.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader2.FormatChamp = Listes.ColumnCasing.Upper;
			this.browseColumnHeader2.IconPackImg = null;
			this.browseColumnHeader2.ImageIndex = 0;
			this.browseColumnHeader2.ListView = this.browse1;
			this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader2.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader2.Text = "Nom";
			this.browseColumnHeader2.Width = 100;
			// 
			// browseColumnHeader3
			// 
			this.browseColumnHeader3.ChampSQL = "m.prenom";
			this.browseColumnHeader3.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader3.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader3.FormatChamp = Listes.ColumnCasing.Style;
			this.browseColumnHeader3.IconPackImg = null;
			this.browseColumnHeader3.ImageIndex = 0;
			this.browseColumnHeader3.ListView = this.browse1;
			this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader3.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader3.Text = "Prénom";
			this.browseColumnHeader3.Width = 100;
			// 
			// browseColumnHeader4
			// 
			this.browseColumnHeader4.ChampSQL = "ad.adresse1";
			this.browseColumnHeader4.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader4.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader4.FormatChamp = Listes.ColumnCasing.Normal;
			this.browseColumnHeader4.IconPackImg = null;
			this.browseColumnHeader4.ListView = this.browse1;
			this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader4.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader4.Text = "Adresse (1)";
			this.browseColumnHeader4.Width = 100;
			// 
			// browseColumnHeader5
			// 
			this.browseColumnHeader5.ChampSQL = "ad.adresse2";
			this.browseColumnHeader5.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader5.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader5.FormatChamp = Listes.ColumnCasing.Normal;
			this.browseColumnHeader5.IconPackImg = null;
			this.browseColumnHeader5.ListView = this.browse1;
			this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader5.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader5.Text = "Adresse (2)";
			this.browseColumnHeader5.Width = 100;
			// 
			// browseColumnHeader6
			// 
			this.browseColumnHeader6.ChampSQL = "ad.adresse3";
			this.browseColumnHeader6.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader6.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader6.FormatChamp = Listes.ColumnCasing.Normal;
			this.browseColumnHeader6.IconPackImg = null;
			this.browseColumnHeader6.ListView = this.browse1;
			this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader6.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader6.Text = "Adresse (3)";
			this.browseColumnHeader6.Width = 100;
			// 
			// browseColumnHeader7
			// 
			this.browseColumnHeader7.ChampSQL = "ad.code_postal";
			this.browseColumnHeader7.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader7.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader7.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader7.IconPackImg = null;
			this.browseColumnHeader7.ListView = this.browse1;
			this.browseColumnHeader7.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader7.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader7.Text = "Code postal";
			this.browseColumnHeader7.Width = 75;
			// 
			// browseColumnHeader8
			// 
			this.browseColumnHeader8.ChampSQL = "ad.ville";
			this.browseColumnHeader8.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader8.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader8.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader8.FormatChamp = Listes.ColumnCasing.Style;
			this.browseColumnHeader8.IconPackImg = null;
			this.browseColumnHeader8.ListView = this.browse1;
			this.browseColumnHeader8.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader8.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader8.Text = "Ville";
			this.browseColumnHeader8.Width = 75;
			// 
			// browseColumnHeader9
			// 
			this.browseColumnHeader9.ChampSQL = "p.pays";
			this.browseColumnHeader9.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader9.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader9.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader9.IconPackImg = null;
			this.browseColumnHeader9.ListView = this.browse1;
			this.browseColumnHeader9.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader9.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader9.Text = "Pays";
			this.browseColumnHeader9.Width = 0;
			// 
			// browseColumnHeader13
			// 
			this.browseColumnHeader13.ChampSQL = "m.tel2";
			this.browseColumnHeader13.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader13.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader13.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader13.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader13.IconPackImg = null;
			this.browseColumnHeader13.ListView = this.browse1;
			this.browseColumnHeader13.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader13.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader13.Text = "Téléphone";
			this.browseColumnHeader13.Width = 70;
			// 
			// browseColumnHeader11
			// 
			this.browseColumnHeader11.ChampSQL = "ad.fax";
			this.browseColumnHeader11.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader11.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader11.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader11.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader11.IconPackImg = null;
			this.browseColumnHeader11.ListView = this.browse1;
			this.browseColumnHeader11.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader11.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader11.Text = "Fax";
			this.browseColumnHeader11.Width = 70;
			// 
			// browseColumnHeader12
			// 
			this.browseColumnHeader12.ChampSQL = "m.tel1";
			this.browseColumnHeader12.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader12.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader12.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader12.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader12.IconPackImg = null;
			this.browseColumnHeader12.ListView = this.browse1;
			this.browseColumnHeader12.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader12.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader12.Text = "Tél. portable";
			this.browseColumnHeader12.Width = 70;
			// 
			// browseColumnHeader10
			// 
			this.browseColumnHeader10.ChampSQL = "ad.tel1";
			this.browseColumnHeader10.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader10.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader10.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader10.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader10.IconPackImg = null;
			this.browseColumnHeader10.ListView = this.browse1;
			this.browseColumnHeader10.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader10.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader10.Text = "Téléphone (2)";
			this.browseColumnHeader10.Width = 70;
			// 
			// browseColumnHeaderMail
			// 
			this.browseColumnHeaderMail.ChampSQL = "m.mail";
			this.browseColumnHeaderMail.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeaderMail.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderMail.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeaderMail.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderMail.FormatChamp = Listes.ColumnCasing.Normal;
			this.browseColumnHeaderMail.IconPackImg = null;
			this.browseColumnHeaderMail.ListView = this.browse1;
			this.browseColumnHeaderMail.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeaderMail.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeaderMail.Text = "E-Mail";
			this.browseColumnHeaderMail.Width = 0;
			// 
			// browseColumnHeader15
			// 
			this.browseColumnHeader15.ChampSQL = "m.jj1";
			this.browseColumnHeader15.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader15.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader15.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader15.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader15.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader15.IconPackImg = null;
			this.browseColumnHeader15.ListView = this.browse1;
			this.browseColumnHeader15.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader15.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader15.Text = "Jour 1";
			this.browseColumnHeader15.Width = 60;
			// 
			// browseColumnHeader16
			// 
			this.browseColumnHeader16.ChampSQL = "m.mm1";
			this.browseColumnHeader16.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader16.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader16.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader16.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader16.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader16.IconPackImg = null;
			this.browseColumnHeader16.ListView = this.browse1;
			this.browseColumnHeader16.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader16.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader16.Text = "Mois 1";
			this.browseColumnHeader16.Width = 60;
			// 
			// browseColumnHeader17
			// 
			this.browseColumnHeader17.ChampSQL = "m.aa1";
			this.browseColumnHeader17.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader17.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader17.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader17.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader17.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader17.IconPackImg = null;
			this.browseColumnHeader17.ListView = this.browse1;
			this.browseColumnHeader17.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader17.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader17.Text = "Année 1";
			this.browseColumnHeader17.Width = 60;
			// 
			// browseColumnHeader18
			// 
			this.browseColumnHeader18.ChampSQL = "CASE WHEN m.aa1 > 0 THEN date_part(\'year\', age(\'now\', to_date(m.aa1 || \'-\' || m.mm1 |" +
				"| \'-\' || m.jj1 , \'YYYY MM DD\'))) ELSE 0 END";
			this.browseColumnHeader18.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader18.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader18.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader18.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader18.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader18.IconPackImg = null;
			this.browseColumnHeader18.ListView = this.browse1;
			this.browseColumnHeader18.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader18.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader18.Text = "Age";
			this.browseColumnHeader18.Width = 50;
			// 
			// browseColumnHeader19
			// 
			this.browseColumnHeader19.ChampSQL = "m.jj2";
			this.browseColumnHeader19.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader19.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader19.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader19.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader19.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader19.IconPackImg = null;
			this.browseColumnHeader19.ListView = this.browse1;
			this.browseColumnHeader19.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader19.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader19.Text = "Jour 2";
			this.browseColumnHeader19.Width = 0;
			// 
			// browseColumnHeader20
			// 
			this.browseColumnHeader20.ChampSQL = "m.mm2";
			this.browseColumnHeader20.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader20.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader20.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader20.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader20.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader20.IconPackImg = null;
			this.browseColumnHeader20.ListView = this.browse1;
			this.browseColumnHeader20.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader20.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader20.Text = "Mois 2";
			this.browseColumnHeader20.Width = 0;
			// 
			// browseColumnHeader21
			// 
			this.browseColumnHeader21.ChampSQL = "m.aa2";
			this.browseColumnHeader21.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader21.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader21.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader21.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader21.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader21.IconPackImg = null;
			this.browseColumnHeader21.ListView = this.browse1;
			this.browseColumnHeader21.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader21.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader21.Text = "Année 2";
			this.browseColumnHeader21.Width = 0;
			// 
			// browseColumnHeader22
			// 
			this.browseColumnHeader22.ChampSQL = "m.jj3";
			this.browseColumnHeader22.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader22.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader22.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader22.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader22.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader22.IconPackImg = null;
			this.browseColumnHeader22.ListView = this.browse1;
			this.browseColumnHeader22.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader22.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader22.Text = "Jour 3";
			this.browseColumnHeader22.Width = 0;
			// 
			// browseColumnHeader23
			// 
			this.browseColumnHeader23.ChampSQL = "m.mm3";
			this.browseColumnHeader23.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader23.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader23.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader23.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader23.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader23.IconPackImg = null;
			this.browseColumnHeader23.ListView = this.browse1;
			this.browseColumnHeader23.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader23.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader23.Text = "Mois 3";
			this.browseColumnHeader23.Width = 0;
			// 
			// browseColumnHeader24
			// 
			this.browseColumnHeader24.ChampSQL = "m.aa3";
			this.browseColumnHeader24.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader24.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader24.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader24.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader24.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader24.IconPackImg = null;
			this.browseColumnHeader24.ListView = this.browse1;
			this.browseColumnHeader24.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader24.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader24.Text = "Année 3";
			this.browseColumnHeader24.Width = 0;
			// 
			// browseColumnHeader25
			// 
			this.browseColumnHeader25.ChampSQL = "m.sexe";
			this.browseColumnHeader25.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader25.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader25.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader25.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader25.IconPackImg = null;
			this.browseColumnHeader25.ListView = this.browse1;
			this.browseColumnHeader25.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader25.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader25.Text = "Sexe";
			this.browseColumnHeader25.Width = 50;
			// 
			// browseColumnHeader26
			// 
			this.browseColumnHeader26.ChampSQL = "m.crit1";
			this.browseColumnHeader26.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader26.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader26.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader26.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader26.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader26.IconPackImg = null;
			this.browseColumnHeader26.ListView = this.browse1;
			this.browseColumnHeader26.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader26.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader26.Text = "Critère 1";
			this.browseColumnHeader26.Width = 60;
			// 
			// browseColumnHeader27
			// 
			this.browseColumnHeader27.ChampSQL = "m.crit2";
			this.browseColumnHeader27.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader27.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader27.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader27.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader27.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader27.IconPackImg = null;
			this.browseColumnHeader27.ListView = this.browse1;
			this.browseColumnHeader27.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader27.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader27.Text = "Critère 2";
			this.browseColumnHeader27.Width = 60;
			// 
			// browseColumnHeader28
			// 
			this.browseColumnHeader28.ChampSQL = "m.crit3";
			this.browseColumnHeader28.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader28.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader28.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader28.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader28.FormatChamp = Listes.ColumnCasing.Entier;
			this.browseColumnHeader28.IconPackImg = null;
			this.browseColumnHeader28.ListView = this.browse1;
			this.browseColumnHeader28.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader28.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader28.Text = "Critère 3";
			this.browseColumnHeader28.Width = 60;
			// 
			// browseColumnHeader29
			// 
			this.browseColumnHeader29.ChampSQL = "ac.date_create";
			this.browseColumnHeader29.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader29.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader29.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader29.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader29.FormatChamp = Listes.ColumnCasing.Date;
			this.browseColumnHeader29.IconPackImg = null;
			this.browseColumnHeader29.ListView = this.browse1;
			this.browseColumnHeader29.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader29.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader29.Text = "Date de création";
			this.browseColumnHeader29.Width = 75;
			// 
			// browseColumnHeader30
			// 
			this.browseColumnHeader30.ChampSQL = "mag.nom";
			this.browseColumnHeader30.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader30.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader30.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader30.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader30.IconPackImg = null;
			this.browseColumnHeader30.ListView = this.browse1;
			this.browseColumnHeader30.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader30.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader30.Text = "Magasin";
			this.browseColumnHeader30.Width = 100;
			// 
			// bTarification
			// 
			this.bTarification.ChampSQL = "m.tarification";
			this.bTarification.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.bTarification.ColForeColor = System.Drawing.Color.Black;
			this.bTarification.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.bTarification.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTarification.FormatChamp = Listes.ColumnCasing.ProcString;
			this.bTarification.IconPackImg = null;
			this.bTarification.ListView = this.browse1;
			this.bTarification.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.bTarification.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.bTarification.Text = "Tarification";
			this.bTarification.Width = 75;
			// 
			// browseColumnHeader32
			// 
			this.browseColumnHeader32.ChampSQL = "COALESCE(MAX(cc.p_rem), 0)";
			this.browseColumnHeader32.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader32.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader32.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader32.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader32.IconPackImg = null;
			this.browseColumnHeader32.ListView = this.browse1;
			this.browseColumnHeader32.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader32.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader32.Text = "% de remise";
			this.browseColumnHeader32.Width = 75;
			// 
			// browseColumnHeader33
			// 
			this.browseColumnHeader33.ChampSQL = "MAX(cod.code)";
			this.browseColumnHeader33.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader33.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader33.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader33.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader33.FormatChamp = Listes.ColumnCasing.ProcString;
			this.browseColumnHeader33.IconPackImg = null;
			this.browseColumnHeader33.ListView = this.browse1;
			this.browseColumnHeader33.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader33.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader33.Text = "Code EAN Carte";
			this.browseColumnHeader33.Width = 100;
			// 
			// browseColumnHeader34
			// 
			this.browseColumnHeader34.ChampSQL = "(m.motdepasse <> \'\' AND m.motdepasse IS NOT NULL)";
			this.browseColumnHeader34.ColFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader34.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader34.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader34.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader34.FormatChamp = Listes.ColumnCasing.Boolean;
			this.browseColumnHeader34.IconPackImg = null;
			this.browseColumnHeader34.ListView = this.browse1;
			this.browseColumnHeader34.MargeColumn = new System.Drawing.Rectangle( 0, 0, 0, 0 );
			this.browseColumnHeader34.SFont = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.browseColumnHeader34.Text = "Compte Internet?";
			// 
			// conteneurTabForm
			// 
			this.conteneurTabForm.Dock = System.Windows.Forms.DockStyle.Fill;
			this.conteneurTabForm.Location = new System.Drawing.Point( 0, 0 );
			this.conteneurTabForm.Name = "conteneurTabForm";
			this.conteneurTabForm.SelectedIndex = 0;
			this.conteneurTabForm.Size = new System.Drawing.Size( 568, 217 );
			this.conteneurTabForm.TabIndex = 0;
			this.vToolTip.SetToolTip( this.conteneurTabForm, "" );
			// 
			// vTabPage1
			// 
			this.vTabPage1.Location = new System.Drawing.Point( 4, 22 );
			this.vTabPage1.Name = "vTabPage1";
			this.vTabPage1.Size = new System.Drawing.Size( 560, 169 );
			this.vTabPage1.TabIndex = 1;
			this.vTabPage1.Text = "Par nom";
			this.vToolTip.SetToolTip( this.vTabPage1, "" );
			// 
			// vTabPage2
			// 
			this.vTabPage2.Location = new System.Drawing.Point( 4, 22 );
			this.vTabPage2.Name = "vTabPage2";
			this.vTabPage2.Size = new System.Drawing.Size( 560, 169 );
			this.vTabPage2.TabIndex = 2;
			this.vTabPage2.Text = "Par code postal";
			this.vToolTip.SetToolTip( this.vTabPage2, "" );
			// 
			// vTabPage3
			// 
			this.vTabPage3.Location = new System.Drawing.Point( 4, 22 );
			this.vTabPage3.Name = "vTabPage3";
			this.vTabPage3.Size = new System.Drawing.Size( 560, 169 );
			this.vTabPage3.TabIndex = 3;
			this.vTabPage3.Text = "Par carte de fidélité";
			this.vToolTip.SetToolTip( this.vTabPage3, "" );
			// 
			// vButtonSelect
			// 
			this.vButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonSelect.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Select;
			this.vButtonSelect.IconSize = 32;
			this.vButtonSelect.Image = null;
			this.vButtonSelect.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSelect.ImageFromIconPack = "Ok";
			this.vButtonSelect.Location = new System.Drawing.Point( 896, 474 );
			this.vButtonSelect.MultiLineLabel = true;
			this.vButtonSelect.Name = "vButtonSelect";
			this.vButtonSelect.Size = new System.Drawing.Size( 91, 23 );
			this.vButtonSelect.TabIndex = 4;
			this.vButtonSelect.Text = "Sé&lectionner";
			this.vToolTip.SetToolTip( this.vButtonSelect, "Sélectionne l\'élément" );
			this.vButtonSelect.UseVisualStyleBackColor = true;
			this.vButtonSelect.Visible = false;
			// 
			// vButtonClose
			// 
			this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
			this.vButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonClose.IconSize = 32;
			this.vButtonClose.Image = null;
			this.vButtonClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonClose.ImageFromIconPack = "Fermer";
			this.vButtonClose.Location = new System.Drawing.Point( 993, 474 );
			this.vButtonClose.MultiLineLabel = true;
			this.vButtonClose.Name = "vButtonClose";
			this.vButtonClose.Size = new System.Drawing.Size( 75, 23 );
			this.vButtonClose.TabIndex = 5;
			this.vButtonClose.Text = "&Fermer";
			this.vToolTip.SetToolTip( this.vButtonClose, "Ferme la fenêtre" );
			this.vButtonClose.Click += new System.EventHandler( this.vButtonClose_Click );
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Location = new System.Drawing.Point( 12, 12 );
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer1.Panel1
			// 
			this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel1.Controls.Add( this.vTabControl );
			this.vToolTip.SetToolTip( this.vSplitContainer1.Panel1, "" );
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add( this.conteneurTabForm );
			this.vToolTip.SetToolTip( this.vSplitContainer1.Panel2, "" );
			this.vSplitContainer1.Size = new System.Drawing.Size( 1056, 456 );
			this.vSplitContainer1.SplitterDistance = 195;
			this.vSplitContainer1.TabIndex = 0;
			this.vSplitContainer1.TabStop = false;
			this.vToolTip.SetToolTip( this.vSplitContainer1, "" );
			// 
			// fcode
			// 
			this.fcode.Table = "code";
			// 
			// rechCarte1
			// 
			this.rechCarte1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.rechCarte1.Champs = "code";
			this.rechCarte1.FileSchema = this.fcode;
			this.rechCarte1.ForceColor = false;
			this.rechCarte1.KeepDisplay = false;
			this.rechCarte1.Location = new System.Drawing.Point( 12, 477 );
			this.rechCarte1.Name = "rechCarte1";
			this.rechCarte1.Size = new System.Drawing.Size( 179, 20 );
			this.rechCarte1.SupportTransparency = false;
			this.rechCarte1.TabIndex = 2;
			this.rechCarte1.TextInterieur = "Recherche par codes...";
			this.vToolTip.SetToolTip( this.rechCarte1, "Recherche d\'un client à l\'aide du code de sa carte" );
			this.rechCarte1.TypeRecherche = LectureCodeBarres.TypeRecherche.Client;
			this.rechCarte1.EvRechercheTerminee += new System.EventHandler<LectureCodeBarres.EventArgsSelect>( this.rechCarte1_EvRechercheTerminer );
			// 
			// ListeClients
			// 
			this.ClientSize = new System.Drawing.Size( 1080, 506 );
			this.Controls.Add( this.vButtonSelect );
			this.Controls.Add( this.vSplitContainer1 );
			this.Controls.Add( this.rechCarte1 );
			this.Controls.Add( this.vButtonClose );
			this.MinimumSize = new System.Drawing.Size( 600, 540 );
			this.Name = "ListeClients";
			this.Text = "Liste des clients";
			this.vToolTip.SetToolTip( this, "" );
			this.ApresLectureXml += new System.EventHandler( this.ListeClients_ApresLectureXml );
			this.AvantSauvegardXml += new System.EventHandler( this.ListeClients_AvantSauvegardXml );
			this.vTabControl.ResumeLayout( false );
			this.vTabPageMain.ResumeLayout( false );
			this.vPanelButtons.ResumeLayout( false );
			this.vSplitContainer1.Panel1.ResumeLayout( false );
			this.vSplitContainer1.Panel2.ResumeLayout( false );
			( ( System.ComponentModel.ISupportInitialize )( this.vSplitContainer1 ) ).EndInit();
			this.vSplitContainer1.ResumeLayout( false );
			this.ResumeLayout( false );
			this.PerformLayout();

		}

		#endregion

		private MelnoBex.VTabControl vTabControl;
		private MelnoBex.VTabPage vTabPageMain;
		private MelnoBex.VTabPage vTabPage1;
		private MelnoBex.VTabPage vTabPage2;
		private MelnoBex.VTabPage vTabPage3;
		private MelnoBex.Templates.VButtonTemplate vButtonClose;

        private MelnoBex.Templates.VButtonTemplate vButtonCreate;
        private MelnoBex.Templates.VButtonTemplate vButtonModify;
        private MelnoBex.Templates.VButtonTemplate vButtonDelete;

        private Browse.Browse browse1;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader browseColumnHeader4;
        private Browse.BrowseColumnHeader browseColumnHeader5;
        private Browse.BrowseColumnHeader browseColumnHeader6;
        private Browse.BrowseColumnHeader browseColumnHeader7;
        private Browse.BrowseColumnHeader browseColumnHeader8;
        private Browse.BrowseColumnHeader browseColumnHeader9;
        private Browse.BrowseColumnHeader browseColumnHeader10;
        private Browse.BrowseColumnHeader browseColumnHeader11;
        private Browse.BrowseColumnHeader browseColumnHeader12;
        private Browse.BrowseColumnHeader browseColumnHeader13;
		private Browse.BrowseColumnHeader browseColumnHeaderMail;
        private Browse.BrowseColumnHeader browseColumnHeader15;
        private Browse.BrowseColumnHeader browseColumnHeader16;
        private Browse.BrowseColumnHeader browseColumnHeader17;
        private Browse.BrowseColumnHeader browseColumnHeader18;
        private Browse.BrowseColumnHeader browseColumnHeader19;
        private Browse.BrowseColumnHeader browseColumnHeader20;
        private Browse.BrowseColumnHeader browseColumnHeader21;
        private Browse.BrowseColumnHeader browseColumnHeader22;
        private Browse.BrowseColumnHeader browseColumnHeader23;
        private Browse.BrowseColumnHeader browseColumnHeader24;
        private Browse.BrowseColumnHeader browseColumnHeader25;
        private Browse.BrowseColumnHeader browseColumnHeader26;
        private Browse.BrowseColumnHeader browseColumnHeader27;
        private Browse.BrowseColumnHeader browseColumnHeader28;
		private Browse.BrowseColumnHeader browseColumnHeader29;
		private Browse.BrowseColumnHeader browseColumnHeader30;
		private Browse.BrowseColumnHeader bTarification;
		private Browse.BrowseColumnHeader browseColumnHeader32;
		private Browse.BrowseColumnHeader browseColumnHeader33;
		private MelnoBex.VPanel vPanelButtons;
        private LectureCodeBarres.ControlCode rechCarte1;
		private MelnoBex.VLabel vLabelCompteur;
        private ObnoTor.FormFlottante.ConteneurTabForm conteneurTabForm;
		private MelnoBex.VSplitContainer vSplitContainer1;
		internal MelnoBex.VCheckBox vCheckBoxChefs;
		private LienSGBDM.UIs.FileSchema fcode;
		private MelnoBex.Templates.VButtonTemplate vButtonSelect;
		private MelnoBex.VButton vButtonEtq;
		private Browse.BrowseColumnHeader browseColumnHeader34;

	}
}
