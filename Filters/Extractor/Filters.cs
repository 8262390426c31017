/*
 * A set of filters keyed by category Id, with a quarantine option, that round-trips through an XML
 * string. The Filter subclass is chosen by the Id prefix "Date.", "Heure." or "Decimal.",
 * otherwise a plain Filter is used. ToXML writes a "filters" element with a quarantine attribute
 * and lets each filter write itself. LoadFromXML clears the set and rebuilds it through
 * CreateFilter and Filter.LoadFromXML, so child element names become category Ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Filters.Extractor
{
    public class Filters : Dictionary<string, Filter>
    {
        public enum QuarantineState
        {
            [Description("Exclure les données en quarantaine")]
            No,
            [Description("Inclure les données en quarantaine")]
            Yes,
            [Description("Seulement les données en quarantaine")]
            Only
        }

        public QuarantineState QuarantineMethod = QuarantineState.No;

        /// <summary>
        /// Adds with Dictionary.Add, which throws when the Id is already present. The prefix test
        /// is case-sensitive, so "date.x" gets a plain Filter.
        /// </summary>
        public Filter CreateFilter(string CategoryID)
        {
            Filter filter=null;

            filter = new Filter();

            if (CategoryID.StartsWith("Date."))
            {
                filter = new DateFilter();
            }
            else if (CategoryID.StartsWith("Heure."))
            {
                filter = new TimeFilter();
            }
            else if (CategoryID.StartsWith("Decimal."))
            {
                filter = new DecimalFilter();
            }
            else
                filter = new Filter();


            Add(CategoryID, filter);

            return filter;
        }

        /// <summary>
        /// Returns the existing filter for the Id; otherwise it creates one with the same prefix
        /// rules as CreateFilter.
        /// </summary>
        public Filter GetOrCreateFilter(string CategoryID)
        {
            if (ContainsKey(CategoryID))
                return this[CategoryID];

            Filter filter = null;

            filter = new Filter();

            if (CategoryID.StartsWith("Date."))
            {
                filter = new DateFilter();
            }
            else if (CategoryID.StartsWith("Heure."))
            {
                filter = new TimeFilter();
            }
            else if (CategoryID.StartsWith("Decimal."))
            {
                filter = new DecimalFilter();
            }
            else
                filter = new Filter();

            Add(CategoryID, filter);

            return filter;
        }

        /// <summary>
        /// A category without a filter filters nothing; otherwise the id counts as filtered unless
        /// the filter's mode for it is Include.
        /// </summary>
        public bool IsFiltered(string categoryID, string id)
        {
            if (!ContainsKey(categoryID))
               return false;

            Filter filter = this[categoryID];

            if (filter[id] == Filter.FilterMode.Include)
               return false;

            return true;
        }

        /// <summary>
        /// Creates the category's filter first when missing, so the call never fails on an unknown
        /// Id.
        /// </summary>
        public void ExcludeAll(string CategoryID)
        {
            if (!ContainsKey(CategoryID))
               CreateFilter(CategoryID);

            this[CategoryID].ExcludeAll();
        }

        public void IncludeAll(string CategoryID)
        {
            if (!ContainsKey(CategoryID))
               CreateFilter(CategoryID);

            this[CategoryID].IncludeAll();
        }

        public string ToXML()
        {
            StringBuilder sb = new StringBuilder();
            System.Xml.XmlWriter a = System.Xml.XmlWriter.Create(sb);

            try
            {
                a.WriteStartElement("filters");

                // Written as the enum name, for example "Only".
                a.WriteAttributeString("quarantine", Convert.ToString(QuarantineMethod));

                foreach (KeyValuePair<string, Filter> f in this)
                {
                    f.Value.ToXML(f.Key, a);
                }

                a.WriteEndElement();
            }
            finally
            {
                // Closing flushes the writer into the builder before its text is read.
                a.Close();
            }

            return sb.ToString();
        }

        public void LoadFromXML(string XML)
        {
            // The set is emptied and quarantine reset even for empty input, so "" gives an empty
            // set.
            Clear();

            QuarantineMethod = QuarantineState.No;

            if (XML == "")
               return;

            System.Xml.XmlDocument a = new System.Xml.XmlDocument();

            // With no resolver, external resources referenced by the document are not fetched.
            a.XmlResolver = null;
            a.LoadXml(XML);

            try
            {
                foreach (System.Xml.XmlNode no in a.ChildNodes)
                {
                    if (no.LocalName == "filters")
                    {
                        foreach (System.Xml.XmlAttribute quar in no.Attributes)
                        {
                            if (quar.LocalName == "quarantine")
                            {
                                // "true" and "false" are accepted in any case and map to Yes and
                                // No. Other values are parsed as enum names, case-sensitively, and
                                // an unknown name throws.
                                if (quar.InnerText.ToLower() == "false")
                                    QuarantineMethod = QuarantineState.No;
                                else if (quar.InnerText.ToLower() == "true")
                                    QuarantineMethod = QuarantineState.Yes;
                                else
                                    QuarantineMethod = (QuarantineState)Enum.Parse(typeof(QuarantineState), quar.InnerText);
                            }
                        }

                        foreach (System.Xml.XmlNode n in no)
                        {
                            // Each child node becomes a filter named after it; a repeated name
                            // throws from CreateFilter.
                            Filter f = CreateFilter(n.LocalName);
                            f.LoadFromXML(n);
                        }
                    }
                }
            }
            finally
            {
            }
        }
    }
}
