using System;
using System.Text;
using System.Collections.Generic;
using System.Data;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using static TemplateObjet.API.FormatDate;
using DalvaFen;
using Filters;
using RepGestionSQL;

namespace InfosReaders
{
	#region Classes de base
	/// <summary>
	/// Charge les informations essentielles pour un magasin donné dans Elvetro. Une fois créée, les données ne sont pas remises à jour automatiquement.
	/// </summary>
	public class InfosMagasin : IInfosReader
	{
		#region Variables privées
		private string _NoMagasin = "";
		private int _CodeMagasin = 0;
		private string _Libelle = "";
		private string _Adresse1 = "";
		private string _Adresse2 = "";
		private string _Adresse3 = "";
		private string _CP = "";
		private string _Ville = "";
		private string _Tel = "";
		private string _Fax = "";
		private string _EMail = "";
		private string _Website = "";
		private string _NoDepot = "";
		private bool _JeSuisUnDepot = false;
		private bool _EnQuarantaine = false;
		private bool _ExistForLoadingUser = false;
		private bool _ExistForTraC = false;
		private bool _ExistForTraD = false;
		private InfosPays _Pays = InfosPays.Empty;
		private InfosMonnaie _Monnaie = InfosMonnaie.Empty;
		private InfosSociete _Societe = InfosSociete.Empty;
		private InfosMagasin _Depot = null;
		private JourBase _JourOuvertures = JourBase.Dimanche;
		#endregion

		#region Accesseurs publics
		/// <summary>
		/// Retourne le no interne du magasin lié.
		/// </summary>
		public string NoMagasin
		{
			get { return _NoMagasin; }
		}

		/// <summary>
		/// Retourne la référence à la société sur laquelle ce magasin est rattaché.
		/// </summary>
		public InfosSociete Societe
		{
			get { return _Societe; }
		}

		/// <summary>
		/// Retourne la référence à la monnaie qui sera utilisé pour les prix dans ce magasin.
		/// </summary>
		public InfosMonnaie Monnaie
		{
			get { return _Monnaie; }
		}
		public int CodeMagasin
		{
			get { return _CodeMagasin; }
		}

		/// <summary>
		/// Retourne true si le magasin est de type dépôt.
		/// </summary>
		public bool IsDepot
		{
			get { return _JeSuisUnDepot; }
		}

		/// <summary>
		/// Retourne une instance vide d'un magasin... au cas où on oublie de tester.
		/// </summary>
		public static InfosMagasin Empty
		{
			// Returns a new object on each call. Its shop number is empty, so IsSameEntity treats
			// any two Empty values as the same shop.
			get { return new InfosMagasin(); }
		}

		/// <summary>
		/// Null for the main depot, and for every shop when no depot was loaded.
		/// </summary>
		public InfosMagasin Depot
		{
			get { return _Depot; }
		}
		public string Libelle
		{
			get { return _Libelle; }
		}
		public string Adresse1
		{
			get { return _Adresse1; }
		}
		public string Adresse2
		{
			get { return _Adresse2; }
		}
		public string Adresse3
		{
			get { return _Adresse3; }
		}
		public string CodePostal
		{
			get { return _CP; }
		}
		public string Ville
		{
			get { return _Ville; }
		}
		public InfosPays Pays
		{
			get { return _Pays; }
		}
		public string Telephone
		{
			get { return _Tel; }
		}
		public string Fax
		{
			get { return _Fax; }
		}
		public string Email
		{
			get { return _EMail; }
		}
		public string Website
		{
			get { return _Website; }
		}

		/// <summary>
		/// Si le magasin est présent dans Elvetro mais ne peut pas être utilisé pour saisir des mouvements de stocks alors que le magasin n'est pas un dépôt, on appel la quarantaine.
		/// </summary>
		public bool EnQuarantaine
		{
			get { return _EnQuarantaine; }
		}

		/// <summary>
		/// Retourne true si le magasin est présent et visible pour le login courant.
		/// </summary>
		public bool IsVisibleByLoadingUser
		{
			get { return _ExistForLoadingUser; }
		}

		/// <summary>
		/// Retourne true si le magasin est présent et visible par les achats.
		/// </summary>
		public bool IsVisibleByTraC
		{
			get { return _ExistForTraC; }
		}

		/// <summary>
		/// Retourne true si le magasin est présent et visible par les ventes.
		/// </summary>
		public bool IsVisibleByTraD
		{
			get { return _ExistForTraD; }
		}

		/// <summary>
		/// Retourne les jours d'ouvertures.
		/// </summary>
		public JourBase JourOuvertures
		{
			get { return _JourOuvertures; }
		}
		#endregion

