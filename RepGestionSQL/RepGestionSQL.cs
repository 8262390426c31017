using DalvaFen;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Text;
using System.Data;

namespace RepGestionSQL
{
    /// <summary>
    /// Requête évoluée pour le chargement de données
    /// </summary>
    public class SQLSelectQuery : SQLQuery
    {
        /// <summary>
        /// Identifiants réservés des requêtes particulières
        /// </summary>
        public static class SpecialFields
        {
            /// <summary>
            /// Requête construite par ManagedReports, qui place ses titres manquants en '¤'
            /// </summary>
            public const int MagicTitlesPolicy = -1;
        }

        /// <summary>
        /// Liste des fonctions agrégés de la base de données
        /// </summary>
        public static string[] Aggregates = new string[] { 
                "avg",
                "min",
                "max",
                "count",
                "array_accum",
                "bit_and",
                "bit_or",
                "bool_and",
                "bool_or",
                "every",
                "stddev",
                "sum",
                "variance"
            };

        /// <summary>
        /// Fills the lookup once per type before any field is classified, so later instances never
        /// rebuild it; names must stay lower case because field lowercases the expression before
        /// matching.
        /// </summary>
        static SQLSelectQuery()
        {
            foreach (var aggregateIdKeyPair in Aggregates)
	            _CacheAggregates.TryAdd(aggregateIdKeyPair, true);
        }

        /// <summary>Construction d'une requête de sélection</summary>
        /// <param name="UID">Identifiant de la requête</param>
        public SQLSelectQuery(int UID)
            : base(UID, TypeQuery.Query, "")
        {
        }

        /// <summary>
        /// Construit une requête de totalisation
        /// </summary>
        /// <param name="preservePlacing">Remplace les champs non agrégés par null pour conserver leur position</param>
        /// <returns>Retourne une requête d'agrégation (Avec champs agrégés uniquement) qui reprend la requête de base</returns>
        public SQLSelectQuery MakeTotalizationQuery(bool preservePlacing = false)
        {

            // Only the clauses copied here survive in the totals query; the select list is rebuilt
            // below from aggregate fields only, and GROUP BY is derived again from that new list.
            SQLSelectQuery result = new SQLSelectQuery(UID);
            result.HavingClause = HavingClause;
            // Copies the sort list so that sorting the totals query never shares list storage with
            // this query.
            result._OrderFields.AddRange(new System.Collections.Generic.List<field>(_OrderFields.ToArray()));
            result.SecondWhereClause = SecondWhereClause;
            result.FromClause = FromClause;
            result.WhereClause = WhereClause;
            result.Type = Type;
            result.Tag = Tag;
            result.FiltersClause = FiltersClause;

            foreach (field field in _SelectFields)
            {
                // Non-aggregate fields are dropped, or turned into null when preservePlacing is
                // set, so result column i still lines up with source column i.
                if (field.IsAggregate)
                    result.AddSelectField(field.FieldName);
                else
                    if (preservePlacing)
                        result.AddSelectField("null");
            }

            // Returns null only when this query has no select fields at all; with fields but no
            // aggregates and no preservePlacing the result has an empty select list.
            if (_SelectFields.Count > 0)
                return result;

            return null;
        }

        /// <summary>
        /// Ajoute un champ pour le select (Ne pas mettre de virgule)
        /// </summary>
        /// <param name="Fields">Nom des colonnes</param>
        public void AddSelectField(params string[] Fields)
        {
            foreach (string field in Fields)
                _SelectFields.Add(new field(field));

            // Clears every cached clause, because GROUP BY depends on both the select and sort
            // lists.
            Invalidate();
        }

        /// <summary>
        /// Ajoute un champ pour l'ordre de tri
        /// </summary>
        /// <param name="Fields">Liste des noms de champ</param>
        public void AddOrderByField(params string[] Fields)
        {
            foreach (string field in Fields)
                _OrderFields.Add(new field(field));

            Invalidate();
        }

        /// <summary>
        /// Nombre de champs demandés pour le select
        /// </summary>
        public int FieldCounts { get { return _SelectFields.Count; } }

        /// <summary>
        /// Remplace un champ de restitution
        /// </summary>
        /// <param name="index">Index du champ</param>
        /// <param name="ReplaceWith">Remplacer par le champ</param>
        public void ReplaceSelectField(int index, string ReplaceWith)
        {
            // An out-of-range index is ignored without error, yet the caches are still
            // invalidated.
            if (index < _SelectFields.Count && index >= 0)
                _SelectFields[index] = new field(ReplaceWith);

            Invalidate();
        }

        /// <summary>
        /// Copie de la liste des champs à sélectionner
        /// </summary>
        public string[] GetSelectFieldsCopy()
        {
            string[] result = new string[_SelectFields.Count];

            for (int i = 0; i < result.Length; i++)
                result[i] = _SelectFields[i].FieldName;

            return result;
        }

