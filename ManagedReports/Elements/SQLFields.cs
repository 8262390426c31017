using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using LoadResources;

namespace ManagedReports.Elements
{
    [System.Xml.Serialization.XmlInclude(typeof(LocalizableString))]
    [Serializable()]
    public class EMSQLElement : EMElement, IEMExportable
    {
        public EMSQLField SQLField = new EMSQLField();

        public EMSQLElement() { }

        /// <summary>Returns the tables necessary for the element</summary>
        public override string[] Tables
        {
            get { return SQLField.NeededTables; }
        }

        /// <summary>Retourne les SQLField d'un élément (casting automatique utilisé)</summary>
        public override EMSQLField[] SqlFields
        {
            get { return new EMSQLField[] { SQLField }; }
        }

        /// <summary>Retourne le type global de l'élement montrant ses propriétés</summary>
        /// <returns>Pour la classe EMElement surchargée : <para>0 = SQL, 1 = Opérationnel</para></returns>
        public override int GetBaseType()
        {
            // 0 marks an SQL element; operational elements return 1.
            return 0;
        }

        /// <summary>Crée un élément à partir de l'Xml passé en paramètre</summary>
        /// <param name="Xml">Chaine de données Xml</param>
        /// <returns>Elément séquentiel</returns>
        public static EMSQLElement FromXml(String Xml)
        {
            System.IO.StringReader OutStringReader = new System.IO.StringReader(Xml);
            try
            {
                System.Xml.Serialization.XmlSerializer Serializer = new System.Xml.Serialization.XmlSerializer(typeof(EMSQLElement));
                EMSQLElement Element = Serializer.Deserialize(OutStringReader) as EMSQLElement;
                return Element;
            }
            finally
            {
                OutStringReader.Close();
            }
        }


        /// <summary>Renvoit un clone de base depuis l'Xml (interface)</summary>
        /// <param name="Xml">Chaine de données Xml</param>
        /// <returns>Element correspondant</returns>
        public IEMExportable ImportFromXml(string Xml)
        {
            return EMSQLElement.FromXml(Xml);
        }

        /// <summary>Return equivalent value of the SQLField regarding InfoTables description in XML file describing database</summary>
        /// <param name="databaseSchema">Database schema, read from Xml schema found in RepInfos.Remanance.INSTORE</param>
        /// <param name="query">Query template</param>
        /// <returns>Technically equivalent field, "null" instead</returns>
        public string EquivalentSQLFieldFor(DalvaFen.InfoTables databaseSchema, string query = "", EMSQLField.EquivalentCache working = null)
        {
            return SQLField.EquivalentSQLFieldFor(databaseSchema, query, working);
        }

        public static EMSQLElement QuickCreateCustom(string sqlField, VReport.Constantes.ElementFieldType type, LString title, LString name, LString legend = null)
        {
            EMSQLElement Element = new EMSQLElement();
            Element.ElementClass = Constantes.EMElementClass.Misc;
            Element.Title = LocalizableString.FromLString(title);
            Element.Name = LocalizableString.FromLString(name);
            if (legend != null) Element.Legend = LocalizableString.FromLString(legend);
            Element.SQLField = new EMSQLField(sqlField);
            Element.Type = type;
            // The UID is built from a fresh GUID, so each custom element is distinct even with the
            // same field and title.
            Element.UID = "*CUSTOM/" + Guid.NewGuid().ToString("B") + "*/";

            return Element;
        }
    }

    [Serializable()]
    public class EMSQLField: ICloneable
    {
        private string _SQLForceTable = "";
        private string _SQLField = "";
        private string _SQLSubSelect = "";

        /// <summary>SQL ⇒ SQLField Name/Formula</summary>
        public String SQLField
        {
            get { return _SQLField; }
            // Setting any SQL part drops the cached table list so NeededTables is recomputed.
            set { _SQLField = value; _CacheSQLTables = null; }
        }

