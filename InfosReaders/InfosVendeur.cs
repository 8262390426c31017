/*
 * Loads salespeople ("vendeur" rows) from the database into read-only InfosVendeur objects, each
 * joined to its country and to a code row. Every loader builds one SELECT through _GetQuery, runs
 * it on a SQLDirectReader, and gathers rows in loadFromNo_DatasTraitment. The reader's ContextData
 * carries the already loaded shops in, and ContextReturnData carries the result list out. The
 * shops must therefore be loaded first, because each salesperson's shop number is resolved against
 * that collection. The single-number lookups load the whole table and then pick from the resulting
 * InfosVendeurs.
 */
using System;
using System.Data;
using Filters;
using TemplateObjet;
using DalvaFen;
using RepGestionSQL;
using System.Collections.Generic;

namespace InfosReaders
{

    public class InfosVendeur : IInfosReader
    {
        /// <summary>
        /// Primary key of the row; IsSameEntity compares objects by this value alone.
        /// </summary>
        private string _NoVendeur = "";
        private int _CodeVendeur = 0;
        private string _Nom = "";
        private string _Prenom = "";
        private string _Adresse1 = "";
        private string _Adresse2 = "";
        private string _Adresse3 = "";
        private string _CP = "";
        private string _Ville = "";
        /// <summary>
        /// Read from column tel1 and exposed as Telephone, while _Tel2 (column tel2) is exposed as
        /// Fax.
        /// </summary>
        private string _Tel1 = "";
        private string _Tel2 = "";
        private string _Info = "";
        private string _EMail = "";
        private string _CodeEAN = "";
        private bool _EnQuarantaine = false;

        /// <summary>
        /// Stays InfosPays.Empty unless CreateFromDataReader fills it from the joined pays columns.
        /// </summary>
        private InfosPays _Pays = InfosPays.Empty;
        /// <summary>
        /// Null when the row has no shop number; otherwise the matching entry from the shops
        /// collection passed to the loader.
        /// </summary>
        private InfosMagasin _Magasin = null;

        #region Accès

        public InfosVendeur()
        {
        }

        public string NoVendeur { get { return _NoVendeur; } }
        public InfosMagasin Magasin { get { return _Magasin; } }
        public InfosPays Pays { get { return _Pays; } }
        public int CodeVendeur { get { return _CodeVendeur; } }
        public string CodeEANVendeur { get { return _CodeEAN; } }
        /// <summary>
        /// Each call returns a new instance, so a reference comparison with Empty is false; two
        /// empty objects still match under IsSameEntity, since both numbers are "".
        /// </summary>
        public static InfosVendeur Empty { get { return new InfosVendeur(); } }
        public string Nom { get { return _Nom; } }
        public string Prenom { get { return _Prenom; } }
        public string Adresse1 { get { return _Adresse1; } }
        public string Adresse2 { get { return _Adresse2; } }
        public string Adresse3 { get { return _Adresse3; } }
        public string CodePostal { get { return _CP; } }
        public string Ville { get { return _Ville; } }
        public string Telephone { get { return _Tel1; } }
        public string Fax { get { return _Tel2; } }
        public string Email { get { return _EMail; } }
        public string Informations { get { return _Info; } }
        public bool EnQuarantaine { get { return _EnQuarantaine; } }
        #endregion

        #region Chargement
        /// <summary>
        /// Each column is aliased as prefix_column so CreateFromDataReader can find it by name. For
        /// example, with vendeur_alias "vd", nom comes back as vd_nom. The string ends with ", "
        /// because the country columns from InfosPays.GetSqlFields are appended to it.
        /// </summary>
        public static string GetSqlFields(string vendeur_alias, string pays_alias, string code_alias)
        {
            return String.Format(@"{0}.no_vendeur AS {0}_no_vendeur, {0}.code_vendeur AS {0}_code_vendeur, {0}.no_magasin AS {0}_no_magasin, {0}.nom AS {0}_nom, {0}.prenom AS {0}_prenom, {0}.adresse1 AS {0}_adresse1, {0}.adresse2 AS {0}_adresse2, {0}.adresse3 AS {0}_adresse3, {0}.code_postal AS {0}_code_postal, {0}.ville AS {0}_ville, {0}.tel1 AS {0}_tel1, {0}.tel2 AS {0}_tel2, {0}.mail1 AS {0}_mail1, {0}.info AS {0}_info, {0}.quarantaine AS {0}_quarantaine, {1}.code AS {1}_code, ", vendeur_alias, code_alias) + InfosPays.GetSqlFields(pays_alias);
        }