        /// <summary>Chaîne de sélection</summary>
        public string SelectClause
        {
            get
            {
                // Built once and cached until Invalidate; fields are joined with ", ", and an
                // empty list gives "".
                if (_SelectClause == null)
                {
                    System.Text.StringBuilder sb = new StringBuilder();

                    foreach (field @field in this._SelectFields)
                    {
                        sb.Append(", ");
                        sb.Append(@field.FieldName);
                    }

                    // Removes the leading ", " left by the loop, e.g. "a, b" instead of ", a, b".
                    if (sb.Length > 0)
                        sb.Remove(0, 2);

                    _SelectClause = sb.ToString();
                }

                return _SelectClause.ToString();
            }
        }
        /// <summary>Chaîne de sélection</summary>
        private string _SelectClause = null;

        /// <summary>Ordre de sélection des champs</summary>
        private readonly List<field> _SelectFields = new List<field>();

        /// <summary>Liste des fonctions agrégés de la base de données</summary>
        private static ConcurrentDictionary<string, bool> _CacheAggregates = new ConcurrentDictionary<string, bool>();

        /// <summary>Chaîne de source de données</summary>
        public string FromClause = "";

        /// <summary>Requête générée</summary>
        public override string Query
        {
            get
            {
                StringBuilder query = new StringBuilder();
                query.Append("SELECT ");
                query.Append(SelectClause);
                query.Append(" FROM ");
                query.Append(FromClause);

                StringBuilder Where = new StringBuilder();

                // Each non-empty condition is wrapped in parentheses before the AND joins, so an
                // OR inside one clause cannot bind across another, e.g. (x=1 OR y=2) AND (z=3).
                if (WhereClause != "")
                {
                    // Always false at this point, since the builder is new; kept the same as the
                    // two blocks below.
                    if (Where.Length > 0)
                        Where.Append(" AND ");

                    Where.Append("(");
                    Where.Append(WhereClause);
                    Where.Append(")");

                }

                if (SecondWhereClause != "")
                {
                    if (Where.Length > 0)
                        Where.Append(" AND ");

                    Where.Append("(");
                    Where.Append(SecondWhereClause);
                    Where.Append(")");
                }

                if (FiltersClause != "")
                {
                    if (Where.Length > 0)
                        Where.Append(" AND ");

                    Where.Append("(");
                    Where.Append(FiltersClause);
                    Where.Append(")");
                }
                if (Where.Length > 0)
                {
                    query.Append(" WHERE ");
                    query.Append(Where);
                    // Appends a newline after WHERE; the following clauses each start with a
                    // leading space, so they still parse.
                    query.AppendLine();
                }

                if (GroupByClause != "")
                {
                    query.Append(" GROUP BY ");
                    query.Append(GroupByClause);
                }

                if (HavingClause != "")
                {
                    query.Append(" HAVING ");
                    query.Append(HavingClause);
                }

                if (OrderByClause != "")
                {
                    query.Append(" ORDER BY ");
                    query.Append(OrderByClause);
                }

                return query.ToString();
            }
        }

        /// <summary>Clause d'orderby</summary>
        public string OrderByClause
        {
            get
            {
                // Same caching and ", " joining as SelectClause; cleared by Invalidate.
                if (_OrderByClause == null)
                {
                    System.Text.StringBuilder sb = new StringBuilder();

                    foreach (field @field in this._OrderFields)
                    {
                        sb.Append(", ");
                        sb.Append(@field.FieldName);
                    }

                    if (sb.Length > 0)
                        sb.Remove(0, 2);

                    _OrderByClause = sb.ToString();
                }

                return _OrderByClause.ToString();
            }
        }

        /// <summary>Champs de tri</summary>
        private readonly List<field> _OrderFields = new List<field>();

        /// <summary>Champs de tri</summary>
        public string _OrderByClause = null;

        /// <summary>Condition additionnelle de groupage</summary>
        public string HavingClause = "";

        /// <summary>Clause de group by</summary>
        public string GroupByClause
        {
            get
            {
                // GROUP BY is derived, never set: it is built only when at least one select field
                // is an aggregate, otherwise it stays "" and no GROUP BY is emitted.
                if (_GroupByClause == null)
                {
                    _GroupByClause = "";

                    bool needGroupByBuilding = false;

                    foreach (field @field in this._SelectFields)
                    {
                        if (@field.IsAggregate)
                        {
                            needGroupByBuilding = true;
                            break;
                        }
                    }

                    if (needGroupByBuilding)
                    {
                        System.Text.StringBuilder sb = new StringBuilder();
                        // Keys are trimmed and lowercased, so " A.x" and "a.x" count as one column
                        // and a sort field already in the select list is not grouped twice.
                        Dictionary<string, field> record = new Dictionary<string, field>();

                        foreach (field @field in this._SelectFields)
                        {
                            string key = @field.FieldName.Trim().ToLower();

                            if (!record.ContainsKey(key))
                                record.Add(key, @field);

                            // Select fields are checked before the duplicate test, so a repeated
                            // non-aggregate select field is appended every time it appears.
                            if (!@field.IsAggregate && !@field.IsConstant)
                            {
                                sb.Append(", ");
                                sb.Append(@field.FieldName);
                            }
                        }

                        // Sort columns must also be grouped once aggregation is present, so new
                        // non-aggregate, non-constant sort fields are added after the select ones.
                        foreach (field @field in this._OrderFields)
                        {
                            string key = @field.FieldName.Trim().ToLower();

                            if (!record.ContainsKey(key))
                            {
                                record.Add(key, @field);

                                if (!@field.IsAggregate && !@field.IsConstant)
                                {
                                    sb.Append(", ");
                                    sb.Append(@field.FieldName);
                                }
                            }
                        }

                        // Stays "" when every select field is an aggregate or constant, e.g.
                        // "count(*)" alone gives no GROUP BY.
                        if (needGroupByBuilding && sb.Length > 0)
                            _GroupByClause = sb.Remove(0, 2).ToString();
                    }
                }

                return _GroupByClause;
            }
        }
        /// <summary>Clause de groupage</summary>
        private string _GroupByClause = null;

