/*
 * Builds read-only currency records from SQL rows. The static loaders compose a SELECT on the
 * monnaies table and pass an empty list to an SQLDirectReader through ContextData. The shared row
 * handler then fills that list through CreateFromDataReader. GetSqlFields and CreateFromDataReader
 * use the same alias-prefixed column names, so another query can embed currency columns under its
 * own alias and read them back with that alias.
 */
using System;
using System.Data;
using System.Text;

using RepGestionSQL;
using System.Collections.Generic;
using TemplateObjet;
using TemplateObjet.API;
using DalvaFen;
using TemplateObjet.ParamsControl;

namespace InfosReaders
{
	public class InfosMonnaie
	{
		/// <summary>
		/// Fields are set only by CreateFromDataReader, so an instance from Empty keeps these
		/// defaults: empty strings and flag 0.
		/// </summary>
		private string _NoMonnaie = "";
		private string _Libelle = "";
		private string _Symbole = "";
		private string _CodeInt = "";
		private int _Flag = 0;

		public string NoMonnaie
		{
			get { return _NoMonnaie; }
		}

		public string Nom
		{
			get { return _Libelle; }
		}

		public string Symbole
		{
			get { return _Symbole; }
		}

		public string CodeInternationnal
		{
			get { return _CodeInt; }
		}

		public int Flag
		{
			get { return _Flag; }
		}

		/// <summary>
		/// Each call returns a new blank instance, not a shared one.
		/// </summary>
		public static InfosMonnaie Empty
		{
			get { return new InfosMonnaie(); }
		}

		private InfosMonnaie() { }

		#region Const

		/// <summary>
		/// With alias "m" the first column reads "m.no_monnaies AS m_no_monnaies".
		/// CreateFromDataReader must then get the same "m" to find the columns.
		/// </summary>
		public static string GetSqlFields(string monnaie_alias)
		{
			return String.Format("{0}.no_monnaies AS {0}_no_monnaies, {0}.nom AS {0}_nom, {0}.symbole AS {0}_symbole, {0}.flag AS {0}_flag, {0}.code_int AS {0}_code_int ", monnaie_alias);
		}

		#endregion

		#region Loaders for no
		
		/// <summary>
		/// Charger pour une monnaie par son no
		/// </summary>
		/// <param name="LoadingTraitment"></param>
		/// <param name="SqlPool"></param>
		/// <param name="No"></param>
		/// <returns></returns>
		public static InfosMonnaie CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
		{
			// Returns the first loaded row, or null when no currency matches No.
			InfosMonnaie[] ret = CreateFromNos(LoadingTraitment, SqlPool, No);
			if (ret.Length < 1) return null;
			return ret[0];
		}

		/// <summary>
		/// Where is an already built IN list. An empty string drops the WHERE clause and selects
		/// every currency, which is how CreateFromBase loads them all.
		/// </summary>
		private static string _GetQuery(string Where)
		{
			if (Where != "") return "SELECT " + GetSqlFields("m") + " FROM monnaies AS m WHERE no_monnaies IN (" + Where + ")";
			else return "SELECT " + GetSqlFields("m") + " FROM monnaies AS m";
		}

		public static InfosMonnaie[] CreateFromBase(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool)
		{
			SQLDirectReader qry = new SQLDirectReader(SqlPool, _GetQuery(""));
			List<InfosMonnaie> ret = new List<InfosMonnaie>();

			// The handler is static and receives only the reader, so the result list travels in
			// ContextData. It has to be set before Execute, because the handler casts it back to
			// List<InfosMonnaie>.
			qry.ContextData = ret;
			qry.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
			qry.Execute(LoadingTraitment);

			return ret.ToArray();
		}

		public static InfosMonnaie[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
		{
			SQLDirectReader qry = new SQLDirectReader(SqlPool, _GetQuery(StringSQL.GenerationIN(Nos)));
			List<InfosMonnaie> ret = new List<InfosMonnaie>();

			qry.ContextData = ret;
			qry.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
			qry.Execute(LoadingTraitment);

			return ret.ToArray();
		}

		public static InfosMonnaie CreateFromNo(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, string No)
		{
			InfosMonnaie[] ret = CreateFromNos(LoadingTraitment, SqlConnection, No);
			if (ret.Length < 1) return null;
			return ret[0];
		}

		/// <summary>
		/// Same flow as the pool overload, but the query runs on the given connection.
		/// </summary>
		public static InfosMonnaie[] CreateFromNos(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, params string[] Nos)
		{
			SQLDirectReader qry = new SQLDirectReader(SqlConnection, _GetQuery(StringSQL.GenerationIN(Nos)));
			List<InfosMonnaie> ret = new List<InfosMonnaie>();

			qry.ContextData = ret;
			qry.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
			qry.Execute(LoadingTraitment);

			return ret.ToArray();
		}

		private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<InfosMonnaie> ret = (List<InfosMonnaie>)Reader.ContextData;

			while (SqlDataResult.DataReader.Read())
			{
				// Checked once per row, so a cancel request can stop a long read between rows.
				Reader.CancelCheck();

				// Uses alias "m" to match the alias built into _GetQuery.
				ret.Add(CreateFromDataReader("m", SqlDataResult.DataReader));
			}
		}

		#endregion

		public static InfosMonnaie CreateFromDataReader(string monnaie_alias, IDataReader DataReader)
		{
			InfosMonnaie ret = new InfosMonnaie();

			// GetOrdinal throws if a column named alias plus suffix is missing from the row, so
			// the query must have been built with GetSqlFields and the same alias.
			ret._NoMonnaie = DataReader.GetString(DataReader.GetOrdinal(monnaie_alias + "_no_monnaies"));
			ret._Libelle = DataReader.GetString(DataReader.GetOrdinal(monnaie_alias + "_nom"));
			ret._Symbole = DataReader.GetString(DataReader.GetOrdinal(monnaie_alias + "_symbole"));
			ret._Flag = DataReader.GetInt32(DataReader.GetOrdinal(monnaie_alias + "_flag"));
			ret._CodeInt = DataReader.GetString(DataReader.GetOrdinal(monnaie_alias + "_code_int"));

			return ret;
		}

		public override string ToString()
		{
			return FormatString.Style(_Libelle);
		}

		/// <summary>
		/// Gives the same styled name as the parameterless ToString.
		/// </summary>
		public string ToString(IParamsValues UserParam)
		{
			return FormatString.Style(_Libelle);
		}
	}
}
