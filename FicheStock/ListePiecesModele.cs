using System;
using System.Windows.Forms;
using Browse;
using ObnoTor.FormFlottante;

namespace FicheStock
{
	/// <summary>
	/// Onglet de la fiche stock qui liste les pièces (commandes, transferts) portant sur le modèle
	/// choisi dans la fiche : une ligne par ligne de pièce, ses quantités dans les colonnes de
	/// taille de la grille du modèle, limitées au magasin choisi dans la fiche.
	/// </summary>
	internal abstract class ListePiecesModele : TabForm
	{
		public IModele infoModele1;
		protected Browse.Browse browse2;
		private readonly string _ChampModele;
		private readonly string _ConditionMagasin;
		private string _BaseQuery = "";
		private string _CacheRef = "";
		private bool _AllMag = false;
		private string _No_Magasin = "";

		/// <param name="ChampModele">colonne du modèle (no_critmod) dans la requête</param>
		/// <param name="ConditionMagasin">condition sur le magasin, {0} étant son numéro</param>
		protected ListePiecesModele(string Intitule, string ChampModele, string ConditionMagasin)
		{
			_ChampModele = ChampModele;
			_ConditionMagasin = ConditionMagasin;
			infoModele1 = new IModele();
			infoModele1.Dock = DockStyle.Top;
			infoModele1.Visible = false;
			browse2 = new Browse.Browse();
			browse2.Dock = DockStyle.Fill;
			browse2.Name = "browse2";
			// La liste ne se lit qu'une fois le modèle choisi
			browse2.ActiveLecture = false;
			browse2.AutoGT = true;
			browse2.CreeGT = true;
			browse2.LigneTotal = true;
			browse2.FormatChamp = Listes.ColumnCasing.Entier;
			browse2.SqlChampGT = "lt.libelle";
			browse2.SqlNoGT = "lt.no_grille_taille";
			browse2.SqlOrderGT = "lt.ordre";
			browse2.SqlPosGT = "lt.ordre";
			browse2.SqlTableGT = "libtaille AS lt LEFT JOIN modele AS m ON (m.no_grille_taille = lt.no_grille_taille) LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele)";
			browse2.NomDeSauveGarde = "browse2" + GetType().ToString();
			Controls.Add(browse2);
			Controls.Add(infoModele1);
			Titre = LoadResources.LoadPack.Translate(Intitule);
			Name = GetType().Name;
			Size = new System.Drawing.Size(545, 207);
			EventEncrage += delegate { infoModele1.Visible = false; };
			EventFlotant += delegate { infoModele1.Visible = true; };
		}

		/// <summary>
		/// Ajoute une colonne à la liste
		/// </summary>
		protected BrowseColumnHeader Colonne(string Texte, string ChampSQL, int Largeur, Listes.ColumnCasing Format)
		{
			BrowseColumnHeader c = new BrowseColumnHeader();
			c.Text = Texte;
			c.ChampSQL = ChampSQL;
			c.Width = Largeur;
			c.FormatChamp = Format;
			c.ListView = browse2;
			browse2.Columns.Add(c);
			return c;
		}

		public override void ContextControlChanged(Control ContextControl, bool IsVisible)
		{
			FSMere Fiche = ContextControl.FindForm() as FSMere;
			if (ContextControl is Browse.Browse && Fiche != null)
			{
				if (_No_Magasin == "") Fiche.CurrentMagasin.DataChanged += CurrentMagasin_DataChanged;
				_AllMag = Fiche.CurrentMagasin.Checked;
				_No_Magasin = _AllMag ? "0" : Fiche.CurrentMagasin.Choix;
				if (IsVisible)
				{
					Browse.Browse Modeles = (Browse.Browse)ContextControl;
					infoModele1.BrowseRef = Modeles;
					infoModele1.ModifInfo(Fiche.InfoCurrentModele);
					browse2.Text = infoModele1.NomDuModele();
					string Ref = Convert.ToString(Modeles.ChampDeReference);
					if (Ref == "") Ref = "0";
					_BaseQuery = string.Format("{0} = '{1}'", _ChampModele, Ref.Replace("'", "''"));
					browse2.SqlWhereGT = string.Format("c.no_critmod = '{0}'", Ref.Replace("'", "''"));
					UpdateData();
				}
			}
			base.ContextControlChanged(ContextControl, IsVisible);
		}