        /// <summary>Where statement</summary>
        public string WhereClause = "";

        /// <summary>Where seconddaire</summary>
        public string SecondWhereClause = "";

        /// <summary>Objet associé à la requête</summary>
        public object Tag;

        /// <summary>Clause de filtrage dynamique</summary>
        public string FiltersClause = "";

        /// <summary>
        /// Enregistré d'un champ
        /// </summary>
        private struct field
        {
            /// <summary>
            /// Construction d'un champ
            /// </summary>
            /// <param name="FieldName">Expression de colonne</param>
            public field(string FieldName)
            {
                this.FieldName = FieldName;
                this.IsAggregate = false;
                this.IsConstant = false;

                // Lowercases and joins "sum (" into "sum(" so the function-name regex below and
                // the lower-case lookup both match.
                string sclean = FieldName.ToLower().Replace(" (", "(");
                
                // Strips leading parentheses so a wrapped expression like "(select ...)" is still
                // detected as a subquery.
                while (sclean.StartsWith("("))
                    sclean = sclean.Substring(1);

                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"'([^']*)'"
                    , System.Text.RegularExpressions.RegexOptions.Compiled);

                // Removes escaped quotes and then quoted literals, so a function name or dot
                // inside a string such as 'sum(a.b)' cannot change the classification.
                sclean = regex.Replace(sclean.Replace("\\'", ""), "");

                // A subquery is never treated as an aggregate; it falls through to the dot test
                // below.
                if (!sclean.StartsWith("select "))
                {
                    if (sclean.Contains("("))
                    {
                        bool hasFunction = false;
                        regex = new System.Text.RegularExpressions.Regex(@"(?<funcname>[a-z0-9_]+)\(", System.Text.RegularExpressions.RegexOptions.Compiled);

                        foreach (System.Text.RegularExpressions.Match match in regex.Matches(sclean))
                        {
                            hasFunction = true;
                            string funcName = match.Groups["funcname"].Value;

                            // The first known aggregate name wins, e.g. "round(sum(a.x))" is an
                            // aggregate through "sum".
                            if (_CacheAggregates.ContainsKey(funcName))
                            {
                                this.IsAggregate = true;
                                return;
                            }
                        }

                        // A call to a non-aggregate function is neither aggregate nor constant, so
                        // it is grouped.
                        if (hasFunction)
                        {
                            return;
                        }
                    }
                }

                // An expression with no dot (no table qualifier) is taken as a constant and left
                // out of GROUP BY, e.g. "null" or "1"; an unqualified column name is classified
                // the same way.
                if ((!sclean.Contains(".")))
                {
                    this.IsConstant = true;
                }
            }
            /// <summary>Nom de champ</summary>
            public string FieldName;
            /// <summary>
            /// Champ est une fonction d'agrégat statistique
            /// </summary>
            public readonly bool IsAggregate;
            /// <summary>
            /// Le champ est une constante
            /// </summary>
            public readonly bool IsConstant;
        }

        /// <summary>Invalide le cache de requête.</summary>
        public void Invalidate()
        {
            _SelectClause = null;
            _OrderByClause = null;
            _GroupByClause = null;
        }
    }

    /// <summary>Type de requête sql</summary>
    public enum TypeQuery
    {
        /// <summary>Requête querry paramètrée</summary>
        Query,
        /// <summary>Requête scalaire</summary>
        Scalar,
        /// <summary>Requête d'execution de commande</summary>
        NonQuery
    }

    /// <summary>
    /// Opération qui fige l'accès à la base SQL
    /// </summary>
    public enum SqlMaintenanceOperation
    {
        /// <summary>Aucune tâche exclusive en cours</summary>
        NonLocked = 0,
        /// <summary>Restauration de la base en cours</summary>
        [Description("Restauration de la base de données")]
        RestoringBase,
        /// <summary>Opération de maintenance en cours</summary>
        [Description("Maintenance de la base de données")]
        Maintenance,
        /// <summary>Conversion de la base de données</summary>
        [Description("Mise à jour du format de la base")]
        Conversion,
        /// <summary>Téléchargement de la base</summary>
        [Description("Téléchargement de la base")]
        DownloadingBase
    }
    
    /// <summary>Décrit les parties nécessitant une connexion SQL</summary>
    public interface ISqlConnectionUser
    {
        /// <summary>Connexion SQL</summary>
        IDbConnection SQLConnection { get; }
    }
}
