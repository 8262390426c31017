namespace Clients.Carte
{
	partial class ParamTypeCarteModif
	{
		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Pose un contrôle dans son parent.
		/// </summary>
		private static T Place<T>(System.Windows.Forms.Control Parent, T Controle, string Nom, string Texte, int X, int Y, int Largeur, int Hauteur) where T : System.Windows.Forms.Control
		{
			Controle.Name = Nom;
			if (Texte != null) Controle.Text = Texte;
			Controle.Location = new System.Drawing.Point(X, Y);
			Controle.Size = new System.Drawing.Size(Largeur, Hauteur);
			Parent.Controls.Add(Controle);
			return Controle;
		}

		/// <summary>
		/// Colonne d'une liste ; TypeSaisie est la position de son contrôle de saisie dans ControlSaisies (0 : pas de saisie).
		/// </summary>
		private static Listes.BColumnHeader Colonne(Listes.BListView Liste, Listes.BColumnHeader Colonne, string Texte, int Largeur, Listes.ColumnCasing Format, int TypeSaisie)
		{
			Colonne.ListView = Liste;
			Colonne.Text = Texte;
			Colonne.Width = Largeur;
			Colonne.FormatChamp = Format;
			Colonne.ColonneEdit = TypeSaisie > 0;
			Colonne.TypeSaisie = TypeSaisie;
			// Une colonne saisie met sa liste en mode saisie
			if (TypeSaisie > 0) Liste.SaisieBox = true;
			Liste.Columns.Add(Colonne);
			return Colonne;
		}

		/// <summary>
		/// Page d'onglet.
		/// </summary>
		private static MelnoBex.VTabPage Page(System.Windows.Forms.TabControl Onglets, MelnoBex.VTabPage Page, string Nom, string Texte)
		{
			Page.Name = Nom;
			Page.Text = Texte;
			Onglets.Controls.Add(Page);
			return Page;
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.AnchorStyles Tout = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.components = new System.ComponentModel.Container();
			this.extractComponent1 = new ExtractionWindow.FrontEndFilterComponent();
			this.SuspendLayout();
			// 
			// TableSchema
			// 
			this.TableSchema.Table = "typecarte";
			// 
			// libellé et type
			// 
			Place(this, this.vLabel1 = new MelnoBex.VLabel(), "vLabel1", "Libellé", 8, 11, 110, 17);
			Place(this, this.vLibelle = new LienSGBDM.UIs.SchemaTextBox(), "vLibelle", null, 124, 8, 300, 20);
			this.vLibelle.FileSchema = this.TableSchema;
			this.vLibelle.Champs = "libelle";
			Place(this, this.vLabel2 = new MelnoBex.VLabel(), "vLabel2", "Type de carte", 8, 39, 110, 17);
			Place(this, this.avTypeCarte = new MelnoBex.AvComboBoxEnum(), "avTypeCarte", null, 124, 36, 200, 21);
			this.avTypeCarte.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avTypeCarte.Enumeration = "GestionBase.Carte.TypeCarte,Rensaren.Core";
			this.avTypeCarte.DataChanged += new System.EventHandler(this.avTypeCarte_DataChanged);
			Place(this, this.vSModele = new MelnoBex.VButton(), "vSModele", "Modèles", 440, 34, 110, 24);
			this.vSModele.Click += new System.EventHandler(this.vSModele_Click);
			Place(this, this.vTabTypeCarte = new MelnoBex.VTabControl(), "vTabTypeCarte", null, 4, 66, 632, 430);
			this.vTabTypeCarte.Anchor = Tout;
			// 
			// vCommun : codage, validité, options communes
			// 
			Page(this.vTabTypeCarte, this.vCommun = new MelnoBex.VTabPage(), "vCommun", "Général");
			Place(this.vCommun, this.vCheckCodage = new MelnoBex.VCheckBox(), "vCheckCodage", "Encodage personnalisé", 8, 10, 180, 20);
			this.vCheckCodage.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vCommun, this.vEncodage = new MelnoBex.VTextBox(), "vEncodage", null, 200, 10, 200, 20);
			Place(this.vCommun, this.vCheckAutoEdite = new MelnoBex.VCheckBox(), "vCheckAutoEdite", "Edition automatique de l'étiquette", 8, 36, 300, 20);
			Place(this.vCommun, this.vLabel3 = new MelnoBex.VLabel(), "vLabel3", "Validité", 8, 67, 110, 17);
			Place(this.vCommun, this.avValidite = new MelnoBex.AvComboBoxEnum(), "avValidite", null, 124, 64, 276, 21);
			this.avValidite.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avValidite.Enumeration = "GestionBase.Carte.Validite,Rensaren.Core";
			this.avValidite.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vCommun, this.vFix = new MelnoBex.VLabel(), "vFix", "Date de fin", 8, 95, 110, 17);
			Place(this.vCommun, this.vScriptDate = new MelnoBex.VTextBox(), "vScriptDate", null, 124, 92, 276, 20);
			Place(this.vCommun, this.vNbj = new MelnoBex.VLabel(), "vNbj", "Nombre de jours", 8, 123, 110, 17);
			Place(this.vCommun, this.vNumericNbj = new MelnoBex.VNumericUpDown(), "vNumericNbj", null, 124, 120, 80, 20);
			this.vNumericNbj.Maximum = new decimal(new int[] { 36500, 0, 0, 0 });
			Place(this.vCommun, this.vCheckAutoChange = new MelnoBex.VCheckBox(), "vCheckAutoChange", "Prolonger la validité à chaque passage", 8, 148, 300, 20);
			Place(this.vCommun, this.vLabel4 = new MelnoBex.VLabel(), "vLabel4", "Message imprimé sur le ticket", 8, 177, 392, 17);
			Place(this.vCommun, this.vMessageFin = new MelnoBex.VTextBox(), "vMessageFin", null, 8, 196, 392, 40);
			this.vMessageFin.Multiline = true;
			Place(this.vCommun, this.vCheckSansSolde = new MelnoBex.VCheckBox(), "vCheckSansSolde", "Sans les articles soldés", 8, 246, 300, 20);
			Place(this.vCommun, this.vCheckSansRemise = new MelnoBex.VCheckBox(), "vCheckSansRemise", "Sans les articles remisés", 8, 270, 300, 20);
			Place(this.vCommun, this.vCheckCadeuxSup = new MelnoBex.VCheckBox(), "vCheckCadeuxSup", "Générer les bons des cadeaux", 8, 294, 300, 20);
			// 
			// vFiltre : les articles qui comptent
			// 
			Page(this.vTabTypeCarte, this.vFiltre = new MelnoBex.VTabPage(), "vFiltre", "Filtre");
			Place(this.vFiltre, this.vCheckFiltre = new MelnoBex.VCheckBox(), "vCheckFiltre", "Filtrer les articles", 8, 8, 200, 20);
			this.vCheckFiltre.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vFiltre, this.vCheckArtErr = new MelnoBex.VCheckBox(), "vCheckArtErr", "Accepter les articles inconnus", 220, 8, 260, 20);
			Place(this.vFiltre, this.filters = new ExtractionWindow.FiltersControl(), "filters", null, 8, 34, 608, 360);
			this.filters.Anchor = Tout;
			this.filters.ExtractComponent = this.extractComponent1;
			// 
			// vRemise : carte de remise
			// 
			Page(this.vTabTypeCarte, this.vRemise = new MelnoBex.VTabPage(), "vRemise", "Remise");
			Place(this.vRemise, this.vLabel5 = new MelnoBex.VLabel(), "vLabel5", "Remise par défaut (%)", 8, 11, 150, 17);
			Place(this.vRemise, this.vNumericRemise = new MelnoBex.VNumericUpDown(), "vNumericRemise", null, 164, 8, 80, 20);
			this.vNumericRemise.DecimalPlaces = 2;
			// 
			// vFidelite : carte de fidélité
			// 
			Page(this.vTabTypeCarte, this.vFidelite = new MelnoBex.VTabPage(), "vFidelite", "Fidélité");
			Place(this.vFidelite, this.vLabel6 = new MelnoBex.VLabel(), "vLabel6", "Déclencheur", 8, 11, 110, 17);
			Place(this.vFidelite, this.avFideliteDeclancheur = new MelnoBex.AvComboBoxEnum(), "avFideliteDeclancheur", null, 124, 8, 200, 21);
			this.avFideliteDeclancheur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avFideliteDeclancheur.Enumeration = "GestionBase.Carte.Declancheur,Rensaren.Core";
			this.avFideliteDeclancheur.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vFidelite, this.vLabel7 = new MelnoBex.VLabel(), "vLabel7", "Nombre de paliers", 340, 11, 120, 17);
			Place(this.vFidelite, this.vFidelitePaliers = new MelnoBex.VNumericUpDown(), "vFidelitePaliers", null, 464, 8, 60, 20);
			this.vFidelitePaliers.DataChanged += new System.EventHandler(this.vFidelitePaliers_DataChanged);
			Place(this.vFidelite, this.vFideliteRepate = new MelnoBex.VCheckBox(), "vFideliteRepate", "Répéter", 8, 36, 110, 20);
			this.vFideliteRepate.CheckedChanged += new System.EventHandler(this.vFideliteRepate_CheckedChanged);
			Place(this.vFidelite, this.vCheckCompteur = new MelnoBex.VCheckBox(), "vCheckCompteur", "Compteur strict", 124, 36, 150, 20);
			this.vCheckCompteur.CheckedChanged += new System.EventHandler(this.vCheckCompteur_CheckedChanged);
			Place(this.vFidelite, this.vCheckResetFidelite = new MelnoBex.VCheckBox(), "vCheckResetFidelite", "Remise à zéro des compteurs", 280, 36, 250, 20);
			Place(this.vFidelite, this.vSeparator1 = new MelnoBex.VSeparator(), "vSeparator1", null, 8, 60, 608, 8);
			Place(this.vFidelite, this.vFideliteCalcul = new MelnoBex.VTabControl(), "vFideliteCalcul", null, 4, 70, 616, 330);
			this.vFideliteCalcul.Anchor = Tout;
			Page(this.vFideliteCalcul, this.vTabFildeliteCAvantage = new MelnoBex.VTabPage(), "vTabFildeliteCAvantage", "Paliers");
			this.vTabFildeliteCAvantage.Controls.Add(this.ListeFideliteSeuil = new Listes.BListView());
			this.ListeFideliteSeuil.Name = "ListeFideliteSeuil";
			this.ListeFideliteSeuil.Dock = System.Windows.Forms.DockStyle.Fill;
			Colonne(this.ListeFideliteSeuil, this.bColumnHeader1 = new Listes.BColumnHeader(), "Palier", 60, Listes.ColumnCasing.Entier, 0);
			Colonne(this.ListeFideliteSeuil, this.bFideliteSeuil = new Listes.BColumnHeader(), "Seuil", 120, Listes.ColumnCasing.Entier, 1);
			Page(this.vFideliteCalcul, this.vFideliteAvantage = new MelnoBex.VTabPage(), "vFideliteAvantage", "Avantages");
			Place(this.vFideliteAvantage, this.vLabel8 = new MelnoBex.VLabel(), "vLabel8", "Avantage", 8, 11, 110, 17);
			Place(this.vFideliteAvantage, this.avFideliteAvantage = new MelnoBex.AvComboBoxEnum(), "avFideliteAvantage", null, 124, 8, 240, 21);
			this.avFideliteAvantage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avFideliteAvantage.Enumeration = "GestionBase.Carte.Avantage,Rensaren.Core";
			this.avFideliteAvantage.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vFideliteAvantage, this.vFideliteCadeaux = new MelnoBex.VCheckBox(), "vFideliteCadeaux", "Points cadeaux", 380, 8, 200, 20);
			this.vFideliteCadeaux.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vFideliteAvantage, this.vFideliteTabAvantage = new MelnoBex.VTabControl(), "vFideliteTabAvantage", null, 4, 36, 600, 260);
			this.vFideliteTabAvantage.Anchor = Tout;
			// les points cadeaux de chaque palier, les articles offerts
			Page(this.vFideliteTabAvantage, this.vFideliteTabCadeaux = new MelnoBex.VTabPage(), "vFideliteTabCadeaux", "Cadeaux");
			this.vSplitContainer1 = new MelnoBex.VSplitContainer();
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vFideliteTabCadeaux.Controls.Add(this.vSplitContainer1);
			this.vSplitContainer1.Panel1.Controls.Add(this.ListeFideliteCadeaux = new Listes.BListView());
			this.ListeFideliteCadeaux.Name = "ListeFideliteCadeaux";
			this.ListeFideliteCadeaux.Dock = System.Windows.Forms.DockStyle.Fill;
			Colonne(this.ListeFideliteCadeaux, this.bColumnHeader2 = new Listes.BColumnHeader(), "Palier", 60, Listes.ColumnCasing.Entier, 0);
			Colonne(this.ListeFideliteCadeaux, this.bColumnHeader3 = new Listes.BColumnHeader(), "Points", 100, Listes.ColumnCasing.Entier, 1);
			Place(this.vSplitContainer1.Panel2, this.TWListeFideliteCadeaux = new Browse.BrowseClassWrites(), "TWListeFideliteCadeaux", null, 0, 0, 300, 190);
			this.TWListeFideliteCadeaux.Anchor = Tout;
			Colonne(this.TWListeFideliteCadeaux, this.bColumnHeader4 = new Listes.BColumnHeader(), "Article", 160, Listes.ColumnCasing.Normal, 0);
			Colonne(this.TWListeFideliteCadeaux, this.bColumnHeader5 = new Listes.BColumnHeader(), "Points", 80, Listes.ColumnCasing.Numeric, 0);
			Place(this.vSplitContainer1.Panel2, this.vBFCCreate = new MelnoBex.Templates.VButtonTemplate(), "vBFCCreate", null, 0, 196, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
			Place(this.vSplitContainer1.Panel2, this.vBFCModif = new MelnoBex.Templates.VButtonTemplate(), "vBFCModif", null, 94, 196, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
			Place(this.vSplitContainer1.Panel2, this.vBFCSup = new MelnoBex.Templates.VButtonTemplate(), "vBFCSup", null, 188, 196, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
			this.TWListeFideliteCadeaux.BCreer = this.vBFCCreate;
			this.TWListeFideliteCadeaux.BModifier = this.vBFCModif;
			this.TWListeFideliteCadeaux.BSupprimer = this.vBFCSup;
			this.TWListeFideliteCadeaux.EventCreation += new Listes.EventData(this.TWListeFideliteCadeaux_EventCreation);
			this.TWListeFideliteCadeaux.EventApresCreation += new Listes.PEventArpreConstructeur(this.TWListeFideliteCadeaux_EventApresCreation);
			this.TWListeFideliteCadeaux.EventApresValidation += new System.EventHandler(this.TWListeFideliteCadeaux_EventApresValidation);
			// pourcentage par palier
			Page(this.vFideliteTabAvantage, this.vFideliteTabP100 = new MelnoBex.VTabPage(), "vFideliteTabP100", "Pourcentage");
			Place(this.vFideliteTabP100, this.ListFidelitePourcentage = new Listes.BListView(), "ListFidelitePourcentage", null, 4, 4, 300, 200);
			this.ListFidelitePourcentage.Anchor = Tout;
			Colonne(this.ListFidelitePourcentage, this.bColumnHeader6 = new Listes.BColumnHeader(), "Palier", 60, Listes.ColumnCasing.Entier, 0);
			Colonne(this.ListFidelitePourcentage, this.bColumnHeader7 = new Listes.BColumnHeader(), "Pourcentage", 100, Listes.ColumnCasing.Numeric, 1);
			Place(this.vFideliteTabP100, this.vEnChequeP100 = new MelnoBex.VCheckBox(), "vEnChequeP100", "En chèque cadeau", 312, 4, 200, 20);
			// montant par palier
			Page(this.vFideliteTabAvantage, this.vFideliteTabMontanFix = new MelnoBex.VTabPage(), "vFideliteTabMontanFix", "Montant fixe");
			Place(this.vFideliteTabMontanFix, this.ListFideliteMontant = new Listes.BListView(), "ListFideliteMontant", null, 4, 4, 300, 200);
			this.ListFideliteMontant.Anchor = Tout;
			Colonne(this.ListFideliteMontant, this.bColumnHeader8 = new Listes.BColumnHeader(), "Palier", 60, Listes.ColumnCasing.Entier, 0);
			Colonne(this.ListFideliteMontant, this.bColumnHeader9 = new Listes.BColumnHeader(), "Montant", 100, Listes.ColumnCasing.Monetaire, 1);
			Place(this.vFideliteTabMontanFix, this.vEnChequeMontant = new MelnoBex.VCheckBox(), "vEnChequeMontant", "En chèque cadeau", 312, 4, 200, 20);
			// message imprimé sur le ticket
			Page(this.vFideliteTabAvantage, this.vFideliteTabMessage = new MelnoBex.VTabPage(), "vFideliteTabMessage", "Message");
			Place(this.vFideliteTabMessage, this.vMessageTicket = new MelnoBex.VTextBox(), "vMessageTicket", null, 4, 4, 580, 200);
			this.vMessageTicket.Multiline = true;
			this.vMessageTicket.Anchor = Tout;
			// l'avantage selon les familles d'articles achetées
			Page(this.vFideliteTabAvantage, this.vFideliteTabSArticle = new MelnoBex.VTabPage(), "vFideliteTabSArticle", "Selon les articles");
			Place(this.vFideliteTabSArticle, this.TWListeFideliteArticle = new Browse.BrowseClassWrites(), "TWListeFideliteArticle", null, 4, 4, 580, 190);
			this.TWListeFideliteArticle.Anchor = Tout;
			Colonne(this.TWListeFideliteArticle, this.bColumnHeader10 = new Listes.BColumnHeader(), "Libellé", 200, Listes.ColumnCasing.Normal, 0);
			Colonne(this.TWListeFideliteArticle, this.bType = new Listes.BColumnHeader(), "Type", 100, Listes.ColumnCasing.ProcString, 0);
			Colonne(this.TWListeFideliteArticle, this.bValeur = new Listes.BColumnHeader(), "Valeur", 100, Listes.ColumnCasing.ProcString, 0);
			Place(this.vFideliteTabSArticle, this.vBFACreate = new MelnoBex.Templates.VButtonTemplate(), "vBFACreate", null, 4, 198, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
			Place(this.vFideliteTabSArticle, this.vBFAModif = new MelnoBex.Templates.VButtonTemplate(), "vBFAModif", null, 98, 198, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
			Place(this.vFideliteTabSArticle, this.vBFASup = new MelnoBex.Templates.VButtonTemplate(), "vBFASup", null, 192, 198, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
			this.TWListeFideliteArticle.BCreer = this.vBFACreate;
			this.TWListeFideliteArticle.BModifier = this.vBFAModif;
			this.TWListeFideliteArticle.BSupprimer = this.vBFASup;
			this.TWListeFideliteArticle.EventCreation += new Listes.EventData(this.TWListeFideliteArticle_EventCreation);
			this.TWListeFideliteArticle.EventApresValidation += new System.EventHandler(this.TWListeFideliteArticle_EventApresValidation);
			// 
			// vPoint : carte à points
			// 
			Page(this.vTabTypeCarte, this.vPoint = new MelnoBex.VTabPage(), "vPoint", "Points");
			Place(this.vPoint, this.vLabel14 = new MelnoBex.VLabel(), "vLabel14", "Déclencheur", 8, 11, 110, 17);
			Place(this.vPoint, this.avPointDeclancheur = new MelnoBex.AvComboBoxEnum(), "avPointDeclancheur", null, 124, 8, 200, 21);
			this.avPointDeclancheur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.avPointDeclancheur.Enumeration = "GestionBase.Carte.Declancheur,Rensaren.Core";
			this.avPointDeclancheur.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vPoint, this.vLabel15 = new MelnoBex.VLabel(), "vLabel15", "Nombre de paliers", 340, 11, 120, 17);
			Place(this.vPoint, this.vPointPaliers = new MelnoBex.VNumericUpDown(), "vPointPaliers", null, 464, 8, 60, 20);
			this.vPointPaliers.DataChanged += new System.EventHandler(this.vPointPaliers_DataChanged);
			Place(this.vPoint, this.vPointRepate = new MelnoBex.VCheckBox(), "vPointRepate", "Répéter", 8, 36, 110, 20);
			Place(this.vPoint, this.vLabel10 = new MelnoBex.VLabel(), "vLabel10", "Points à la création", 124, 39, 130, 17);
			Place(this.vPoint, this.vNCreationCarte = new MelnoBex.VNumericUpDown(), "vNCreationCarte", null, 260, 36, 70, 20);
			this.vNCreationCarte.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
			Place(this.vPoint, this.vCheckResetPoint = new MelnoBex.VCheckBox(), "vCheckResetPoint", "Remise à zéro des compteurs", 8, 60, 250, 20);
			Place(this.vPoint, this.vCheckResetPointPoint = new MelnoBex.VCheckBox(), "vCheckResetPointPoint", "Remise à zéro des points", 264, 60, 250, 20);
			Place(this.vPoint, this.vSeparator3 = new MelnoBex.VSeparator(), "vSeparator3", null, 8, 84, 608, 8);
			Place(this.vPoint, this.vPointCalcul = new MelnoBex.VTabControl(), "vPointCalcul", null, 4, 94, 616, 306);
			this.vPointCalcul.Anchor = Tout;
			Page(this.vPointCalcul, this.vTabPointCAvantage = new MelnoBex.VTabPage(), "vTabPointCAvantage", "Paliers");
			this.vTabPointCAvantage.Controls.Add(this.ListePointSeuil = new Listes.BListView());
			this.ListePointSeuil.Name = "ListePointSeuil";
			this.ListePointSeuil.Dock = System.Windows.Forms.DockStyle.Fill;
			Colonne(this.ListePointSeuil, this.bColumnHeader13 = new Listes.BColumnHeader(), "Palier", 60, Listes.ColumnCasing.Entier, 0);
			Colonne(this.ListePointSeuil, this.bPointSeuil = new Listes.BColumnHeader(), "Seuil", 120, Listes.ColumnCasing.Entier, 1);
			Colonne(this.ListePointSeuil, this.bColumnHeader12 = new Listes.BColumnHeader(), "Points", 100, Listes.ColumnCasing.Entier, 1);
			Page(this.vPointCalcul, this.vPointAvantage = new MelnoBex.VTabPage(), "vPointAvantage", "Avantages");
			Place(this.vPointAvantage, this.vPointCadeaux = new MelnoBex.VCheckBox(), "vPointCadeaux", "Cadeaux", 8, 8, 120, 20);
			this.vPointCadeaux.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vPointAvantage, this.vPointMontant = new MelnoBex.VCheckBox(), "vPointMontant", "Montant", 134, 8, 120, 20);
			this.vPointMontant.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vPointAvantage, this.vPointPourcentage = new MelnoBex.VCheckBox(), "vPointPourcentage", "Pourcentage", 260, 8, 120, 20);
			this.vPointPourcentage.DataChanged += new System.EventHandler(this._DataChanged);
			Place(this.vPointAvantage, this.vPointTabAvantage = new MelnoBex.VTabControl(), "vPointTabAvantage", null, 4, 34, 600, 240);
			this.vPointTabAvantage.Anchor = Tout;
			// les articles offerts contre des points
			Page(this.vPointTabAvantage, this.vPointTabCadeaux = new MelnoBex.VTabPage(), "vPointTabCadeaux", "Cadeaux");
			Place(this.vPointTabCadeaux, this.TWListePointCadeaux = new Browse.BrowseClassWrites(), "TWListePointCadeaux", null, 4, 4, 400, 180);
			this.TWListePointCadeaux.Anchor = Tout;
			Colonne(this.TWListePointCadeaux, this.bColumnHeader17 = new Listes.BColumnHeader(), "Article", 200, Listes.ColumnCasing.Normal, 0);
			Colonne(this.TWListePointCadeaux, this.bPalier2 = new Listes.BColumnHeader(), "Points", 100, Listes.ColumnCasing.Numeric, 0);
			Place(this.vPointTabCadeaux, this.vBPCCreate = new MelnoBex.Templates.VButtonTemplate(), "vBPCCreate", null, 4, 188, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Create;
			Place(this.vPointTabCadeaux, this.vBPCModif = new MelnoBex.Templates.VButtonTemplate(), "vBPCModif", null, 98, 188, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Modify;
			Place(this.vPointTabCadeaux, this.vBPCSup = new MelnoBex.Templates.VButtonTemplate(), "vBPCSup", null, 192, 188, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
			Place(this.vPointTabCadeaux, this.vEnChequeCadeaux = new MelnoBex.VCheckBox(), "vEnChequeCadeaux", "En chèque cadeau", 412, 4, 170, 20);
			this.vEnChequeCadeaux.CheckedChanged += new System.EventHandler(this.vEnChequeCadeaux_CheckedChanged);
			this.TWListePointCadeaux.BCreer = this.vBPCCreate;
			this.TWListePointCadeaux.BModifier = this.vBPCModif;
			this.TWListePointCadeaux.BSupprimer = this.vBPCSup;
			this.TWListePointCadeaux.EventCreation += new Listes.EventData(this.TWListePointCadeaux_EventCreation);
			this.TWListePointCadeaux.EventApresValidation += new System.EventHandler(this.TWListePointCadeaux_EventApresValidation);
			// points changés en montant
			Page(this.vPointTabAvantage, this.vPointTabMontant = new MelnoBex.VTabPage(), "vPointTabMontant", "Montant");
			Place(this.vPointTabMontant, this.ListPointMontant = new Listes.BListView(), "ListPointMontant", null, 4, 4, 400, 180);
			this.ListPointMontant.Anchor = Tout;
			Colonne(this.ListPointMontant, this.bColumnHeader15 = new Listes.BColumnHeader(), "Points", 100, Listes.ColumnCasing.Entier, 1);
			Colonne(this.ListPointMontant, this.bColumnHeader16 = new Listes.BColumnHeader(), "Montant", 100, Listes.ColumnCasing.Monetaire, 1);
			Place(this.vPointTabMontant, this.vAddPoint = new MelnoBex.Templates.VButtonTemplate(), "vAddPoint", null, 4, 188, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Add;
			this.vAddPoint.Click += new System.EventHandler(this.vAddPoint_Click);
			Place(this.vPointTabMontant, this.vSuppPoint = new MelnoBex.Templates.VButtonTemplate(), "vSuppPoint", null, 98, 188, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
			this.vSuppPoint.Click += new System.EventHandler(this.vSuppPoint_Click);
			// points changés en pourcentage
			Page(this.vPointTabAvantage, this.vPointTabPourcentage = new MelnoBex.VTabPage(), "vPointTabPourcentage", "Pourcentage");
			Place(this.vPointTabPourcentage, this.ListPointPourcentage = new Listes.BListView(), "ListPointPourcentage", null, 4, 4, 400, 180);
			this.ListPointPourcentage.Anchor = Tout;
			Colonne(this.ListPointPourcentage, this.bColumnHeader11 = new Listes.BColumnHeader(), "Points", 100, Listes.ColumnCasing.Entier, 1);
			Colonne(this.ListPointPourcentage, this.bColumnHeader14 = new Listes.BColumnHeader(), "Pourcentage", 100, Listes.ColumnCasing.Pourcentage, 2);
			Place(this.vPointTabPourcentage, this.vAddPointP = new MelnoBex.Templates.VButtonTemplate(), "vAddPointP", null, 4, 188, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Add;
			this.vAddPointP.Click += new System.EventHandler(this.vAddPointP_Click);
			Place(this.vPointTabPourcentage, this.vSuppPointP = new MelnoBex.Templates.VButtonTemplate(), "vSuppPointP", null, 98, 188, 90, 24).ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
			this.vSuppPointP.Click += new System.EventHandler(this.vSuppPointP_Click);
			Place(this.vPointTabPourcentage, this.vEnChequeCadeauxP = new MelnoBex.VCheckBox(), "vEnChequeCadeauxP", "En chèque cadeau", 412, 4, 170, 20);
			this.vEnChequeCadeauxP.CheckedChanged += new System.EventHandler(this.vEnChequeCadeauxP_CheckedChanged);
			// 
			// vmMagasin : les magasins où la carte vaut
			// 
			Page(this.vTabTypeCarte, this.vmMagasin = new MelnoBex.VTabPage(), "vmMagasin", "Magasins");
			this.vmMagasin.Controls.Add(this.avMultiMagasin = new AvControl.AvMultiMag());
			this.avMultiMagasin.Name = "avMultiMagasin";
			this.avMultiMagasin.Dock = System.Windows.Forms.DockStyle.Fill;
			this.avMultiMagasin.BrowseGenerated += new System.EventHandler(this.avMultiMagasin_BrowseGenerated);
			// 
			// vTArrondi : arrondi des remises
			// 
			Page(this.vTabTypeCarte, this.vTArrondi = new MelnoBex.VTabPage(), "vTArrondi", "Arrondi");
			Place(this.vTArrondi, this.controlArrondi1 = new Parametrage.Controls.ControlArrondi(), "controlArrondi1", null, 8, 8, 400, 200);
			// 
			// ParamTypeCarteModif
			// 
			this.Name = "ParamTypeCarteModif";
			this.Size = new System.Drawing.Size(640, 500);
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
