using System;
using System.Collections.Generic;

using System.Text;
using RepGestionSQL;
using TemplateObjet;
using Filters;
using TemplateObjet.ParamsControl;
using TemplateObjet.API;
using DalvaFen;

namespace InfosReaders
{
    /// <summary>
    /// Classe qui compile les informations issues d'une collection en SQL
    /// </summary>
    public class InfosCollection : IInfosReader
    {
        /// <summary>
        /// No de la Collection
        /// </summary>
        public string NoCollection { get { return _NoCollection; } }
        private string _NoCollection = "";
        /// <summary>
        /// Libelle de la collection
        /// </summary>
        public string Libelle { get { return _Libelle; } }
        private string _Libelle = "";
        /// <summary>
        /// Date de début de vente
        /// </summary>
        public DateTime DateDebut { get { return _DateDebut; } }
        /// <summary>
        /// Defaults to the time of construction, so Empty carries the current date rather than a
        /// fixed value.
        /// </summary>
        private DateTime _DateDebut = System.DateTime.Now;

        private InfosCollection() { }

        /// <summary>
        /// Retourne la liste des champs identifiés par leur alias.
        /// </summary>
        /// <param name="collection_alias">Alias de la table dans la requete</param>
        /// <returns></returns>
        public static string GetSqlFields(string collection_alias)
        {
            // Same "<alias>_<column>" convention as the season fields; the start date is read back
            // as a string and parsed by StringSQL.FromSQLDateTime.
            return string.Format("{0}.no_collection AS {0}_no_collection, {0}.libelle AS {0}_libelle, UPPER({0}.date_debut) AS {0}_date_debut ", collection_alias);
        }

        /// <summary>
        /// Retourne les informations sur une collection
        /// </summary>
        /// <param name="LoadingTraitment">Processus de traitement</param>
        /// <param name="SqlPool">Pool de connections</param>
        /// <param name="No">Numéro de la collection</param>
        /// <returns></returns>
        public static InfosCollection CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            InfosCollection[] arts = CreateFromNos(LoadingTraitment, SqlPool, No);
            // Returns null, not Empty, when no collection matches; only the first row is kept.
            if (arts.Length < 1) return null;
            else return arts[0];
        }

        private static string _GetQuery(string Where)
        {
            // The IN list comes from StringSQL.GenerationIN; the alias "c" must match the one read
            // back in loadFromNo_DatasTraitment.
            return "SELECT " + InfosCollection.GetSqlFields("c") + " FROM collection AS c WHERE no_collection IN (" + Where + ")";
        }


        /// <summary>
        /// Retourne les informations sur des collections
        /// </summary>
        /// <param name="LoadingTraitment">Processus de traitement</param>
        /// <param name="SqlPool">Pool de connections</param>
        /// <param name="Nos">Numéro des collection</param>
        /// <returns></returns>
        public static InfosCollection[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            SQLDirectReader loader = new SQLDirectReader(SqlPool, _GetQuery(StringSQL.GenerationIN(Nos)));
            List<InfosCollection> res = new List<InfosCollection>();
            loader.ContextData = res;
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loader.Execute(LoadingTraitment);
            return res.ToArray();
        }

        /// <summary>
        /// Retourne les informations sur une collection
        /// </summary>
        /// <param name="LoadingTraitment">Processus de traitement</param>
        /// <param name="SqlConnection">Connection sql déjà ouverte</param>
        /// <param name="No">Numéro de la collection</param>
        /// <returns></returns>
        public static InfosCollection CreateFromNo(ProgressTraitment LoadingTraitment, System.Data.IDbConnection SqlConnection, string No)
        {
            InfosCollection[] coll = CreateFromNos(LoadingTraitment, SqlConnection, No);
            if (coll.Length < 1) return null;
            else return coll[0];
        }


        /// <summary>
        /// Retourne les informations sur des collections
        /// </summary>
        /// <param name="LoadingTraitment">Processus de traitement</param>
        /// <param name="SqlConnection">Connection déjà ouverte</param>
        /// <param name="Nos">Numéro des collection</param>
        /// <returns></returns>
        public static InfosCollection[] CreateFromNos(ProgressTraitment LoadingTraitment, System.Data.IDbConnection SqlConnection, params string[] Nos)
        {
            SQLDirectReader loader = new SQLDirectReader(SqlConnection, _GetQuery(StringSQL.GenerationIN(Nos)));
            List<InfosCollection> res = new List<InfosCollection>();
            loader.ContextData = res;
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loader.Execute(LoadingTraitment);
            return res.ToArray();
        }

        /// <summary>
        /// Result list passed through ContextData, set by both CreateFromNos overloads before
        /// Execute.
        /// </summary>
        static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosCollection> arts = (List<InfosCollection>)Reader.ContextData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                arts.Add(InfosCollection.CreateFromDataReader("c", SqlDataResult.DataReader));
            }
        }

        /// <summary>
        /// Crée les informations sur un Collection depuis un data reader
        /// </summary>
        /// <param name="collection_alias">Alias sur les champs</param>
        /// <param name="DataReader">Résultat requete SQL</param>
        /// <returns></returns>
        public static InfosCollection CreateFromDataReader(string collection_alias, System.Data.IDataReader DataReader)
        {
            InfosCollection Res = new InfosCollection();
            Res._NoCollection = DataReader.GetString(DataReader.GetOrdinal(collection_alias + "_no_collection"));
            Res._Libelle = DataReader.GetString(DataReader.GetOrdinal(collection_alias + "_libelle"));
            // The date arrives as text, so a NULL date throws in GetString before any parsing.
            Res._DateDebut = StringSQL.FromSQLDateTime(DataReader.GetString(DataReader.GetOrdinal(collection_alias + "_date_debut")));
            return Res;
        }

        /// <summary>
        /// Instance vide pour valeur par défaut
        /// </summary>
        public static InfosCollection Empty { get { return new InfosCollection(); } }

        /// <summary>
        /// Retourne l'écriture de l'objet suivit des paramètres utilisateurs en fonction des informations déjà chargées en mémoire
        /// </summary>
        /// <param name="UserParam">Paramètres utilisateur</param>
        /// <returns></returns>
        public string ToString(IParamsValues UserParam)
        {
            // Only the label is shown; UserParam is not used.
            return FormatString.Style(_Libelle);
        }
    }
}
