using System;
using System.Collections.Generic;
using System.Data;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;

namespace InfosReaders
{
	/// <summary>
	/// A bank deposit slip with its bank account, bank and country, all read from one joined row.
	/// </summary>
	public class InfosRemiseEnBanque
	{
		private String _NoEntRemiseBanque = "";
		/// <summary>
		/// Defaults to the time the object is built. An Empty slip therefore carries the current
		/// time, not DateTime.MinValue.
		/// </summary>
		private DateTime _Date = DateTime.Now;
		private String _Libelle = "";
		private String _CodeRemise = "";

		private InfosCompteBancaire _CompteBancaire = InfosCompteBancaire.Empty;

		#region acces accessors
		public String NoEntRemiseBanque { get { return _NoEntRemiseBanque; } }
		public DateTime Date { get { return _Date; } }
		public String Libelle { get { return _Libelle; } }
		public String CodeRemise { get { return _CodeRemise; } }

		public InfosCompteBancaire CompteBancaire { get { return _CompteBancaire; } }
		#endregion

		public static InfosRemiseEnBanque Empty
		{
			get
			{
				return new InfosRemiseEnBanque();
			}
		}

		private InfosRemiseEnBanque()
		{
		}
		public static String GetSqlFields(String entremisebanque_alias, String compte_alias, String banque_alias, String banquepays_alias)
		{
			// The slip columns use entremisebanque_alias as their prefix. The account, bank and
			// country columns get their own prefixes from InfosCompteBancaire. These prefixes must
			// match those passed to CreateFromDataReader.
			return String.Format("{0}.no_entremisebanque AS {0}_no_entremisebanque, {0}.date AS {0}_date, {0}.code_remise AS {0}_code_remise, {0}.libelle AS {0}_libelle, " + InfosCompteBancaire.GetSqlFields(compte_alias, banque_alias, banquepays_alias), entremisebanque_alias);
		}

		/// <summary>
		/// Permet de lire une remise en banque depuis la base de donnée à partir de son numéro.
		/// </summary>
		/// <param name="LoadingTraitment">Opération de traitement visible auquel ce lecteur est rattaché.</param>
		/// <param name="SqlPool">Source SQL à lire.</param>
		/// <param name="No">Numéro à lire.</param>
		/// <returns>La remise en banque chargée depuis sql(ou null si celle-ci n'a pas été trouvée).</returns>
		static public InfosRemiseEnBanque CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, String No)
		{
			// Returns the first slip found, or null when the number matches nothing.
			InfosRemiseEnBanque[] loadedInfos = CreateFromNos(LoadingTraitment, SqlPool, No);
			if (loadedInfos.Length < 1)
				return null;
			else
				return loadedInfos[0];
		}
		private static String _GetQuery(String Where)
		{
			// LEFT JOINs keep a slip in the result even when its account, bank or country row is
			// missing. Where must already be a ready-made IN list.
			return "SELECT " + GetSqlFields("er", "c", "b", "p") + " FROM entremisebanque AS er LEFT JOIN comptebanque AS c ON (c.no_comptebanque = er.no_comptebanque) LEFT JOIN banque AS b ON (b.no_banque = c.no_banque) LEFT JOIN pays AS p ON (p.no_pays = b.no_pays) WHERE no_entremisebanque IN (" + Where + ")";
		}
		/// <summary>
		/// Permet de lire un ensemble de remises en banque à partir d'une connection SQL.
		/// </summary>
		/// <param name="LoadingTraitment">Opération de traitement visible auquel ce lecteur est rattaché.</param>
		/// <param name="SqlPool">Source SQL à lire.</param>
		/// <param name="Nos">Numéros à lire.</param>
		/// <returns>Le tableau de remises en banque chargé à partir de la requête sql.</returns>
		static public InfosRemiseEnBanque[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params String[] Nos)
		{
			SQLDirectReader Reader;
			List<InfosRemiseEnBanque> loadedInfos;

			// This overload draws its connection from the pool. The IDbConnection overload below
			// runs the same query with the same row handler.
			Reader = new SQLDirectReader(SqlPool, _GetQuery(DalvaFen.StringSQL.GenerationIN(Nos)));
			Reader.ContextData = loadedInfos = new List<InfosRemiseEnBanque>();
			Reader.DatasTraitment += loadFromNo_DatasTraitment;
			Reader.Execute(LoadingTraitment);
			return loadedInfos.ToArray();
		}

