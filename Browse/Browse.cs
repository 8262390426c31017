using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Listes;
using DalvaFen;
using LienSGBDM;
using RepGestionSQL;
using LoadResources;

namespace Browse
{
	/// <summary>
	/// Liste des lignes d'une requête SQL lue par le lien base de données du client.
	/// La requête est : SELECT (champs des colonnes), SqlChampDeReference, [quarantaine], SqlAddColSelect
	/// FROM SqlAddTable [SqlAddLibre] WHERE SqlAddWhere AND SqlAddWhereAvancer AND (filtre) [GROUP BY] [HAVING] [ORDER BY] [LIMIT].
	/// Chaque ligne porte les colonnes, puis la référence (Columns.Count), puis la quarantaine si elle est
	/// gérée, puis les données supplémentaires (à partir de CustomDatasIndex).
	/// </summary>
	public class Browse : ListeAvecBouton
	{
		internal readonly object _MutexSQL = new object();

		string _SqlAddWhere = "";
		string _SqlAddWhereAvancer = "";
		string _SqlAddTable = "";
		string _SqlAddColSelect = "";
		string _SqlChampDeReference = "";
		string _SqlHavingFiltre = "";
		string _SqlAddOrder = "";
		string _SqlManualGroupBy = "";
		string _SqlAddLibre = "";
		string _SQLLien = "";
		object _ValeurLien = null;
		bool _LienActif = false;
		int _SqlLimite = 0;
		List<BrowseColumnHeader> _ColonnesGT = new List<BrowseColumnHeader>();
		bool _Loaded = false;
		ExtractionWindow.FrontEndFilterComponent _CurrentFilter = new ExtractionWindow.FrontEndFilterComponent();

		/// <summary>
		/// Procédure appelée pour chaque ligne lue (grille de tailles ou format particulier)
		/// </summary>
		public PTransformeGT procGT = null;
		/// <summary>
		/// Procédure construisant les niveaux de l'arbre à partir des champs de la colonne arbre
		/// </summary>
		public TTreeFormat TreeFormat = null;

		public event PEventDataTotal EventDataTotal = null;
		public event PEventAddColonneTaille AvantAddColonneTaille = null;
		public event EventHandler Load = null;

		public Browse() : base()
		{
			ThreadStart = new ListDelegateOrder(this.Construction);
		}

