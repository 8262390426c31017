/*
 * Loads bank accounts together with their bank and that bank's country through a three-table LEFT
 * JOIN, and builds read-only InfosCompteBancaire objects from them. GetSqlFields chains to
 * InfosBanque.GetSqlFields, and through it to the country columns. CreateFromDataReader chains to
 * InfosBanque.CreateFromDataReader in the same way, so all three aliases must match between the
 * query and the reading. CreateFromNos runs the IN query through a SQLDirectReader whose context
 * data is the result list, which loadFromNo_DatasTraitment fills. CreateFromNo returns the first
 * result or null. One InfosReaderAntiDoubleInstance per load is shared by the banks and their
 * countries.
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
    /// Cette classe permet de réunir les informations d'un compte bancaire
    /// </summary>
    public class InfosCompteBancaire
    {
        public string NoCompteBancaire { get { return _NoCompteBancaire; } }
        public string Nom { get { return _Nom; } }
        public string Domiciliation { get { return _Domiciliation; } }
        public string CodeBanque { get { return _CodeBanque; } }
        public string CodeGuichet { get { return _CodeGuichet; } }
        public string NumeroCompte { get { return _NumeroCompte; } }
        public string CleRIB { get { return _CleRIB; } }
        /// <summary>
        /// Joins the four parts with single spaces. For example, "30004", "00001", "12345678901"
        /// and "12" give "30004 00001 12345678901 12". On Empty the result is three spaces.
        /// </summary>
        public string RIB { get { return _CodeBanque + " " + _CodeGuichet + " " + _NumeroCompte + " " + _CleRIB; } }
        public int TypeBanque { get { return _TypeBanque; } }
        public int Flag { get { return _Flag; } }
        public InfosBanque Banque { get { return _Banque; } }

        /// <summary>
        /// Each access returns a new instance with the defaults below, whose Banque is
        /// InfosBanque.Empty.
        /// </summary>
        public static InfosCompteBancaire Empty
        {
            get
            {
                return new InfosCompteBancaire();
            }
        }
        private string _NoCompteBancaire = "";
        private string _Nom = "";
        private string _Domiciliation = "";
        private string _CodeBanque = "";
        private string _CodeGuichet = "";
        private string _NumeroCompte = "";
        private string _CleRIB = "";
        private int _TypeBanque = 0;
        private int _Flag = 0;
        private InfosBanque _Banque = InfosBanque.Empty;

        /// <summary>
        /// Private, so instances only come from Empty or CreateFromDataReader, which sets the
        /// fields directly.
        /// </summary>
        private InfosCompteBancaire()
        {
        }

        #region GetSqlFields

        /// <summary>
        /// Columns are prefixed with compte_alias, as in "c.clerib AS c_clerib". They are followed
        /// by the bank columns under banque_alias and the country columns under banquepays_alias.
        /// </summary>
        public static string GetSqlFields(string compte_alias, string banque_alias, string banquepays_alias)
        {
            return string.Format("{0}.no_comptebanque AS {0}_no_comptebanque, {0}.nom AS {0}_nom, {0}.domiciliation AS {0}_domiciliation, {0}.codebanque AS {0}_codebanque, {0}.codeguichet AS {0}_codeguichet, {0}.numerocompte AS {0}_numerocompte, {0}.clerib AS {0}_clerib, {0}.typebanque AS {0}_typebanque, {0}.flag AS {0}_flag, " + InfosBanque.GetSqlFields(banque_alias, banquepays_alias), compte_alias);
        }
        #endregion

        #region CreateFromNo SQLPool

        /// <summary>
        /// Retourne les informations du compte bancaire dont le no est passé en paramètre
        /// </summary>
        public static InfosCompteBancaire CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            // Null when no account matches, otherwise the first one read.
            InfosCompteBancaire[] arr = CreateFromNos(LoadingTraitment, SqlPool, No);
            if (arr.Length < 1) return null;
            else return arr[0];
        }

        private static string _GetQuery(string Where)
        {
            // The aliases "c", "b" and "p" must match those passed in loadFromNo_DatasTraitment.
            // Both joins are LEFT, so the query keeps an account row even when no bank or country
            // row matches.
            return "SELECT " + GetSqlFields("c", "b", "p") + " FROM comptebanque AS c LEFT JOIN banque AS b ON (b.no_banque = c.no_banque) LEFT JOIN pays AS p ON (p.no_pays = b.no_pays) WHERE no_comptebanque IN (" + Where + ")";
        }

        /// <summary>
        /// Retourne les informations des comptes bancaires dont les no sont passés en paramètre
        /// </summary>
        public static InfosCompteBancaire[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            // The numbers become the IN list through StringSQL.GenerationIN before the reader is
            // created.
            SQLDirectReader load = new SQLDirectReader(SqlPool, _GetQuery(StringSQL.GenerationIN(Nos)));
            List<InfosCompteBancaire> L = new List<InfosCompteBancaire>();
            // The list is passed in ContextData and cast back to List<InfosCompteBancaire> by the
            // static handler, so the two types must agree.
            load.ContextData = L;
            // Attached before Execute, because this handler is what fills L.
            load.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            load.Execute(LoadingTraitment);

            return L.ToArray();
        }
        #endregion

        #region CreateFromNo SQLConnection

        /// <summary>
        /// Retourne les informations du compte bancaire dont le no est passé en paramètre
        /// </summary>
        public static InfosCompteBancaire CreateFromNo(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, string No)
        {
            InfosCompteBancaire[] arr = CreateFromNos(LoadingTraitment, SqlConnection, No);
            if (arr.Length < 1) return null;
            else return arr[0];
        }

        /// <summary>
        /// Retourne les informations des comptes bancaires dont les no sont passés en paramètre
        /// </summary>
        public static InfosCompteBancaire[] CreateFromNos(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, params string[] Nos)
        {
            // Same steps as the pool overload, but the reader is built on the given connection.
            SQLDirectReader load = new SQLDirectReader(SqlConnection, _GetQuery(StringSQL.GenerationIN(Nos)));
            List<InfosCompteBancaire> L = new List<InfosCompteBancaire>();
            load.ContextData = L;
            load.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            load.Execute(LoadingTraitment);

            return L.ToArray();
        }
        #endregion

        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosCompteBancaire> L = (List<InfosCompteBancaire>)Reader.ContextData;
            // One helper per result set. Each row's bank goes through this same instance, and so
            // does its country, inside InfosBanque.CreateFromDataReader.
            InfosReaderAntiDoubleInstance antiDoubleInstances = new InfosReaderAntiDoubleInstance();
            while (SqlDataResult.DataReader.Read())
            {
                // Called once per row, before the row is turned into an object.
                Reader.CancelCheck();
                L.Add(CreateFromDataReader("c", "b", "p", SqlDataResult.DataReader, antiDoubleInstances));
            }
        }


        /// <summary>
        /// Retourne les informations du compte bancaire décrite par le DataReader
        /// </summary>
        public static InfosCompteBancaire CreateFromDataReader(string compte_alias,string banque_alias, string banquepays_alias, IDataReader DataReader, InfosReaderAntiDoubleInstance antiDoubleInstances)
        {
            InfosCompteBancaire ICB = new InfosCompteBancaire();
            ICB._NoCompteBancaire = DataReader.GetString(DataReader.GetOrdinal(compte_alias + "_no_comptebanque"));
            ICB._Nom = DataReader.GetString(DataReader.GetOrdinal(compte_alias + "_nom"));
            ICB._Domiciliation = DataReader.GetString(DataReader.GetOrdinal(compte_alias + "_domiciliation"));
            ICB._CodeBanque = DataReader.GetString(DataReader.GetOrdinal(compte_alias + "_codebanque"));
            ICB._CodeGuichet = DataReader.GetString(DataReader.GetOrdinal(compte_alias + "_codeguichet"));
            ICB._NumeroCompte = DataReader.GetString(DataReader.GetOrdinal(compte_alias + "_numerocompte"));
            ICB._CleRIB = DataReader.GetString(DataReader.GetOrdinal(compte_alias + "_clerib"));
            ICB._TypeBanque = DataReader.GetInt32(DataReader.GetOrdinal(compte_alias + "_typebanque"));
            ICB._Flag = DataReader.GetInt32(DataReader.GetOrdinal(compte_alias + "_flag"));
            // Reads the bank and its country from the same row. The helper is passed on, so the
            // country is made unique inside that call.
            ICB._Banque = InfosBanque.CreateFromDataReader(banque_alias, banquepays_alias, DataReader, antiDoubleInstances);
            // With a null helper, the bank read above is kept. Otherwise the value returned by
            // MakeUnique replaces it, after its country was already handled in the call above.
            if (antiDoubleInstances != null) ICB._Banque = antiDoubleInstances.MakeUnique(ICB._Banque);
            return ICB;
        }

        public override string ToString()
        {
            return FormatString.Style(_Nom);
        }

        /// <summary>
        /// UserParam is not used, and the result equals ToString().
        /// </summary>
        public string ToString(IParamsValues UserParam)
        {
            return FormatString.Style(_Nom);
        }
    }
}
