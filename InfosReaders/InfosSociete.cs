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
    /// Object with informations on a society
    /// </summary>
    public class InfosSociete
    {
        /// <summary>
        /// Stays "" on Empty, so an empty number marks an object that was never loaded from a row.
        /// </summary>
        private string _NoSociete = "";
        /// <summary>Number of the directory file of the society</summary>
        public string NoSociete
        {
            get { return _NoSociete; }
        }

        /// <summary>Empty IntosSociete variable</summary>
        public static InfosSociete Empty
        {
            get { return new InfosSociete(); }
        }

        private string _Libelle = "";
        /// <summary>Name of the company</summary>
        public string Libelle
        {
            get { return _Libelle; }
        }

        private string _Adresse1 = "";
        /// <summary>First adress's line</summary>
        public string Adresse1
        {
            get { return _Adresse1; }
        }

        private string _Adresse2 = "";
        /// <summary>Second adress's line</summary>
        public string Adresse2
        {
            get { return _Adresse2; }
        }

        private string _Adresse3 = "";
        /// <summary>Third adress's line</summary>
        public string Adresse3
        {
            get { return _Adresse3; }
        }

        private string _CP ="";
        /// <summary>Postal code</summary>
        public string CodePostal
        {
            get { return _CP; }
        }

        private string _Ville = "";
        /// <summary>Name of the town</summary>
        public string Ville
        {
            get { return _Ville; }
        }

        private string _Tel = "";
        /// <summary>Phone's number</summary>
        public string Telephone
        {
            get { return _Tel; }
        }

        private string _Fax = "";
        /// <summary>Fax's number</summary>
        public string Fax
        {
            get { return _Fax; }
        }

        private string _EMail = "";
        /// <summary>EMail adress</summary>
        public string Email
        {
            get { return _EMail; }
        }

        private string _Website = "";
        /// <summary>WebSite adress</summary>
        public string Website
        {
            get { return _Website; }
        }

        private string _SIRET = "";
        /// <summary>SIRET number</summary>
        public string SIRET
        {
            get { return _SIRET; }
        }

        /// <summary>Informations on the country</summary>
        public InfosPays _Pays = InfosPays.Empty;
        /// <summary>Informations on the country</summary>
        public InfosPays Pays
        {
            get { return _Pays; }
        }

        private string _OrdreCheque = "";
        /// <summary>To writte the cheque for payment with the Name with this string</summary>
        public string OrdreCheque
        {
            get { return _OrdreCheque; }
        }

        /// <summary>
        /// Set when the object is built, so Empty and any object whose date is not read carry the
        /// time of construction, not a financial-year date.
        /// </summary>
        private DateTime _DateExercice = DateTime.Now;
        /// <summary>The first and last day of the financial year in a year.
        /// Comparaison with current day give us the infos on the financial year concernated by current datas modifications</summary>
        public DateTime DateExercice
        {
            get { return _DateExercice; }
        }

        private InfosSociete()
        {
        }

        /// <summary>Return a string with all the names of the SQL fields and specified table alias</summary>
        public static string GetSqlFields(string societe_alias, string pays_alias)
        {
            // UPPER is applied to the date text before StringSQL.FromSQLDateTime parses it in
            // CreateFromDataReader.
            return string.Format("{0}.no_societe AS {0}_no_societe, {0}.nom AS {0}_nom, {0}.adresse1 AS {0}_adresse1, {0}.adresse2 AS {0}_adresse2, {0}.adresse3 AS {0}_adresse3, {0}.code_postal AS {0}_code_postal, {0}.ville AS {0}_ville, {0}.tel1 AS {0}_tel1, {0}.fax AS {0}_fax, {0}.mail1 AS {0}_mail1, {0}.web1 AS {0}_web1, {0}.siret AS {0}_siret, UPPER({0}.date_exercice) AS {0}_date_exercice, {0}.ordrecheque AS {0}_ordrecheque, {0}.no_pays AS {0}_no_pays, ", societe_alias) + InfosPays.GetSqlFields(pays_alias);
        }


        /// <summary>Return the society in table societe with the given number</summary>
        /// <param name="LoadingTraitment">progress</param>
        /// <param name="SqlPool">Sql Connection</param>
        /// <returns>Null or the object InfosSociete</returns>
        public static InfosSociete CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            InfosSociete[] ret = CreateFromNos(LoadingTraitment, SqlPool, No);
            if (ret.Length < 1) return null;
            return ret[0];
        }

        /// <summary>
        /// The aliases "soc" and "p" must match the ones passed to CreateFromDataReader in
        /// loadFromNo_DatasTraitment. The LEFT JOIN keeps a company whose country row is absent.
        /// </summary>
        private static string _GetQuery(string Where)
        {
            // no_societe is left unqualified; it resolves because the pays table is only reached
            // through the p alias in the join.
            return "SELECT " + GetSqlFields("soc", "p") + " FROM societe AS soc" +
                " LEFT JOIN pays AS p ON (p.no_pays = soc.no_pays)" +
                " WHERE no_societe IN (" + Where + ")";
        }


        /// <summary>Return all the datas of the SQL table societe with the number in "Nos"</summary>
        /// <param name="LoadingTraitment">The progress report</param>
        /// <param name="SqlPool">Sql Connection</param>
        /// <param name="Nos">Societies numbers that we want the informations</param>
        public static InfosSociete[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            SQLDirectReader loader = new SQLDirectReader(SqlPool, _GetQuery(StringSQL.GenerationIN(Nos)));

            List<InfosSociete> LstRet = new List<InfosSociete>();
            // The handler is static, so the result list reaches it through ContextData and is
            // filled while Execute runs.
            loader.ContextData = LstRet;
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loader.Execute(LoadingTraitment);
            // The array follows the row order of the query, not the order of Nos.
            return LstRet.ToArray();
        }


        /// <summary>Return the society in table societe with the given number</summary>
        /// <param name="LoadingTraitment">progress</param>
        /// <param name="SqlConnection">Sql Connection</param>
        /// <returns>Null or the object InfosSociete</returns>
        public static InfosSociete CreateFromNo(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, string No)
        {
            InfosSociete[] ret = CreateFromNos(LoadingTraitment, SqlConnection, No);
            if (ret.Length < 1) return null;
            return ret[0];
        }


        /// <summary>Return all the datas of the SQL table societe with the number in "Nos"</summary>
        /// <param name="LoadingTraitment">The progress report</param>
        /// <param name="SqlConnection">Sql Connection</param>
        /// <param name="Nos">Societies numbers that we want the informations</param>
        public static InfosSociete[] CreateFromNos(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, params string[] Nos)
        {
            SQLDirectReader loader = new SQLDirectReader(SqlConnection, _GetQuery(StringSQL.GenerationIN(Nos)));

            List<InfosSociete> LstRet = new List<InfosSociete>();
            loader.ContextData = LstRet;
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loader.Execute(LoadingTraitment);
            return LstRet.ToArray();
        }


        /// <summary>
        /// Reads every row of the result into the list carried by ContextData.
        /// </summary>
        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosSociete> lstRet = (List<InfosSociete>)Reader.ContextData;
            // One instance serves all rows of this load, so each row's country goes through the
            // same MakeUnique call.
            InfosReaderAntiDoubleInstance AntiDoubleInstance = new InfosReaderAntiDoubleInstance();

            while (SqlDataResult.DataReader.Read())
            {
                // Called before each row so a cancellation stops the load between two records.
                Reader.CancelCheck();
                lstRet.Add(CreateFromDataReader("soc", "p", SqlDataResult.DataReader, AntiDoubleInstance));
            }
        }


        /// <summary>
        /// Create and return and object the data for a society from an SQL instance
        /// </summary>
        /// <param name="DataReader">SQL object returned with a "SELECT * FROM societe"</param>
        /// <returns>Object that contains all the society's information</returns>
        public static InfosSociete CreateFromDataReader(string societe_alias, string pays_alias, IDataReader DataReader, InfosReaderAntiDoubleInstance antiDoubleInstance)
        {
            InfosSociete ret = new InfosSociete();

            ret._NoSociete = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_no_societe"));
            // A null number yields Empty instead of a partly filled record.
            if (ret._NoSociete == null) return Empty;

            ret._Libelle = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_nom"));
            ret._Adresse1 = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_adresse1"));
            ret._Adresse2 = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_adresse2"));
            ret._Adresse3 = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_adresse3"));
            ret._CP = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_code_postal"));
            ret._Fax = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_fax"));
            ret._Tel = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_tel1"));
            ret._Ville = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_ville"));
            ret._EMail = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_mail1"));
            ret._Website = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_web1"));
            ret._SIRET = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_siret"));
            ret._OrdreCheque = DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_ordrecheque"));
            // The stored text is turned into a DateTime by StringSQL.FromSQLDateTime.
            ret._DateExercice = StringSQL.FromSQLDateTime(DataReader.GetString(DataReader.GetOrdinal(societe_alias + "_date_exercice")));
            ret._Pays = InfosPays.CreateFromDataReader(pays_alias, DataReader);
            // Replaces the country just read with the one MakeUnique returns.
            if (antiDoubleInstance != null) ret._Pays = antiDoubleInstance.MakeUnique(ret._Pays);

            return ret;
        }

    }
}