        /// <summary>SQL ⇒ Forced tables
        /// <example>tfil,tchr</example>
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public String SQLForceTable
        {
            get { return _SQLForceTable; }
            set { _SQLForceTable = value; _CacheSQLTables = null; }
        }

        /// <summary>SQL ⇒ SQLField SubSelect</summary>
        [System.ComponentModel.DefaultValue("")]
        public String SQLSubSelect 
        { 
            get { return _SQLSubSelect; }
            set { _SQLSubSelect = value; _CacheSQLTables = null; }
        }

        public EMSQLField() { }
        public EMSQLField(String sqlField)
        {
            _SQLField = sqlField;
        }

        public object Clone()
        {
            // The table cache is not copied; the clone rebuilds it on first use.
            return new EMSQLField() { _SQLField = _SQLField, _SQLForceTable = _SQLForceTable, _SQLSubSelect = _SQLSubSelect };
        }

        [NonSerialized]
        private string[] _CacheSQLTables = null;

        /// <summary>Returns true if SQLField contains aggregate functions</summary>
        public bool ContainsAgreggat
        {
            get
            {
                // Aggregates found only inside a "(SELECT" subquery do not count, since they do
                // not aggregate the outer query.
                int AfterSelect = _SQLField.IndexOf("(SELECT", StringComparison.CurrentCultureIgnoreCase);
                if (AfterSelect < 0) AfterSelect = int.MaxValue; //if not found..

                //check if it ends with aggregat func
                foreach (string func in DalvaFen.StringSQL.SQLAggregatFunc)
                {
                    // Matching is on "func(" anywhere before the subquery, so a column or function
                    // whose name ends with an aggregate name also matches.
                    int findIndex = _SQLField.IndexOf(func + "(", StringComparison.CurrentCultureIgnoreCase);
                    if (findIndex >= 0 && findIndex < AfterSelect) return true;
                }

                return false;
            }
        }

        private void _RecomputeCaches()
        {
            List<string> tablesNecessaires = new List<string>();

            // Forced tables come first, lowercased and deduplicated; "tfil, ,TCHR" gives
            // ["tfil","tchr"].
            if (_SQLForceTable != "") foreach (string clef in _SQLForceTable.ToLower().Split(','))
            {
                string tableForcee = clef.Trim();
                if (tableForcee == "") continue;
                if (!tablesNecessaires.Contains(tableForcee)) tablesNecessaires.Add(tableForcee);
            }

            // Any "word.column" or "word.*" is taken as table.column, so
            // "tfil.no_tfil+tchr.x" yields both "tfil" and "tchr".
            System.Text.RegularExpressions.MatchCollection mc = new System.Text.RegularExpressions.Regex(@"([a-z_0-9]+\.(?:\*|[a-z_0-9]+))",
                System.Text.RegularExpressions.RegexOptions.Compiled).Matches(_SQLField.ToLower());

            foreach (System.Text.RegularExpressions.Match correspondance in mc)
            {
                string match = correspondance.Value;
                string table = match.Substring(0, match.IndexOf('.')).ToLower();
                // Names starting with three underscores are skipped and never count as needed
                // tables.
                if (table.StartsWith("___")) continue; //ignore "___..."
                if (!tablesNecessaires.Contains(table)) tablesNecessaires.Add(table);
            }

            _CacheSQLTables = tablesNecessaires.ToArray();
        }

        /// <summary>Renvoit la liste des tables nécessitées pour ce champ</summary>
        public String[] NeededTables
        {
            get
            {
                    // The cache is cleared by every property setter, so the list always follows
                    // the current field, forced tables and subselect.
                    if (_CacheSQLTables == null) _RecomputeCaches();

                    return _CacheSQLTables;
            }
        }

        public bool IsSame(EMSQLField OtherObj)
        {
            // SQLForceTable is not compared, so fields differing only in forced tables count as
            // the same.
            if (_SQLField != OtherObj._SQLField) return false;
            if (_SQLSubSelect != OtherObj._SQLSubSelect) return false;
            return true;
        }

