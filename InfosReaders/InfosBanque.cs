/*
 * Loads bank records, each with its country, from the banque table joined to pays, and builds
 * read-only InfosBanque objects from them. GetSqlFields produces the aliased column list that the
 * query selects, and CreateFromDataReader later reads those columns back by name, so both must be
 * given the same aliases. CreateFromNos builds an IN query and runs it through a SQLDirectReader
 * whose context data is a list, and loadFromNo_DatasTraitment fills that list row by row.
 * CreateFromNo wraps CreateFromNos for a single number. Countries read within one load all pass
 * through one shared InfosReaderAntiDoubleInstance.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TemplateObjet;
using RepGestionSQL;

using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using DalvaFen;

namespace InfosReaders
{
    /// <summary>
    /// Cette classe permet de réunir les informations d'une banque
    /// </summary>
    public class InfosBanque
    {
        public string NoBanque { get { return _NoBanque; } }
        public string Nom { get { return _Nom; } }
        public string Adresse1 { get { return _Adresse1; } }
        public string Adresse2 { get { return _Adresse2; } }
        public string Adresse3 { get { return _Adresse3; } }
        public string CP { get { return _CP; } }
        public string Ville { get { return _Ville; } }
        public int Flag { get { return _Flag; } }
        public InfosPays Pays { get { return _Pays; } }

        /// <summary>
        /// Each access returns a new instance whose fields keep the defaults below: empty strings,
        /// a flag of 0 and InfosPays.Empty as the country.
        /// </summary>
        public static InfosBanque Empty
        {
            get
            {
                return new InfosBanque();
            }
        }
        private string _NoBanque = "";
        private string _Nom = "";
        private string _Adresse1 = "";
        private string _Adresse2 = "";
        private string _Adresse3 = "";
        private string _CP = "";
        private string _Ville = "";
        private int _Flag = 0;
        private InfosPays _Pays = InfosPays.Empty;

        /// <summary>
        /// Private, so instances only come from Empty or CreateFromDataReader, which fills the
        /// fields directly.
        /// </summary>
        private InfosBanque()
        {
        }

        #region GetSqlFields

        /// <summary>
        /// Every column is renamed to alias_column. With banque_alias "b" this gives for instance
        /// "b.nom AS b_nom", which is the name CreateFromDataReader looks up. The country columns
        /// from InfosPays.GetSqlFields are appended after the trailing comma.
        /// </summary>
        public static string GetSqlFields(string banque_alias, string banquepays_alias)
        {
            return string.Format("{0}.no_banque AS {0}_no_banque, {0}.nom AS {0}_nom, {0}.adresse1 AS {0}_adresse1, {0}.adresse2 AS {0}_adresse2, {0}.adresse3 AS {0}_adresse3, {0}.code_postal AS {0}_code_postal, {0}.ville AS {0}_ville, {0}.flag AS {0}_flag, " + InfosPays.GetSqlFields(banquepays_alias), banque_alias);
        }
        #endregion

        #region CreateFromNo SQLPool

        /// <summary>
        /// Retourne les informations de la banque dont le no est passé en paramètre
        /// </summary>
        public static InfosBanque CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            // Returns null when the query yields no row, otherwise the first bank read.
            InfosBanque[] arr = CreateFromNos(LoadingTraitment, SqlPool, No);
            if (arr.Length < 1) return null;
            else return arr[0];
        }

        private static string _GetQuery(string Where)
        {
            // The aliases "b" and "p" here must stay equal to those that loadFromNo_DatasTraitment
            // passes to CreateFromDataReader. The LEFT JOIN keeps a bank row even when no country
            // row matches its no_pays.
            return "SELECT " + GetSqlFields("b", "p") + " FROM banque AS b LEFT JOIN pays AS p ON (p.no_pays = b.no_pays) WHERE no_banque IN (" + Where + ")";
        }

        /// <summary>
        /// Retourne les informations des banques dont les no sont passés en paramètre
        /// </summary>
        public static InfosBanque[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            // StringSQL.GenerationIN turns the numbers into the text placed inside IN (...).
            SQLDirectReader load = new SQLDirectReader(SqlPool, _GetQuery(StringSQL.GenerationIN(Nos)));
            List<InfosBanque> L = new List<InfosBanque>();
            // The list travels in ContextData so the static handler can add to it. The handler
            // casts it back to List<InfosBanque>, so the two types must match.
            load.ContextData = L;
            // The handler is attached before Execute, since it is what fills L from the result
            // rows.
            load.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            load.Execute(LoadingTraitment);

            // The array holds the banks in the order the reader returned the rows.
            return L.ToArray();
        }
        #endregion

        #region CreateFromNo SqlConnection

        /// <summary>
        /// Retourne les informations de la banque dont le no est passé en paramètre
        /// </summary>
        public static InfosBanque CreateFromNo(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, string No)
        {
            InfosBanque[] arr = CreateFromNos(LoadingTraitment, SqlConnection, No);
            if (arr.Length < 1) return null;
            else return arr[0];
        }

        /// <summary>
        /// Retourne les informations des banques dont les no sont passés en paramètre
        /// </summary>
        public static InfosBanque[] CreateFromNos(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, params string[] Nos)
        {
            SQLDirectReader load = new SQLDirectReader(SqlConnection, _GetQuery(StringSQL.GenerationIN(Nos)));
            List<InfosBanque> L = new List<InfosBanque>();
            load.ContextData = L;
            load.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            load.Execute(LoadingTraitment);

            return L.ToArray();
        }
        #endregion

        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosBanque> L = (List<InfosBanque>)Reader.ContextData;
            // One anti-double helper is created per result set and shared by every row read here,
            // so all banks of this load pass their country through the same MakeUnique.
            InfosReaderAntiDoubleInstance antiDoubleInstances = new InfosReaderAntiDoubleInstance();
            while (SqlDataResult.DataReader.Read())
            {
                // Called once per row, before that row is turned into an object.
                Reader.CancelCheck();
                L.Add(CreateFromDataReader("b", "p", SqlDataResult.DataReader, antiDoubleInstances));
            }
        }

        /// <summary>
        /// Retourne les informations de la banque décrite par le DataReader
        /// </summary>
        public static InfosBanque CreateFromDataReader(string banque_alias, string banquepays_alias, IDataReader DataReader, InfosReaderAntiDoubleInstance antiDoubleInstances)
        {
            InfosBanque IB = new InfosBanque();
            IB._NoBanque = DataReader.GetString(DataReader.GetOrdinal(banque_alias + "_no_banque"));
            IB._Nom = DataReader.GetString(DataReader.GetOrdinal(banque_alias + "_nom"));
            IB._Adresse1 = DataReader.GetString(DataReader.GetOrdinal(banque_alias + "_adresse1"));
            IB._Adresse2 = DataReader.GetString(DataReader.GetOrdinal(banque_alias + "_adresse2"));
            IB._Adresse3 = DataReader.GetString(DataReader.GetOrdinal(banque_alias + "_adresse3"));
            IB._CP = DataReader.GetString(DataReader.GetOrdinal(banque_alias + "_code_postal"));
            IB._Ville = DataReader.GetString(DataReader.GetOrdinal(banque_alias + "_ville"));
            IB._Flag = DataReader.GetInt32(DataReader.GetOrdinal(banque_alias + "_flag"));
            // The country is read from the same row, under banquepays_alias.
            IB._Pays = InfosPays.CreateFromDataReader(banquepays_alias, DataReader);
            // A null helper is allowed: the country read above is then kept as is. Otherwise the
            // value returned by MakeUnique replaces it.
            if (antiDoubleInstances != null) IB._Pays = antiDoubleInstances.MakeUnique(IB._Pays);
            return IB;
        }
        public override string ToString()
        {
            return FormatString.Style(_Nom);
        }

        /// <summary>
        /// UserParam is not used, and the result is the same as ToString().
        /// </summary>
        public string ToString(IParamsValues UserParam)
        {
            return FormatString.Style(_Nom);
        }
    }
}
