namespace PlanAchat
{
	partial class SaisiePLan
	{
		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Colonne d'une liste
		/// </summary>
		private static T Colonne<T>(Listes.BListView Liste, T Colonne, string Texte, int Largeur, Listes.ColumnCasing Format) where T : Listes.BColumnHeader
		{
			Colonne.ListView = Liste;
			Colonne.Text = Texte;
			Colonne.Width = Largeur;
			Colonne.FormatChamp = Format;
			return Colonne;
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vTabControl1 = new MelnoBex.VTabControl();
			this.vTabPage1 = new MelnoBex.VTabPage();
			this.vSplitContainer1 = new MelnoBex.VSplitContainer();
			this.vSplitContainer2 = new MelnoBex.VSplitContainer();
			this.vSplitContainer3 = new MelnoBex.VSplitContainer();
			this.vSplitContainer4 = new MelnoBex.VSplitContainer();
			this.vTabControl2 = new MelnoBex.VTabControl();
			this.vTabPage2 = new MelnoBex.VTabPage();
			this.vTabControl3 = new MelnoBex.VTabControl();
			this.vTabPage3 = new MelnoBex.VTabPage();
			this.vTabControl4 = new MelnoBex.VTabControl();
			this.vTabPage4 = new MelnoBex.VTabPage();
			this.bListInfo1 = new Listes.BListView();
			this.bListInfo2 = new Listes.BListView();
			this.bListDonnee = new Listes.BListView();
			this.bListDonneeT = new Listes.BListView();
			this.statGraph1 = new GraphStat.Statistique();
			this.bStyle1 = new Listes.BStyle();
			this.bStyle2 = new Listes.BStyle();
			this.bStyle3 = new Listes.BStyle();
			this.bStyle4 = new Listes.BStyle();
			this.bStyle5 = new Listes.BStyle();
			this.vOk = new MelnoBex.Templates.VButtonTemplate();
			this.vAnnuler = new MelnoBex.Templates.VButtonTemplate();
			this.vBAuto = new MelnoBex.VButton();
			this.vSuivant = new MelnoBex.VButton();
			this.vPrecedent = new MelnoBex.VButton();
			this.UpButton = new MelnoBex.BoutonSansFocus();
			this.vDown = new MelnoBex.BoutonSansFocus();
			this.bArbre = new Browse.BrowseColumnHeader();
			this.bRayon = new BrowseRetract();
			this.cRayon = new Browse.BrowseColumnHeader();
			this.bFamille = new BrowseRetract();
			this.cFamille = new Browse.BrowseColumnHeader();
			this.subFamilyBrowser = new BrowseRetract();
			this.cRfs = new Browse.BrowseColumnHeader();
			this.bMagasin = new BrowseRetract();
			this.cMagasin = new Browse.BrowseColumnHeader();
			this.bMarque = new BrowseRetract();
			this.cMarque = new Browse.BrowseColumnHeader();
			this.bCat1 = new BrowseRetract();
			this.cCat1 = new Browse.BrowseColumnHeader();
			this.bCat2 = new BrowseRetract();
			this.cCat2 = new Browse.BrowseColumnHeader();
			this.bCat3 = new BrowseRetract();
			this.cCat3 = new Browse.BrowseColumnHeader();
			this.bCat4 = new BrowseRetract();
			this.cCat4 = new Browse.BrowseColumnHeader();
			this.bN1 = new BrowseRetract();
			this.cN1 = new Browse.BrowseColumnHeader();
			this.bN2 = new BrowseRetract();
			this.cN2 = new Browse.BrowseColumnHeader();
			this.bN3 = new BrowseRetract();
			this.cN3 = new Browse.BrowseColumnHeader();
			this.bN4 = new BrowseRetract();
			this.cN4 = new Browse.BrowseColumnHeader();
			this.SuspendLayout();
			// 
			// listes de sélection du plan, une par élément du détail (GestionDesListe montre
			// celles du niveau de détail du plan)
			// 
			this.cN4.Text = "Niveau 4";
			this.cN4.Width = 200;
			this.cN4.ListView = this.bN4;
			this.bN4.Columns.AddRange(new Listes.BColumnHeader[] { this.cN4 });
			this.bN4.Dock = System.Windows.Forms.DockStyle.Top;
			this.bN4.Name = "bN4";
			this.bN4.Text = "Niveau 4";
			this.bN4.ActiveLecture = false;
			this.bN4.SqlAddTable = "niveau4 AS n4";
			this.bN4.SqlChampDeReference = "n4.no_niveau4";
			this.bN4.ElementDeSaisie = DalvaFen.ElementDeSaisie.Niveau4;
			this.bN4.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bN4);
			this.cN3.Text = "Niveau 3";
			this.cN3.Width = 200;
			this.cN3.ListView = this.bN3;
			this.bN3.Columns.AddRange(new Listes.BColumnHeader[] { this.cN3 });
			this.bN3.Dock = System.Windows.Forms.DockStyle.Top;
			this.bN3.Name = "bN3";
			this.bN3.Text = "Niveau 3";
			this.bN3.ActiveLecture = false;
			this.bN3.SqlAddTable = "niveau3 AS n3";
			this.bN3.SqlChampDeReference = "n3.no_niveau3";
			this.bN3.ElementDeSaisie = DalvaFen.ElementDeSaisie.Niveau3;
			this.bN3.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bN3);
			this.cN2.Text = "Niveau 2";
			this.cN2.Width = 200;
			this.cN2.ListView = this.bN2;
			this.bN2.Columns.AddRange(new Listes.BColumnHeader[] { this.cN2 });
			this.bN2.Dock = System.Windows.Forms.DockStyle.Top;
			this.bN2.Name = "bN2";
			this.bN2.Text = "Niveau 2";
			this.bN2.ActiveLecture = false;
			this.bN2.SqlAddTable = "niveau2 AS n2";
			this.bN2.SqlChampDeReference = "n2.no_niveau2";
			this.bN2.ElementDeSaisie = DalvaFen.ElementDeSaisie.Niveau2;
			this.bN2.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bN2);
			this.cN1.Text = "Niveau 1";
			this.cN1.Width = 200;
			this.cN1.ListView = this.bN1;
			this.bN1.Columns.AddRange(new Listes.BColumnHeader[] { this.cN1 });
			this.bN1.Dock = System.Windows.Forms.DockStyle.Top;
			this.bN1.Name = "bN1";
			this.bN1.Text = "Niveau 1";
			this.bN1.ActiveLecture = false;
			this.bN1.SqlAddTable = "niveau1 AS n1";
			this.bN1.SqlChampDeReference = "n1.no_niveau1";
			this.bN1.ElementDeSaisie = DalvaFen.ElementDeSaisie.Niveau1;
			this.bN1.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bN1);
			this.cCat4.Text = "Catégorie 4";
			this.cCat4.Width = 200;
			this.cCat4.ListView = this.bCat4;
			this.bCat4.Columns.AddRange(new Listes.BColumnHeader[] { this.cCat4 });
			this.bCat4.Dock = System.Windows.Forms.DockStyle.Top;
			this.bCat4.Name = "bCat4";
			this.bCat4.Text = "Catégorie 4";
			this.bCat4.ActiveLecture = false;
			this.bCat4.SqlAddTable = "categorie4 AS c4";
			this.bCat4.SqlChampDeReference = "c4.no_categorie4";
			this.bCat4.ElementDeSaisie = DalvaFen.ElementDeSaisie.Categorie4;
			this.bCat4.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bCat4);
			this.cCat3.Text = "Catégorie 3";
			this.cCat3.Width = 200;
			this.cCat3.ListView = this.bCat3;
			this.bCat3.Columns.AddRange(new Listes.BColumnHeader[] { this.cCat3 });
			this.bCat3.Dock = System.Windows.Forms.DockStyle.Top;
			this.bCat3.Name = "bCat3";
			this.bCat3.Text = "Catégorie 3";
			this.bCat3.ActiveLecture = false;
			this.bCat3.SqlAddTable = "categorie3 AS c3";
			this.bCat3.SqlChampDeReference = "c3.no_categorie3";
			this.bCat3.ElementDeSaisie = DalvaFen.ElementDeSaisie.Categorie3;
			this.bCat3.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bCat3);
			this.cCat2.Text = "Catégorie 2";
			this.cCat2.Width = 200;
			this.cCat2.ListView = this.bCat2;
			this.bCat2.Columns.AddRange(new Listes.BColumnHeader[] { this.cCat2 });
			this.bCat2.Dock = System.Windows.Forms.DockStyle.Top;
			this.bCat2.Name = "bCat2";
			this.bCat2.Text = "Catégorie 2";
			this.bCat2.ActiveLecture = false;
			this.bCat2.SqlAddTable = "categorie2 AS c2";
			this.bCat2.SqlChampDeReference = "c2.no_categorie2";
			this.bCat2.ElementDeSaisie = DalvaFen.ElementDeSaisie.Categorie2;
			this.bCat2.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bCat2);
			this.cCat1.Text = "Catégorie 1";
			this.cCat1.Width = 200;
			this.cCat1.ListView = this.bCat1;
			this.bCat1.Columns.AddRange(new Listes.BColumnHeader[] { this.cCat1 });
			this.bCat1.Dock = System.Windows.Forms.DockStyle.Top;
			this.bCat1.Name = "bCat1";
			this.bCat1.Text = "Catégorie 1";
			this.bCat1.ActiveLecture = false;
			this.bCat1.SqlAddTable = "categorie1 AS c1";
			this.bCat1.SqlChampDeReference = "c1.no_categorie1";
			this.bCat1.ElementDeSaisie = DalvaFen.ElementDeSaisie.Categorie1;
			this.bCat1.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bCat1);
			this.cMarque.Text = "Marques";
			this.cMarque.Width = 200;
			this.cMarque.ListView = this.bMarque;
			this.bMarque.Columns.AddRange(new Listes.BColumnHeader[] { this.cMarque });
			this.bMarque.Dock = System.Windows.Forms.DockStyle.Top;
			this.bMarque.Name = "bMarque";
			this.bMarque.Text = "Marques";
			this.bMarque.ActiveLecture = false;
			this.bMarque.SqlAddTable = "marque AS ma";
			this.bMarque.SqlChampDeReference = "ma.no_marque";
			this.bMarque.ElementDeSaisie = DalvaFen.ElementDeSaisie.Marque;
			this.bMarque.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bMarque);
			this.cMagasin.Text = "Magasins";
			this.cMagasin.Width = 200;
			this.cMagasin.ListView = this.bMagasin;
			this.bMagasin.Columns.AddRange(new Listes.BColumnHeader[] { this.cMagasin });
			this.bMagasin.Dock = System.Windows.Forms.DockStyle.Top;
			this.bMagasin.Name = "bMagasin";
			this.bMagasin.Text = "Magasins";
			this.bMagasin.ActiveLecture = false;
			this.bMagasin.SqlAddTable = "magasin AS mag";
			this.bMagasin.SqlChampDeReference = "mag.no_magasin";
			this.bMagasin.ElementDeSaisie = DalvaFen.ElementDeSaisie.PointDeVente;
			this.bMagasin.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bMagasin);
			this.cRfs.Text = "Sous-familles";
			this.cRfs.Width = 200;
			this.cRfs.ListView = this.subFamilyBrowser;
			this.subFamilyBrowser.Columns.AddRange(new Listes.BColumnHeader[] { this.cRfs });
			this.subFamilyBrowser.Dock = System.Windows.Forms.DockStyle.Top;
			this.subFamilyBrowser.Name = "subFamilyBrowser";
			this.subFamilyBrowser.Text = "Sous-familles";
			this.subFamilyBrowser.ActiveLecture = false;
			this.subFamilyBrowser.SqlAddTable = "sous_famille AS sf";
			this.subFamilyBrowser.SqlChampDeReference = "sf.no_sous_famille";
			this.subFamilyBrowser.ElementDeSaisie = DalvaFen.ElementDeSaisie.SousFamille;
			this.subFamilyBrowser.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.subFamilyBrowser);
			this.cFamille.Text = "Familles";
			this.cFamille.Width = 200;
			this.cFamille.ListView = this.bFamille;
			this.bFamille.Columns.AddRange(new Listes.BColumnHeader[] { this.cFamille });
			this.bFamille.Dock = System.Windows.Forms.DockStyle.Top;
			this.bFamille.Name = "bFamille";
			this.bFamille.Text = "Familles";
			this.bFamille.ActiveLecture = false;
			this.bFamille.SqlAddTable = "famille AS f";
			this.bFamille.SqlChampDeReference = "f.no_famille";
			this.bFamille.ElementDeSaisie = DalvaFen.ElementDeSaisie.Famille;
			this.bFamille.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bFamille);
			this.cRayon.Text = "Rayons";
			this.cRayon.Width = 200;
			this.cRayon.ListView = this.bRayon;
			this.bRayon.Columns.AddRange(new Listes.BColumnHeader[] { this.cRayon });
			this.bRayon.Dock = System.Windows.Forms.DockStyle.Top;
			this.bRayon.Name = "bRayon";
			this.bRayon.Text = "Rayons";
			this.bRayon.ActiveLecture = false;
			this.bRayon.SqlAddTable = "rayon AS r";
			this.bRayon.SqlChampDeReference = "r.no_rayon";
			this.bRayon.ElementDeSaisie = DalvaFen.ElementDeSaisie.Rayon;
			this.bRayon.Size = new System.Drawing.Size(250, 120);
			this.vSplitContainer1.Panel1.Controls.Add(this.bRayon);
			this.bRayon.EvChangeSelection += new System.EventHandler(this.bRayon_EvChangeSelection);
			this.bFamille.EvChangeSelection += new System.EventHandler(this.bFamille_EvChangeSelection);
			this.vSplitContainer1.Panel1.Resize += new System.EventHandler(this.vSplitContainer1_Panel1_Resize);
			// 
			// bListInfo1 : chiffres de la sélection
			// 
			this.bListInfo1.Columns.AddRange(new Listes.BColumnHeader[] {
			Colonne(this.bListInfo1, this.bCa = new Listes.BColumnHeader(), "C.A.", 90, Listes.ColumnCasing.Monetaire),
			Colonne(this.bListInfo1, this.bRemise = new Listes.BColumnHeader(), "Remises", 90, Listes.ColumnCasing.Monetaire),
			Colonne(this.bListInfo1, this.bSolde = new Listes.BColumnHeader(), "Soldes", 90, Listes.ColumnCasing.Monetaire),
			Colonne(this.bListInfo1, this.bMarge = new Listes.BColumnHeader(), "Marge", 90, Listes.ColumnCasing.Monetaire),
			Colonne(this.bListInfo1, this.bCde = new Listes.BColumnHeader(), "Commandes", 90, Listes.ColumnCasing.Monetaire),
			Colonne(this.bListInfo1, this.bRec = new Listes.BColumnHeader(), "Reçus", 90, Listes.ColumnCasing.Monetaire),
			Colonne(this.bListInfo1, this.bStock = new Listes.BColumnHeader(), "Stock", 90, Listes.ColumnCasing.Monetaire)});
			this.bListInfo1.Dock = System.Windows.Forms.DockStyle.Top;
			this.bListInfo1.Name = "bListInfo1";
			this.bListInfo1.ChangeVisibleHScrollbar += new System.EventHandler(this.bListInfo1_ChangeVisibleHScrollbar);
			// 
			// bListInfo2 : ratios de la sélection
			// 
			this.bListInfo2.Columns.AddRange(new Listes.BColumnHeader[] {
			Colonne(this.bListInfo2, this.bPMarge = new Listes.BColumnHeader(), "% Marge", 80, Listes.ColumnCasing.Pourcentage),
			Colonne(this.bListInfo2, this.bPRemise = new Listes.BColumnHeader(), "% Remises", 80, Listes.ColumnCasing.Pourcentage),
			Colonne(this.bListInfo2, this.bPSolde = new Listes.BColumnHeader(), "% Soldes", 80, Listes.ColumnCasing.Pourcentage),
			Colonne(this.bListInfo2, this.bIndice = new Listes.BColumnHeader(), "Indice", 80, Listes.ColumnCasing.Numeric),
			Colonne(this.bListInfo2, this.bRotation = new Listes.BColumnHeader(), "Rotation", 80, Listes.ColumnCasing.Numeric),
			Colonne(this.bListInfo2, this.bPGeneral = new Listes.BColumnHeader(), "% Général", 80, Listes.ColumnCasing.Pourcentage),
			Colonne(this.bListInfo2, this.bPVariation = new Listes.BColumnHeader(), "% Variation", 80, Listes.ColumnCasing.Pourcentage)});
			this.bListInfo2.Dock = System.Windows.Forms.DockStyle.Fill;
			// _CalCulTailleBrowse ne laisse à chacune que l'en-tête et une ligne, sans zone de recherche
			this.bListInfo1.FenetrePop = this.bListInfo2.FenetrePop = false;
			this.bListInfo2.Name = "bListInfo2";
			this.bListInfo2.ChangeVisibleHScrollbar += new System.EventHandler(this.bListInfo2_ChangeVisibleHScrollbar);
			// 
			// bListDonnee : lignes du plan de la sélection, la ligne 7 se saisit
			// 
			this.bListDonnee.Columns.AddRange(new Listes.BColumnHeader[] {
			Colonne(this.bListDonnee, this.bStat = new Listes.BColumnHeader(), "", 220, Listes.ColumnCasing.Normal),
			Colonne(this.bListDonnee, this.bPa = new Listes.BColumnHeader(), "Montant", 100, Listes.ColumnCasing.Normal),
			Colonne(this.bListDonnee, this.bQte = new Listes.BColumnHeader(), "Quantité", 80, Listes.ColumnCasing.Normal),
			Colonne(this.bListDonnee, this.bPaMoy = new Listes.BColumnHeader(), "PA moyen", 90, Listes.ColumnCasing.Normal)});
			this.bListDonnee.StyleCase.AddRange(new Listes.BStyle[] { this.bStyle1, this.bStyle2, this.bStyle3, this.bStyle4, this.bStyle5 });
			this.bListDonnee.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListDonnee.Name = "bListDonnee";
			this.bListDonnee.CanEditLine += new Listes.BListView.PEdit(this.bListDonnee_CanEditLine);
			this.bListDonnee.ValideEdit += new Listes.BListView.PEdit(this.bListDonnee_ValideEdit);
			// 
			// bListDonneeT : lignes du plan entier
			// 
			this.bListDonneeT.Columns.AddRange(new Listes.BColumnHeader[] {
			Colonne(this.bListDonneeT, this.bStatT = new Listes.BColumnHeader(), "", 220, Listes.ColumnCasing.Normal),
			Colonne(this.bListDonneeT, this.bPaT = new Listes.BColumnHeader(), "Montant", 100, Listes.ColumnCasing.Normal),
			Colonne(this.bListDonneeT, this.bQteT = new Listes.BColumnHeader(), "Quantité", 80, Listes.ColumnCasing.Normal),
			Colonne(this.bListDonneeT, this.bPaMoyT = new Listes.BColumnHeader(), "PA moyen", 90, Listes.ColumnCasing.Normal)});
			// _Affect y écrit des textes déjà formatés, alignés à droite (comme InfoPlan)
			this.bPa.ColAlign = this.bQte.ColAlign = this.bPaMoy.ColAlign = this.bPaT.ColAlign = this.bQteT.ColAlign = this.bPaMoyT.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			// Le montant et la quantité de la ligne 7 se saisissent dans la zone de saisie 1 (AvRControlNumeriqueString), que lit bListDonnee_ValideEdit
			this.bPa.ColonneEdit = this.bQte.ColonneEdit = this.bPaT.ColonneEdit = this.bQteT.ColonneEdit = true;
			this.bPa.TypeSaisie = this.bQte.TypeSaisie = this.bPaT.TypeSaisie = this.bQteT.TypeSaisie = 1;
			this.bListDonneeT.StyleCase.AddRange(new Listes.BStyle[] { this.bStyle1, this.bStyle2, this.bStyle3, this.bStyle4, this.bStyle5 });
			this.bListDonneeT.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListDonneeT.Name = "bListDonneeT";
			this.bListDonneeT.CanEditLine += new Listes.BListView.PEdit(this.bListDonnee_CanEditLine);
			this.bListDonneeT.ValideEdit += new Listes.BListView.PEdit(this.bListDonnee_ValideEdit);
			// 
			// statGraph1 : le plan par taille
			// 
			this.statGraph1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statGraph1.Name = "statGraph1";
			// 
			// onglets et séparations : la sélection (vTabControl2) au-dessus du plan entier
			// (vTabControl3), le graphique par taille (vTabControl4) à droite
			// 
			this.vTabPage2.Text = "Sélection";
			this.vTabPage2.Controls.Add(this.bListDonnee);
			this.vTabControl2.Controls.Add(this.vTabPage2);
			this.vTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabPage3.Text = "Total du plan";
			this.vTabPage3.Controls.Add(this.bListDonneeT);
			this.vTabControl3.Controls.Add(this.vTabPage3);
			this.vTabControl3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabPage4.Text = "Par taille";
			this.vTabPage4.Controls.Add(this.statGraph1);
			this.vTabControl4.Controls.Add(this.vTabPage4);
			this.vTabControl4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer4.Name = "vSplitContainer4";
			this.vSplitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.vSplitContainer4.Panel1.Controls.Add(this.vTabControl2);
			this.vSplitContainer4.Panel2.Controls.Add(this.vTabControl3);
			this.vSplitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer3.Name = "vSplitContainer3";
			this.vSplitContainer3.Panel1.Controls.Add(this.vSplitContainer4);
			this.vSplitContainer3.Panel2.Controls.Add(this.vTabControl4);
			this.vSplitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer2.Name = "vSplitContainer2";
			this.vSplitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.vSplitContainer2.Panel1.Controls.Add(this.bListInfo2);
			this.vSplitContainer2.Panel1.Controls.Add(this.bListInfo1);
			this.vSplitContainer2.Panel2.Controls.Add(this.vSplitContainer3);
			this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Panel2.Controls.Add(this.vSplitContainer2);
			this.vTabPage1.Text = "Plan d'achat";
			this.vTabPage1.Controls.Add(this.vSplitContainer1);
			this.vTabControl1.Controls.Add(this.vTabPage1);
			this.vTabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.vTabControl1.Location = new System.Drawing.Point(0, 0);
			this.vTabControl1.Size = new System.Drawing.Size(984, 560);
			this.vTabControl1.Name = "vTabControl1";
			// 
			// boutons : ordre des listes, combinaison précédente et suivante, saisie automatique
			// 
			this.UpButton.Location = new System.Drawing.Point(8, 568);
			this.UpButton.Size = new System.Drawing.Size(30, 23);
			this.UpButton.Text = "▲";
			this.UpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.UpButton.Click += new System.EventHandler(this.vUp_Click);
			this.vDown.Location = new System.Drawing.Point(42, 568);
			this.vDown.Size = new System.Drawing.Size(30, 23);
			this.vDown.Text = "▼";
			this.vDown.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.vDown.Click += new System.EventHandler(this.vDown_Click);
			this.vPrecedent.Location = new System.Drawing.Point(90, 568);
			this.vPrecedent.Size = new System.Drawing.Size(90, 23);
			this.vPrecedent.Text = "&Précédent";
			this.vPrecedent.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.vPrecedent.Click += new System.EventHandler(this.vPrecedent_Click);
			this.vSuivant.Location = new System.Drawing.Point(184, 568);
			this.vSuivant.Size = new System.Drawing.Size(90, 23);
			this.vSuivant.Text = "&Suivant";
			this.vSuivant.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.vSuivant.Click += new System.EventHandler(this.vSuivant_Click);
			this.vBAuto.Location = new System.Drawing.Point(290, 568);
			this.vBAuto.Size = new System.Drawing.Size(120, 23);
			this.vBAuto.Text = "Saisie &automatique";
			this.vBAuto.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.vBAuto.Click += new System.EventHandler(this.vButton1_Click);
			this.vOk.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			this.vOk.Location = new System.Drawing.Point(816, 568);
			this.vOk.Size = new System.Drawing.Size(75, 23);
			this.vOk.Text = "&Ok";
			this.vOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.vOk.Click += new System.EventHandler(this.vOk_Click);
			this.vAnnuler.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vAnnuler.Location = new System.Drawing.Point(897, 568);
			this.vAnnuler.Size = new System.Drawing.Size(75, 23);
			this.vAnnuler.Text = "&Annuler";
			this.vAnnuler.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.vAnnuler.Click += new System.EventHandler(this.vAnnuler_Click);
			// 
			// SaisiePLan
			// 
			this.ClientSize = new System.Drawing.Size(984, 600);
			this.Controls.Add(this.vTabControl1);
			this.Controls.Add(this.UpButton);
			this.Controls.Add(this.vDown);
			this.Controls.Add(this.vPrecedent);
			this.Controls.Add(this.vSuivant);
			this.Controls.Add(this.vBAuto);
			this.Controls.Add(this.vOk);
			this.Controls.Add(this.vAnnuler);
			this.Name = "SaisiePLan";
			this.Text = "Saisie du plan d'achat";
			this.Load += new System.EventHandler(this.SaisiePLan_Load);
			this.ApresLectureXml += new System.EventHandler(this.SaisiePLan_ApresLectureXml);
			this.AvantSauvegardXml += new System.EventHandler(this.SaisiePLan_AvantSauvegardXml);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
