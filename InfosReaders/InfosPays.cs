using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RepGestionSQL;
using TemplateObjet;
using System.Data;
using DalvaFen;

namespace InfosReaders
{
    /// <summary>
    /// Object with informations on a country
    /// </summary>
    public class InfosPays
    {
        /// <summary>
        /// Stays "" on Empty, so an empty number marks a country that was never read from a row.
        /// </summary>
        private string _NoPays = "";
        /// <summary>Number of the country</summary>
        public string NoPays
        {
            get { return _NoPays; }
        }

        private string _Libelle = "";
        /// <summary>Name of the country</summary>
        public string Nom
        {
            get { return _Libelle; }
        }

        private string _Province = "";
        /// <summary>Province of the country</summary>
        public string Province
        {
            get { return _Province; }
        }

        private string _CodeISO = "";
        /// <summary>ISO CODE of the country</summary>
        public string CodeISO
        {
            get { return _CodeISO; }
        }

        /// <summary>Empty IntosPays variable</summary>
        public static InfosPays Empty
        {
            get { return new InfosPays(); }
        }

        private InfosPays()
        {
        }

        /// <summary>Return a string with all the names of the SQL fields and specified table alias</summary>
        public static string GetSqlFields(string pays_alias)
        {
            return string.Format("{0}.no_pays AS {0}_no_pays, {0}.pays AS {0}_pays, {0}.province AS {0}_province, {0}.codeiso AS {0}_codeiso ", pays_alias);
        }


        /// <summary>Return the first country in table pays with an number</summary>
        public static InfosPays CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            InfosPays[] ret = CreateFromNos(LoadingTraitment, SqlPool, No);
            if (ret.Length < 1) return null;
            return ret[0];
        }

        /// <summary>
        /// The alias "p" must match the one passed to CreateFromDataReader in
        /// loadFromNo_DatasTraitment.
        /// </summary>
        private static string _GetQuery(string Where)
        {
            return "SELECT " + GetSqlFields("p") + " FROM pays AS p" +
                " WHERE no_pays IN (" + Where + ")";
        }


        /// <summary>Return all the datas of the SQL table pays with the number in "Nos"</summary>
        public static InfosPays[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            SQLDirectReader loader = new SQLDirectReader(SqlPool, _GetQuery(StringSQL.GenerationIN(Nos)));

            List<InfosPays> LstRet = new List<InfosPays>();
            // The static handler receives the result list through ContextData.
            loader.ContextData = LstRet;
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loader.Execute(LoadingTraitment);
            return LstRet.ToArray();
        }


        /// <summary>Return the first country in table pays with an number</summary>
        public static InfosPays CreateFromNo(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, string No)
        {
            InfosPays[] ret = CreateFromNos(LoadingTraitment, SqlConnection, No);
            if (ret.Length < 1) return null;
            return ret[0];
        }


        /// <summary>Return all the datas of the SQL table pays with the number in "Nos"</summary>
        public static InfosPays[] CreateFromNos(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, params string[] Nos)
        {
            SQLDirectReader loader = new SQLDirectReader(SqlConnection, _GetQuery(StringSQL.GenerationIN(Nos)));

            List<InfosPays> LstRet = new List<InfosPays>();
            loader.ContextData = LstRet;
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loader.Execute(LoadingTraitment);
            return LstRet.ToArray();
        }


        /// <summary>
        /// Reads every row into the list carried by ContextData; the same country number may appear
        /// more than once when Nos holds duplicates.
        /// </summary>
        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosPays> lstRet = (List<InfosPays>)Reader.ContextData;

            while (SqlDataResult.DataReader.Read())
            {
                // Checked before each row so a cancellation stops between two countries.
                Reader.CancelCheck();
                lstRet.Add(CreateFromDataReader("p", SqlDataResult.DataReader));
            }
        }


        /// <summary>
        /// Create and return and object the data for a country from an SQL instance
        /// </summary>
        /// <param name="DataReader">SQL object returned with a "SELECT * FROM pays"</param>
        /// <returns>Object that contains all the country's information</returns>
        public static InfosPays CreateFromDataReader(string pays_alias, IDataReader DataReader)
        {
            InfosPays ret = new InfosPays();

            ret._NoPays = DataReader.GetString(DataReader.GetOrdinal(pays_alias + "_no_pays"));
            // A null number yields Empty instead of a partly filled country.
            if (ret._NoPays == null) return Empty;

            ret._Libelle = DataReader.GetString(DataReader.GetOrdinal(pays_alias + "_pays"));
            ret._Province = DataReader.GetString(DataReader.GetOrdinal(pays_alias + "_province"));
            ret._CodeISO = DataReader.GetString(DataReader.GetOrdinal(pays_alias + "_codeiso"));

            return ret;
        }
    }
}