        /// <summary>
        /// Goes through CreateFromNos, which loads every salesperson and then selects, and returns
        /// null when nothing matches the number.
        /// </summary>
        public static InfosVendeur CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, InfosMagasins Magasins, string No)
        {
            InfosVendeur[] Found = CreateFromNos(LoadingTraitment, SqlPool, Magasins, No);
            if (Found.Length < 1) return null;
            else return Found[0];
        }

        private static string _GetQuery(string Where)
        {
            // LEFT JOINs keep a salesperson even when no pays or code row matches. The aliases vd,
            // p and cvd must be the same ones loadFromNo_DatasTraitment passes to
            // CreateFromDataReader.
            string Names = "SELECT " + GetSqlFields("vd", "p", "cvd") + @" FROM vendeur AS vd LEFT JOIN pays AS p ON (p.no_pays = vd.no_pays) LEFT JOIN code AS cvd ON (cvd.no_code = vd.no_code) ";

            // A filter replaces the ORDER BY, so filtered results come back in no guaranteed
            // order, while an unfiltered load is sorted by code_vendeur.
            if (Where != null && Where != "")
                return Names + " WHERE " + Where;
            else
                return Names + " ORDER BY vd.code_vendeur";
        }

        public static InfosVendeurs CreateFromBase(ProgressTraitment LoadingTraitment, IDbConnection sqlConnection, InfosMagasins magasins)
        {
            return CreateFromBase(LoadingTraitment, new SQLDirectReader(sqlConnection, _GetQuery(null)), magasins);
        }

        public static InfosVendeurs CreateFromBase(ProgressTraitment LoadingTraitment, ISqlConnectionsPool sqlPool, InfosMagasins magasins)
        {
            return CreateFromBase(LoadingTraitment, new SQLDirectReader(sqlPool, _GetQuery(null)), magasins);
        }

        /// <summary>
        /// Chargement des vendeurs en fonction du profil
        /// </summary>
        /// <param name="LoadingTraitment">Traitement de chargement</param>
        /// <param name="sqlPool">Connexion SQL</param>
        /// <param name="magasins">Magasins</param>
        /// <param name="forcedFilter">Profil</param>
        /// <returns>La liste des vendeurs</returns>
        public static InfosVendeurs CreateFromBaseForProfil(ProgressTraitment LoadingTraitment, ISqlConnectionsPool sqlPool, InfosMagasins magasins, FilterComponent forcedFilter)
        {
            var loadedVendeurs = new List<InfosVendeur>();

            // Builds a user filter from the profile's parameters and its session forced filters
            // (serialized to XML).
            var filter = new UserFilterComponent(sqlPool, forcedFilter.UserParams, forcedFilter.CurrentSessionForcedFilters.ToXML());
            // Gives the filter the FROM clause, so the generated condition can refer to the vd
            // alias used in _GetQuery.
            filter.FilterQuery("FROM vendeur AS vd");

            // When the profile yields an empty SQLFilter, _GetQuery falls back to the unfiltered,
            // ordered query.
            SQLDirectReader loadFromReader = new SQLDirectReader(sqlPool, _GetQuery(filter.SQLFilter));
            loadFromReader.ContextData = magasins;
            loadFromReader.ContextReturnData = loadedVendeurs;
            loadFromReader.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loadFromReader.Execute(LoadingTraitment);

            return new InfosVendeurs(loadedVendeurs);
        }

        /// <summary>
        /// Shared by every loader. The shops travel in through ContextData and the list comes back
        /// through ContextReturnData, because the static handler receives only the reader and the
        /// result. The list is filled during Execute and is wrapped only after Execute has run.
        /// </summary>
        private static InfosVendeurs CreateFromBase(ProgressTraitment LoadingTraitment, SQLDirectReader loadFromReader, InfosMagasins magasins)
        {
            var loadedVendeurs = new List<InfosVendeur>();

            loadFromReader.ContextData = magasins;
            loadFromReader.ContextReturnData = loadedVendeurs;
            loadFromReader.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loadFromReader.Execute(LoadingTraitment);

            return new InfosVendeurs(loadedVendeurs);
        }

