using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using RepGestionSQL;
using TemplateObjet;
using RepGestionBase;
using DalvaFen;
using LoadResources;
using logger;
using VReport;
using VReport.Constantes;
using VReport.Configuration;

namespace ManagedReports.Elements
{
    /// <summary>
    /// UID-keyed set of elements; operation elements must be relinked after the set changes so
    /// their formulas resolve against this library.
    /// </summary>
    public class EMElementLibrary : IXmlSerializable, IEnumerable<EMElement>
    {
        private Dictionary<string, EMElement> _Elements = new Dictionary<string, EMElement>();
        public EMElement this[string UID] { get { lock (_Elements) return _Elements.ContainsKey(UID) ? _Elements[UID] : null; } }

        public int Count { get { return _Elements.Count; } }
        
        public EMElementLibrary()
        {
        }

        public static EMElementLibrary CreateFromBdd(ProgressTraitment LoadingTraitment, ISqlConnectionsPool DbLinker)
        {
            var LibContent = new EMElementLibrary();
            LibContent.ReloadFromBdd(LoadingTraitment, DbLinker);
            return LibContent;
        }

        public void ReloadFromBdd(ProgressTraitment LoadingTraitment, ISqlConnectionsPool DbLinker)
        {
            var Reader = new SQLDirectReader(DbLinker, "SELECT type_element, xml_def, no_mr_element FROM mr_element");
            Reader.DatasTraitment += delegate(SQLDirectReader source, SQLReaderResult results)
            {
                // Built aside and swapped in at the end so a cancelled or failing read leaves the
                // previous content in place.
                var NewElements = new Dictionary<string, EMElement>();
                while (results.DataReader.Read())
                {
                    source.CancelCheck();
                    EMElement NewElement = null;
                    if (results.DataReader.GetInt32(0) == 0)
                        NewElement = EMSQLElement.FromXml(results.DataReader.GetString(1));
                    else
                        NewElement = EMOperationElement.FromXml(results.DataReader.GetString(1));

                    if (NewElement != null)
                    {
                        // Two rows with the same UID abort the whole reload instead of one
                        // silently replacing the other.
                        if (NewElements.ContainsKey(NewElement.UID))
                            throw new UEG_Exception(33554567, new object[] { NewElement.ToString(), NewElements[NewElement.UID].ToString() });
                        NewElement.InternalNo = results.DataReader.GetValue(2).ToString();
                        NewElements.Add(NewElement.UID, NewElement);
                    }
                }
                _Elements = NewElements;
                // Linking needs every element loaded first, since a formula can reference any SQL
                // element in the library.
                LinkElements();
            };
            Reader.Execute(LoadingTraitment);
        }

        public void LinkElements()
        {
            foreach (var Elem in _Elements.Values)
                if (Elem is EMOperationElement)
                    ((EMOperationElement)Elem).LinkWithContext(this);
        }

        public void Clear()
        {
            lock (_Elements)
                _Elements.Clear();
        }

        public void Add(EMElement element)
        {
            // Adding an existing UID replaces the element rather than throwing.
            lock (_Elements)
                if (_Elements.ContainsKey(element.UID))
                    _Elements[element.UID] = element;
                else
                    _Elements.Add(element.UID, element);
        }

        public void Remove(EMElement element)
        {
            lock (_Elements)
                _Elements.Remove(element.UID);
        }

        public void Remove(string UID)
        {
            lock (_Elements)
                _Elements.Remove(UID);
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            var Sfr = new XmlSerializer(typeof(EMSQLElement));
            var Ofr = new XmlSerializer(typeof(EMOperationElement));
            // Steps past the wrapper start tag; the loop then consumes one child element per pass
            // until the wrapper's end tag.
            bool IsEmptyWrapper = reader.IsEmptyElement;
            reader.Read();
            if (IsEmptyWrapper)
                return;
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                EMElement ImportedElement = null;
                if (reader.LocalName == typeof(EMSQLElement).Name)
                    ImportedElement = Sfr.Deserialize(reader) as EMElement;
                else if (reader.LocalName == typeof(EMOperationElement).Name)
                    ImportedElement = Ofr.Deserialize(reader) as EMElement;
                else
                    reader.ReadOuterXml(); // Enregistrement pour le moment ignoré...
                // Skips whitespace so the next LocalName test sees the following element or the
                // end tag.
                reader.MoveToContent();
                if (ImportedElement != null)
                    Add(ImportedElement);
            }
            reader.ReadEndElement();
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // Locks the current dictionary instance; ReloadFromBdd replaces the field rather than
            // mutating it, so this lock does not block a reload.
            var CloneElements = _Elements;
            var Sfw = new XmlSerializer(typeof(EMSQLElement));
            var Ofw = new XmlSerializer(typeof(EMOperationElement));