		#region Propriétés SQL
		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit la condition ajoutée à la requête")]
		public virtual string SqlAddWhere
		{
			get { return _SqlAddWhere; }
			set { lock (_MutexSQL) _SqlAddWhere = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit la condition avancée ajoutée à la requête")]
		public string SqlAddWhereAvancer
		{
			get { return _SqlAddWhereAvancer; }
			set { lock (_MutexSQL) _SqlAddWhereAvancer = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit les tables (et jointures) de la requête")]
		public string SqlAddTable
		{
			get { return _SqlAddTable; }
			set { lock (_MutexSQL) _SqlAddTable = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit les champs lus en plus des colonnes")]
		public string SqlAddColSelect
		{
			get { return _SqlAddColSelect; }
			set { lock (_MutexSQL) _SqlAddColSelect = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit le champ de référence de chaque ligne")]
		public virtual string SqlChampDeReference
		{
			get { return _SqlChampDeReference; }
			set { lock (_MutexSQL) _SqlChampDeReference = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit la condition HAVING")]
		public string SqlHavingFiltre
		{
			get { return _SqlHavingFiltre; }
			set { lock (_MutexSQL) _SqlHavingFiltre = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit l'ordre de la requête")]
		public string SqlAddOrder
		{
			get { return _SqlAddOrder; }
			set { lock (_MutexSQL) _SqlAddOrder = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit le GROUP BY donné à la main (sinon il est calculé)")]
		public string SqlManualGroupBy
		{
			get { return _SqlManualGroupBy; }
			set { lock (_MutexSQL) _SqlManualGroupBy = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(false)]
		public bool SqlUseDistinct { get; set; }

		[Category("Browse.SQL"), DefaultValue(false), Description("Retourne ou définit si la requête est groupée sur les champs non agrégés")]
		public bool ActiveGroupeBy { get; set; }

		[Category("Browse.SQL"), DefaultValue(""), Description("Retourne ou définit une commande SQL libre après les jointures")]
		public string SqlAddLibre
		{
			get { return _SqlAddLibre; }
			set { lock (_MutexSQL) _SqlAddLibre = value ?? ""; }
		}

		[Category("Browse.SQL"), DefaultValue(0), Description("Retourne ou définit le nombre de lignes maximum affichées dans la liste (0 : sans maximum)")]
		public int Pmax { get; set; }

		[Category("Browse"), DefaultValue(false), Description("Retourne ou définit si le mode de recherche à l'aide du clavier est actif")]
		public bool ActiveRecherche { get; set; }

		/// <summary>
		/// Avec ActiveRecherche, la frappe au clavier cherche dans la première colonne quand aucune
		/// colonne de recherche n'est définie.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (ActiveRecherche && ColonnesRecherche.Count == 0 && Columns.Count > 0)
				ColonnesRecherche.Add(new ORecherche(Columns[0], true));
			base.OnKeyPress(e);
		}

		[Category("Browse.SQL"), DefaultValue(0)]
		public int SqlLimite
		{
			get { return _SqlLimite; }
			set { _SqlLimite = value; }
		}

		[Category("Browse.SQL"), DefaultValue(false), Description("Retourne ou définit si le nombre de lignes est limité à SqlLimite")]
		public bool ActiveLimite { get; set; }

		[Category("Browse.SQL"), DefaultValue(0), Description("join_collapse_limit donné au planificateur pour la requête (0 : défaut)")]
		public int Join_collapse_limit { get; set; }

		[Category("Browse.SQL"), DefaultValue(0), Description("from_collapse_limit donné au planificateur pour la requête (0 : défaut)")]
		public int From_collapse_limit { get; set; }
		#endregion

		#region Liens
		/// <summary>
		/// Champ de cette liste comparé à la référence sélectionnée de la liste qui la pilote
		/// </summary>
		[Category("Browse.Lien"), DefaultValue("")]
		public string SQLLien
		{
			get { return _SQLLien; }
			set { lock (_MutexSQL) _SQLLien = value ?? ""; }
		}

		/// <summary>
		/// Liste liée : elle est relue sur la référence sélectionnée ici à chaque changement de sélection
		/// </summary>
		[Category("Browse.Lien"), DefaultValue(null)]
		public Browse BLien { get; set; }

		/// <summary>
		/// Onglets informés du changement de sélection
		/// </summary>
		[Category("Browse.Lien"), DefaultValue(null)]
		public ObnoTor.FormFlottante.ConteneurTabForm LinkedTabForms { get; set; }

		/// <summary>
		/// Ajoute une colonne lue de ChampSQL, titrée du texte traduit, au format donné
		/// </summary>
		public BrowseColumnHeader AjouteColonne(string ChampSQL, string Texte, int Largeur, Listes.ColumnCasing Format)
		{
			BrowseColumnHeader Header = new BrowseColumnHeader();
			Header.ChampSQL = ChampSQL;
			Header.Text = LoadResources.LoadPack.Translate(Texte);
			Header.Width = Largeur;
			Header.FormatChamp = Format;
			Header.ListView = this;
			Columns.Add(Header);
			return Header;
		}

		public override void AnnounceNewSelection()
		{
			base.AnnounceNewSelection();
			if (BLien != null)
			{
				lock (BLien._MutexSQL)
				{
					BLien._ValeurLien = ChampDeReference;
					BLien._LienActif = true;
				}
				BLien.GeneListe();
			}
			if (LinkedTabForms != null)
				LinkedTabForms.PublishContextChanged(this);
		}
		#endregion

		#region Filtres
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ExtractionWindow.FrontEndFilterComponent CurrentFilter
		{
			get { return _CurrentFilter; }
		}

		public ExtractionWindow.FrontEndFilterComponent GetFilterComponent()
		{
			return _CurrentFilter;
		}

		/// <summary>
		/// Le filtre n'est pas appliqué à la requête
		/// </summary>
		[Category("Browse.Filtre"), DefaultValue(false)]
		public bool DesActiveFiltre { get; set; }

		/// <summary>
		/// Le filtre est sauvegardé avec la liste
		/// </summary>
		[Category("Browse.Filtre"), DefaultValue(true)]
		public bool SauveFiltre { get; set; } = true;

		public void SetFilters(string XMLFilter)
		{
			_CurrentFilter.XMLFilter = XMLFilter;
		}

		/// <summary>
		/// Relit la liste en gardant la ligne Ligne sélectionnée, puis appelle Fin
		/// </summary>
		public void ForceRefrechLigne(Listes.BListViewItem Ligne, DesignProgress.Traitment.TraitmentCompleteEventHandler Fin)
		{
			Exception Erreur = null;
			try
			{
				GeneListeNonThread(GetChampDeReference(Ligne));
			}
			catch (Exception e)
			{
				Erreur = e;
			}
			bool Traite = false;
			if (Fin != null) Fin(_Traitment, Erreur, ref Traite);
		}

		/// <summary>
		/// Relit la liste après un changement de filtre
		/// </summary>
		public void UpdateForFilter()
		{
			GeneListe();
		}

		/// <summary>
		/// Arrête la lecture en cours
		/// </summary>
		public void CancelRecherche()
		{
			_Traitment.Cancel();
		}
		#endregion

		#region Grille de tailles
		/// <summary>
		/// Crée une colonne par taille (lues dans SqlTableGT) avant de lire les lignes
		/// </summary>
		[Category("Browse.GT"), DefaultValue(false)]
		public bool CreeGT { get; set; }
		/// <summary>
		/// Sans procGT, la donnée SqlChampDonneeGT de chaque ligne lue est rangée dans la colonne de sa taille
		/// (SqlPosGT), les lignes de même référence étant regroupées.
		/// </summary>
		[Category("Browse.GT"), DefaultValue(false)]
		public bool AutoGT { get; set; }
		[Category("Browse.GT"), DefaultValue("")]
		public string SqlTableGT { get; set; } = "";
		[Category("Browse.GT"), DefaultValue("")]
		public string SqlChampGT { get; set; } = "";
		[Category("Browse.GT"), DefaultValue("")]
		public string SqlWhereGT { get; set; } = "";
		[Category("Browse.GT"), DefaultValue("")]
		public string SqlOrderGT { get; set; } = "";
		[Category("Browse.GT"), DefaultValue("")]
		public string SqlNoGT { get; set; } = "";
		[Category("Browse.GT"), DefaultValue("")]
		public string SqlPosGT { get; set; } = "";
		[Category("Browse.GT"), DefaultValue("")]
		public string SqlChampDonneeGT { get; set; } = "";
		/// <summary>
		/// Format des colonnes de taille
		/// </summary>
		[Category("Browse.GT"), DefaultValue(ColumnCasing.Normal)]
		public ColumnCasing FormatChamp { get; set; } = ColumnCasing.Normal;
		#endregion

		[Category("Browse"), DefaultValue(true), Description("Retourne ou définit si les titres des colonnes sont traduits")]
		public bool SupportLocalization { get; set; } = true;

		#region Données supplémentaires
		/// <summary>
		/// Index dans data de la première donnée lue par SqlAddColSelect
		/// </summary>
		[Browsable(false)]
		public int CustomDatasIndex
		{
			get { return Columns.Count + (_Quarantaine ? 2 : 1); }
		}

		public object GetCustomData(BListViewItem Item, int Index)
		{
			return Item.data[CustomDatasIndex + Index].donnee;
		}

		public object GetCustomData(int Ligne, int Index)
		{
			if (Ligne < 0 || Ligne >= Items.Count) return null;
			return GetCustomData(Items[Ligne], Index);
		}

		/// <summary>
		/// Donnée supplémentaire de la ligne sélectionnée
		/// </summary>
		public object GetCustomData(int Index)
		{
			return GetCustomData(Selected, Index);
		}

		public void SetCustomData(BListViewItem Item, int Index, object Valeur)
		{
			Item.data[CustomDatasIndex + Index].donnee = Valeur;
		}

		public void SetCustomData(int Index, int Ligne, object Valeur)
		{
			SetCustomData(Items[Ligne], Index, Valeur);
			Invalidate();
		}

		/// <summary>
		/// Donnée supplémentaire de la ligne sélectionnée
		/// </summary>
		public void SetCustomData(int Index, object Valeur)
		{
			SetCustomData(Index, Selected, Valeur);
		}

		/// <summary>
		/// La donnée supplémentaire Index de la ligne Ligne de Lignes prend Valeur
		/// </summary>
		public void SetCustomData(BListViewItemCollection Lignes, int Index, int Ligne, object Valeur)
		{
			SetCustomData(Lignes[Ligne], Index, Valeur);
			Invalidate();
		}

		/// <summary>
		/// Référence du noeud père de la ligne sélectionnée d'un arbre, "" sans sélection ou sans père
		/// </summary>
		public string GetNodeChampDeReference()
		{
			if (!SelectValide() || Items[Selected].Node == null) return "";
			return Convert.ToString(GetChampDeReference(Items[Selected].Node));
		}

		/// <summary>
		/// Référence de la ligne
		/// </summary>
		public object GetNoReference(BListViewItem Item)
		{
			return GetChampDeReference(Item);
		}
		#endregion

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (_Loaded) return;
			_Loaded = true;
			if (SupportLocalization)
				foreach (BColumnHeader col in Columns)
					col.Text = LoadPack.Translate(col.Text);
			// Sous Mono la liste est créée dès son constructeur (BListView y mesure ses en-têtes) : le chargement attend la fenêtre
			BeginInvoke(new MethodInvoker(delegate { if (Load != null) Load(this, EventArgs.Empty); }));
		}

		#region Construction de la requête
		static string[] Decoupe(string Champs)
		{
			List<string> list = new List<string>();
			if (string.IsNullOrEmpty(Champs) || Champs.Trim() == "") return list.ToArray();
			int niv = 0, debut = 0;
			bool guillemet = false;
			for (int i = 0; i < Champs.Length; i++)
			{
				char c = Champs[i];
				if (c == '\'') guillemet = !guillemet;
				else if (guillemet) continue;
				else if (c == '(') niv++;
				else if (c == ')') niv--;
				else if (c == ',' && niv == 0)
				{
					list.Add(Champs.Substring(debut, i - debut).Trim());
					debut = i + 1;
				}
			}
			list.Add(Champs.Substring(debut).Trim());
			return list.ToArray();
		}

		/// <summary>
		/// Un champ agrégé reste hors du GROUP BY : les agrégats de PostgreSQL, bool_or (les plans par
		/// taille de Prix de solde) et array_accum, que le schéma crée pour les listes (les magasins
		/// d'un plan de soldes)
		/// </summary>
		static bool EstAgregat(string Champ)
		{
			string c = Champ.ToLower().Replace(" ", "");
			foreach (string f in StringSQL.SQLAggregatFunc)
				if (c.Contains(f.ToLower().Replace(" ", "") + "(")) return true;
			return c.Contains("array_accum(") || c.Contains("bool_or(");
		}

		/// <summary>
		/// Requête de la liste (sans le filtre), et nombre de champs lus par colonne
		/// </summary>
		internal string ConstruitSelect(out List<string> Champs, out int[] ChampsParColonne)
		{
			Champs = new List<string>();
			ChampsParColonne = new int[Columns.Count];
			for (int i = 0; i < Columns.Count; i++)
			{
				BrowseColumnHeader col = Columns[i] as BrowseColumnHeader;
				if (col == null || col.ChampSQL.Trim() == "") continue;
				string[] ch = Decoupe(col.ChampSQL);
				ChampsParColonne[i] = ch.Length;
				Champs.AddRange(ch);
			}
			Champs.Add(_SqlChampDeReference.Trim() == "" ? "NULL" : _SqlChampDeReference);
			if (_Quarantaine)
			{
				string q = _CurrentFilter.ColonneQuarantaine;
				// Regroupée à la main, la liste prend la quarantaine la plus forte de chaque groupe
				if (!string.IsNullOrEmpty(q) && _SqlManualGroupBy.Trim() != "") q = "MAX(" + q + ")";
				Champs.Add(string.IsNullOrEmpty(q) ? "'0'" : q);
			}
			Champs.AddRange(Decoupe(_SqlAddColSelect));
			// La quantité et la position de taille que RangeGT lit dans chaque ligne
			if (AutoGT && SqlChampDonneeGT.Trim() != "" && SqlPosGT.Trim() != "")
			{
				Champs.Add(SqlChampDonneeGT);
				Champs.Add(SqlPosGT);
			}

			StringBuilder sql = new StringBuilder("SELECT ");
			if (SqlUseDistinct) sql.Append("DISTINCT ");
			sql.Append(string.Join(", ", Champs.ToArray()));
			sql.Append(" FROM ").Append(_SqlAddTable);
			if (_SqlAddLibre.Trim() != "") sql.Append(" ").Append(_SqlAddLibre);
			return sql.ToString();
		}

		/// <summary>
		/// Requête complète de la liste ; la valeur du lien (s'il y en a un) est le paramètre @lien
		/// </summary>
		internal string ConstruitRequete(out int[] ChampsParColonne, out bool AvecLien)
		{
			List<string> champs;
			string select = ConstruitSelect(out champs, out ChampsParColonne);
			List<string> where = new List<string>();
			if (_SqlAddWhere.Trim() != "") where.Add("(" + _SqlAddWhere + ")");
			if (_SqlAddWhereAvancer.Trim() != "") where.Add("(" + _SqlAddWhereAvancer + ")");
			AvecLien = _LienActif && _SQLLien.Trim() != "";
			if (AvecLien) where.Add(_SQLLien + " = @lien");

			string having = _SqlHavingFiltre.Trim();
			if (!DesActiveFiltre)
			{
				_CurrentFilter.FilterQuery(select + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where.ToArray()) : ""));
				string f = _CurrentFilter.SQLFilter;
				if (!string.IsNullOrEmpty(f) && f.Trim() != "") where.Add(f);
				string fh = _CurrentFilter.SQLFilterHaving;
				if (!string.IsNullOrEmpty(fh) && fh.Trim() != "")
					having = having != "" ? "(" + having + ") AND " + fh : fh;
			}

			StringBuilder sql = new StringBuilder(select);
			if (where.Count > 0) sql.Append(" WHERE ").Append(string.Join(" AND ", where.ToArray()));
			if (_SqlManualGroupBy.Trim() != "")
				sql.Append(" GROUP BY ").Append(_SqlManualGroupBy);
			else if (ActiveGroupeBy)
			{
				List<string> groupe = new List<string>();
				foreach (string c in champs)
					if (!EstAgregat(c) && c != "NULL" && !c.StartsWith("'") && !EstNombre(c)) groupe.Add(c);
				if (groupe.Count > 0) sql.Append(" GROUP BY ").Append(string.Join(", ", groupe.ToArray()));
			}
			if (having != "") sql.Append(" HAVING ").Append(having);
			if (_SqlAddOrder.Trim() != "") sql.Append(" ORDER BY ").Append(_SqlAddOrder);
			if (ActiveLimite && _SqlLimite > 0) sql.Append(" LIMIT ").Append(_SqlLimite);
			return sql.ToString();
		}
		#endregion

		#region Lecture
		static IDbCommand Commande(IDbConnection Connexion, string Sql)
		{
			IDbCommand cmd = Connexion.CreateCommand();
			cmd.CommandText = Sql;
			return cmd;
		}

		static void AjouteParametre(IDbCommand Cmd, string Nom, object Valeur)
		{
			IDbDataParameter p = Cmd.CreateParameter();
			p.ParameterName = Nom;
			p.Value = Valeur ?? DBNull.Value;
			Cmd.Parameters.Add(p);
		}

		/// <summary>
		/// Lit les tailles de la grille : (no de grille, libellé, position)
		/// </summary>
		List<object[]> LitGT(IDbConnection Connexion)
		{
			List<object[]> tailles = new List<object[]>();
			StringBuilder sql = new StringBuilder("SELECT ");
			sql.Append(SqlNoGT.Trim() == "" ? "NULL" : SqlNoGT).Append(", ").Append(SqlChampGT).Append(", ");
			// Sans position donnée, les tailles se rangent selon leur ordre de tri
			string pos = SqlPosGT.Trim() != "" ? SqlPosGT : SqlOrderGT;
			sql.Append(pos.Trim() == "" ? "NULL" : pos);
			sql.Append(" FROM ").Append(SqlTableGT);
			if (SqlWhereGT.Trim() != "") sql.Append(" WHERE ").Append(SqlWhereGT);
			sql.Append(" GROUP BY 1, 2, 3");
			if (SqlOrderGT.Trim() != "") sql.Append(" ORDER BY ").Append(SqlOrderGT);
			using (IDbCommand cmd = Commande(Connexion, sql.ToString()))
			using (IDataReader r = cmd.ExecuteReader())
			{
				while (r.Read())
					tailles.Add(new object[] { r.IsDBNull(0) ? null : r.GetValue(0), r.IsDBNull(1) ? "" : r.GetValue(1), r.IsDBNull(2) ? null : r.GetValue(2) });
			}
			return tailles;
		}

		/// <summary>
		/// Remplace les colonnes de taille par celles de la grille lue : une colonne par position de taille
		/// (NombreMaxTaille, comme ListeAvecBouton.ColonnesDeGrille), cachée où la grille n'a pas de taille
		/// </summary>
		void PoseColonnesGT(List<object[]> Tailles)
		{
			foreach (BrowseColumnHeader col in _ColonnesGT)
				Columns.Remove(col);
			_ColonnesGT.Clear();
			int max = Parametre.CurrentUser.Params.Comportement.NombreMaxTaille;
			for (int i = 1; i <= max; i++)
			{
				object[] t = Tailles.Find(x => x[2] != null && Convert.ToString(x[2]) == i.ToString());
				BrowseColumnHeader col = new BrowseColumnHeader();
				// De la largeur des tailles de l'utilisateur (TailleDefaut, comme ListeAvecBouton.ColonnesDeGrille) ; une position que
				// la grille n'a pas garde le format propre d'une colonne (Style), qui n'écrit aucun nombre : le 0 qu'un crochet y met ne s'y dessine pas
				col.Width = col.SauvWidth = Parametre.CurrentUser.Params.Comportement.TailleDefaut;
				if (t != null) col.FormatChamp = FormatChamp;
				col.AutoTotal = true;
				if (AvantAddColonneTaille != null)
					AvantAddColonneTaille(this, new BrowseEventColonnneTaille(col));
				Columns.Add(col);
				if (t == null)
					// Cachée pour de bon : son entête la recache quand Mono lui rend une largeur (BenColumnHeader)
					col.NonVisible = true;
				else
				{
					col.Text = Convert.ToString(t[1]);
					col.Tag = t[2];
				}
				_ColonnesGT.Add(col);
			}
		}

		/// <summary>
		/// Construction des lignes à partir de la requête (appelée par la génération de la liste)
		/// </summary>
		private void Construction(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie)
		{
			if (Parametre.Params.DesignMode) return;
			string requete;
			int[] champsParColonne;
			bool avecLien;
			object valeurLien;
			lock (_MutexSQL)
			{
				if (_SqlAddTable.Trim() == "") return;
				requete = ConstruitRequete(out champsParColonne, out avecLien);
				valeurLien = _ValeurLien;
			}
			_Noeuds.Clear();
			BListViewItem selection = null;
			SQLDirectReader lecteur = new SQLDirectReader(SGBDM.ListeConnexions);
			lecteur.RawTraitement += delegate(SQLDirectReader Reader)
			{
				IDbConnection cnx = Reader.SQLConnection;
				if (CreeGT && SqlTableGT.Trim() != "" && SqlChampGT.Trim() != "")
				{
					List<object[]> tailles = LitGT(cnx);
					if (InvokeRequired) Invoke(new MethodInvoker(delegate() { PoseColonnesGT(tailles); }));
					else PoseColonnesGT(tailles);
					lock (_MutexSQL) requete = ConstruitRequete(out champsParColonne, out avecLien);
				}
				if (Join_collapse_limit > 0)
					using (IDbCommand set = Commande(cnx, "SET join_collapse_limit = " + Join_collapse_limit.ToString()))
						set.ExecuteNonQuery();
				if (From_collapse_limit > 0)
					using (IDbCommand set = Commande(cnx, "SET from_collapse_limit = " + From_collapse_limit.ToString()))
						set.ExecuteNonQuery();
				using (IDbCommand cmd = Commande(cnx, requete))
				{
					if (avecLien) AjouteParametre(cmd, "@lien", valeurLien);
					// Le lecteur de la couche d'accès, qui lit un NULL comme l'ancien fournisseur (les crochets de ligne le lisent)
					using (IDataReader r = new SQLDataReaderConversion(cmd.ExecuteReader()))
						selection = Remplit(r, champsParColonne, ItemsTrie);
				}
			};
			lecteur.Execute(_Traitment);
			if (selection != null) IndexDeSelection = selection;
		}

		/// <summary>
		/// Un nombre écrit tel quel (la colonne de quarantaine "0") : GROUP BY le lirait comme une position
		/// </summary>
		static bool EstNombre(string Champ)
		{
			decimal n;
			return decimal.TryParse(Champ.Trim(), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out n);
		}

		static object Valeur(IDataReader r, int i)
		{
			return r.IsDBNull(i) ? null : r.GetValue(i);
		}

		/// <summary>
		/// Une date lue en texte (UPPER(date), UPPER(timestamp) du schéma) devient la date qu'attend une colonne de date
		/// </summary>
		static object EnDate(BColumnHeader Colonne, object Valeur)
		{
			DateTime d;
			switch (Colonne.FormatChamp)
			{
				case ColumnCasing.Date:
				case ColumnCasing.DateTime:
				case ColumnCasing.LocalizedDateTime:
				case ColumnCasing.Heure:
				case ColumnCasing.DateSiFuture:
					if (Valeur is string && DateTime.TryParse((string)Valeur, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d))
						return d;
					break;
			}
			return Valeur;
		}

		/// <summary>
		/// Range les lignes lues dans Items, calcule le total ; retourne la ligne à sélectionner
		/// </summary>
		internal BListViewItem Remplit(IDataReader r, int[] ChampsParColonne, BListViewItemCollection Items)
		{
			int nbColonnes = ChampsParColonne.Length;
			int posRef = 0;
			foreach (int n in ChampsParColonne) posRef += n;
			int nbCustom = r.FieldCount - posRef - 1 - (_Quarantaine ? 1 : 0);
			if (nbCustom < 0) nbCustom = 0;
			int taille = nbColonnes + 1 + (_Quarantaine ? 1 : 0) + nbCustom;
			BrowseColumnHeader[] colonnesGT = _ColonnesGT.ToArray();
			Dictionary<object, BListViewItem> parReference = new Dictionary<object, BListViewItem>();
			double[] total = new double[nbColonnes];
			BListViewItem selection = null;
			int l = 0;
			int nbLignes = 0;
			bool[] procedures = new bool[nbColonnes];
			// La colonne qui lit la donnée des tailles en fait le total sur les lignes d'une même référence
			bool[] totalTailles = new bool[nbColonnes];
			// (la liste fermée pendant sa lecture annule son traitement et l'oublie : celui de la lecture reste le sien ;
			// fermée avant ses lignes, elle n'en a plus à ranger)
			DesignProgress.Traitment traitment = _Traitment;
			if (traitment == null) return null;
			for (int c = 0; c < nbColonnes && c < Columns.Count; c++)
			{
				procedures[c] = Columns[c].procStyle != null;
				totalTailles[c] = ChampsParColonne[c] == 1 && !procedures[c] && Columns[c] is BrowseColumnHeader && ((BrowseColumnHeader)Columns[c]).ChampSQL.Trim() == SqlChampDonneeGT.Trim();
			}

			while (r.Read())
			{
				traitment.CancelCheck();
				// La référence d'une clé entière (int8 du schéma) est rendue en texte, comme la lisent les appelants
				object reference = Valeur(r, posRef);
				if (reference is long || reference is int || reference is short) reference = Convert.ToString(reference);
				BListViewItem item = null;
				bool nouvelle = true;
				if ((AutoGT || procGT != null && CreeGT) && reference != null && parReference.TryGetValue(reference, out item))
					nouvelle = false;
				else
					item = new BListViewItem(taille);

				if (nouvelle)
				{
					if (Pmax > 0 && nbLignes >= Pmax) break;
					nbLignes++;
					int champ = 0;
					for (int c = 0; c < nbColonnes; c++)
					{
						// Une colonne à procédure de formatage garde ses champs en tableau, même seul,
						// et tels que lus (DBNull compris) : les procédures testent DBNull
						if (ChampsParColonne[c] == 1 && procedures[c])
							item.data[c].donnee = new object[] { r.GetValue(champ) };
						else if (ChampsParColonne[c] == 1)
							item.data[c].donnee = EnDate(Columns[c], Valeur(r, champ));
						else if (ChampsParColonne[c] > 1)
						{
							object[] vals = new object[ChampsParColonne[c]];
							for (int k = 0; k < vals.Length; k++) vals[k] = procedures[c] ? r.GetValue(champ + k) : Valeur(r, champ + k);
							item.data[c].donnee = vals;
						}
						champ += ChampsParColonne[c];
					}
					item.data[nbColonnes].donnee = reference;
					int pos = nbColonnes + 1;
					if (_Quarantaine)
					{
						object q = Valeur(r, posRef + 1);
						item.data[pos++].donnee = q == null ? "0" : q;
					}
					// Les données supplémentaires telles que lues (DBNull compris), comme les lisent leurs appelants
					for (int k = 0; k < nbCustom; k++)
						item.data[pos + k].donnee = r.GetValue(r.FieldCount - nbCustom + k);
					if ((AutoGT || procGT != null) && reference != null) parReference[reference] = item;

					if (!AjouteDansArbre(item, Items))
						Items.Add(item);
				}
				else
				{
					// Une taille de plus de la ligne
					for (int c = 0, champ = 0; c < nbColonnes; champ += ChampsParColonne[c++])
						if (totalTailles[c])
							item.data[c].donnee = Convert.ToDecimal(item.data[c].donnee ?? 0m) + Convert.ToDecimal(Valeur(r, champ) ?? 0m);
				}

				if (AutoGT && SqlChampDonneeGT.Trim() != "" && SqlPosGT.Trim() != "")
					RangeGT(r, item, colonnesGT);

				if (procGT != null) procGT(r, l, colonnesGT, Items, item);
				l++;

				if (reference != null && _SelectReference != null && reference.ToString() == _SelectReference.ToString())
					selection = item;
			}

			// Les colonnes en quarantaine grisent toute la ligne
			if (_Quarantaine)
				foreach (BListViewItem item in Items)
					if (item.data.Length > nbColonnes + 1 && item.data[nbColonnes + 1].donnee != null && item.data[nbColonnes + 1].donnee.ToString() != "0")
						for (int k = 0; k < item.data.Length; k++) item.data[k].Apparence = 1;

			if (LigneTotal)
				CalculeTotal(Items, total);
			return selection;
		}

		/// <summary>
		/// La donnée de taille de la ligne lue va dans la colonne de sa position
		/// </summary>
		void RangeGT(IDataReader r, BListViewItem Item, BrowseColumnHeader[] ColonnesGT)
		{
			int iDonnee = r.GetOrdinal(SqlChampDonneeGT.Substring(SqlChampDonneeGT.LastIndexOf('.') + 1));
			int iPos = r.GetOrdinal(SqlPosGT.Substring(SqlPosGT.LastIndexOf('.') + 1));
			object pos = Valeur(r, iPos);
			if (pos == null) return;
			foreach (BrowseColumnHeader col in ColonnesGT)
			{
				if (col.Tag != null && col.Tag.ToString() == pos.ToString())
				{
					decimal v = Convert.ToDecimal(Valeur(r, iDonnee) ?? 0m);
					object ancien = Item.data[col.Index].donnee;
					Item.data[col.Index].donnee = ancien == null ? v : Convert.ToDecimal(ancien) + v;
					break;
				}
			}
		}

		/// <summary>
		/// Avec une colonne arbre et TreeFormat, la ligne est rangée sous ses niveaux (créés une fois)
		/// </summary>
		bool AjouteDansArbre(BListViewItem Item, BListViewItemCollection Items)
		{
			if (TreeColumn == null) return false;
			int col = TreeColumn.Index;
			if (TreeFormat == null)
			{
				Items.AddTree(Item, null, true);
				return true;
			}
			object[] champ = Item.data[col].donnee as object[];
			if (champ == null) champ = new object[] { Item.data[col].donnee };
			// Le format lit les champs tels que lus : un niveau absent (jointure vide) est DBNull
			champ = Array.ConvertAll(champ, v => v ?? DBNull.Value);
			object[] refs, quarantaines;
			object[] niveaux = TreeFormat(this, champ, out refs, out quarantaines);
			int dernier = niveaux.Length - 1;
			while (dernier > 0 && (niveaux[dernier] == null || niveaux[dernier].ToString() == "")) dernier--;

			BListViewItem pere = null;
			string chemin = "";
			for (int n = 0; n < dernier; n++)
			{
				chemin += "\u0001" + Convert.ToString(refs != null && n < refs.Length ? refs[n] : niveaux[n]);
				BListViewItem noeud;
				if (!_Noeuds.TryGetValue(chemin, out noeud))
				{
					noeud = new BListViewItem(Item.data.Length);
					noeud.data[col].donnee = niveaux[n];
					noeud.data[Columns.Count].donnee = refs != null && n < refs.Length ? refs[n] : null;
					if (_Quarantaine && quarantaines != null && n < quarantaines.Length)
						noeud.data[Columns.Count + 1].donnee = quarantaines[n];
					Items.AddTree(noeud, pere, true);
					_Noeuds[chemin] = noeud;
				}
				pere = noeud;
			}
			Item.data[col].donnee = niveaux.Length > 0 ? niveaux[dernier] : null;
			// (une référence vide du dernier niveau laisse à la ligne la sienne, lue de SqlChampDeReference)
			if (refs != null && dernier < refs.Length && Convert.ToString(refs[dernier]) != "")
				Item.data[Columns.Count].donnee = refs[dernier];
			if (_Quarantaine && quarantaines != null && dernier < quarantaines.Length)
				Item.data[Columns.Count + 1].donnee = quarantaines[dernier];
			Items.AddTree(Item, pere, true);
			return true;
		}
		Dictionary<string, BListViewItem> _Noeuds = new Dictionary<string, BListViewItem>();

		void CalculeTotal(BListViewItemCollection Items, double[] Total)
		{
			bool[] nombres = new bool[Total.Length];
			for (int c = 0; c < Total.Length; c++)
			{
				BColumnHeader col = Columns[c];
				if (col == null) continue;
				switch (col.FormatChamp)
				{
					case ColumnCasing.Numeric:
					case ColumnCasing.Entier:
					case ColumnCasing.Monetaire:
					case ColumnCasing.Numeric0:
					case ColumnCasing.Entier0:
						foreach (BListViewItem item in Items)
							if (item.data[col.Index].donnee != null && !(item.data[col.Index].donnee is object[]))
								Total[col.Index] += Convert.ToDouble(item.data[col.Index].donnee);
						break;
					case ColumnCasing.Normal:
						// Une colonne sans format totalisée (les tailles, leur total) somme ses nombres
						if (col.AutoTotal)
							foreach (BListViewItem item in Items)
								if (item.data[col.Index].donnee is decimal || item.data[col.Index].donnee is double || item.data[col.Index].donnee is long || item.data[col.Index].donnee is int)
								{
									Total[col.Index] += Convert.ToDouble(item.data[col.Index].donnee);
									nombres[col.Index] = true;
								}
						break;
					case ColumnCasing.ProcMonnaies:
						foreach (BListViewItem item in Items)
							if (item.data[col.Index].donnee is object[])
								AddMonnaies((object[])item.data[col.Index].donnee, col.Index);
						break;
				}
			}
			if (donneeTotal == null || donneeTotal.data.Length != Columns.Count)
				InitTotal();
			for (int c = 0; c < Total.Length; c++)
			{
				BColumnHeader col = Columns[c];
				if (col == null || !col.AutoTotal) continue;
				switch (col.FormatChamp)
				{
					case ColumnCasing.Entier:
					case ColumnCasing.Entier0:
						donneeTotal.data[col.Index].Donnee = Convert.ToInt64(Total[col.Index]);
						break;
					case ColumnCasing.Numeric:
					case ColumnCasing.Monetaire:
					case ColumnCasing.Numeric0:
						donneeTotal.data[col.Index].Donnee = Total[col.Index];
						break;
					case ColumnCasing.Normal:
						// (rien sous une colonne sans nombre, comme une taille que la grille n'a pas)
						donneeTotal.data[col.Index].Donnee = nombres[col.Index] ? Convert.ToDecimal(Total[col.Index]) : null;
						break;
					case ColumnCasing.ProcMonnaies:
						donneeTotal.data[col.Index].Donnee = null;
						break;
				}
			}
			if (EventDataTotal != null)
				EventDataTotal(this, new EventDataTotalArgs(Total, donneeTotal, Items));
			// Le libellé (« Total ») qu'un gestionnaire met dans la ligne de total sous une colonne à procédure
			// s'y dessine tel quel : la procédure ne formate que les champs lus
			for (int c = 0; c < Columns.Count; c++)
			{
				BColumnHeader col = Columns[c];
				if (col != null && col.procStyle != null && col.Index < donneeTotal.data.Length && donneeTotal.data[col.Index].donnee is string
					&& !(col.procStyle.Target is LibelleDeTotal))
					col.procStyle = new LibelleDeTotal(this, col, col.procStyle).Format;
			}
		}

		/// <summary>
		/// La procédure de formatage d'une colonne, qui laisse tel quel le libellé de la ligne de total de la liste
		/// </summary>
		class LibelleDeTotal
		{
			readonly Browse Liste;
			readonly BColumnHeader Colonne;
			readonly ProcedureFormatage.PTransform Procedure;

			public LibelleDeTotal(Browse Liste, BColumnHeader Colonne, ProcedureFormatage.PTransform Procedure)
			{
				this.Liste = Liste;
				this.Colonne = Colonne;
				this.Procedure = Procedure;
			}

			public string Format(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
			{
				if (Reader.Length == 1 && Reader[0] is string && Liste.donneeTotal != null && Colonne.Index < Liste.donneeTotal.data.Length
					&& ReferenceEquals(Reader[0], Liste.donneeTotal.data[Colonne.Index].donnee))
					return (string)Reader[0];
				return Procedure(UserParams, Reader);
			}
		}
		#endregion
	}
}