		/// <summary>
		/// Permet de lire une remise en banque depuis la base de donnée à partir de son numéro.
		/// </summary>
		/// <param name="LoadingTraitment">Opération de traitement visible auquel ce lecteur est rattaché.</param>
		/// <param name="SqlConnection">Source sql à lire.</param>
		/// <param name="No">Numéro à lire.</param>
		/// <returns>La remise en banque chargée à partir de la requête sql.</returns>
		static public InfosRemiseEnBanque CreateFromNo(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, String No)
		{
			// Same lookup as the pool version, but on a connection supplied by the caller.
			InfosRemiseEnBanque[] loadedInfos = CreateFromNos(LoadingTraitment, SqlConnection, No);

			if (loadedInfos.Length < 1)
				return null;
			else
				return loadedInfos[0];
		}
		/// <summary>
		/// Permet de lire un ensemble de remises en banque à partir d'une connection SQL.
		/// </summary>
		/// <param name="LoadingTraitment">Opération de traitement visible auquel ce lecteur est rattaché.</param>
		/// <param name="SqlConnection">Source sql à lire.</param>
		/// <param name="Nos">Numéros à lire.</param>
		/// <returns>Le tableau de remises en banque chargé à partir de la requête sql.</returns>
		static public InfosRemiseEnBanque[] CreateFromNos(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, params String[] Nos)
		{
			SQLDirectReader Reader;
			List<InfosRemiseEnBanque> loadedInfos;

			Reader = new SQLDirectReader(SqlConnection, _GetQuery(DalvaFen.StringSQL.GenerationIN(Nos)));
			Reader.ContextData = loadedInfos = new List<InfosRemiseEnBanque>();
			Reader.DatasTraitment += loadFromNo_DatasTraitment;
			Reader.Execute(LoadingTraitment);
			return loadedInfos.ToArray();
		}

		private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<InfosRemiseEnBanque> loadedInfos = (List<InfosRemiseEnBanque>)Reader.ContextData;
			// A single instance is used for the whole result set, so slips read together that
			// share an account end up holding one shared account object. Sharing does not reach
			// across separate reads.
			InfosReaderAntiDoubleInstance antiDoubleInstances = new InfosReaderAntiDoubleInstance();
			while (SqlDataResult.DataReader.Read())
			{
				// Checked on each row, so a cancelled loading operation stops the read early.
				Reader.CancelCheck();
				loadedInfos.Add(CreateFromDataReader("er", "c", "b", "p", SqlDataResult.DataReader, antiDoubleInstances));
			}
		}

		/// <summary>
		/// Reads one slip from the current row. antiDoubleInstances may be null; in that case every
		/// slip keeps its own account object.
		/// </summary>
		public static InfosRemiseEnBanque CreateFromDataReader(String entremisebanque_alias, String compte_alias, String banque_alias, String banquepays_alias, IDataReader DataReader, InfosReaderAntiDoubleInstance antiDoubleInstances)
		{
			InfosRemiseEnBanque result = new InfosRemiseEnBanque();

			result._NoEntRemiseBanque = DataReader.GetString(DataReader.GetOrdinal(entremisebanque_alias + "_no_entremisebanque"));
			// The date column is read as a string and converted by FromSQLDateTime, so it must be
			// in the text form that method expects.
			result._Date = DalvaFen.StringSQL.FromSQLDateTime(DataReader.GetString(DataReader.GetOrdinal(entremisebanque_alias + "_date")));
			result._CodeRemise = DataReader.GetString(DataReader.GetOrdinal(entremisebanque_alias + "_code_remise"));
			result._Libelle = DataReader.GetString(DataReader.GetOrdinal(entremisebanque_alias + "_libelle"));

			result._CompteBancaire = InfosCompteBancaire.CreateFromDataReader(compte_alias, banque_alias, banquepays_alias, DataReader, antiDoubleInstances);
			// Swaps in an equal account already read earlier in the same result set, when there is
			// one.
			if (antiDoubleInstances != null)
				result._CompteBancaire = antiDoubleInstances.MakeUnique(result._CompteBancaire);

			return result;
		}

		#region ToString

		/// <summary>
		/// Both ToString overloads show the same styled remittance code.
		/// </summary>
		public override String ToString()
		{
			return TemplateObjet.API.FormatString.Style(_CodeRemise);
		}

		public String ToString(TemplateObjet.ParamsControl.IParamsValues UserParam)
		{
			return TemplateObjet.API.FormatString.Style(_CodeRemise);
		}
		#endregion
	}
}
