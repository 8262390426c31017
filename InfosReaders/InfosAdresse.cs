using System;
using System.Collections.Generic;
using System.Data;
using TemplateObjet;
using DalvaFen;
using RepGestionSQL;

namespace InfosReaders
{
	/// <summary>
	/// Charge les informations communes Ã  toutes les adresses trouvÃ©es dans Elvetro.
	/// </summary>
	public class InfosAdresse
	{
		#region Informations combinÃ©es
		/// <summary>
		/// Retourne le squelette pour les champs Ã  prÃ©parer avant l'appele au DataReader.
		/// </summary>
		/// <param name="adresse_alias">Alias pour la table adresses</param>
		/// <param name="pays_alias">Alias pour la table pays</param>
		public static string GetSqlFields(string adresse_alias, string pays_alias)
		{
			// Every column is aliased as prefix_column (adr_ville for alias adr) so
			// CreateFromDataReader can find it by name. The country columns come from InfosPays
			// and must use the same pays_alias that is later passed to CreateFromDataReader.
			return string.Format("{0}.no_adresses AS {0}_no_adresses, {0}.libelle AS {0}_libelle, {0}.adresse1 AS {0}_adresse1, " +
								 "{0}.adresse2 AS {0}_adresse2, {0}.adresse3 AS {0}_adresse3, {0}.code_postal AS {0}_code_postal, " +
								 "{0}.ville AS {0}_ville, {0}.raisonsociale AS {0}_raisonsociale, {0}.typeadresse AS {0}_typeadresse, " +
								 "{0}.tel1 AS {0}_tel1, {0}.fax AS {0}_fax, {0}.flag AS {0}_flag, " + InfosPays.GetSqlFields(pays_alias),
								adresse_alias);
		}

		/// <summary>
		/// CrÃ©er une adresse sur base d'un no interne (pointeur Ã  chargement immÃ©diat).
		/// </summary>
		public static InfosAdresse CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
		{
			// Returns null when no row matches. The query has no ORDER BY, so if several rows
			// share the number, the database decides which one comes first.
			InfosAdresse[] Array = CreateFromNos(LoadingTraitment, SqlPool, No);
			if(Array.Length < 1)
				return null;
			return Array[0];
		}

		/// <summary>
		/// CrÃ©er un tableau d'adresse sur base d'un no de membre et d'un libellÃ© (pointeur Ã  chargement immÃ©diat).
		/// </summary>
		public static InfosAdresse[] CreateFromMembreLibelle(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string NoMembre, string Libelle)
		{
			// Matches addresses owned by the member and the address of the member's client family.
			// Both values are quote-escaped before being placed in literals. The label is
			// lowercased, so only rows whose stored libelle compares equal to that lowercase text
			// match. A null Libelle throws here.
			SQLDirectReader LoadingQuery = new SQLDirectReader(SqlPool,
															   "SELECT " + InfosAdresse.GetSqlFields("adr", "pays") + string.Format(" FROM adresses AS adr LEFT JOIN pays AS pays ON (pays.no_pays = adr.no_pays)" +
																																" WHERE (adr.no_membre = '{0}' OR adr.no_adresses IN (" +
																																 "SELECT f.no_adresses FROM membre AS lm" +
																																 " LEFT JOIN familleclient AS f ON (f.no_familleclient = lm.no_familleclient)" +
																																 " WHERE lm.no_membre = '{0}')) AND adr.libelle = '{1}'", EscapeSql(NoMembre), EscapeSql(Libelle.ToLower())));
			List<InfosAdresse> Result = new List<InfosAdresse>();
			// The callback gets its target list only through ContextData, so this must be set
			// before Execute.
			LoadingQuery.ContextData = Result;
			LoadingQuery.DatasTraitment += loadFromNo_DatasTraitment;
			LoadingQuery.Execute(LoadingTraitment);
			return Result.ToArray();
		}

