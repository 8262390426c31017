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
    /// Classe qui compile les informations issues d'une saison en SQL
    /// </summary>
    public class InfosSaison : IInfosReader
    {
        /// <summary>
        /// No de la saison
        /// </summary>
        public string NoSaison { get { return _NoSaison; } }
        private string _NoSaison = "";
        /// <summary>
        /// Libelle de la saison
        /// </summary>
        public string Libelle { get { return _Libelle; } }
        private string _Libelle = "";

        /// <summary>
        /// Private so instances come only from the factories or Empty, which keep both fields
        /// non-null.
        /// </summary>
        private InfosSaison() { }

        /// <summary>
        /// Retourne la liste des champs identifiés par leur alias.
        /// </summary>
        /// <param name="saison_alias">Alias de la table dans la requete</param>
        /// <returns></returns>
        public static string GetSqlFields(string saison_alias)
        {
            // Each column is aliased as "<alias>_<column>", so several tables can share one query
            // and CreateFromDataReader finds them by that prefix; the alias passed here must match
            // the one given to CreateFromDataReader.
            return string.Format("{0}.no_saison AS {0}_no_saison, {0}.libelle AS {0}_libelle ", saison_alias);
        }

        /// <summary>
        /// Retourne les informations sur une saison
        /// </summary>
        /// <param name="LoadingTraitment">Processus de traitement</param>
        /// <param name="SqlPool">Pool de connections</param>
        /// <param name="No">Numéro de la saison</param>
        /// <returns></returns>
        public static InfosSaison CreateFromNo(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string No)
        {
            InfosSaison[] arts = CreateFromNos(LoadingTraitment, SqlPool, No);
            // Returns null, not Empty, when no season matches; if several rows came back, only the
            // first is kept.
            if (arts.Length < 1) return null;
            else return arts[0];
        }

        private static string _GetQuery(string Where)
        {
            // The IN list is built by StringSQL.GenerationIN and pasted as is; the alias "s" must
            // stay in step with the one read back in loadFromNo_DatasTraitment.
            return "SELECT " + InfosSaison.GetSqlFields("s") + " FROM saison AS s WHERE no_saison IN (" + Where + ")";
        }
        private static string _GetQueryFromRFS(string Where)
        {
            // The sub-family number is quoted inline with single quotes doubled, so a quote in it
            // stays part of the value; null becomes an empty string and then matches no row.
            return "SELECT " + InfosSaison.GetSqlFields("s") + " FROM saison AS s LEFT JOIN sous_famille AS sf ON (s.no_saison = sf.no_saison) WHERE sf.no_sous_famille = '" + (Where ?? "").Replace("'", "''") + "'";
        }


        /// <summary>
        /// Retourne les informations sur des saisons
        /// </summary>
        /// <param name="LoadingTraitment">Processus de traitement</param>
        /// <param name="SqlPool">Pool de connections</param>
        /// <param name="Nos">Numéro des saisons</param>
        /// <returns></returns>
        public static InfosSaison[] CreateFromNos(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, params string[] Nos)
        {
            SQLDirectReader loader = new SQLDirectReader(SqlPool, _GetQuery(StringSQL.GenerationIN(Nos)));
            List<InfosSaison> res = new List<InfosSaison>();
            loader.ContextData = res;
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loader.Execute(LoadingTraitment);
            return res.ToArray();
        }

        /// <summary>
        /// Retourne les informations sur une saison
        /// </summary>
        /// <param name="LoadingTraitment">Processus de traitement</param>
        /// <param name="SqlConnection">Connection sql déjà ouverte</param>
        /// <param name="No">Numéro de la saison</param>
        /// <returns></returns>
        public static InfosSaison CreateFromNo(ProgressTraitment LoadingTraitment, System.Data.IDbConnection SqlConnection, string No)
        {
            InfosSaison[] coll = CreateFromNos(LoadingTraitment, SqlConnection, No);
            if (coll.Length < 1) return null;
            else return coll[0];
        }


        /// <summary>
        /// Retourne les informations sur des saisons
        /// </summary>
        /// <param name="LoadingTraitment">Processus de traitement</param>
        /// <param name="SqlConnection">Connection déjà ouverte</param>
        /// <param name="Nos">Numéro des saisons</param>
        /// <returns></returns>
        public static InfosSaison[] CreateFromNos(ProgressTraitment LoadingTraitment, System.Data.IDbConnection SqlConnection, params string[] Nos)
        {
            SQLDirectReader loader = new SQLDirectReader(SqlConnection, _GetQuery(StringSQL.GenerationIN(Nos)));
            List<InfosSaison> res = new List<InfosSaison>();
            loader.ContextData = res;
            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNo_DatasTraitment);
            loader.Execute(LoadingTraitment);
            return res.ToArray();
        }

        /// <summary>
        /// Shared handler for both CreateFromNos overloads: the result list travels through
        /// ContextData, so it must be set before Execute runs.
        /// </summary>
        static void loadFromNo_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<InfosSaison> arts = (List<InfosSaison>)Reader.ContextData;
            while (SqlDataResult.DataReader.Read())
            {
                // Checked on every row so a cancelled loading process stops in the middle of a
                // large result.
                Reader.CancelCheck();
                arts.Add(InfosSaison.CreateFromDataReader("s", SqlDataResult.DataReader));
            }
        }

        /// <summary>
        /// Crée les informations sur une saison depuis un data reader
        /// </summary>
        /// <param name="saison_alias">Alias sur les champs</param>
        /// <param name="DataReader">Résultat requete SQL</param>
        /// <returns></returns>
        public static InfosSaison CreateFromDataReader(string saison_alias, System.Data.IDataReader DataReader)
        {
            InfosSaison Res = new InfosSaison();
            // GetString throws on a NULL column, so both number and label must be non-null in the
            // table.
            Res._NoSaison = DataReader.GetString(DataReader.GetOrdinal(saison_alias + "_no_saison"));
            Res._Libelle = DataReader.GetString(DataReader.GetOrdinal(saison_alias + "_libelle"));
            return Res;
        }

        public static InfosSaison CreateFromNoRFS(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string NoRFS)
        {
            // No ContextData is set here; the result comes back through ContextReturnData instead.
            SQLDirectReader loader = new SQLDirectReader(SqlPool, _GetQueryFromRFS(NoRFS));

            loader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(loadFromNoRFS_DatasTraitment);
            loader.Execute(LoadingTraitment);
            // Null when the sub-family has no season; the cast assumes the handler is the only
            // writer of ContextReturnData.
            return (InfosSaison)loader.ContextReturnData;
        }

        static void loadFromNoRFS_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // Each row overwrites the previous one, so with several matching rows the last one
                // read wins.
                Reader.ContextReturnData=InfosSaison.CreateFromDataReader("s", SqlDataResult.DataReader);
            }
        }

        /// <summary>
        /// Instance vide pour valeur par défaut
        /// </summary>
        public static InfosSaison Empty { get { return new InfosSaison(); } }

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