        public override string ToString()
        {
            return SQLField;
        }

        /// <summary>
        /// Replaces "table." by "alias." only where the table name starts a word, so "xtfil." is
        /// left alone when replacing "tfil.".
        /// </summary>
        internal static string ReplaceTable(string SQL, string Table, string Alias)
        {
            return System.Text.RegularExpressions.Regex.Replace(SQL,
                @"(?<![A-Za-z_0-9])" + System.Text.RegularExpressions.Regex.Escape(Table + "."), Alias.Replace("$", "$$") + ".");
        }

        public class EquivalentCache
        {
            internal OrderedDictionary _Tables = new OrderedDictionary();
        }

        public static EquivalentCache PrepareEquivalentSQLFieldFor(string query)
        {
            EquivalentCache cache = new EquivalentCache();

            Filters.Extractor.TableFromQuery[] Tables;
            // The extractor expects text starting with "from", so a bare table list like "tfil t
            // left join tchr c" gets the prefix added.
            if (query.TrimStart().StartsWith("from ", StringComparison.InvariantCultureIgnoreCase)) Tables = Filters.FilterComponent.ExtractTablesFromQuery(query);
            else Tables = Filters.FilterComponent.ExtractTablesFromQuery("from " + query);

            foreach (Filters.Extractor.TableFromQuery X in Tables)
            {
                // Only the first occurrence of a table is kept; a table joined twice maps to its
                // first alias.
                if (!cache._Tables.Contains(X.Table)) cache._Tables.Add(X.Table, X);
            }

            return cache;
        }
        
        public static EquivalentCache PrepareEquivalentSQLFieldForTables(IEnumerable<string> tables)
        {
            StringBuilder SB = new StringBuilder();
            SB.Append("FROM ");
            foreach (string X in tables)
            {
                SB.Append(X);
                // Yields "FROM a LEFT JOIN b LEFT JOIN ", with a trailing join, which is the form
                // passed on to the extractor.
                SB.Append(" LEFT JOIN ");
            }

            return PrepareEquivalentSQLFieldFor(SB.ToString());
        }

        /// <summary>Return equivalent value of the SQLField regarding InfoTables description in XML file describing database</summary>
        /// <param name="databaseSchema">Database schema, read from Xml schema found in RepInfos.Remanance.INSTORE</param>
        /// <param name="query">Query template</param>
        /// <returns>Technically equivalent field, "null" instead</returns>
        public string EquivalentSQLFieldFor(DalvaFen.InfoTables databaseSchema, string query = "", EquivalentCache working = null)
        {
            // With no usable cache the query is parsed on every call; callers handling many fields
            // against one query should build the cache once with PrepareEquivalentSQLFieldFor.
            if(working == null || working._Tables == null) working = PrepareEquivalentSQLFieldFor(query);

            string newSQLField = SQLField;
            // A subselect takes the place of the field formula, but the needed tables still come
            // from SQLField and SQLForceTable.
            if (SQLSubSelect != "") newSQLField = "(" + SQLSubSelect + ")";

            string preferedWithout = null;
            // When the field is exactly "<lasttable>.no_<lasttable>", e.g. "tfil.no_tfil", the key
            // column "no_tfil" may be taken from any query table that has that column, not only
            // from the table itself.
            if (NeededTables.Length > 0 && NeededTables[NeededTables.Length - 1] + ".no_" + NeededTables[NeededTables.Length - 1] == SQLField)
                preferedWithout = "no_" + NeededTables[NeededTables.Length - 1];

            // Every needed table must resolve to a query table or a column substitute; a single
            // unresolved table makes the whole result the literal string "null".
            foreach (string X in NeededTables) //for each used table
            {
                //do we have equivalent table in our query ?
                if (working._Tables.Contains(X))
                {
                    Filters.Extractor.TableFromQuery QT = working._Tables[X] as Filters.Extractor.TableFromQuery; //try using this one
                    if (QT.Alias != X) newSQLField = ReplaceTable(newSQLField, X, QT.Alias);
                } 
                else //can't link with a known table, get another one containing right fields (fil / contremarque) for example
                {
                    if (preferedWithout != null)
                    {
                        bool ableToReplace = false;
                        // Query tables are tried in query order, so the first one whose schema
                        // holds the key column wins.
                        foreach (System.Collections.DictionaryEntry de in working._Tables)
                        {
                            Filters.Extractor.TableFromQuery QT = de.Value as Filters.Extractor.TableFromQuery; //try using this one
                            DalvaFen.InfoTable IT = databaseSchema.ReturnObject(QT.Table);
                            if (IT != null)
                            {
                                if (IT.Champs.ReturnObject(preferedWithout) != null)
                                {
                                    newSQLField = newSQLField.Replace(X + "." + preferedWithout, QT.Alias + "." + preferedWithout);
                                    ableToReplace = true;
                                    break;
                                }
                            }
                        }
                        // "null" is returned as SQL text so callers can still put it into a select
                        // list.
                        if (!ableToReplace) return "null";
                    } else
                    {
                        System.Diagnostics.Debug.WriteLine("[" + SQLField + "]EquivalentSQLFieldFor(" + X + ") did not found equivalent, returning null.");
                        return "null";
                    }
                }
            }

            return newSQLField;
        }
    }