            lock (CloneElements)
            {
                foreach (var Element in CloneElements.Values)
                    if (Element is EMSQLElement)
                    {
                        Sfw.Serialize(writer, Element);
                    }
                    else if (Element is EMOperationElement)
                    {
                        Ofw.Serialize(writer, Element);
                    }
            }
        }
        
        //Implement IEnumerable<EMElement> :

        public IEnumerator<EMElement> GetEnumerator()
        {
            // Not locked: enumerating while Add or Remove runs on another thread throws.
            return _Elements.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Elements.Values.GetEnumerator();
        }

        /// <summary>
        /// Récupère, dans cette librairie d'éléments,
        /// les éléments qui sont compatibles avec une requête donnée.
        /// </summary>
        /// <param name="schema">Le schéma de la base, connu par avance.</param>
        /// <param name="query">La requête en cours.</param>
        /// <returns>Les éléments compatibles avec la requête donnée en paramètre.</returns>
        public EMElementLibrary GetCompatiblesWith(InfoTables schema, string query)
        {
            List<string> NeededTables = new List<string>();
            foreach (var Table in Filters.FilterComponent.ExtractTablesFromQuery(query))
                NeededTables.Add(Table.Table);
            return GetCompatiblesWith(schema, NeededTables);
        }

        /// <summary>
        /// Récupère, dans cette librairie d'éléments,
        /// les éléments qui sont compatibles avec la liste
        /// des tables données en paramètre.
        /// </summary>
        /// <param name="schema">Le schéma de la base, connu par avance</param>
        /// <param name="tablenames">La liste des tables présentes dans la requête</param>
        /// <returns>la collection des éléments compatibles.</returns>
        public EMElementLibrary GetCompatiblesWith(InfoTables schema, params string[] tablenames)
        {
            return GetCompatiblesWith(schema, (IEnumerable<string>)tablenames);
        }

        /// <summary>
        /// Récupère, dans cette librairie d'éléments,
        /// les éléments qui sont compatibles avec la liste
        /// des tables données en paramètre.
        /// </summary>
        /// <param name="schema">Le schéma de la base, connu par avance</param>
        /// <param name="tablenames">La liste des tables présentes dans la requête</param>
        /// <returns>la collection des éléments compatibles.</returns>
        public EMElementLibrary GetCompatiblesWith(InfoTables schema, IEnumerable<string> tablenames)
        {
            // An element is kept only if every table each of its fields needs can be reached by a
            // left-join path from at least one query table.
            EMElementLibrary Rets = new EMElementLibrary();
            bool Ok;
            foreach (EMElement Elem in _Elements.Values)
            {
                Ok = true;
                foreach (EMSQLField Field in Elem.SqlFields)
                {
                    foreach (string NeededTable in Field.NeededTables)
                    {
                        try
                        {
                            bool OK2 = false;
                            foreach (string alreadyPresent in tablenames)
                            {
                                // An empty join path means the table is unreachable from that
                                // query table.
                                if (schema.GetShortestLeftJoins(alreadyPresent, NeededTable).Trim().Length > 0)
                                {
                                    OK2 = true;
                                    break;
                                }
                            }
                            if (!OK2)
                            {
                                Ok = false;
                                break;
                            }
                        }
                        catch
                        {
                            Ok = false;
                            break;
                        }
                    }
                    if (!Ok)
                        break;
                }
                if (Ok) Rets.Add(Elem);
            }
            // Relinks so operation formulas resolve only against the filtered subset.
            Rets.LinkElements();
            return Rets;
        }

        /// <summary>
        /// Extrait la liste des éléments qui ont un rapport avec la requête donnée en paramètre.
        /// ATTENTION : contrairement à d'autres méthodes, ne prend pas en compte les tables liées avec
        /// les éléments fournis, pour des raisons de rapidité. Cependant, le paramètre optionnel extendedRef
        /// permet de modifier ce fonctionnement. De plus, une autre version de cette méthode existe avec un
        /// schéma de données donnée en paramètre, permettant un fonctionnement "totalement étendu" très rapide,
        /// mais qui nécessite une erreur... UEGException générique !
        /// </summary>
        /// <param name="query">La requête sur laquelle travailler.</param>
        /// <param name="extendedRef">Si true, et que la requête permet de faire une première référence d'un élément,
        ///  alors la source qui mène à cet élément est admise comme pertinente. Par exemple, si la requête accède
        ///  à une table "commande_demande_achat", alors si elle est extendedRef l'élément "commande.numdev" sera retourné,
        ///  alors qu'il ne le serait pas autrement (la commande, d'achat ou de vente ?). Par défaut à false.</param>
        /// <returns>La liste des éléments pertinents pour l'exploitation de la requête fournie en paramètre.</returns>
        public EMElementLibrary GetRelevantWith(string query, bool extendedRef = false)
        {
            List<string> Tables = new List<string>();
            foreach (var Table in Filters.FilterComponent.ExtractTablesFromQuery(query))
                Tables.Add(Table.Table);
            return GetRelevantWith(Tables, extendedRef);
        }