        /// <summary>
        /// Loads the full table through the pool, then lets the collection pick the requested
        /// numbers.
        /// </summary>
        public static InfosVendeur[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, InfosMagasins magasins, params string[] Nos)
        {
            return CreateFromBase(LoadingTraitment, SqlPool, magasins).GetByNos(Nos);
        }

        public static InfosVendeur CreateFromNo(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, InfosMagasins magasins, string No)
        {
            return CreateFromBase(LoadingTraitment, SqlConnection, magasins).GetByNo(No);
        }
        
        public static InfosVendeur[] CreateFromNos(ProgressTraitment LoadingTraitment, IDbConnection SqlConnection, InfosMagasins magasins, params string[] Nos)
        {
            return CreateFromBase(LoadingTraitment, SqlConnection, magasins).GetByNos(Nos);
        }

        private static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            //Iniatilisations
            InfosMagasins magasins = (InfosMagasins)Reader.ContextData;
            List<InfosVendeur> loadedVendeurs = (List<InfosVendeur>)Reader.ContextReturnData;

            //Chargements
            while (SqlDataResult.DataReader.Read())
            {
                // Called before each row is turned into an object, so a cancelled loading
                // treatment can take effect between rows.
                Reader.CancelCheck();
                loadedVendeurs.Add(InfosVendeur.CreateFromDataReader("vd", "p", "cvd", magasins, SqlDataResult.DataReader));
            }
        }

        /// <summary>
        /// Column names are rebuilt from the given aliases, so they must match the ones used with
        /// GetSqlFields for the same query.
        /// </summary>
        public static InfosVendeur CreateFromDataReader(string vendeur_alias, string pays_alias, string code_alias, InfosMagasins magasins, IDataReader DataReader)
        {
            InfosVendeur m = new InfosVendeur();
            m._NoVendeur = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_no_vendeur"));
            m._CodeVendeur = DataReader.GetInt32(DataReader.GetOrdinal(vendeur_alias + "_code_vendeur"));
            m._Nom = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_nom"));
            m._Prenom = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_prenom"));
            m._Adresse1 = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_adresse1"));
            m._Adresse2 = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_adresse2"));
            m._Adresse3 = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_adresse3"));
            m._CP = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_code_postal"));
            m._Tel1 = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_tel1"));
            m._Tel2 = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_tel2"));
            m._Ville = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_ville"));
            m._EMail = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_mail1"));
            m._Info = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_info"));
            m._CodeEAN = DataReader.GetString(DataReader.GetOrdinal(code_alias + "_code"));
            m._EnQuarantaine = DataReader.GetBoolean(DataReader.GetOrdinal(vendeur_alias + "_quarantaine"));
            // The country is read from the same row, using its own alias prefix.
            m._Pays = InfosPays.CreateFromDataReader(pays_alias, DataReader);
            string m_no_magasin = DataReader.GetString(DataReader.GetOrdinal(vendeur_alias + "_no_magasin"));
            // An empty or null shop number leaves Magasin null. Otherwise the number is looked up
            // in the given shops collection.
            if (m_no_magasin != "" && m_no_magasin != null) m._Magasin = magasins.GetByNo(m_no_magasin);
            else m._Magasin = null;

            // Turns a null code value into "", so CodeEANVendeur can be used as a string without a
            // null test.
            if (m._CodeEAN == null) m._CodeEAN = "";
            return m;
        }
        #endregion

        #region Base
        public string ToString(TemplateObjet.ParamsControl.IParamsValues UserParam)
        {
            // Passes the code, last name and first name in that order, and the formatting
            // procedure decides the layout from the user's parameters.
            return ProcedureFormatage.NomVendeur(UserParam, new string[] { _CodeVendeur.ToString(), _Nom, _Prenom });
        }

        public bool IsSameEntity(InfosVendeur otherVendeur)
        {
            // Two objects are the same salesperson when their numbers match, even if their other
            // fields differ, and a null argument never matches.
            if (otherVendeur == null || otherVendeur._NoVendeur != this._NoVendeur) return false;
            else return true;
        }
        #endregion
    }
}