		private void CurrentMagasin_DataChanged(object sender, EventArgs e)
		{
			AvTextBox.AvMagasin Magasin = (AvTextBox.AvMagasin)sender;
			_AllMag = Magasin.Checked;
			_No_Magasin = _AllMag ? "0" : Magasin.Choix;
			if (Visible) UpdateData();
		}

		private void UpdateData()
		{
			string Query = _BaseQuery;
			if (!_AllMag) Query += " AND (" + string.Format(_ConditionMagasin, (_No_Magasin ?? "").Replace("'", "''")) + ")";
			if (_BaseQuery != "" && _CacheRef != Query)
			{
				browse2.SqlAddWhere = Query;
				_CacheRef = Query;
				browse2.GeneListe();
			}
		}
	}

	/// <summary>
	/// Commandes fournisseur du modèle : date, pièce, magasin, fournisseur, livraison prévue et
	/// quantités commandées par taille.
	/// </summary>
	internal class Commande : ListePiecesModele
	{
		public Commande() : base("Commandes", "l.no_critmod", "e.no_magasin = '{0}'")
		{
			browse2.SqlAddTable = "entcde AS e LEFT JOIN ligcde AS l ON (l.no_entcde = e.no_entcde) LEFT JOIN detcde AS d ON (d.no_ligcde = l.no_ligcde)" +
				" LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille)" +
				" LEFT JOIN magasin AS mag ON (mag.no_magasin = e.no_magasin) LEFT JOIN fournisseur AS f ON (f.no_fournisseur = e.no_fournisseur)";
			browse2.SqlChampDeReference = "l.no_ligcde";
			browse2.SqlChampDonneeGT = "d.qt_cde";
			browse2.SqlAddOrder = "e.date_ent, l.no_ligcde";
			Colonne("Date", "e.date_ent", 75, Listes.ColumnCasing.Date);
			Colonne("Commande", "e.code_ent", 75, Listes.ColumnCasing.Normal);
			AutoFormat.ForceFormat(Colonne("Magasin", "", 95, Listes.ColumnCasing.Normal), FormatHeaderType.Magasin, "mag");
			Colonne("Fournisseur", "f.nom", 110, Listes.ColumnCasing.Style);
			Colonne("Livraison", "l.date_liv", 75, Listes.ColumnCasing.Date);
		}
	}

	/// <summary>
	/// Transferts du modèle entre magasins : date, pièce, magasin émetteur et récepteur et
	/// quantités transférées par taille.
	/// </summary>
	internal class Transfert : ListePiecesModele
	{
		public Transfert() : base("Transferts", "l.no_critmod", "l.no_magasinc = '{0}' OR l.no_magasind = '{0}'")
		{
			browse2.SqlAddTable = "ligtra AS l LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra) LEFT JOIN dettra AS d ON (d.no_ligtra = l.no_ligtra)" +
				" LEFT JOIN article AS a ON (a.no_article = d.no_articlec) LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille)" +
				" LEFT JOIN magasin AS mc ON (mc.no_magasin = l.no_magasinc) LEFT JOIN magasin AS md ON (md.no_magasin = l.no_magasind)";
			browse2.SqlChampDeReference = "l.no_ligtra";
			browse2.SqlChampDonneeGT = "d.qt_t";
			browse2.SqlAddOrder = "l.date_tra, l.no_ligtra";
			Colonne("Date", "l.date_tra", 75, Listes.ColumnCasing.Date);
			Colonne("Transfert", "e.code_ent", 75, Listes.ColumnCasing.Normal);
			AutoFormat.ForceFormat(Colonne("Emetteur", "", 95, Listes.ColumnCasing.Normal), FormatHeaderType.Magasin, "md");
			AutoFormat.ForceFormat(Colonne("Récepteur", "", 95, Listes.ColumnCasing.Normal), FormatHeaderType.Magasin, "mc");
		}
	}
}

