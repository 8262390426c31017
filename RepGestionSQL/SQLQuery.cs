using System;
using System.Collections.Generic;
using System.Text;
using LoadResources;

namespace RepGestionSQL
{
    /// <summary>
    /// Class contenant les infos sur une requete SQL
    /// </summary>
    public class SQLQuery
    {
        public static void ReloadTitles()
        {
            DefaultQueryTitle = LoadPack.Translate("Collecte et traitement d'informations");
            DefaultQueryExplain = LoadPack.Translate("Le programme explore votre base de données afin de collecter toutes" +
                              " les informations nécessaires puis les mets en forme, veuillez patienter...");
        }
        /// <summary>
        /// Set by the static constructor and reset by ReloadTitles, so queries created after a
        /// language change get the new default texts.
        /// </summary>
        static string DefaultQueryTitle;
        static string DefaultQueryExplain;

        static SQLQuery()
        {
            ReloadTitles();
        }

        /// <summary>
        /// Identifiant unique de la requete
        /// </summary>
        public readonly int UID = 0;

        /// <summary>
        /// Text de injection SQL proprement dit
        /// </summary>
        readonly string _Query = "";

        /// <summary>
        /// Text de injection SQL proprement dit
        /// </summary>
        public virtual string Query
        {
            get
            {
                return _Query;
            }
        }

        /// <summary>
        /// Type de l'injection SQL a preparer
        /// </summary>
        public TypeQuery Type = TypeQuery.Query;

        /// <summary>
        /// Titre associe a cette requete
        /// </summary>
        public readonly string Title = DefaultQueryTitle;

        /// <summary>
        /// Explication rapide de cette requete
        /// </summary>
        public readonly string Explain = DefaultQueryExplain;
        
        public SQLQuery(int UID, string Query)
        {
            this.UID = UID;
            _Query = Query;
        }
        public SQLQuery(int UID, TypeQuery Type, string Query)
        {
            this.UID = UID;
            _Query = Query;
            this.Type = Type;
        }
        public SQLQuery(int UID, TypeQuery Type, string Query, string Title)
        {
            this.UID = UID;
            _Query = Query;
            this.Type = Type;
            this.Title = Title;
        }
        public SQLQuery(int UID, TypeQuery Type, string Query, string Title, string Explain)
        {
            this.UID = UID;
            _Query = Query;
            this.Type = Type;
            this.Title = Title;
            this.Explain = Explain;
        }
        public SQLQuery(int UID, string Query, string Title)
        {
            this.UID = UID;
            _Query = Query;
            this.Title = Title;
        }
        public SQLQuery(int UID, string Query, string Title, string Explain)
        {
            this.UID = UID;
            _Query = Query;
            this.Title = Title;
            this.Explain = Explain;
        }

        public override string ToString()
        {
            return this.Query;
        }

        /// <summary>
        /// Génère le bon nombre de requetes possibles en fonction des possibles valeurs de la requette spécifiées.
        /// </summary>
        /// <param name="Query">Query type avec {0} à la place de la clause de filtre</param>
        /// <param name="WhereField">Champ filtré</param>
        /// <param name="PossiblesValues">Valeurs possibles du champ filtré</param>
        /// <returns>Requetes générées</returns>
        public static SQLQuery[] GetQueriesForWhere(string Query, string WhereField, IEnumerable<object> PossiblesValues)
        {
            List<SQLQuery> Queries = new List<SQLQuery>();
            // Computed but never used; the batch size depends only on the length of the IN clause.
            int WhereMax = Query.Length;

            StringBuilder BWhere = new StringBuilder();
            foreach (object o in PossiblesValues)
            {
                if (BWhere.Length == 0)
                {
                    BWhere.Append(WhereField);
                    BWhere.Append(" IN (");

                    BWhere.Append("'");
                    // Each value is quoted as a string and inner quotes are doubled (O'Neil
                    // becomes 'O''Neil'), so numeric columns are compared through implicit
                    // conversion.
                    BWhere.Append(Convert.ToString(o).Replace("'", "''"));
                    BWhere.Append("'");
                }
                else
                {
                    BWhere.Append(",'");
                    BWhere.Append(Convert.ToString(o).Replace("'", "''"));
                    BWhere.Append("'");
                }

                // A batch is closed once the clause passes 10,000 characters, so one clause may go
                // over that by the length of a single value. For example, 2,000 values of about 8
                // characters each become 2 queries.
                if (BWhere.Length > 10000)
                {
                    BWhere.Append(")");
                    Queries.Add(new SQLQuery(0, string.Format(Query, BWhere.ToString())));
                    BWhere = new StringBuilder();
                }
            }
            BWhere.Append(")");
            // The builder holds only ")" when there were no values, or when the last batch was
            // just flushed, so no empty IN () query is produced. An empty input gives an empty
            // array.
            if (BWhere.ToString() != ")") Queries.Add(new SQLQuery(0, string.Format(Query, BWhere.ToString())));

            return Queries.ToArray();
        }
    }
}