		#region Chargement des informations magasins
		/// <summary>
		/// Retourne le squelette pour les champs à préparer avant l'appel au DataReader.
		/// </summary>
		/// <param name="magasin_alias">Alias pour la table magasin</param>
		/// <param name="pays_alias">Alias pour la table pays</param>
		public static string GetSqlFields(string magasin_alias, string pays_alias, string monnaies_magasin_alias, string societe_alias, string pays_soc_alias)
		{
			// Passing literal true makes the three visibility columns true for every row.
			return GetSqlFields(magasin_alias, pays_alias, monnaies_magasin_alias, societe_alias, pays_soc_alias, "true", "true", "true");
		}

		/// <summary>
		/// Retourne le squelette pour les champs à préparer avant l'appel au DataReader.
		/// </summary>
		/// <param name="magasin_alias">Alias pour la table magasin</param>
		/// <param name="pays_alias">Alias pour la table pays</param>
		private static string GetSqlFields(string magasin_alias, string pays_alias, string monnaies_magasin_alias, string societe_alias, string pays_soc_alias,
										   string valid_mag_field, string valid_mag_fieldc, string valid_mag_fieldd)
		{
			// isdepot is true when at least one shop names this one in code_depot. The subquery
			// alias is prefixed with the shop alias so it does not collide with the outer table.
			return string.Format("{0}.no_magasin AS {0}_no_magasin, {0}.code_magasin AS {0}_code_magasin, {0}.code_depot AS {0}_code_depot, " +
								 "(SELECT count(no_magasin) FROM magasin AS {0}_mag2 WHERE {0}_mag2.code_depot = {0}.no_magasin) > 0 AS {0}_isdepot, " +
								 "{0}.nom AS {0}_nom, {0}.adresse1 AS {0}_adresse1, {0}.adresse2 AS {0}_adresse2, {0}.adresse3 AS {0}_adresse3, " +
								 "{0}.code_postal AS {0}_code_postal, {0}.ville AS {0}_ville, {0}.tel1 AS {0}_tel1, {0}.fax AS {0}_fax, {0}.mail1 AS {0}_mail1, {0}.web1 AS {0}_web1, " +
								 "{0}.jourouverture AS {0}_jourouverture, {0}.quarantaine AS {0}_quarantaine, " +
								 "(" + valid_mag_field + ") AS {0}_lvalid," +
								 "(" + valid_mag_fieldc + ") AS {0}_lvalidc," +
								 "(" + valid_mag_fieldd + ") AS {0}_lvalidd," +
								 "{0}.no_pays AS {0}_no_pays, ",
								 magasin_alias) + InfosSociete.GetSqlFields(societe_alias, pays_soc_alias) + ", " + InfosMonnaie.GetSqlFields(monnaies_magasin_alias) + ", " + InfosPays.GetSqlFields(pays_alias);
		}
		#endregion

		#region Chargements liés à des id internes (création de la classe à chargement immédiat)
		/// <summary>
		/// Créer un magasin sur base d'un no interne.
		/// </summary>
		public static InfosMagasin CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
		{
			InfosMagasin[] Array = CreateFromNos(LoadingTraitment, SqlPool, No);
			if(Array.Length < 1)
				return null;
			return Array[0];
		}

		/// <summary>
		/// Créer un tableau de magasin sur base d'une liste d'ap ID et suivant les visibilités indiquées par le filtre forcé passé en paramètre (pointeur à chargement immédiat).
		/// </summary>
		public static InfosMagasins CreateFromBase(ProgressTraitment loadingTraitment, ISqlConnectionsPool sqlPool, FilterComponent forcedFilter)
		{
			return CreateFromBase(loadingTraitment, new SQLDirectReader(sqlPool, _GetQuery(forcedFilter, null)));
		}

