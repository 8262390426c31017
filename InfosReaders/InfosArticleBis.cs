/*
 * Loads article rows, each joined with its size row, from SQL into read-only objects. CreateFromNo
 * calls CreateFromNos, which builds a query whose column list comes from GetSqlFields with the
 * aliases "a" and "lt". A SQLDirectReader runs that query, and its row handler turns each row into
 * an object through CreateFromDataReader. CreateFromDataReader finds each column by its
 * alias-prefixed name and hands the size columns to InfosTaille. The aliases passed to
 * GetSqlFields and to CreateFromDataReader must therefore match.
 */
using System;
using DalvaFen;
using TemplateObjet;
using System.Data;
using RepGestionSQL;
using System.Collections.Generic;

namespace InfosReaders
{
    /// <summary>
    /// The constructor is private, so instances come only from Empty or CreateFromDataReader, and
    /// their values cannot be changed through the public getters afterwards.
    /// </summary>
    public class InfosArticleBis : IInfosReader
	{
		private string _No_Article = "";
		private string _No_Critmod = "";
		private string _No_Magasin = "";
		private int _Cde = 0;
		private int _Std = 0;
		private int _Qlv = 0;
		private int _Qrc = 0;
		private int _Qrd = 0;
		private int _Qvt = 0;
		private int _Qsm = 0;
		private int _Qrev = 0;
		private int _Qret = 0;
		/// <summary>
		/// Both sale dates keep DateTime.MinValue when their column is DB null.
		/// </summary>
		private DateTime _Premiere_Date_Vte = DateTime.MinValue;
		private DateTime _Derniere_Date_Vte = DateTime.MinValue;
		private decimal _Premier_PA = 0;
		private decimal _PA_HC = 0;
		private decimal _PA = 0;
		private decimal _Pamp = 0;
		private int _Stock = 0;

		/// <summary>
		/// Starts as InfosTaille.Empty and is replaced with the joined size when the object is
		/// built from a reader.
		/// </summary>
		private InfosTaille _Taille = InfosTaille.Empty;

		#region acces accessors
		public InfosTaille Taille { get { return _Taille; } }

		public string No_Article { get { return _No_Article; } }
		public string No_Critmod { get { return _No_Critmod; } }
		public string No_Magasin { get { return _No_Magasin; } }
		public int Cde { get { return _Cde; } }
		public int Std { get { return _Std; } }
		public int Qlv { get { return _Qlv; } }
		public int Qrc { get { return _Qrc; } }
		public int Qrd { get { return _Qrd; } }
		public int Qvt { get { return _Qvt; } }
		public int Qsm { get { return _Qsm; } }
		public int Qrev { get { return _Qrev; } }
		public int Qret { get { return _Qret; } }
		public int Stock { get { return _Stock; } }
		public decimal Premier_PA { get { return _Premier_PA; } }
		public decimal PA_HC { get { return _PA_HC; } }
		public decimal PA { get { return _PA; } }
		public decimal Pamp { get { return _Pamp; } }
		public DateTime Premiere_Date_Vte { get { return _Premiere_Date_Vte; } }
		public DateTime Derniere_Date_Vte { get { return _Derniere_Date_Vte; } }
		#endregion

		/// <summary>
		/// Builds a new default instance on each call rather than returning a shared one.
		/// </summary>
		public static InfosArticleBis Empty
		{
			get
			{
				return new InfosArticleBis();
			}
		}

		private InfosArticleBis()
		{
		}
		/// <summary>
		/// Aliases every column as prefix_column; with Article_alias "a", a.cde becomes a_cde,
		/// which is the exact name CreateFromDataReader passes to GetOrdinal. The size columns
		/// under Taille_alias are appended after a comma.
		/// </summary>
		public static String GetSqlFields(String Article_alias, String Taille_alias)
		{
			return String.Format("{0}.no_article as {0}_no_article, {0}.no_critmod as {0}_no_critmod, {0}.no_magasin as {0}_no_magasin, {0}.cde as {0}_cde, {0}.std as {0}_std, {0}.qlv as {0}_qlv, {0}.qrc as {0}_qrc, {0}.qrd as {0}_qrd, {0}.qvt as {0}_qvt, {0}.qsm as {0}_qsm, {0}.qrev as {0}_qrev, {0}.qret as {0}_qret, {0}.premiere_date_vte as {0}_premiere_date_vte, {0}.derniere_date_vte as {0}_derniere_date_vte, {0}.premier_pa as {0}_premier_pa, {0}.pa_hc as {0}_pa_hc, {0}.pa_hc as {0}_pa_hc, {0}.pa as {0}_pa, {0}.pamp as {0}_pamp, {0}.stock as {0}_stock", Article_alias) + ", " + InfosTaille.GetSqlFields(Taille_alias);
        }