namespace FicheStock
{
	/// <summary>
	/// Lots (plans de lots) où entre le modèle : plan, période, quantité du lot et quantités du
	/// modèle par taille dans sa composition, pour les plans du magasin choisi.
	/// </summary>
	internal class Lots : ListePiecesModele
	{
		public Lots() : base("Lots", "lc.no_critmod", "lp.no_lotplan IN (SELECT pm.no_lotplan FROM lotplanmagasin AS pm WHERE pm.no_magasin = '{0}')")
		{
			// Un composant tient à son lot par son prix (026 TLotComposant n'écrit que no_lotprix)
			browse2.SqlAddTable = "lotcomposant AS lc LEFT JOIN lotprix AS px ON (px.no_lotprix = lc.no_lotprix) LEFT JOIN lot AS l ON (l.no_lot = px.no_lot) LEFT JOIN lotplan AS lp ON (lp.no_lotplan = l.no_lotplan)" +
				" LEFT JOIN libtaille AS lt ON (lt.no_libtaille = lc.no_libtaille)";
			browse2.SqlChampDeReference = "l.no_lot";
			browse2.SqlChampDonneeGT = "lc.qte";
			browse2.SqlAddOrder = "lp.datedebut, l.no_lot";
			Colonne("Plan de lots", "lp.libelle", 140, Listes.ColumnCasing.Style);
			Colonne("Début", "lp.datedebut", 75, Listes.ColumnCasing.Date);
			Colonne("Fin", "lp.datefin", 75, Listes.ColumnCasing.Date);
			Colonne("Lots", "l.qte", 50, Listes.ColumnCasing.Entier);
		}
	}

	/// <summary>
	/// Commandes des clients (sites internet) portant sur le modèle : date, commande, magasin,
	/// client, état et quantités commandées par taille.
	/// </summary>
	internal class VisioCdesClient : ListePiecesModele
	{
		public VisioCdesClient() : base("Commandes client", "l.no_critmod", "e.no_magasin = '{0}'")
		{
			browse2.SqlAddTable = "si_ligcdecli AS l LEFT JOIN si_entcdecli AS e ON (e.no_si_entcdecli = l.no_si_entcdecli) LEFT JOIN si_detcdecli AS d ON (d.no_si_ligcdecli = l.no_si_ligcdecli)" +
				" LEFT JOIN article AS a ON (a.no_article = d.no_article) LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille)" +
				" LEFT JOIN magasin AS mag ON (mag.no_magasin = e.no_magasin) LEFT JOIN membre AS mb ON (mb.no_membre = e.no_membre)";
			browse2.SqlChampDeReference = "l.no_si_ligcdecli";
			browse2.SqlChampDonneeGT = "d.qte_cde";
			browse2.SqlAddOrder = "e.date_cde, l.no_si_ligcdecli";
			Colonne("Date", "e.date_cde", 75, Listes.ColumnCasing.Date);
			Colonne("Commande", "e.code_ent", 75, Listes.ColumnCasing.Normal);
			AutoFormat.ForceFormat(Colonne("Magasin", "", 95, Listes.ColumnCasing.Normal), FormatHeaderType.Magasin, "mag");
			Colonne("Client", "mb.nom, mb.prenom", 120, Listes.ColumnCasing.Style);
			Colonne("Etat", "e.etat", 100, Listes.ColumnCasing.ProcString).procStyle =
				(Params, Valeurs) => TemplateObjet.EnumDescription.ReturnDescription((DalvaFen.CdeClientState)Convert.ToInt32(Valeurs[0]));
		}
	}
}