    [Serializable()]
    public class EMSQLQuery: ICloneable
    {
        public string UID = Guid.NewGuid().ToString("B");
        public LocalizableString Name = new LocalizableString();
        public string SQLQuery;
        private string _WhereField = null;

        public EMSQLQuery() { }
        public EMSQLQuery(String query)
        {
            this.Name = LocalizableString.FromLString("Par défaut".ToLString());
            this.SQLQuery = query;
        }

        public object Clone()
        {
            // The UID is kept, so a clone still stands for the same query.
            return new EMSQLQuery() { Name = Name.Clone() as LocalizableString, SQLQuery = SQLQuery, UID = UID };
        }

        /// <summary>Calcule le champ qui contrôle une ligne. (retourne le premier du select)</summary>
        public string WhereField
        {
            get
            {
                if (_WhereField == null)
                {
                    string requete = SQLQuery.ToLower();
                    // Only the first "select " is used; text before it is skipped.
                    int After = requete.IndexOf("select ");
                    if (After >= 0)
                    {
                        int innerLevel = 0;
                        After += 7;
                        int lenField = requete.Length - After;
                        // Commas inside parentheses are skipped so a function call counts as one
                        // field.
                        for (int index = After; index < requete.Length; index++)
                        {
                            if (requete[index] == '(') innerLevel++;
                            else if (requete[index] == ')') innerLevel--;
                            else if (innerLevel == 0 && (requete[index] == ',' || (char.IsWhiteSpace(requete[index])
                                && string.Compare(requete, index + 1, "from", 0, 4, StringComparison.Ordinal) == 0
                                && (index + 5 >= requete.Length || (!char.IsLetterOrDigit(requete[index + 5]) && requete[index + 5] != '_')))))
                            {
                                lenField = index - After;
                                break;
                            }
                        }

                        // The field ends at the first top level comma or FROM, else at the end of
                        // the text. If there is no "select ", the value stays null and is computed
                        // again on each read.
                        _WhereField = SQLQuery.Substring(After, lenField).Trim();
                    }
                }

                return _WhereField;
            }
        }

        public bool IsSame(EMSQLQuery OtherQuery)
        {
            if (SQLQuery != OtherQuery.SQLQuery) return false;
            return Name.IsSame(OtherQuery.Name);
        }

        public override string ToString()
        {
            return Name.ToString();
        }
    }
}
