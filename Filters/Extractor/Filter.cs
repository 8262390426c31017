/*
 * Keeps a per-item include or exclude choice for one extraction category and turns it into SQL,
 * XML and readable text. Datas only needs to hold items whose mode equals SaveMode, because the
 * indexer answers the opposite mode for any other key; that sparse set drives the SQL list, the
 * saved XML and the description alike. Before writing SQL, GenerateSQL may rewrite SaveMode
 * through GetBestQueryMethod, which first stores an explicit mode for every item, so that the
 * smaller of the IN and NOT IN lists is emitted. Dynamic saves in DataDynamique are persisted
 * alongside and otherwise only consulted by HaveActiveFilter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using LoadResources;
using TemplateObjet;
using Filters.Dynamique;
using DalvaFen;
using TemplateObjet.ParamsControl;
namespace Filters.Extractor
{
    public class Filter
    {
        /// <summary>
        /// Mode de filtre
        /// </summary>
        /// <remarks>
        /// NE PAS CHANGER CES CONSTANTES
        /// CAR ELLE SONT LIEES A XMLNode / Object.Name / Description
        /// </remarks>
        public enum FilterMode
        {
            Include=0,
            Exclude=1
        }

        #region Constantes		

        public const string TypeDate = "Date.";
        public const string TypeDecimal = "Decimal.";
        public const string TypeHeure = "Heure.";
		
        #endregion

        /// <summary>
        /// The mode of a value of a range filter (date, decimal, time): Include inside the limits when they
        /// include (InterpretMode Include), outside them when they exclude.
        /// </summary>
        protected static FilterMode ModeDansLesLimites(bool DansLesLimites, FilterMode InterpretMode)
        {
            // Inside the limits with InterpretMode Include gives Include, and inside with Exclude
            // gives Exclude; outside with Include gives Exclude, and outside with Exclude gives
            // Include.
            return DansLesLimites == (InterpretMode == FilterMode.Include) ? FilterMode.Include : FilterMode.Exclude;
        }

		#region Propriétés

        /// <summary>
        /// Mode of the entries that are listed explicitly and written to XML and SQL; starting at
        /// Exclude means an empty filter includes every item.
        /// </summary>
        public FilterMode SaveMode = FilterMode.Exclude;


        /// <summary>
        /// Mode d'interprétation du paramètre dynamique
        /// </summary>
        public bool ModeDynamique = false;

        /// <summary>
        /// Recalcul les données
        /// </summary>
        public bool CalculDynamique = false;
        /// <summary>
        /// Identifier to mode; a key missing here takes the mode opposite SaveMode through the
        /// indexer.
        /// </summary>
        public readonly Dictionary<String, FilterMode> Datas = new Dictionary<string, FilterMode>();
        public readonly DictionaryBis<int, DynamiqueSaves> DataDynamique=new DictionaryBis<int,DynamiqueSaves>();
		
       

        public virtual FilterMode this[String NoItem]
        {
            get
            {
                if (Datas.ContainsKey(NoItem))
                {
                    return Datas[NoItem];
                }
                else
                {
                    // An unlisted item gets the opposite of SaveMode, so with SaveMode Exclude an
                    // empty Datas reports every item as Include.
                    if (SaveMode == FilterMode.Include)
                        return FilterMode.Exclude;
                    else
                        return FilterMode.Include;
                }
            }
            set
            {
                if (Datas.ContainsKey(NoItem))
                    Datas[NoItem] = value;
                else
                    Datas.Add(NoItem, value);
            }
        }

        #endregion
		#region Constructeurs

        public Filter()
        {
        }
		
        #endregion
		#region Méthodes

        public virtual void ExcludeAll()
        {
            // SaveMode Include makes every unlisted item Exclude, and the loop sets each listed
            // one to Exclude, so the whole category ends up excluded.
            SaveMode = FilterMode.Include;
            // Keys are copied to an array first so that values can be reassigned without iterating
            // the live key collection being changed.
            String[] Keys = new String[Datas.Keys.Count];
            Datas.Keys.CopyTo(Keys, 0);
            foreach (String Key in Keys)
                Datas[Key] = FilterMode.Exclude;
        }
        public virtual void IncludeAll()
        {
            // Mirror of ExcludeAll: SaveMode Exclude makes unlisted items Include, and every
            // listed item is set to Include.
            SaveMode = FilterMode.Exclude;
            String[] Keys = new String[Datas.Keys.Count];
            Datas.Keys.CopyTo(Keys, 0);
            foreach (String Key in Keys)
                Datas[Key] = FilterMode.Include;
        }

        public virtual void ToXML(String CategoryID, XmlWriter Writer)
        {
            // Writes one element named CategoryID with mode, MD and CD attributes, an "i" child
            // per SaveMode entry, then a DataDynamique element holding each DynamiqueSaves with
            // its Id and XMLFilter children. This is the layout LoadFromXML reads back.
            Writer.WriteStartElement(CategoryID);
            Writer.WriteAttributeString("mode", Convert.ToString(SaveMode));
            Writer.WriteAttributeString("MD", Convert.ToString(ModeDynamique));
            Writer.WriteAttributeString("CD", Convert.ToString(CalculDynamique));
            // Only SaveMode entries are written; the other items get their mode back from the
            // indexer's default after loading.
            foreach (KeyValuePair<String, FilterMode> Item in Datas)
                if (Item.Value == SaveMode)
                    Writer.WriteElementString("i", Item.Key);
            Writer.WriteStartElement("DataDynamique");
            foreach (DynamiqueSaves Data in DataDynamique.Values)
            {
                Writer.WriteStartElement("DynamiqueSaves");
                Writer.WriteAttributeString("mode", Convert.ToString(Data.FilterMode));
                Writer.WriteAttributeString("Name", Convert.ToString(Data.Name));
                Writer.WriteAttributeString("Id", Convert.ToString(Data.Id));
                foreach (DynamiqueSave Save in Data.Values)
                {
                    Writer.WriteStartElement("DynamiqueSave");
                    Writer.WriteElementString("Id",Save.Id);
                    Writer.WriteElementString("XMLFilter",Save.XMLFilter);
                    Writer.WriteEndElement();
                }
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();
            Writer.WriteEndElement();
        }

        public virtual void LoadFromXML(XmlNode FilterNode)
        {
            // Attributes are read before child nodes so that SaveMode is already set when the "i"
            // entries are added with it; Enum.Parse and Convert.ToBoolean throw on text they
            // cannot parse.
            foreach (XmlAttribute Att in FilterNode.Attributes)
            {
                switch (Att.LocalName)
                {
                    case "mode":
                        SaveMode = (FilterMode)Enum.Parse(typeof(FilterMode), Att.InnerText);
                        break;
                    case "MD":
                        ModeDynamique = Convert.ToBoolean(Att.InnerText);
                        break;
                    case "CD":
                        CalculDynamique = Convert.ToBoolean(Att.InnerText);
                        break;
                }
            }
            foreach (XmlNode Value in FilterNode)
            {
                switch (Value.LocalName)
                {
                    case "i":
                        // Dictionary.Add throws ArgumentException on a repeated identifier, and
                        // entries already in Datas are kept, not cleared.
                        Datas.Add(Value.InnerText, SaveMode);
                        break;
                    case "DataDynamique":
                        foreach (XmlNode Save in Value)
                        {
                            DynamiqueSaves NewSaves = new DynamiqueSaves();
                            switch (Save.LocalName)
                            {
                                case "DynamiqueSaves":
                                    foreach (XmlAttribute Att in Save.Attributes)
                                    {
                                        switch (Att.LocalName)
                                        {
                                            case "mode":
                                                NewSaves.FilterMode = (FilterMode)Enum.Parse(typeof(FilterMode), Att.InnerText);
                                                break;
                                            case "Name":
                                                NewSaves.Name = Att.InnerText;
                                                break;
                                            case "Id":
                                                NewSaves.Id = Convert.ToInt32(Att.InnerText);
                                                break;
                                        }
                                    }
                                    // Each child of a DynamiqueSaves element is read as one save,
                                    // and a missing Id or XMLFilter child leaves an empty string.
                                    foreach (XmlNode SaveInfo in Save)
                                    {
                                        String Id = "";
                                        String XMLFilter = "";
                                        foreach (XmlNode Node in SaveInfo)
                                        {
                                            switch (Node.LocalName)
                                            {
                                                case "Id":
                                                    Id = Node.InnerText;
                                                    break;
                                                case "XMLFilter":
                                                    XMLFilter = Node.InnerText;
                                                    break;
                                            }

                                        }
                                        NewSaves.Add(Id,new DynamiqueSave(Id,XMLFilter));
                                    }
                                    break;
                            }

                            DataDynamique.Add(NewSaves.Id, NewSaves);
                        }
                        break;
                }			
            }

           
        }

        /// <summary>
        /// Calcul la meilleure méthode d'enregistrement en choisissant parmis &quot;É extraire&quot; ou &quot;Exclure&quot; en fonction du nombre de chaque.
        /// </summary>
        /// <returns>Le mode de sauvegarde a retenir.</returns>
        protected virtual FilterMode GetBestQueryMethod(SQLExtractedCategory Category)
        {
            // Reads each item's effective mode through the indexer and writes it back, so Datas
            // ends with an explicit entry for every item, whichever SaveMode wins. Example: 10
            // items with 3 excluded gives 3 > 10/2 = 5 false, so Exclude is returned and only the
            // 3 excluded identifiers go into a NOT IN list. With 7 excluded, Include is returned
            // and the 3 kept ones go into an IN list. Integer division means 5 items give a
            // threshold of 2.
            FilterMode Mode = FilterMode.Include;
            int TotalCount = Category.Category.Count;
            int Excluded = 0;
            foreach (ExtractItem Item in Category.Category)
            {
                if (this[Item.Identifier] == FilterMode.Exclude)
                {
                    Excluded++;
                    this[Item.Identifier] = FilterMode.Exclude;
                }
                else
                    this[Item.Identifier] = FilterMode.Include;
            }

            //Trop d'exclut -> On optimise en sélectionnant uniquement les non-exclus...
            if (!(Excluded>TotalCount/2))
                Mode = FilterMode.Exclude;

            return Mode;
        }


        public virtual bool HaveActiveFilter()
        {
            // In normal mode the filter is active only if some entry has the current SaveMode; an
            // empty Datas counts as inactive. In dynamic mode any saved dynamic entry makes it
            // active.
            if (!ModeDynamique)
            {
                if (Datas.Count == 0) return false;
                FilterMode SearchMode = SaveMode;
                foreach (FilterMode Mode in Datas.Values)
                {
                    if (Mode == SearchMode) return true;
                }
            }
            else
            {
                if (DataDynamique.Count != 0) return true;
            }
            return false;
        }

        public virtual bool GenerateSQL(StringBuilder SQLBuilder, SQLExtractedCategory SQLCategory, bool ForceSauvegarde)
        {
            // Unless ForceSauvegarde is set, a non-empty category recomputes SaveMode from the
            // current counts; with it set, the stored SaveMode and Datas are used as they are.
            if (SQLCategory.Category.Count > 0 && !ForceSauvegarde)
                SaveMode = GetBestQueryMethod(SQLCategory);


            // Each matching key passes through StringSQL.AddSlash and is quoted and preceded by a
            // comma, and the first comma is removed afterwards. For example, keys A and B in
            // Include mode give col IN ('A','B').
            StringBuilder Data = new StringBuilder();
            foreach (KeyValuePair<String, FilterMode> Item in Datas)
            {
                if (Item.Value == SaveMode)
                {
                    Data.Append(",");
                    Data.Append("'");
                    Data.Append(StringSQL.AddSlash(Item.Key));
                    Data.Append("'");
                }
            }
            if (Data.Length > 0)
            {
                Data.Remove(0, 1);
                // With Coalesce, COALESCE(col, 0) is tested instead of the bare column, so a null
                // value is compared as 0.
                if (SQLCategory.Category.ExtractInfos.Coalesce)
                {
                    SQLBuilder.Append("COALESCE(");
                    SQLBuilder.Append(SQLCategory.SQLQualifiedName);
                    SQLBuilder.Append(", 0)");
                }
                else
                {
                    SQLBuilder.Append(SQLCategory.SQLQualifiedName);
                }

                if (SaveMode == FilterMode.Include)
                    SQLBuilder.Append(" IN (");
                else
                    SQLBuilder.Append(" NOT IN (");
                // A non-empty MappedBySubQuery is a format string whose {0} receives the quoted
                // list, so the IN test runs against its result.
                if (SQLCategory.MappedBySubQuery != null && SQLCategory.MappedBySubQuery != "")
                {
                    SQLBuilder.AppendFormat(SQLCategory.MappedBySubQuery, Data.ToString());
                }
                else
                {
                    SQLBuilder.Append(Data);
                }
                SQLBuilder.Append(")");
                return true;
            }
            // Nothing is appended when no entry has SaveMode, and false tells the caller that no
            // condition was written.
            return false;
        }

        public virtual String GetTextualRepresentation(CultureInfo Culture, ExtractCategory Category, IParamsValues UserParam)
        {
            if (Datas.Count == 0) return "";
            StringBuilder SQLBuilder = new StringBuilder();
            // Lists the titles of SaveMode entries. An entry whose category lookup throws shows as
            // "?", and one that comes back null is left out.
            foreach (KeyValuePair<String, FilterMode> Item in Datas)
            {
                if (Item.Value == SaveMode)
                {
                    try
                    {
                        ExtractItem Data = Category[Item.Key];
                        if (Data != null)
                        {
                            SQLBuilder.Append(", ");
                            SQLBuilder.Append(Data.GetTitre(UserParam));
                        }
                    }
                    catch
                    {
                        SQLBuilder.Append(", ?");
                    }
                }
            }
            // Each title was prefixed with ", ", so taking the text from index 2 drops the first
            // separator; SaveMode then picks the "only these" or "all except" wording.
            if (SQLBuilder.Length == 0) return "";
            String Dat;
            if (SaveMode == FilterMode.Include)
                Dat = LoadPack.StringLangFormat(Culture, "que les éléments suivants : {0}", SQLBuilder.ToString(2, SQLBuilder.Length - 2));
            else
                Dat = LoadPack.StringLangFormat(Culture, "tous les éléments sauf {0}", SQLBuilder.ToString(2, SQLBuilder.Length - 2));
            return Dat;
		}

        #endregion
    }
}