        /// <summary>
        /// Looks up one article number with load type 0 and returns the first loaded row, or null
        /// when nothing matched.
        /// </summary>
        public static InfosArticleBis CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, String No_Article)
        {
            InfosArticleBis[] loadedInfos = CreateFromNos(LoadingTraitment, SqlPool, 0, No_Article);
            if (loadedInfos.Length < 1)
                return null;
            else
                return loadedInfos[0];
        }
        /// <summary>
        /// Uses load type 1, so the three values land in Nos[0], Nos[1] and Nos[2] in this order.
        /// </summary>
        public static InfosArticleBis CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, String No_CritMod, String No_LibTaille, String No_Magasin)
        {
            InfosArticleBis[] loadedInfos = CreateFromNos(LoadingTraitment, SqlPool, 1, No_CritMod, No_LibTaille, No_Magasin);
            if (loadedInfos.Length < 1)
                return null;
            else
                return loadedInfos[0];
        }
        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal, for example O'B
        /// becomes O''B; a null value stays null.
        /// </summary>
        private static String _EscapeSQL(String Value)
        {
            return Value == null ? null : Value.Replace("'", "''");
        }
        /// <summary>
        /// Permet de lire un ensemble d'articles à partir d'une connection SQL.
        /// </summary>
        /// <param name="LoadingTraitment">Opération de traitement visible auquel ce lecteur est rattaché.</param>
        /// <param name="SqlPool">Source sql à lire.</param>
        /// <param name="Type">Type de chargement, 0:no_article 1:no_critmod, no_libtaille et no_magasin.</param>
        /// <param name="Nos">Numéros à lire.</param>
        /// <returns>Le tableau d'article chargés à partir de la requête sql.</returns>
        static public InfosArticleBis[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, int Type, params String[] Nos)
        {
            String Query;
            List<InfosArticleBis> loadedInfos;
            Query = "";
            // Type 0 puts all of Nos into the IN list. Type 1 reads only the first three entries,
            // so it needs at least three values.
            switch (Type)
            {
                case 0: Query = "SELECT " + GetSqlFields("a", "lt") + " FROM article AS a LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) WHERE a.no_article IN (" + DalvaFen.StringSQL.GenerationIN(Nos) + ")"; break;
                case 1: Query = String.Format("SELECT {0} FROM article AS a LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) WHERE a.no_critmod = '{1}' AND a.no_libtaille = '{2}' AND a.no_magasin = '{3}'", GetSqlFields("a", "lt"), _EscapeSQL(Nos[0]), _EscapeSQL(Nos[1]), _EscapeSQL(Nos[2])); break;
            }
            SQLDirectReader Reader;
            Reader = new SQLDirectReader(SqlPool, Query);
            // The list is stored as ContextData and is also captured by the anonymous handler,
            // which fills it as rows arrive.
            Reader.ContextData = loadedInfos = new List<InfosArticleBis>();
            Reader.DatasTraitment += delegate(SQLDirectReader Reader2, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    // Checking for cancellation on each row lets the attached progress operation
                    // stop a long load part way.
                    Reader2.CancelCheck();
                    loadedInfos.Add(CreateFromDataReader("a", "lt", SqlDataResult.DataReader));
                }
            };
            // The returned array holds whatever the handler has added by the time Execute returns.
            Reader.Execute(LoadingTraitment);
            return loadedInfos.ToArray();
        }

		/// <summary>
		/// Expects columns named as GetSqlFields names them under the same aliases. Only the two
		/// sale dates are checked for DB null; every other column is read directly.
		/// </summary>
		public static InfosArticleBis CreateFromDataReader(String alias, String Taille_alias, IDataReader DataReader)
		{
			InfosArticleBis result = new InfosArticleBis();

			result._No_Article = DataReader.GetString(DataReader.GetOrdinal(alias + "_no_article"));
			result._No_Critmod = DataReader.GetString(DataReader.GetOrdinal(alias + "_no_critmod"));
			result._No_Magasin = DataReader.GetString(DataReader.GetOrdinal(alias + "_no_magasin"));
			result._Cde = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_cde"));
			result._Std = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_std"));
			result._Qlv = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_qlv"));
			result._Qrc = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_qrc"));
			result._Qrd = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_qrd"));
			result._Qvt = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_qvt"));
			result._Qsm = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_qsm"));
			result._Qrev = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_qrev"));
			result._Qret = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_qret"));
			// When the date is DB null this assignment is skipped, so the field keeps MinValue.
			if (!DataReader.IsDBNull(DataReader.GetOrdinal(alias + "_premiere_date_vte")))
				result._Premiere_Date_Vte = DataReader.GetDateTime(DataReader.GetOrdinal(alias + "_premiere_date_vte"));
			if (!DataReader.IsDBNull(DataReader.GetOrdinal(alias + "_derniere_date_vte")))
				result._Derniere_Date_Vte = DataReader.GetDateTime(DataReader.GetOrdinal(alias + "_derniere_date_vte"));
			result._Premier_PA = DataReader.GetDecimal(DataReader.GetOrdinal(alias + "_premier_pa"));
			result._PA_HC = DataReader.GetDecimal(DataReader.GetOrdinal(alias + "_pa_hc"));
			result._PA = DataReader.GetDecimal(DataReader.GetOrdinal(alias + "_pa"));
			result._Pamp = DataReader.GetDecimal(DataReader.GetOrdinal(alias + "_pamp"));
			result._Stock = DataReader.GetInt32(DataReader.GetOrdinal(alias + "_stock"));

			// The size is read from the same current row, under Taille_alias.
			result._Taille = InfosTaille.CreateFromDataReader(Taille_alias, DataReader);
			return result;
		}

		#region IInfosReader Membres

		/// <summary>
		/// Returns the article number in upper case and does not use UserParam.
		/// </summary>
		public String ToString(TemplateObjet.ParamsControl.IParamsValues UserParam)
		{
			return _No_Article.ToUpper();
		}
		#endregion
    }
}
