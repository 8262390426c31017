/*
 * A Field whose value can hold XML containing registered tags. Before the value is used, SafeValue
 * finds each registered tag, passes its XML to the tag's handler, and splices the returned content
 * back into the document. The only handler registered here processes <filters> content: it renames
 * filter data keys to local numbers read from the mappage table, which is loaded once per field
 * instance on first lookup. A value that does not load as XML is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace RepGestionBase.Replication
{
    [Serializable]
    public class RefXMLField : Field
    {
        /// <summary>
        /// A static registry shared by all instances, mapping a tag name to its handler. Register
        /// rejects a name that is already present.
        /// </summary>
        private static readonly Dictionary<string, SearchHandler> _LocateXMLField = new Dictionary<string, SearchHandler>();
        static RefXMLField()
        {
            Register("filters", DoFiltersMappage);
        }

        public delegate string SearchHandler(RefXMLField Field, RepEnvironment Environment, System.Data.IDbConnection SqlConnection, string BaliseContains);

        /// <summary>
        /// Per instance: table name, then distant number (vno_interne), then local number
        /// (rno_interne). It stays null until the first lookup, which runs one query.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _Mappage = null;
        private void LoadMappageTable(RepEnvironment Environment, System.Data.IDbConnection SqlConnection)
        {
            Environment.Daemon.AddLogDebug(LoadResources.LoadPack.Translate("Chargement de la table de mappage pour résolution RefXMLField"));
            System.Data.IDbCommand cmd = SqlConnection.CreateCommand();
            cmd.CommandText = "SELECT nomtable, vno_interne, rno_interne FROM mappage";
            System.Data.IDataReader rdr = null;
            try
            {
                rdr = cmd.ExecuteReader();
                _Mappage = new Dictionary<string, Dictionary<string, string>>();
                while (rdr.Read())
                {
                    string table = rdr.GetString(0);
                    if (!_Mappage.ContainsKey(table)) _Mappage.Add(table, new Dictionary<string, string>());
                    Dictionary<string, string> dictTable = _Mappage[table];
                    string key = rdr.GetString(1);
                    // If a table lists the same vno_interne twice, the last row read wins.
                    if (!dictTable.ContainsKey(key)) dictTable.Add(key, rdr.GetString(2));
                    else dictTable[key] = rdr.GetString(2);
                }
            }
            catch (Exception ex)
            {
                throw new logger.UEG_Exception(ex, logger.Error.UEG_DivG_ErreurSql, new object[] { cmd.CommandText });
            }
            finally
            {
                if (rdr != null) rdr.Close();
                rdr = null;
                cmd.Dispose();
            }
        }
        public bool TableHasMappage(RepEnvironment Environment, System.Data.IDbConnection SqlConnection, string Table)
        {
            if (_Mappage == null) LoadMappageTable(Environment, SqlConnection);
            return _Mappage.ContainsKey(Table);
        }
        public string GetLocalNo(RepEnvironment Environment, System.Data.IDbConnection SqlConnection, string Table, string XmlNo)
        {
            if (_Mappage == null) LoadMappageTable(Environment, SqlConnection);
            // An unmapped table or number is returned unchanged. For example, with {"12" → "40"},
            // "12" gives "40" and "13" gives "13".
            if (!_Mappage.ContainsKey(Table)) return XmlNo;
            else if (!_Mappage[Table].ContainsKey(XmlNo)) return XmlNo;
            else return _Mappage[Table][XmlNo];
        }

        public RefXMLField() { }
        public RefXMLField(string champ, string value) : base(champ, value) { }

        private bool HasXmlFieldCXMLMap()
        {
            if (Value != null && Value != "%nil%")
            {
                foreach (string key in _LocateXMLField.Keys)
                {
                    // Matches an opening tag with or without attributes, either raw or
                    // entity-escaped with &lt;.
                    if (Value.Contains("<" + key + ">") || Value.Contains("<" + key + " ") || Value.Contains("&lt;" + key + " ")
                     || Value.Contains("&lt;"+key+"&gt;")) return true;
                }
            }
            return false;
        }
        public override string SafeValue(RepEnvironment Environment, System.Data.IDbConnection SqlConnection, bool Affectation)
        {
            if (HasXmlFieldCXMLMap() && Value != null && Value != "" && Value != "%nil%")
            {
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                try
                {
                    xml.LoadXml(Value);
                }
                catch
                {
                    xml = null;
                }
                if (xml != null)
                {
                    int nb = 0;
                    foreach (KeyValuePair<string, SearchHandler> kvpair in _LocateXMLField)
                    {
                        if (kvpair.Key == "quarantine") continue;  // Sinon résolution des SmartWhere
                        if (    Value.Contains("<" + kvpair.Key + ">") || Value.Contains("<" + kvpair.Key + " ") || Value.Contains("&lt;" + kvpair.Key + " ") 
                            || Value.Contains("&lt;" + kvpair.Key + "&gt;"))
                        {
                            ReplaceXmlNode(Environment, SqlConnection, kvpair.Key, kvpair.Value, xml);
                            nb++;
                        }
                    }
                    // The value is rewritten only when at least one registered tag was processed.
                    if (nb > 0) this.Value = xml.OuterXml;
                }
            }
            return base.SafeValue(Environment, SqlConnection, Affectation);
        }
        private void ReplaceXmlNode(RepEnvironment Environment, System.Data.IDbConnection SqlConnection, string BaliseName, SearchHandler Handler, System.Xml.XmlNode node)
        {
            if (node.LocalName == BaliseName)
            {
                string newNode = Handler(this, Environment, SqlConnection, node.OuterXml);
                // Keeps what lies between the first '>' and the last '<' of the handler's result,
                // that is, the content of its root element. For example, <filters
                // a="1"><f/></filters> yields <f/>. A self-closing root leaves the node unchanged.
                int balise = newNode.IndexOf('>');
                int endbalise = newNode.LastIndexOf('<');
                if (balise < 0 || endbalise < 0) throw new Exception(LoadResources.LoadPack.Translate("Erreur de format XML !"));
                if (endbalise > balise)
                    node.InnerXml = newNode.Substring(balise + 1, endbalise - balise - 1);
            }
            else
            {
                    // Elements are searched recursively. A leaf whose text holds the tag as
                    // escaped XML is parsed on its own, processed, and written back as text, and
                    // that text is ignored if it fails to parse.
                    if (node.HasChildNodes)
                    {
                        foreach (System.Xml.XmlNode childnode in node.ChildNodes)
                            ReplaceXmlNode(Environment, SqlConnection, BaliseName, Handler, childnode);
                    }
                else
                {
                    string nodeVal = node.InnerText;
                    if (nodeVal.Contains("<" + BaliseName + " ") || nodeVal.Contains("<" + BaliseName + ">"))
                    {
                        try
                        {
                            System.Xml.XmlDocument xmlm = new System.Xml.XmlDocument();
                            xmlm.LoadXml(nodeVal);
                            ReplaceXmlNode(Environment, SqlConnection, BaliseName, Handler, xmlm);
                            node.InnerText = xmlm.OuterXml;
                        }
                        catch { }
                    }
                }
            }
        }

        public static void Register(string Balise, SearchHandler Handler)
        {
            string locBalise = Balise;
            // A tag can be registered only once.
            if (_LocateXMLField.ContainsKey(locBalise)) throw new Exception(LoadResources.LoadPack.StringFormat("La balise {0} est déjà enregistré pour un traitement RefXMLField !", Balise));
            _LocateXMLField.Add(locBalise, Handler);
        }


        /// <summary>
        /// For each raw filter whose category names a mappage table, renames every data key that
        /// has a local number and keeps its mode. A key is skipped when its local number is already
        /// a key, or already the target of another rename, so no two keys merge.
        /// </summary>
        private static void DoFiltersMappage(RefXMLField Field, RepEnvironment Environment, System.Data.IDbConnection SqlConnection, Filters.FilterComponent Filter)
        {
            foreach (KeyValuePair<string, Filters.Extractor.Filter> kvpair in Filter.RAWFilter)
            {
                Filters.Extractor.Filter f = kvpair.Value;
                string mappageTable = "";
                if (Filter.Contains(kvpair.Key)) mappageTable = Filter[kvpair.Key].Category.ExtractInfos.MappageTable;
                if (mappageTable != "")
                {
                    if (Field.TableHasMappage(Environment, SqlConnection, mappageTable))
                    {
                        Dictionary<string, string> numerosLocaux = new Dictionary<string, string>();
                        foreach (KeyValuePair<string, Filters.Extractor.Filter.FilterMode> kvpair2 in f.Datas)
                        {
                            string localnomagmvt = Field.GetLocalNo(Environment, SqlConnection, mappageTable, kvpair2.Key);
                            if (localnomagmvt != kvpair2.Key)
                            {
                                if (!f.Datas.ContainsKey(localnomagmvt) && !numerosLocaux.ContainsValue(localnomagmvt)) numerosLocaux.Add(kvpair2.Key, localnomagmvt);
                            }
                        }
                        // The renames are applied after the first loop because a Dictionary cannot
                        // be changed while it is being enumerated.
                        foreach (KeyValuePair<string, string> kvpair2 in numerosLocaux)
                        {
                            f.Datas.Add(kvpair2.Value, f.Datas[kvpair2.Key]);
                            f.Datas.Remove(kvpair2.Key);
                        }
                    }
                }
            }
        }
        private static string DoFiltersMappage(RefXMLField Field, RepEnvironment Environment, System.Data.IDbConnection SqlConnection, string BaliseContains)
        {
            // Loads the tag's XML into a filter component, then maps its data and that of each
            // child component from GetFilterComponentsList.
            Filters.FilterComponent filter = new Filters.UserFilterComponent(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams, "");
            filter.ControlInterphace = false; // pas besoin de tous les blinds
            filter.ActiveHaving = true;
            filter.RegisterAllFilters();
            filter.XMLFilter = BaliseContains;
            DoFiltersMappage(Field, Environment, SqlConnection, filter);
            foreach (Filters.FilterComponent filterChild in filter.GetFilterComponentsList())
                DoFiltersMappage(Field, Environment, SqlConnection, filterChild);
            filter.Invalidate();
            // Returns XMLFilter from "<filters" onward, dropping any text before it. Without that
            // tag, the whole string is returned.
            int pos = filter.XMLFilter.IndexOf("<filters");
            if (pos >= 0) return filter.XMLFilter.Substring(pos);
            else return filter.XMLFilter;
        }
    }
}