		/// <summary>
		/// CrÃ©er la premiÃ¨re adresse trouvÃ©e sur base d'un no de membre et d'un libellÃ© (pointeur Ã  chargement immÃ©diat).
		/// </summary>
		public static InfosAdresse CreateFromFirstMembreLibelle(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string NoMembre, string Libelle)
		{
			InfosAdresse[] Array = CreateFromMembreLibelle(LoadingTraitment, SqlPool, NoMembre, Libelle);
			if((Array != null) && (Array.Length > 0))
				return Array[0];
			else
				return null;
		}

		/// <summary>
		/// CrÃ©er un tableau d'adresse sur base d'un no interne (pointeur Ã  chargement immÃ©diat).
		/// </summary>
		public static InfosAdresse[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
		{
			SQLDirectReader LoadingQuery = new SQLDirectReader(SqlPool,
															   "SELECT " + InfosAdresse.GetSqlFields("adr", "pays") + " FROM adresses AS adr LEFT JOIN pays AS pays ON (pays.no_pays = adr.no_pays) WHERE no_adresses IN (" + StringSQL.GenerationIN(Nos) + ")");
			List<InfosAdresse> Result = new List<InfosAdresse>();
			LoadingQuery.ContextData = Result;
			LoadingQuery.DatasTraitment += loadFromNo_DatasTraitment;
			LoadingQuery.Execute(LoadingTraitment);
			return Result.ToArray();
		}

		/// <summary>
		/// CrÃ©er un tableau d'adresse sur base d'un no de membre (pointeur Ã  chargement immÃ©diat).
		/// </summary>
		public static InfosAdresse[] CreateFromNoMembre(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
		{
			// Subquery selecting the member's own addresses plus the one linked through its client
			// family. A member without a family still matches through ba.no_membre.
			string LoadingMembreQuery = string.Format("select ba.no_adresses from membre as bm left join familleclient as bf on (bf.no_familleclient = bm.no_familleclient), adresses AS ba where bm.no_membre = '{0}' and (ba.no_membre = bm.no_membre or ba.no_adresses = bf.no_adresses)", EscapeSql(No));
			SQLDirectReader LoadingQuery = new SQLDirectReader(SqlPool,
															   "SELECT " + InfosAdresse.GetSqlFields("adr", "pays") + " FROM adresses AS adr LEFT JOIN pays AS pays ON (pays.no_pays = adr.no_pays) WHERE no_adresses IN (" + LoadingMembreQuery + ")");
			List<InfosAdresse> Result = new List<InfosAdresse>();
			LoadingQuery.ContextData = Result;
			LoadingQuery.DatasTraitment += loadFromNo_DatasTraitment;
			LoadingQuery.Execute(LoadingTraitment);
			return Result.ToArray();
		}

		/// <summary>
		/// Doubles single quotes so the value stays inside its quoted SQL literal, e.g. l'atelier
		/// becomes l''atelier. Null stays null, and string.Format then writes an empty literal.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<InfosAdresse> Dest = (List<InfosAdresse>)Reader.ContextData;
			// One instance per result set, so the countries of all these rows go through the same
			// MakeUnique.
			InfosReaderAntiDoubleInstance antiDoubleIntance = new InfosReaderAntiDoubleInstance();
			while(SqlDataResult.DataReader.Read())
			{
				// Called once per row, before each address is built.
				Reader.CancelCheck();
				Dest.Add(InfosAdresse.CreateFromDataReader("adr", "pays", SqlDataResult.DataReader, antiDoubleIntance));
			}
		}

		/// <summary>
		/// CrÃ©er une adresse Ã  partir d'un DataReader dÃ©jÃ  actif.
		/// </summary>
		public static InfosAdresse CreateFromDataReader(string adresse_alias, string pays_alias, IDataReader DataReader, InfosReaderAntiDoubleInstance antiDoubleInstances)
		{
			InfosAdresse Result = new InfosAdresse();

			Result._NoAdresse = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_no_adresses"));
			Result._Adresse1 = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_adresse1"));
			Result._Adresse2 = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_adresse2"));
			Result._Adresse3 = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_adresse3"));
			Result._CP = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_code_postal"));
			Result._Fax = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_fax"));
			// The flag column is read as text and converted, so non-numeric text throws
			// FormatException.
			Result._Flags = Convert.ToInt32(DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_flag")));
			Result._Libelle = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_libelle"));
			Result._RaisonSociale = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_raisonsociale"));
			Result._Tel = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_tel1"));
			// The stored type must be a TypeAdresses member name or numeric value, otherwise
			// Enum.Parse throws.
			Result._TypeAdr = (TypeAdresses)Enum.Parse(typeof(TypeAdresses),
													   DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_typeadresse")));
			Result._Ville = DataReader.GetString(DataReader.GetOrdinal(adresse_alias + "_ville"));

			InfosPays NPays = InfosPays.CreateFromDataReader(pays_alias, DataReader);
			// With a null antiDoubleInstances, the country object read for this row is kept as is.
			if(antiDoubleInstances != null)
				NPays = antiDoubleInstances.MakeUnique(NPays);
			Result._Pays = NPays;
			return Result;
		}
		#endregion

		#region Variables publiques
		/// <summary>
		/// Retourne le no interne de l'adresse courante.
		/// </summary>
		public string NoAdresse
		{
			get { return _NoAdresse; }
		}

		/// <summary>
		/// Retourne une instance vide.
		/// </summary>
		public static InfosAdresse Empty
		{
			// Returns a new object on each call, so two Empty values are never the same reference.
			get { return new InfosAdresse(); }
		}

		/// <summary>
		/// Retourne le libellÃ© de l'adresse.
		/// </summary>
		public string Libelle
		{
			get { return _Libelle; }
		}

		/// <summary>
		/// Retourne l'adresse 1.
		/// </summary>
		public string Adresse1
		{
			get { return _Adresse1; }
		}

		/// <summary>
		/// Retourne l'adresse 2.
		/// </summary>
		public string Adresse2
		{
			get { return _Adresse2; }
		}

		/// <summary>
		/// Retourne l'adresse 3.
		/// </summary>
		public string Adresse3
		{
			get { return _Adresse3; }
		}

		/// <summary>
		/// Retourne le code postal.
		/// </summary>
		public string CodePostal
		{
			get { return _CP; }
		}

		/// <summary>
		/// Retourne la ville.
		/// </summary>
		public string Ville
		{
			get { return _Ville; }
		}

		/// <summary>
		/// Retourne les informations sur le pays.
		/// </summary>
		public InfosPays Pays
		{
			get { return _Pays; }
		}

		/// <summary>
		/// Retourne la raison sociale.
		/// </summary>
		public string RaisonSociale
		{
			get { return _RaisonSociale; }
		}

		/// <summary>
		/// Retourne le type d'adresse, liÃ©e ou non Ã  un membre.
		/// </summary>
		public TypeAdresses Type
		{
			get { return _TypeAdr; }
		}

		/// <summary>
		/// Retourne le numÃ©ro de tÃ©lÃ©phone.
		/// </summary>
		public string Telephone
		{
			get { return _Tel; }
		}

		/// <summary>
		/// Retourne le numÃ©ro de fax.
		/// </summary>
		public string Fax
		{
			get { return _Fax; }
		}

		/// <summary>
		/// Retourne les flags.
		/// </summary>
		public int Flags
		{
			get { return _Flags; }
		}
		#endregion

		#region Variables privÃ©es
		/// <summary>
		/// These defaults are only seen on instances not filled from a reader, such as Empty.
		/// </summary>
		private string _NoAdresse = "";
		private string _Libelle = "";
		private string _Adresse1 = "";
		private string _Adresse2 = "";
		private string _Adresse3 = "";
		private string _CP = "";
		private string _Ville = "";
		private string _RaisonSociale = "";
		private TypeAdresses _TypeAdr = TypeAdresses.Autre;
		private string _Tel = "";
		private string _Fax = "";
		private int _Flags = 0;
		private InfosPays _Pays = InfosPays.Empty;
		#endregion

		/// <summary>
		/// CrÃ©er une instance vide de la classe, elle ne sera pas localisÃ©e dans les bases de donnÃ©es.
		/// </summary>
		private InfosAdresse()
		{
		}
	}
}
