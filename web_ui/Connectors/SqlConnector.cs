/*
 * Loads list rows from SQL for the web UI. At init it builds one SELECT per source query in the
 * connector description and gives each data component a query number and a column position, with
 * its aggregate and optional window partition. A fetch first loads the ordered distinct join keys
 * once per cache lifetime. It then takes the requested page of keys, runs every prepared query
 * restricted to them with IN, and merges each result row into a per-key wrapper using the
 * component's aggregation. Totals run the same queries in totalization form over all rows into one
 * wrapper. One lock serializes fetching, invalidation and detail slot numbering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagedReports.Elements;
using RepGestionBase;
using RepMetier;
using RepGestionSQL;
using DalvaFen;
using System.Collections.Concurrent;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using VReport.Constantes;
using TemplateObjet;
using web_ui.Base;
using LoadResources;

namespace web_ui.Connectors
{
    public class SqlConnector : GenericConnector
    {
        /// <summary>
        /// Next free slot number for detail values, shared by all detailed components of the
        /// connector. It is reset when the key list is reloaded or the cache is invalidated.
        /// </summary>
        private int _MaxSubDataIndex = 0;
        /// <summary>
        /// Queries prepared by OnInit, one per source query that selects at least one field; each
        /// fetch runs all of them.
        /// </summary>
        private SQLSelectQuery[] _CompleteQueries = null;
        /// <summary>
        /// Guards fetching, cache invalidation and slot allocation in Merge. Monitor locks are
        /// reentrant, so Merge can lock again while OnFetchDatas already holds this lock.
        /// </summary>
        private readonly object _FetchSyncObj = new object();
		/// <summary>
		/// Distinct join keys of the whole list in display order, or null until the next fetch
		/// loads them.
		/// </summary>
		private List<object> _GoalsPrimaryKeys = null;

        public override int TotalRows
        {
            get
            {
				// Reads the field once into a local, so a concurrent InvalidateCache that sets it
				// to null cannot fail between the null check and Count. The result is -1 while no
				// key list is loaded.
				var gpk = _GoalsPrimaryKeys;
				if (gpk == null)
					return -1;
			    return gpk.Count;
            }
        }

        public SqlConnector(HTTPContext httpContext, ConnectorDesc listDescription) : this(httpContext.MetierEnv, httpContext.Session.ElementsLibrary, httpContext.ElementRights, listDescription) { }
        public SqlConnector(ContexteMetier context, EMElementLibrary library, EMElementsRightsCatalog.EMElementsRights libraryRights, ConnectorDesc listDescription) : base(context, library, libraryRights, listDescription) { }

        protected override GenericConnector.FieldDataComposante OnCreateComposante(FieldDataComposante primaryDefinition)
        {
            // Only components whose definition is Detailed get the value-to-slot dictionary that
            // Merge fills and GetElement reads with an indice.
            SqlFieldDataComposante fdc = new SqlFieldDataComposante(primaryDefinition);
            if (primaryDefinition.Parent.OriginalDefinition.Detailed)
                fdc.IndexByIndices = new ConcurrentDictionary<object, int>();
            return fdc;
        }

        public override void InvalidateCache()
        {
            // Clearing the key list makes the next OnFetchDatas run the key query again, and the
            // slot counter restarts with it.
            lock (_FetchSyncObj)
            {
                _MaxSubDataIndex = 0;
				_GoalsPrimaryKeys = null;
                base.InvalidateCache();
            }
        }


        #region classe imbriquée _SqlMetierDataWrapper

        /// <summary>
        /// Holds the merged values for one key: _Data has one cell per component at its DataIndex,
        /// and _IndicedData holds per-detail-value cells addressed by the slots in each component's
        /// IndexByIndices.
        /// </summary>
        private class SqlMetierDataWrapper : MetierData
        {
            private SqlConnector _ParentConnector;
            private object[] _Data;
            public object _Id;
            private List<object> _IndicedData = null;

            public SqlMetierDataWrapper(SqlConnector parentConnector, object id)
            {
                _ParentConnector = parentConnector;
                _Data = new object[parentConnector.DataComposantes.Count];
                _Id = id;
                if (parentConnector.DetailField != null)
                    _IndicedData = new List<object>();
            }

            /// <summary>
            /// Finds the component by property name; without an indice it returns the merged value,
            /// with one it maps the detail value to its slot. It returns null for an unknown
            /// property, a non-SQL component, an unseen detail value or a slot beyond what this row
            /// stored.
            /// </summary>
            public override object GetElement(string propriete, string sqlField = null, object indice = null)
            {
                FieldDataComposante field = null;
                if (_ParentConnector.DataComposantes.TryGetValue(propriete, out field))
                {
                    var sqlDef = field as SqlFieldDataComposante;
                    if (sqlDef != null)
                    {
                        if (indice == null)
                            return _Data[sqlDef.DataIndex];
                        else
                        {
                            int sid;
                            if (sqlDef.IndexByIndices.TryGetValue(indice, out sid))
                            {
                                if (_IndicedData != null && _IndicedData.Count > sid)
                                    return _IndicedData[sid];
                            }
                            return null;
                        }
                    }
                }
                return null;
            }

            public override object GetId()
            {
                return _Id;
            }

            /// <summary>
            /// Folds one result row into this wrapper. data holds the query's columns: 0 is the
            /// join key, 1 the detail value when a detail field exists, then each component at its
            /// SqlFieldIndex.
            /// </summary>
            public void Merge(SqlFieldDataComposante[] defs, object[] data)
            {
                foreach (var fdc in defs)
                {
                    // Components that got no column in any query keep index -1 and are never
                    // filled.
                    if (fdc.SqlFieldIndex < 0)
                        continue;
                    // Null and DBNull cells are skipped, so they never overwrite or combine with a
                    // value already merged.
                    if (data[fdc.SqlFieldIndex] == null) continue;
                    if (data[fdc.SqlFieldIndex] is System.DBNull) continue;

                    // The first non-null value is stored as it is; each later row is combined with
                    // it through the component's operation, for example Sum on Money turns 10 then
                    // 5 into 15.
                    if (_Data[fdc.DataIndex] == null)
                        _Data[fdc.DataIndex] = data[fdc.SqlFieldIndex];
                    else
                        _Data[fdc.DataIndex] = Operation(fdc.Operation, fdc.Element.Type, _Data[fdc.DataIndex], data[fdc.SqlFieldIndex]);
                    if (fdc.Parent.OriginalDefinition.Detailed && _ParentConnector.DetailField != null)
                    {
                        // Column 1 carries the detail value, because OnInit placed the detail
                        // field right after the join key.
                        var subIndice = data[1];
                        if (subIndice != null && !(subIndice is System.DBNull))
                        {
                            int sid = 0;
                            // Double-checked lookup: the common case of a known value takes no
                            // lock, and the second check under the lock stops two threads from
                            // giving one value two slots.
                            if (!fdc.IndexByIndices.TryGetValue(subIndice, out sid)) // déjà mergé, pas nécessaire de relocker
                            {
                                lock (_ParentConnector._FetchSyncObj)
                                {
                                    if (!fdc.IndexByIndices.TryGetValue(subIndice, out sid))
                                    {
                                        // Slots come from one counter across all detailed
                                        // components, so component A seeing "S" and "M" may get 0
                                        // and 1, and component B seeing "S" then gets 2; every
                                        // wrapper stores a slot at the same position.
                                        sid = _ParentConnector._MaxSubDataIndex++;
                                        fdc.IndexByIndices.TryAdd(subIndice, sid);
                                    }
                                }

                            }
                            // assure la taille du stockage
                            while (!(_IndicedData.Count > sid))
                                _IndicedData.Add(null);
                            // Per-detail cells are overwritten rather than combined, so for one
                            // key and one detail value the last row read wins.
                            _IndicedData[sid] = data[fdc.SqlFieldIndex];
                        }
                    }
                }
            }

            /// <summary>
            /// Combines two values of one component by its operation. Unique keeps the first.
            /// Booleans compare false below true, and Sum is logical OR. The decimal types support
            /// Avg, Max, Min and Sum. Any other type is compared as a culture-sensitive string,
            /// where Sum joins the two with ", ". Any pairing not listed returns null.
            /// </summary>
            protected static object Operation(DataOperation operation, VReport.Constantes.ElementFieldType type, object operand1, object operand2)
            {
                if (operation == DataOperation.Unique)
                    return operand1; // c'est obligatoirement les mêmes...
                switch (type)
                {
                    case ElementFieldType.Bool:
                        {
                            var bool1 = Convert.ToBoolean(operand1);
                            var bool2 = Convert.ToBoolean(operand2);
                            switch (operation)
                            {
                                case DataOperation.Max:
                                    if (bool1.CompareTo(bool2) > 0)
                                        return bool1;
                                    else
                                        return bool2;
                                case DataOperation.Min:
                                    if (bool1.CompareTo(bool2) < 0)
                                        return bool1;
                                    else
                                        return bool2;
                                case DataOperation.Sum:
                                    return bool1 || bool2;
                            }
                        }
                        break;
                    case ElementFieldType.Money:
                    case ElementFieldType.UnitPrice:
                    case ElementFieldType.Quantity:
                    case ElementFieldType.Percentage:
                    case ElementFieldType.Multiplic:
                        {
                            var dec1 = Convert.ToDecimal(operand1);
                            var dec2 = Convert.ToDecimal(operand2);
                            switch (operation)
                            {
                                case DataOperation.Avg:
                                    return (dec1 + dec2) / new decimal(2);
                                case DataOperation.Max:
                                    if (dec1.CompareTo(dec2) > 0)
                                        return dec1;
                                    else
                                        return dec2;
                                case DataOperation.Min:
                                    if (dec1.CompareTo(dec2) < 0)
                                        return dec1;
                                    else
                                        return dec2;
                                case DataOperation.Sum:
                                    return dec1 + dec2;
                            }
                        }
                        break;
                    default:
                        {
                            var str1 = Convert.ToString(operand1);
                            var str2 = Convert.ToString(operand2);
                            switch (operation)
                            {
                                case DataOperation.Max:
                                    if (str1.CompareTo(str2) > 0)
                                        return str1;
                                    else
                                        return str2;
                                case DataOperation.Min:
                                    if (str1.CompareTo(str2) < 0)
                                        return str1;
                                    else
                                        return str2;
                                case DataOperation.Sum:
                                    return str1 + ", " + str2;
                            }
                        }
                        break;
                }
                return null;
            }
        }

        #endregion

        private class SqlFieldDataComposante : GenericConnector.FieldDataComposante
        {
            /// <summary>
            /// Position of this component's column in its query's row, or -1 when no query selects
            /// it.
            /// </summary>
            public int SqlFieldIndex = -1;
            /// <summary>
            /// Number of the query that selects this component; the fetch code compares it with
            /// each query's UID.
            /// </summary>
            public int SqlQueryIndex = -1;
            /// <summary>
            /// Detail value to slot number; set only for Detailed components by OnCreateComposante.
            /// </summary>
            public ConcurrentDictionary<object, int> IndexByIndices = null;

            internal SqlFieldDataComposante(GenericConnector.FieldDataComposante originalComposante) : base(originalComposante) { }
        }

        /// <summary>
        /// Any mode other than Average, Maximum, Minimum or Sum maps to Unique, so the column is
        /// selected without an aggregate.
        /// </summary>
        public static DataOperation AggregatModeToDataOperation(VReportAgregatMode mode)
        {
            switch (mode)
            {
                case VReportAgregatMode.Average:
                    return DataOperation.Avg;
                case VReportAgregatMode.Maximum:
                    return DataOperation.Max;
                case VReportAgregatMode.Minimum:
                    return DataOperation.Min;
                case VReportAgregatMode.Sum:
                    return DataOperation.Sum;
                default:
                    return DataOperation.Unique;
            }
        }
        /// <summary>
        /// Wraps a SQL expression in the aggregate for the operation, for example Sum with "t.qte"
        /// gives "SUM(t.qte)". An empty or null argument yields the literal null. An operation not
        /// listed throws NotSupportedException.
        /// </summary>
        public static string GetSqlAggregate(DataOperation operation, string argument)
        {
            if (String.IsNullOrEmpty(argument))
                return "null";
            switch (operation)
            {
                case DataOperation.Unique:
                    return string.Format("{0}", argument);
                case DataOperation.Max:
                    return string.Format("MAX({0})", argument);
                case DataOperation.Min:
                    return string.Format("MIN({0})", argument);
                case DataOperation.Sum:
                    return string.Format("SUM({0})", argument);
                case DataOperation.Avg:
                    return string.Format("AVG({0})", argument);
                default:
                    throw new NotSupportedException(LoadPack.StringFormat("Méthode '{0}' de calcul de données inconnu", new object[] { operation }));
            }
        }
        /// <summary>
        /// Substitutes filter placeholders in the query text. Blocks of the form
        /// {{##FILTREn##text}} are handled first: the text is kept when filter n has a value and
        /// the block is removed otherwise. Bare ##FILTREn## markers are then replaced by the
        /// value's ToString or by NULL. Because of this order, the kept text may itself hold
        /// ##FILTREn## markers. For example, "{{##FILTRE2## AND x = ##FILTRE2##}}" with filter 2
        /// set to 5 becomes " AND x = 5".
        /// </summary>
        protected virtual string OnExecuteQuery(SQLSelectQuery query)
        {
            string s = query.Query;
            var autoFilterRegex = new Regex("\\{\\{##FILTRE(?<no>[0-9]+)##(?<c>[^\\}]*)\\}\\}", RegexOptions.Compiled);
            foreach (Match match in autoFilterRegex.Matches(s))
            {
                var val = GetAutoFilterData(Convert.ToInt32(match.Groups["no"].Value));
                if (val == null)
                    s = s.Replace(match.Value, "");
                else
                    s = s.Replace(match.Value, match.Groups["c"].Value);
            }
            autoFilterRegex = new Regex("##FILTRE(?<no>[0-9]+)##", RegexOptions.Compiled);
            foreach (Match match in autoFilterRegex.Matches(s))
            {
                var val = GetAutoFilterData(Convert.ToInt32(match.Groups["no"].Value));
                var strVal = "";
                if (val != null)
                    strVal = val.ToString();
                else
                    strVal = "NULL";
                s = s.Replace(match.Value, strVal);
                                
            }
            return s;
        }

        /// <summary>
        /// Builds one query per source query. Each query selects the join field at column 0, the
        /// detail field at column 1 when there is one, and then the components that belong to that
        /// source query.
        /// </summary>
        protected override void OnInit(ContexteMetier context, EMElementLibrary library, EMElementsRightsCatalog.EMElementsRights libraryRights)
        {
            InfoTables tables = context.Pool.BaseSchema;
            List<SQLSelectQuery> queries = new List<SQLSelectQuery>();
            foreach (ConnectorDesc.From fromQuery in GlobalDefinition.FromQueries)
            {
                int idx = 1; // gestion du pool sur aggregation, le sous indice commence au 2ème champ.
                if (DetailField != null) idx++;
                var cache = EMSQLField.PrepareEquivalentSQLFieldFor(fromQuery.Join);
                var query = new SQLSelectQuery(queries.Count);
                // Column 0 is the join key; fetches use it both to restrict rows with IN and to
                // find the wrapper for each row.
                query.AddSelectField(fromQuery.JoinField); // 0

                if (DetailField != null)
                {
                    query.AddSelectField(DetailField.Element.EquivalentSQLFieldFor(tables, "", cache)); // 1
                }

                query.FromClause = fromQuery.Join;
                if (fromQuery.Where != "" && fromQuery.Where != null)
                {
                    if (query.WhereClause != "") query.WhereClause += " AND ";
                    query.WhereClause += "(" + fromQuery.Where + ")";
                }

                foreach (var dc in DataComposantes.Values)
                {
                    var sqlDc = dc as SqlFieldDataComposante;
                    // A component with an empty RequestId is added to every query, and its indices
                    // end up pointing at the last query that selected it. A component tied to a
                    // RequestId is added only to the first matching query where it has no column
                    // yet.
                    if (sqlDc != null &&
                        (sqlDc.Parent.OriginalDefinition.RequestId == "" ||
                        sqlDc.Parent.OriginalDefinition.RequestId == fromQuery.Id && sqlDc.SqlFieldIndex < 0))
                    {
                        var element = sqlDc.Element;
                        if (element != null)
                        {
                            var sqlField = element.EquivalentSQLFieldFor(tables, "", cache);
                            if (sqlField != null && sqlField != "null")
                            {
                                // queries.Count equals the number given to this query's
                                // constructor, which is how fetches later pick this query's
                                // components.
                                sqlDc.SqlQueryIndex = queries.Count;
                                sqlDc.SqlFieldIndex = idx++;
                                if (sqlDc.Parent.Rights)
                                {
                                    var sqlSelectField = GetSqlAggregate(sqlDc.Operation, sqlField);
                                    // Windowed components become a window over the grouped
                                    // aggregate. For Sum on f windowed by a and b, the builder
                                    // goes ", a, b" to "a, b)" to " OVER(PARTITION BY a, b)" and
                                    // gives "SUM(SUM(f)) OVER(PARTITION BY a, b)"; Unique uses
                                    // MIN(MIN(f)) instead. If every partition expression is
                                    // skipped, the plain aggregate is kept.
                                    if (sqlDc.Parent.OriginalDefinition.WindowedBy != null && sqlDc.Parent.OriginalDefinition.WindowedBy.Length > 0)
                                    {
                                        var builder = new StringBuilder();
                                        foreach (var windowBy in sqlDc.Parent.OriginalDefinition.WindowedBy)
                                        {
                                            if (windowBy == null) continue;
                                            var sf = windowBy.Element as EMSQLElement;
                                            if (sf == null) continue;
                                            var eq = sf.EquivalentSQLFieldFor(tables, "", cache);
                                            if (eq != "null")
                                            {
                                                builder.Append(", ");
                                                builder.Append(eq);
                                            }
                                        }
                                        if (builder.Length > 0)
                                        {
                                            builder.Remove(0, 2);
                                            builder.Append(")");
                                            builder.Insert(0, " OVER(PARTITION BY ");
                                            if (sqlDc.Operation == DataOperation.Unique)
                                                builder.Insert(0, "MIN(MIN(" + sqlSelectField + "))");
                                            else
                                                builder.Insert(0, GetSqlAggregate(sqlDc.Operation, sqlSelectField));
                                            sqlSelectField = builder.ToString();
                                        }
                                    }
                                    query.AddSelectField(sqlSelectField);
                                }
                                else
                                    query.AddSelectField("null");
                            }
                        }
                    }
                }
                if (query.FieldCounts > 0)
                    queries.Add(query);
            }
            _CompleteQueries = queries.ToArray();
            base.OnInit(context, library, libraryRights);
        }

        /// <summary>
        /// Returns wrappers for keys start to start+len in the key list order; a negative len means
        /// all keys from start onward. The whole fetch runs under the lock on one pooled
        /// connection, which is released in finally.
        /// </summary>
        protected override List<MetierData> OnFetchDatas(ContexteMetier context, int start, int len)
        {
			List<MetierData> result = new List<MetierData>();
            lock (_FetchSyncObj)
            {
                var polledConnection = context.Pool.GetConnection(context.ProgressTraitment);
                try
                {
					if (_GoalsPrimaryKeys == null)
					{
						_GoalsPrimaryKeys = new List<object>();
						if (GlobalDefinition.FromQueries.Length > 0)
						{
							// A join field of "1" means the whole list is a single row, so the key
							// list is just the constant 1 and no key query runs.
							if (GlobalDefinition.FromQueries[0].JoinField == "1")
							{
								_GoalsPrimaryKeys.Add(1);
							}
							else
							{
								var query = GlobalDefinition.FromQueries[0];
								var queryFrom = new StringBuilder(query.Join);
								var query2 = new SQLSelectQuery(0);
								// Sort expressions are added to the select list as well as to
								// ORDER BY, because SELECT DISTINCT generally requires ORDER BY
								// expressions to appear in the select list.
								query2.AddSelectField("DISTINCT " + query.JoinField);
								if (SortingFields != null)
								{
									var cache = EMSQLField.PrepareEquivalentSQLFieldFor(query.Join);
									int cnt = 0;
									foreach (var order in SortingFields)
									{
										string strAsc = "";
										if (!order.Ascending) strAsc = " DESC";
										var sqlField = order.Element.EquivalentSQLFieldFor(context.Pool.BaseSchema, "", cache);
										if (sqlField != "null")
											if (order.LibQuerySelected == null)
											{
												query2.AddSelectField(sqlField);
												query2.AddOrderByField(sqlField + strAsc);
											}
											else
											{
												var id = "orderQuery" + cnt++;
												// A sort on a label query joins that query as a
												// subquery. The subquery is united with an all-null
												// row and matched on its ref column, then sorted on
												// ordre and libelle.
												queryFrom.Append(" LEFT JOIN (SELECT null AS ref, null AS ordre, null AS libelle UNION (");
												queryFrom.Append(order.LibQuerySelected.SQLQuery);
												queryFrom.Append(")) AS ");
												queryFrom.Append(id);
												queryFrom.Append(" ON (");
												queryFrom.Append(id);
												queryFrom.Append(".ref = ");
												queryFrom.Append(sqlField);
												queryFrom.Append(")");
												query2.AddSelectField(id + ".ordre");
												query2.AddSelectField(id + ".libelle");
												query2.AddOrderByField(id + ".ordre" + strAsc);
												query2.AddOrderByField(id + ".libelle" + strAsc);
											}
									}
								}
								query2.FromClause = queryFrom.ToString();
								if (query.Where != null)
									query2.WhereClause = query.Where;
								// The join field is the last sort key, so keys with equal sort
								// values still come out in a stable order.
								query2.AddOrderByField(query.JoinField);
								var reader = new SQLDirectReader(polledConnection, OnExecuteQuery(query2));
								var seenKeys = new HashSet<object>();
								reader.DatasTraitment += (_reader, readerResult) =>
								{
									while (readerResult.DataReader.Read())
									{
										var key = readerResult.DataReader.GetValue(0);
										// Because of the extra sort columns, one key can appear on
										// several rows; only its first, best-sorted occurrence is
										// kept, which preserves the order.
										if (seenKeys.Add(key))
											_GoalsPrimaryKeys.Add(key);
									}
								};
								reader.Execute(context.ProgressTraitment);
							}
						}
						// A new key list restarts detail slot numbering for the wrappers built
						// from it.
						_MaxSubDataIndex = 0;
					}

                    var max = _GoalsPrimaryKeys.Count;
                    // The page is clipped to the list, for example 120 keys with start 100 and len
                    // 50 gives keys 100 to 119. A start past the end gives no wrappers.
                    if (len >= 0 && max > start + len)
                        max = start + len;

                    var loadedDataIndexed = new Dictionary<object, SqlMetierDataWrapper>();
                    for (var i = start; i < max; i++)
                    {
                        var item = _GoalsPrimaryKeys[i];
                        var mdw = new SqlMetierDataWrapper(this, item);
                        result.Add(mdw);
                        loadedDataIndexed.Add(item, mdw);
                    }

                    string inClause;
                    if (loadedDataIndexed.Keys.Count == 0)
                        inClause = " IN (NULL)";
                    else
                        inClause = " IN " + StringSQL.GenerationIN(loadedDataIndexed.Keys, true, true);

                    foreach (var sqlQuery in _CompleteQueries)
                    {
                        var datas = new object[sqlQuery.FieldCounts];
                        // Each prepared query is restricted to the page's keys through its first
                        // select field, the join expression.
                        sqlQuery.SecondWhereClause = sqlQuery.GetSelectFieldsCopy()[0] + inClause;
                        var reader = new SQLDirectReader(polledConnection, OnExecuteQuery(sqlQuery));
                        reader.DatasTraitment += (r, results) =>
                        {
                            var defs = new List<SqlFieldDataComposante>();
                            foreach (var def in DataComposantes.Values)
                            {
                                var sdef = def as SqlFieldDataComposante;
                                if (sdef != null && sdef.SqlQueryIndex == sqlQuery.UID)
                                    defs.Add(sdef);
                            }
                            var defsArray = defs.ToArray();

                            // The datas array is reused for every row. A key may return several
                            // rows, for example one per detail value, and all of them are merged
                            // into the same wrapper; rows whose key is not in the page are
                            // ignored.
                            while (results.DataReader.Read())
                            {
                                results.DataReader.GetValues(datas);
                                if (datas[0] != null)
                                {
                                    if (loadedDataIndexed.ContainsKey(datas[0]))
                                        loadedDataIndexed[datas[0]].Merge(defsArray, datas);
                                }
                                // Each detail value read is declared through DeclareDetailsKey,
                                // including values from rows not merged into a wrapper.
                                if (DetailField != null)
                                    DeclareDetailsKey(results.DataReader.GetValue(1), true);
                            }
                        };
                        reader.Execute(context.ProgressTraitment);
                    }
                    // When the detail field is the no_libtaille column, every libtaille sharing a
                    // no_grille_taille with a declared key is also declared, passing false instead
                    // of true.
                    if (DetailField != null && GlobalDefinition.DetailBy != null && DetailField.Element.SQLField.SQLField.Contains("no_libtaille"))
                    {
                        var key = GetDetailsKeys();
                        // GetDetailsKeys returns a string placed inside IN (...); an empty string
                        // skips the extra query.
                        if (key != "")
                        {
                            var query = new SQLSelectQuery(0);
                            query.AddSelectField("libtaille.no_libtaille");
                            query.FromClause = "libtaille";
                            query.WhereClause = "libtaille.no_grille_taille IN (SELECT libtaille.no_grille_taille FROM libtaille WHERE libtaille.no_libtaille IN (" + key + "))";
                            var reader = new SQLDirectReader(polledConnection, query.Query);
                            reader.DatasTraitment += (_reader, readerResult) =>
                            {
                                while (readerResult.DataReader.Read())
                                {
                                    DeclareDetailsKey(readerResult.DataReader.GetValue(0), false);
                                }
                            };
                            reader.Execute(context.ProgressTraitment);
                        }
                    }
                }
                finally
                {
                    context.Pool.Delock(polledConnection);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one total row with id 0. Every row of every prepared query, in totalization form,
        /// is merged into that row with each component's own operation. Like fetches, it runs under
        /// the lock on a pooled connection.
        /// </summary>
        protected override MetierData OnFetchTotal(ContexteMetier context)
        {
            SqlMetierDataWrapper totalRow;
            lock (_FetchSyncObj)
            {
                var polledConnection = context.Pool.GetConnection(context.ProgressTraitment);
                try
                {
                    totalRow = new SqlMetierDataWrapper(this, 0);

                    foreach (var sqlQuery in _CompleteQueries)
                    {
                        var datas = new object[sqlQuery.FieldCounts];
                        var totalQuery = sqlQuery.MakeTotalizationQuery(true);
                        // The total covers every row of the list: the keys of the last page fetched
                        // (the rows are fetched after it, with the filters then set) are not kept.
                        totalQuery.SecondWhereClause = "";
                        // Puts the detail expression back at column 1, so Merge's data[1] and the
                        // detail declaration below read the detail value.
                        if (DetailField != null && DetailField.Element != null)
                            totalQuery.ReplaceSelectField(1, sqlQuery.GetSelectFieldsCopy()[1]);
                        var reader = new SQLDirectReader(polledConnection, OnExecuteQuery(totalQuery));

                        reader.DatasTraitment += (r, results) =>
                        {
                            var defs = new List<SqlFieldDataComposante>();
                            foreach (var def in DataComposantes.Values)
                            {
                                var sdef = def as SqlFieldDataComposante;
                                if (sdef != null && sdef.SqlQueryIndex == sqlQuery.UID)
                                    defs.Add(sdef);
                            }
                            var defsArray = defs.ToArray();

                            while (results.DataReader.Read())
                            {
                                results.DataReader.GetValues(datas);
                                totalRow.Merge(defsArray, datas);
                                if (DetailField != null)
                                {
                                    var subIdx = results.DataReader.GetValue(1);
                                    if (subIdx != null)
                                        DeclareDetailsKey(subIdx, true);
                                }
                            }
                        };
                        reader.Execute(context.ProgressTraitment);
                    }
                }
                finally
                {
                    context.Pool.Delock(polledConnection);
                }

                return totalRow;
            }
        }
    }
}