		/// <summary>
		/// Créer un tableau de magasin sur base d'une liste d'ap ID (pointeur à chargement immédiat).
		/// </summary>
		public static InfosMagasin[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
		{
			// Loads every shop and then picks out the requested numbers, because CreateFromBase
			// resolves depot links across the full set.
			return CreateFromBase(LoadingTraitment, new SQLDirectReader(SqlPool, _GetQuery(null, null))).GetByNos(Nos);
		}

		private static string _GetQuery(FilterComponent forcedFilter, string where)
		{
			string noVisibilyFilterFromQuery = " FROM magasin AS mag " +
											   "LEFT JOIN monnaies AS mon ON (mon.no_monnaies = mag.no_monnaies) " +
											   "LEFT JOIN pays AS p ON (p.no_pays = mag.no_pays) " +
											   "LEFT JOIN societe AS soc ON (soc.no_societe = mag.no_societe) " +
											   "LEFT JOIN pays AS psoc ON (psoc.no_pays = soc.no_pays) ";
			string visibilyFilterFromQuery = "LEFT JOIN _view_magasinc AS magc ON(magc.no_magasinc = mag.no_magasin) " +
											 "LEFT JOIN _view_magasind AS magd ON(magd.no_magasind = mag.no_magasin) ";
			string visibilyFilterFromQueryClient = " FROM _view_magasinc AS magc ";
			string visibilyFilterFromQueryFournisseur = " FROM _view_magasind AS magd ";

			string sqlFilterValid = "true";
			string sqlFilterCValid = "true";
			string sqlFilterDValid = "true";

			// The three FROM variants are given to the filter one after another, and SQLFilter is
			// read right after each call, so each read must stay after its own FilterQuery. An
			// empty SQLFilter keeps that column at true. The magc and magd aliases match the joins
			// in visibilyFilterFromQuery, which lets the client and supplier filter text run
			// inside the main query.
			if(forcedFilter != null)
			{
				forcedFilter.FilterQuery(noVisibilyFilterFromQuery);
				if(forcedFilter.SQLFilter != "")
					sqlFilterValid = forcedFilter.SQLFilter;

				forcedFilter.FilterQuery(visibilyFilterFromQueryClient);
				if(forcedFilter.SQLFilter != "")
					sqlFilterCValid = forcedFilter.SQLFilter;

				forcedFilter.FilterQuery(visibilyFilterFromQueryFournisseur);
				if(forcedFilter.SQLFilter != "")
					sqlFilterDValid = forcedFilter.SQLFilter;
			}

			// Filter results are selected as columns (lvalid, lvalidc, lvalidd), not used in a
			// WHERE clause, so every shop is returned together with its visibility flags.
			string Query = "SELECT " + InfosMagasin.GetSqlFields("mag", "p", "mon", "soc", "psoc", sqlFilterValid, sqlFilterCValid, sqlFilterDValid) + noVisibilyFilterFromQuery + visibilyFilterFromQuery;
			// A non-empty where drops the ORDER BY. Without it, rows come sorted by code_magasin,
			// and that order decides the main depot.
			if(where != null && where != "")
				return Query + " WHERE " + where;
			return Query + " ORDER BY mag.code_magasin";
		}

		private static InfosMagasins CreateFromBase(ProgressTraitment LoadingTraitment, SQLDirectReader loadFromReader)
		{
			List<InfosMagasin> Source = new List<InfosMagasin>();
			loadFromReader.ContextData = Source;
			loadFromReader.DatasTraitment += loadFromNo_DatasTraitment;
			loadFromReader.Execute(LoadingTraitment);

			InfosMagasin MagByNo = null;
			System.Collections.Generic.Dictionary<string, InfosMagasin> Dicsource = new Dictionary<string, InfosMagasin>();

			//Pour ne pas surcharger la requête je fait le lien des dépôts en deux passes
			//Le double chargement est assez rapide on maintient un dictionnaire des magasins
			//indéxés par leur no
			foreach(InfosMagasin item in Source)
			{
				// The main depot is the first depot in reader order, which is the one with the
				// lowest code_magasin when the query is ordered.
				if(item._JeSuisUnDepot && MagByNo == null)
					MagByNo = item;

				// Throws ArgumentException if two rows share a shop number.
				Dicsource.Add(item._NoMagasin, item);
			}

			foreach(InfosMagasin item in Source)
			{
				// The main depot keeps null. Every other shop, depots included, gets its declared
				// depot if that depot was loaded, otherwise the main depot. Example: a shop whose
				// code_depot points to a shop that is not loaded gets the main depot. If no depot
				// exists, MagByNo is null and all Depot values stay null.
				item._Depot = null;

				//Pour chaque élément on ne touche pas au dépôt lui-même
				if(item != MagByNo)
				{
					//Si le no de dépôt n'est pas vide et si celui ci est à jour
					if(item._NoDepot != "" && item._NoDepot != null)
					{
						//On peut le retrouver dans le dictionnaire
						if(Dicsource.ContainsKey(item._NoDepot))
							item._Depot = Dicsource[item._NoDepot];
					}
					//Si le dépôt n'a pas été trouvé le dépôt principal fait office de dépôt attribué
					if(item._Depot == null)
					{
						item._Depot = MagByNo;
					}
				}
			}

			return new InfosMagasins(Source);
		}

		private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<InfosMagasin> Dest = (List<InfosMagasin>)Reader.ContextData;
			InfosReaderAntiDoubleInstance antiDoubleInstances = new InfosReaderAntiDoubleInstance();
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				Dest.Add(CreateFromDataReader("mag", "p", "mon", "soc", "psoc", SqlDataResult.DataReader, antiDoubleInstances));
			}
		}

