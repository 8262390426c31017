/*
 * Describes a connector, the front-end form of a query, as an XML-serializable tree. The tree
 * holds FROM/join sources, the fields to fetch, an optional detail field, a sort order, an
 * inverted-totals flag and localized list labels. Fields and window fields are resolved to library
 * EMElements by Init: a custom element wins, and otherwise the UID up to its last '/' is the
 * library key. Element stays null until Init runs. Field also builds the localized title, name and
 * legend shown to the user, adding an operation symbol and a total-based suffix where configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Globalization;
using System.ComponentModel;

using TemplateObjet;

using VReport.Configuration;
using VReport.Constantes;

using ManagedReports.Elements;
using Elements = ManagedReports.Elements;

using RepGestionBase;
using RepGestionSQL;
using LoadResources;
using ManagedReports;

using web_ui.Base;

using web_ui.Common;

namespace web_ui.Connectors
{
    /// <summary>
    /// Représente le descripteur d'une connexion, c'est à dire la structure front-end d'une requête
    /// </summary>
    public class ConnectorDesc : SerializableXml<ConnectorDesc>
    {
        /// <summary>
        /// Nom de la liste, librement choisi pour expliquer au client le contenu
        /// </summary>
        [DefaultValue(null)]
        [XmlElement("name")]
        public LocalizableString ListName = null;

        /// <summary>
        /// Serialized as "allrefstr"; the constructor fills it from allRefStr, and it stays null
        /// when not given.
        /// </summary>
        [XmlElement("allrefstr")]
        [DefaultValue(null)]
        public LocalizableString AllRefSelected = null;

        /// <summary>
        /// Serialized as "nonerefstr"; the constructor fills it from noneRefStr, and it stays null
        /// when not given.
        /// </summary>
        [XmlElement("nonerefstr")]
        [DefaultValue(null)]
        public LocalizableString NoneRefSelected = null;

        /// <summary>
        /// Contraintes FROM permettant de composer la requête (jointures)
        /// </summary>
        [XmlArray("queries")]
        [XmlArrayItem("from")]
        public From[] FromQueries = new From[0];

        /// <summary>
        /// Liste des données que ce composant devra nativement récupérer dans la base
        /// </summary>
        [XmlArray("fields")]
        [XmlArrayItem("field")]
        public List<Field> Fields = new List<Field>();

        /// <summary>
        /// Stays null when no detail field is configured.
        /// </summary>
        [DefaultValue(null)]
        [XmlElement("detailby")]
        public DetailField DetailBy = null;

        /// <summary>
        /// Stays null when no sort order is configured. SortingField.Many builds these arrays from
        /// UIDs with an optional +/- prefix.
        /// </summary>
        [XmlArrayItem("elt")]
        [XmlArray("sortby")]
        public ConnectorDesc.SortingField[] SortBy = null;

        /// <summary>
        /// Affiche/Calcule les totaux à l'envers
        /// </summary>
        [XmlElement("inverted")]
        [DefaultValue(false)]
        public bool Inverted = false;

        /// <summary>
        /// Define a query for connector
        /// </summary>
        public ConnectorDesc()
        {
        }

        /// <summary>
        /// Creation d'une liste
        /// </summary>
        /// <param name="fromQueries">Tables sources de la requête</param>
        /// <param name="fields">Champs de la requête envoyée au back-end</param>
        public ConnectorDesc(From[] fromQueries = null, IEnumerable<Field> fields = null, LocalizableString listName = null, LocalizableString allRefStr = null, LocalizableString noneRefStr = null,
            DetailField detailBy = null, ConnectorDesc.SortingField[] sortBy = null, bool inverted = false)
        {
            // The array is taken as given. Unlike the parameterless constructor, which starts with
            // an empty array, FromQueries is null here when fromQueries is omitted.
            this.FromQueries = fromQueries;
            if (fields != null)
                this.Fields.AddRange(fields);

            // Null entries in fields are replaced by a placeholder Field whose UID is the same
            // marker IsEmpty tests for. Every entry is then non-null, and placeholders can be told
            // apart from real fields.
            for (int i = 0; i < Fields.Count; i++)
            {
                if (Fields[i] == null)
                    Fields[i] = new Field("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}", "", null);
            }

            this.DetailBy = detailBy;

            this.SortBy = sortBy;
            this.ListName = listName;
            this.AllRefSelected = allRefStr;
            this.NoneRefSelected = noneRefStr;
            this.Inverted = inverted;
        }

        public override string ToString()
        {
            // Falls back to "??" when the list has no name. Otherwise the name is translated with
            // a null culture.
            if (ListName == null)
                return "??";
            return ListName.Translate(null);
        }

        /// <summary>
        /// Désigne les données qui seront récupérées en passant par un répertoire extérieur
        /// </summary>
        public class From
        {
            [DefaultValue("")]
            [XmlElement("id")]
            public string Id = "";

            /// <summary>
            /// Nom du champ que le répertoire extérieur référence
            /// </summary>
            [XmlElement("field")]
            public string JoinField = "";

            /// <summary>
            /// Nom du répertoire extérieur ou expression de liste de joitures
            /// </summary>
            [XmlElement("join")]
            public string Join = "";

            /// <summary>
            /// Condition nécessaire
            /// </summary>
            [XmlElement("where")]
            [DefaultValue("")]
            public string Where = "";

            /// <summary>
            /// Contribuer aux données spécifiées
            /// </summary>
            public From()
            {
            }

            /// <summary>
            /// Define a source for a connection
            /// </summary>
            /// <param name="joinField">Field to join (Ex: votation/3ac7c007)</param>
            /// <param name="from">From (Join) table (Ex: votation)</param>
            /// <param name="where">Where condition (Ex: t_agenda.stat_agenda = 'C' )</param>
            public From(string id, string joinField, string from, string where = null)
            {
                // When where is omitted, Where becomes null here rather than the field's default
                // empty string.
                Id = id;
                JoinField = joinField;
                Join = from;
                Where = where;
            }

            /// <summary>
            /// Define a source for a connection
            /// </summary>
            /// <param name="joinField">Field to join (Ex: votation/3ac7c007)</param>
            /// <param name="from">From (Join) table (Ex: votation)</param>
            /// <param name="where">Where condition (Ex: t_agenda.stat_agenda = 'C' )</param>
            public From(string joinField, string from, string where = null)
                : this("", joinField, from, where)
            {
            }

            public override string ToString()
            {
                // Builds an SQL-like text only for display. With the constructor's own examples it
                // gives "SELECT votation/3ac7c007 FROM votation WHERE t_agenda.stat_agenda = 'C'
                // ()", where the empty parentheses are the empty Id.
                return String.Format("SELECT {0} FROM {1} WHERE {2} ({3})", JoinField, Join, Where, Id);
            }

        }

        /// <summary>
        /// Rend facultatif l'affichage d'une ligne uniquement lorsque l'utilisateur a cliqué sur un diagramme
        /// </summary>
        public class DetailField
        {
            /// <summary>
            /// Holds the UID of the element that detail rows are grouped by.
            /// </summary>
            [XmlAttribute("uid")]
            public string UID;

            [XmlElement("libelle")]
            [DefaultValue(null)]
            public string LibUID = null;

            [XmlElement("custom")]
            [DefaultValue(null)]
            public EMSQLElement CustomElement = null;

            public DetailField()
            {
            }

            /// <summary>
            /// Désigne un champ seul
            /// </summary>
            /// <param name="uid"></param>
            /// <param name="libuid"></param>
            public DetailField(string uid, string libuid = null)
            {
                this.UID = uid;
                this.LibUID = libuid;
            }

            /// <summary>
            /// Built from a custom SQL element, the detail field takes that element's UID, so UID
            /// and CustomElement always agree.
            /// </summary>
            public DetailField(EMSQLElement customElt, string libuid = null)
            {
                this.UID = customElt.UID;
                this.LibUID = libuid;
                CustomElement = customElt;
            }

            public override string ToString()
            {
                // Appends the custom element's translated name when one is set, and otherwise
                // returns the bare UID.
                string s = UID;
                if (CustomElement != null)
                    s += " " + CustomElement.Name.Translate();
                return s;
            }
        }

        // ---- Définition d'un champ
        public class Field
        {
            /// <summary>
            /// Get field's element
            /// </summary>
            public Elements.EMElement Element
            {
                // Stays null until Init has resolved the field against a library. GetTitle,
                // GetName and GetLegend dereference it, so Init must run before them.
                get
                {
                    return _Element;
                }
            }

            /// <summary>
            /// True when the field is an empty placeholder
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    // Uses StartsWith, so any UID that begins with the placeholder marker counts
                    // as empty. UID must be set before this is read.
                    return UID.StartsWith("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}");
                }
            }

            [XmlAttribute("uid")]
            public string UID;

            /// <summary>
            /// Hide when element is empty
            /// 
            /// </summary>
            [XmlElement("hide-when-empty")]
            [DefaultValue(true)]
            public bool HideWhenEmpty = true;

            [XmlElement("libelle")]
            [DefaultValue(null)]
            public string LibUID = null;

            /// <summary>
            /// Force the row to be always shown
            /// </summary>
            [XmlElement("detail")]
            [DefaultValue(false)]
            public bool Detailed = false;

            /// <summary>
            /// Utilise le libellé court s'il existe
            /// </summary>
            [XmlElement("shorten")]
            [DefaultValue(false)]
            public bool ShortLibelle = false;

            /// <summary>
            /// Imposer des mathématiques ou affiche l'élément brut (text)
            /// </summary>
            [DefaultValue(DataOperation.None)]
            [XmlElement("operation")]
            public DataOperation DataOperation = DataOperation.None;

            /// <summary>
            /// Transform the text
            /// </summary>
            [DefaultValue(TextTransformation.UcFirst)]
            [XmlElement("text-format")]
            public TextTransformation Transformation = TextTransformation.UcFirst;

            /// <summary>
            /// If true, allow to recompute the value on final user display
            /// </summary>
            [XmlElement("value-compute")]
            [DefaultValue(ValueTransformation.None)]
            public ValueTransformation ValueRecompute = ValueTransformation.None;

            /// <summary>
            /// Serialized as "reqid"; the constructor fills it from onRequestId, and it defaults to
            /// the empty string.
            /// </summary>
            [DefaultValue("")]
            [XmlElement("reqid")]
            public string RequestId = "";

            /// <summary>
            /// Integer group number, serialized as "group"; it defaults to 0.
            /// </summary>
            [XmlElement("group")]
            [DefaultValue(0)]
            public int Group = 0;

            [DefaultValue(0)]
            [XmlElement("style")]
            public int Style = 0;

            [XmlElement("title")]
            [DefaultValue(null)]
            public LocalizableString Title = null;

            [DefaultValue(null)]
            [XmlElement("name")]
            public LocalizableString Name = null;

            /// <summary>
            /// Result rewriting starting by '=' (%V is the value, %L is the label, %T is the title)
            /// </summary>
            [XmlElement("rewrite")]
            [DefaultValue(null)]
            public LocalizableString ResultRewriting = null;

            [XmlElement("custom-elt")]
            [DefaultValue(null)]
            public EMElement CustomElement = null;

            /// <summary>
            /// Defaults to true, so a field takes part in totals unless it is explicitly excluded.
            /// </summary>
            [XmlElement("total")]
            [DefaultValue(true)]
            public bool Totalize = true;

            /// <summary>
            /// Optional partition elements. Field.Init resolves each non-null entry against the
            /// same library.
            /// </summary>
            [DefaultValue(null)]
            [XmlArray("windowing")]
            [XmlArrayItem("partition-by")]
            public WindowField[] WindowedBy = null;

            /// <summary>
            /// Set only by Init, either to CustomElement or to the library entry for the UID.
            /// </summary>
            [XmlIgnore]
            protected Elements.EMElement _Element = null;

            /// <summary>
            /// Define default empty connector field
            /// </summary>
            public Field()
            {
            }

            /// <summary>
            /// Initialize connector field from connector description
            /// </summary>
            /// <param name="library"></param>
            internal void Init(Elements.EMElementLibrary library)
            {
                // A custom element is used as is, and the library lookup is skipped.
                if (CustomElement != null)
                {
                    _Element = CustomElement;
                }
                else
                {
                    string elementUID = UID;
                    int p = elementUID.LastIndexOf('/');
                    // Only the part before the last '/' is the library key, so "votation/3ac7c007"
                    // looks up "votation". The test is p > 0, so a UID whose only '/' is its first
                    // character is looked up whole.
                    if (p > 0)
                        elementUID = UID.Substring(0, p);

                    _Element = library[elementUID];
                }

                if (WindowedBy != null)
                {
                    // Null entries in WindowedBy are skipped, and each remaining window resolves
                    // its own element.
                    foreach (var window in WindowedBy)
                    {
                        if(window != null)
                            window.Init(library);
                    }
                }
            }

            public static DataOperation GetDefaultOperationFor(VReport.Constantes.ElementFieldType type)
            {
                // Unit prices and percentages are averaged, and dates, times, references and
                // period types take the minimum. Quantities and money are summed. Booleans, text
                // and any unlisted type fall through to Unique.
                switch (type)
                {
                    case ElementFieldType.UnitPrice:
                    case ElementFieldType.Percentage:
                        return DataOperation.Avg;

                    case ElementFieldType.Date:
                    case ElementFieldType.Heure:
                    case ElementFieldType.Reference:
                    case ElementFieldType.CodeBon:
                    case ElementFieldType.Semaine:
                    case ElementFieldType.Mois:
                    case ElementFieldType.Quinzaine:
                        return DataOperation.Min;

                    case ElementFieldType.Quantity:
                    case ElementFieldType.Money:
                        return DataOperation.Sum;

                    case ElementFieldType.Bool:
                    case ElementFieldType.Texte:
                        return DataOperation.Unique;
                }
                return DataOperation.Unique;
            }

            /// <summary>
            /// Obtain the icon and the title of connector row
            /// </summary>
            public string GetTitle(HTTPContext httpContext)
            {
                CultureInfo cult = httpContext.MetierEnv.UserParam.ProfilCulture;

                string opesymb = "";

                // Operation elements get no operation symbol. For other elements only Avg, Max and
                // Min add a prefix symbol.
                if (!(_Element is EMOperationElement))
                {
                    switch (DataOperation)
                    {
                        case DataOperation.Avg: 
                            opesymb = "≈ ";
                            break;

                        case DataOperation.Max:
                            opesymb = "↑ ";
                            break;

                        case DataOperation.Min:
                            opesymb = "↓ ";
                            break;
                    }
                }

                string tot = "";
                // Only DispatchFromTotal changes the title, appending "/t".
                switch (ValueRecompute)
                {
                    case ValueTransformation.DispatchFromTotal:
                        tot = "/t";
                        break;
                }

                EMElement elt = _Element;
                // A custom Title is used as a format string with the element's title as {0}. For
                // example, Max with no Title and an element titled "Sales" gives "↑ Sales".
                if (Title != null)
                    return opesymb + string.Format(Title.Translate(cult), elt.Title.Translate(cult)) + tot;
                else
                    return opesymb + elt.Title.Translate(cult) + tot;
            }

            /// <summary>
            /// Obtain name for element
            /// </summary>
            public string GetName(HTTPContext httpContext)
            {
                CultureInfo cult = httpContext.MetierEnv.UserParam.ProfilCulture;
                string tot = "";
                // Only DispatchFromTotal adds a suffix: " / " followed by the translated word
                // "total".
                switch (ValueRecompute)
                {
                    case ValueTransformation.DispatchFromTotal:
                        tot = " / " + LoadPack.Translate(cult, "total");
                        break;
                }

                EMElement elt = _Element;
                // As in GetTitle, a custom Name is a format string that receives the element's
                // translated name as {0}.
                if (Name != null)
                    return string.Format(Name.Translate(httpContext.MetierEnv.UserParam.ProfilCulture), elt.Name.Translate(httpContext.MetierEnv.UserParam.ProfilCulture)) + tot;
                else
                    return elt.Name.Translate(httpContext.MetierEnv.UserParam.ProfilCulture) + tot;
            }

            /// <summary>
            /// Obtain legend for element
            /// </summary>
            public string GetLegend(HTTPContext httpContext)
            {
                CultureInfo cult = httpContext.MetierEnv.UserParam.ProfilCulture;
                string l = "";
                EMElement elt = _Element;
                // The legend is an empty string when the element has none.
                if (elt.Legend != null)
                    l = elt.Legend.Translate(cult);

                switch (ValueRecompute)
                {
                    case ValueTransformation.DispatchFromTotal:
                        // A full stop is added before the explanatory sentence unless the trimmed
                        // legend already ends with one. An empty legend therefore becomes "."
                        // followed by a space and the sentence.
                        if (!l.Trim().EndsWith("."))
                            l += ".";
                        l += " " + LoadPack.Translate(cult, "Cette donnée est exprimée en fonction de son total général");
                        break;
                }
                return l;
            }

            /// <summary>
            /// Define element's row
            /// </summary>
            /// <param name="uid"></param>
            /// <param name="operation"></param>
            /// <param name="libuid"></param>
            /// <param name="transformation"></param>
            /// <param name="title"></param>
            /// <param name="name"></param>
            /// <param name="resultRewrite"></param>
            /// <param name="customElement"></param>
            /// <param name="detail"></param>
            /// <param name="hideWhenEmpty"></param>
            /// <param name="group"></param>
            public Field(string uid = null, string onRequestId = "", string libuid = null, DataOperation operation = DataOperation.None,
                TextTransformation transformation = TextTransformation.UcFirst,
                ValueTransformation valueRecompute = ValueTransformation.None,
                LocalizableString title = null, LocalizableString name = null, LocalizableString resultRewrite = null,
                EMSQLElement customElement = null, bool detail = false,
                bool hideWhenEmpty = true, bool totalize = true, bool shortLibelle = false, int group = 0,int style = 0)
            {
                //Add the row
                if (uid == null)
                {
                    // Without a uid the field takes the custom element's UID, or else the
                    // placeholder marker that IsEmpty recognizes.
                    if (customElement != null)
                        UID = customElement.UID;
                    else
                        UID = "{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}";
                }
                else
                    UID = uid;
                LibUID = libuid;
                this.Transformation = transformation;
                ValueRecompute = valueRecompute;
                this.DataOperation = operation;

                this.Title = title;
                this.Name = name;
                this.Group = group;
                // The EMSQLElement is stored in the EMElement-typed field, and Init later uses it
                // in place of a library lookup.
                CustomElement = customElement;
                RequestId = onRequestId;
                ResultRewriting = resultRewrite;
                HideWhenEmpty = hideWhenEmpty;
                Detailed = detail;
                Totalize = totalize;
                ShortLibelle = shortLibelle;
                Style = style;
            }

            public override string ToString()
            {
                // Element is null before Init, so before then only the UID is printed.
                if (Element != null)
                    return UID + " " + Element.Name.Translate();
                return UID;
            }
        }

        public class SortingField
        {
            [XmlElement("uid")]
            public string UID = null;

            [DefaultValue(null)]
            [XmlElement("libuid")]
            public string LibUID = null;

            [XmlElement("custom")]
            [DefaultValue(null)]
            public EMSQLElement CustomElement = null;

            [XmlElement("asc")]
            [DefaultValue(true)]
            public bool Ascending = true;

            public SortingField()
            {
            }

            public SortingField(EMSQLElement element, bool ascending = true)
            {
                // Takes the UID from the custom element, so UID and CustomElement agree. LibUID is
                // left null.
                UID = element.UID;
                LibUID = null;
                CustomElement = element;
                Ascending =ascending;
            }

            public SortingField(string uid, string libuid = null, bool ascending = true)
            {
                UID = uid;
                LibUID = libuid;
                Ascending = ascending;
            }

            /// <summary>
            /// Prepare a list of 
            /// </summary>
            /// <param name="manySortingFields"></param>
            /// <returns></returns>
            public static SortingField[] Many(params SortingField[] manySortingFields)
            {
                // Returns the params array itself, letting callers write SortingField.Many(a, b)
                // where a SortingField[] is expected.
                return manySortingFields;
            }

            /// <summary>
            /// Prepare a list of 
            /// </summary>
            /// <param name="manySortingFieldsUID"></param>
            /// <returns></returns>
            public static SortingField[] Many(params string[] manySortingFieldsUID)
            {
                // A null array yields an empty array, never null.
                if (manySortingFieldsUID == null)
                    return new SortingField[0];
                var res = new SortingField[manySortingFieldsUID.Length];
                for (int i = 0; i < manySortingFieldsUID.Length; i++)
                {
                    var s = true;
                    var se = manySortingFieldsUID[i];
                    // A leading '+' means ascending and '-' means descending, and the sign is then
                    // removed. For example, "-date" becomes UID "date" with Ascending false, while
                    // "name" with no sign stays ascending. Empty strings keep UID "" and
                    // ascending.
                    if(se.Length > 0 && (se[0] == '+' || se[0] == '-'))
                    {
                        s = (se[0] == '+');
                        se = se.Substring(1);
                    }
                    res[i] = new SortingField(se,null,s);
                }
                return res;
            }

            public override string ToString()
            {
                if (CustomElement != null)
                    return UID + " " + CustomElement.Name.Translate();
                return UID;
            }
        }

        public class WindowField
        {
            /// <summary>
            /// Get field's element
            /// </summary>
            public Elements.EMElement Element
            {
                get
                {
                    return _Element;
                }
            }

            [XmlElement("uid")]
            public string UID = null;

            [XmlElement("custom")]
            [DefaultValue(null)]
            public EMSQLElement CustomElement = null;

            [XmlIgnore]
            protected Elements.EMElement _Element = null;

            public WindowField()
            {
            }

            public WindowField(string UID = null,EMSQLElement customElement = null)
            {
                this.UID = UID;
                // An explicit UID is kept even when a custom element is given. The element's UID
                // is used only when none was passed.
                if(this.UID == null && customElement != null)
                    this.UID = customElement.UID;
                this.CustomElement = customElement;
            }

            internal void Init(Elements.EMElementLibrary library)
            {
                // Same resolution as Field.Init, except that with neither a custom element nor a
                // UID the element is reset to null.
                if (this.CustomElement != null)
                {
                    this._Element = CustomElement;
                }
                else if (this.UID != null)
                {
                    string elementUID = this.UID;
                    int p = elementUID.LastIndexOf('/');
                    if (p > 0)
                        elementUID = this.UID.Substring(0, p);

                    this._Element = library[elementUID];
                }
                else
                    _Element = null;
            }
        }
    }
}
