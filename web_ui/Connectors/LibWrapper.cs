/*
 * Caches display labels (ElementLib) keyed by raw data values, filling them lazily from one SQL
 * query definition. Callers first Declare keys, which are stored with a null label meaning "not
 * loaded yet". LoadLibsNow gathers every pending key into one query with an IN list and writes the
 * returned labels back only into entries that are still pending. FetchLibelle returns null for
 * keys that were never declared and triggers a load for pending ones. FetchSortedLibs loads and
 * then returns every entry sorted by label.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using ManagedReports.Elements;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using static VReport.Configuration.ElementParameter;

namespace web_ui.Connectors
{
    /// <summary>
    /// Get Lib informations
    /// </summary>
    public class LibWrapper
    {
        /// <summary>
        /// When more than this many keys are pending, the collecting loop stops at 10001 and the
        /// query is run without a WHERE clause. All its rows are then matched against the declared
        /// keys.
        /// </summary>
        const int MaximumLibs = 10000;
        public readonly EMSQLQuery QueryDefinition = null;

        public class ElementLibWithKey
        {
            public ElementLib Libelle;
            public object Key = null;

            public ElementLibWithKey(object key,ElementLib elt)
            {
                Key = key;
                Libelle = elt;
            }

            public static int Sorter(ElementLibWithKey e1, ElementLibWithKey e2)
            {
                return ElementLib.Sorter(e1.Libelle, e2.Libelle);
            }
        }

        readonly ConcurrentDictionary<object, ElementLib> _Data = new ConcurrentDictionary<object, ElementLib>();
        
        public LibWrapper(EMSQLQuery queryDefinition)
        {
            QueryDefinition = queryDefinition;
        }

        /// <summary>
        /// Uses the first row-label query whose UID equals libUID, or the very first one when
        /// libUID is null. If none matches, QueryDefinition stays null.
        /// </summary>
        public LibWrapper(EMElement element, string libUID = null)
        {
            if (element.SQLGetRowLibs != null)
            {
                foreach (var q in element.SQLGetRowLibs)
                {
                    if (q.UID == libUID || libUID == null)
                    {
                        QueryDefinition = q;
                        break;
                    }
                }
            }
        }

        public void LoadLibsNow(ContexteMetier context)
        {
            //Charger les valeurs
            StringBuilder ids;
            int records;
            // Locking _Data means only one load builds and runs its query at a time.
            lock (_Data)
            {
                ids = new StringBuilder();
                records = 0;
                foreach (var v in _Data)
                {
                    // Only keys still waiting for a label are added to the IN list, each escaped
                    // and single-quoted.
                    if (v.Value == null)
                    {
                        ids.Append(",'");
                        ids.Append(FormatString.SqlEscape(Convert.ToString(v.Key)));
                        ids.Append("'");
                        records++;
                        if (records > MaximumLibs)
                        {
                            break;
                        }
                    }
                }

                if (ids.Length > 0)
                {
                    StringBuilder sql = new StringBuilder();
                    sql.Append(QueryDefinition.SQLQuery);
                    if (records <= MaximumLibs)
                    {
                        sql.Append(" WHERE ");
                        sql.Append(QueryDefinition.WhereField);
                        sql.Append(" IN (");
                        // Drops the leading comma, so keys 5 and 7 give ",'5','7'" and then
                        // "'5','7'".
                        sql.Append(ids.Remove(0, 1));
                        sql.Append(")");
                        ids = null;
                    }

                    var reader = new SQLDirectReader(context.Pool, sql.ToString());
                    reader.DatasTraitment += (sender, result) =>
                    {
                        while (result.DataReader.Read())
                        {
                            // Column 0 is the key, column 1 the value and column 2 the label text.
                            // A null, DBNull or empty value is replaced by the label.
                            string libelle = result.DataReader.GetString(2);
                            object value = result.DataReader.GetValue(1);
                            if (value == null || value is DBNull || (value is string && (String)value == ""))
                                value = libelle;
                            ElementLib r = new ElementLib(value, libelle);
                            // TryUpdate with comparand null fills only entries that are still
                            // pending. Rows for undeclared keys are ignored, and so are keys of a
                            // different type (a boxed int 5 does not equal the string "5").
                            _Data.TryUpdate(result.DataReader.GetValue(0), r,null);
                        }
                    };
                    reader.Execute(context.ProgressTraitment);
                }
            }
        }

        public void Declare(object no)
        {
            // Null keys are ignored. Re-declaring a key that already has a label leaves that label
            // unchanged.
            if(no != null)
                _Data.TryAdd(no, null);
        }

        public ElementLib FetchLibelle(ContexteMetier context,object data)
        {
            if (data == null)
                return null;

            ElementLib result;
            if (!_Data.TryGetValue(data, out result))
                return null;

            // A pending key triggers a load of all pending keys, not just this one. The result can
            // still be null if the query returned no row for it.
            if (result == null)
            {
                LoadLibsNow(context);
                if (!_Data.TryGetValue(data, out result))
                    return null;
            }

            return result;
        }

        public IEnumerable<ElementLibWithKey> FetchSortedLibs(ContexteMetier context)
        {
            LoadLibsNow(context);
            List<ElementLibWithKey> result = new List<ElementLibWithKey>();
            // Entries the load did not resolve are included with a null Libelle and passed to the
            // sorter as such.
            foreach (var v in _Data)
            {
                result.Add(new ElementLibWithKey(v.Key, v.Value));
            }
            result.Sort(ElementLibWithKey.Sorter);
            return result;
        }
    }
}