        /// <summary>
        /// Extrait la liste des éléments qui ont un rapport avec les tables données en paramètre.
        /// ATTENTION : contrairement à d'autres méthodes, ne prend pas en compte les tables liées avec
        /// les éléments fournis, pour des raisons de rapidité. Cependant, le paramètre optionnel extendedRef
        /// permet de modifier ce fonctionnement. De plus, une autre version de cette méthode existe avec un
        /// schéma de données donnée en paramètre, permettant un fonctionnement "totalement étendu" très rapide,
        /// mais qui nécessite une erreur... UEGException générique !
        /// </summary>
        /// <param name="tablenames">La liste des tables sur laquelle travailler.</param>
        /// <param name="extendedRef">Si true, et que les tables fournies permettent de faire une première référence d'un élément,
        ///  alors la source qui mène à cet élément est admise comme pertinente. Par exemple, si la requête accède
        ///  à une table "commande_demande_achat", alors si elle est extendedRef l'élément "commande.numdev" sera retourné,
        ///  alors qu'il ne le serait pas autrement (la commande, d'achat ou de vente ?). Par défaut à false.</param>
        /// <returns>La liste des éléments pertinents pour l'exploitation des tables fournies en paramètre.</returns>
        public EMElementLibrary GetRelevantWith(string[] tablenames, bool extendedRef = false, InfoTables dataBaseSchema = null)
        {
            return GetRelevantWith((IEnumerable<string>)tablenames, extendedRef, dataBaseSchema);
        }

        /// <summary>
        /// Extrait la liste des éléments qui ont un rapport avec les tables données en paramètre.
        /// ATTENTION : contrairement à d'autres méthodes, ne prend pas en compte les tables liées avec
        /// les éléments fournis, pour des raisons de rapidité. Cependant, le paramètre optionnel extendedRef
        /// permet de modifier ce fonctionnement. De plus, une autre version de cette méthode existe avec un
        /// schéma de données donnée en paramètre, permettant un fonctionnement "totalement étendu" très rapide,
        /// mais qui nécessite une erreur... UEGException générique !
        /// </summary>
        /// <param name="tablenames">La liste des tables sur laquelle travailler.</param>
        /// <param name="extendedRef">Si true, et que les tables fournies permettent de faire une première référence d'un élément,
        ///  alors la source qui mène à cet élément est admise comme pertinente. Par exemple, si la requête accède
        ///  à une table "commande_demande_achat", alors si elle est extendedRef l'élément "commande.numdev" sera retourné,
        ///  alors qu'il ne le serait pas autrement (la commande, d'achat ou de vente ?). Par défaut à false.</param>
        /// <returns>La liste des éléments pertinents pour l'exploitation des tables fournies en paramètre.</returns>
        public EMElementLibrary GetRelevantWith(IEnumerable<string> tablenames, bool extendedRef = false, InfoTables dataBaseSchema = null)
        {
            EMElementLibrary Rets = new EMElementLibrary();
            EMSQLField.EquivalentCache EquivalentCacheForExtendedRef = null;

            if (extendedRef)
                EquivalentCacheForExtendedRef = EMSQLField.PrepareEquivalentSQLFieldForTables(tablenames);

            // Deduplicates the table names for constant-time membership checks.
            HashSet<string> Tables = new HashSet<string>();
            string T;
            foreach (string Tbl in tablenames)
            {
                T = Tbl;
                if (!Tables.Contains(T))
                    Tables.Add(T);
            }
            bool OK;
            foreach (EMElement Elem in _Elements.Values)
            {
                OK = true;
                foreach (EMSQLField Field in Elem.SqlFields)
                {
                    foreach (string Tbl in Field.NeededTables)
                    {
                        T = Tbl;
                        // Strict mode: each needed table must appear literally in the list, with
                        // no join resolution.
                        if (!Tables.Contains(T))
                        {
                            OK = false;
                            break;
                        }
                    }
                    if (!OK)
                        break;
                }
                if ((!OK) && extendedRef && Elem is EMSQLElement)
                {
                    EMSQLElement SElem = Elem as EMSQLElement;

                    // An SQL element with an equivalent field in the given tables is still
                    // admitted; the literal "null" marks no equivalent.
                    if(SElem.EquivalentSQLFieldFor(dataBaseSchema, "", EquivalentCacheForExtendedRef) != "null")
                        OK = true;
                }
                if (OK)
                    Rets.Add(Elem);
            }
            Rets.LinkElements();
            return Rets;
        }
    }
}