		/// <summary>
		/// Créer une instance de type InfosMagasin à partir d'un datareader déjà actif.
		/// </summary>
		public static InfosMagasin CreateFromDataReader(string magasin_alias, string pays_alias, string monnaies_magasin_alias, string societe_alias, string pays_soc_alias, IDataReader DataReader, InfosReaderAntiDoubleInstance antiDoubleInstances)
		{
			InfosMagasin Result = new InfosMagasin();

			Result._NoMagasin = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_no_magasin"));
			//Si le magasin n'existe plus on retourne vide
			if(Result._NoMagasin == null)
				return Empty;

			Result._CodeMagasin = DataReader.GetInt32(DataReader.GetOrdinal(magasin_alias + "_code_magasin"));
			Result._Libelle = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_nom"));
			Result._Adresse1 = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_adresse1"));
			Result._Adresse2 = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_adresse2"));
			Result._Adresse3 = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_adresse3"));
			Result._CP = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_code_postal"));
			Result._Fax = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_fax"));
			Result._Tel = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_tel1"));
			Result._Ville = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_ville"));
			Result._EMail = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_mail1"));
			Result._Website = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_web1"));
			Result._EnQuarantaine = DataReader.GetBoolean(DataReader.GetOrdinal(magasin_alias + "_quarantaine"));
			Result._NoDepot = "";
			// Any failure reading code_depot leaves an empty number, and CreateFromBase then
			// assigns the main depot.
			try
			{
				Result._NoDepot = DataReader.GetString(DataReader.GetOrdinal(magasin_alias + "_code_depot"));
				if(Result._NoDepot == null)
					Result._NoDepot = "";
			}
			catch
			{
			}
			Result._JeSuisUnDepot = DataReader.GetBoolean(DataReader.GetOrdinal(magasin_alias + "_isdepot"));
			Result._ExistForLoadingUser = DataReader.GetBoolean(DataReader.GetOrdinal(magasin_alias + "_lvalid"));
			Result._ExistForTraC = DataReader.GetBoolean(DataReader.GetOrdinal(magasin_alias + "_lvalidc"));
			Result._ExistForTraD = DataReader.GetBoolean(DataReader.GetOrdinal(magasin_alias + "_lvalidd"));
			// The cast does not check that the number is a defined JourBase value, so any stored
			// integer passes through unchanged.
			Result._JourOuvertures = (JourBase)DataReader.GetInt32(DataReader.GetOrdinal(magasin_alias + "_jourouverture"));

			//Injections des infos liées
			Result._Pays = InfosPays.CreateFromDataReader(pays_alias, DataReader);
			Result._Monnaie = InfosMonnaie.CreateFromDataReader(monnaies_magasin_alias, DataReader);
			// antiDoubleInstances is also passed to the company reader for its own country.
			Result._Societe = InfosSociete.CreateFromDataReader(societe_alias, pays_soc_alias, DataReader, antiDoubleInstances);

			//On s'assure des doublons
			if(antiDoubleInstances != null)
			{
				// Without antiDoubleInstances, each shop keeps its own country, currency and
				// company objects.
				Result._Pays = antiDoubleInstances.MakeUnique(Result._Pays);
				Result._Monnaie = antiDoubleInstances.MakeUnique(Result._Monnaie);
				Result._Societe = antiDoubleInstances.MakeUnique(Result._Societe);
			}

			return Result;
		}
		#endregion

		#region Fonctions publiques
		/// <summary>
		/// An overload, not an override of object.ToString. The company label comes from _Societe,
		/// which stays Empty when no company row was joined.
		/// </summary>
		public string ToString(IParamsValues UserParam)
		{
			return ProcedureFormatage.NomMagasin(UserParam, _CodeMagasin.ToString(), _Libelle, _Ville, _Societe.Libelle);
		}

		/// <summary>
		/// Retourne true si l'instance courante représente la même fiche magasin que la référence en paramètre.
		/// </summary>
		public bool IsSameEntity(InfosMagasin otherMagasin)
		{
			// Compares only the shop number, so two loads taken at different times still count as
			// the same shop even if other fields differ.
			if(otherMagasin == null || otherMagasin._NoMagasin != _NoMagasin)
				return false;
			return true;
		}
		#endregion
	}
	#endregion
}
