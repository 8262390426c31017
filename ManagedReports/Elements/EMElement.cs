/*
 * Abstract base for report elements that are stored as XML in the mr_element table and rebuilt
 * from it. It holds the serialized definition: UID, localized name, title and legend, field type,
 * an optional enum type, and label queries. Subclasses supply Tables, SqlFields and GetBaseType.
 * LoadFromBdd reads one row through a SQLDirectReader callback, which picks the concrete parser
 * from type_element and stores the result in the reader's context for the caller. Cloning and
 * comparison are handed to AutoObject.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using LoadResources;
using DalvaFen;
using RepGestionSQL;
using RepGestionBase;
using logger;
using System.Data;
using TemplateObjet;
using VReport.Constantes;

namespace ManagedReports.Elements
{
	public abstract partial class EMElement : IAutoObject, ICloneable, IComparable
    {
		/// <summary>
		/// Key used by EMElementLibrary; set in the constructor and overwritten by XML
		/// deserialization when the element is loaded.
		/// </summary>
		public string UID;
		[NonSerialized]
        [XmlIgnore]
		public string InternalNo = "";
		public LocalizableString Name = new LocalizableString();
		public LocalizableString Title = new LocalizableString();
		public LocalizableString Legend = new LocalizableString();
		[DefaultValue("")]
		public string QuaRequest = "";
		[DefaultValue("")]
		public string EnumCodedType = "";
		[DefaultValue(ElementFieldType.Texte)]
		public ElementFieldType Type = ElementFieldType.Texte;
		public EMSQLQuery[] SQLGetRowLibs = new EMSQLQuery[0];
		[DefaultValue(Constantes.EMElementUsingMode.All)]
		public Constantes.EMElementUsingMode PreferedUsing = Constantes.EMElementUsingMode.All;
		[DefaultValue(Constantes.EMElementClass.Misc)]
		public Constantes.EMElementClass ElementClass = Constantes.EMElementClass.Misc;
		[DefaultValue(true)]
		public bool NeedRight = true;

        public EMElement()
        {
			// The "B" format wraps the GUID in braces; operation formulas refer to elements by
			// exactly this braced, hyphenated form.
			UID = Guid.NewGuid().ToString("B");
        }

		[XmlIgnore]
		public System.Type EnumType
		{
			get
			{
				// Null or empty means no enum type; Type.GetType also returns null when the stored
				// name cannot be resolved.
				if (EnumCodedType == null || EnumCodedType == "")
					return null;
				else
					return System.Type.GetType(EnumCodedType);
			}
			set
			{
				// Stores the assembly-qualified name so the getter can resolve the type from any
				// assembly; a null value throws on this dereference.
				EnumCodedType = value.AssemblyQualifiedName;
			}
		}

        public virtual string ExportToXml()
        {
            var Sw = new StringWriter();
            try
            {
                // Built from the runtime type, so the fields of the concrete subclass are
                // serialized.
                var xs = new XmlSerializer(GetType());
                xs.Serialize(Sw, this);
                return Sw.ToString();
            }
            finally
            {
                Sw.Close();
            }
        }

        public void AddLibQuery(EMSQLQuery Query)
        {
            lock (this)
            {
                // Copy-on-write: a new array one slot longer, e.g. 2 queries become 3 with Query
                // at index 2, so code still holding the old array is not affected.
                var T = new EMSQLQuery[SQLGetRowLibs.Length + 1];
                for (int loop = 0; loop < SQLGetRowLibs.Length; loop++)
                    T[loop] = SQLGetRowLibs[loop];
                T[SQLGetRowLibs.Length] = Query;
                SQLGetRowLibs = T;
            }
        }

        public void DeleteLibQuery(EMSQLQuery Query)
        {
            lock (this)
            {
                int Index = 0;
                // Keeps every entry that is not Query; the array is trimmed to the entries kept.
                var T = new EMSQLQuery[SQLGetRowLibs.Length];
                foreach (EMSQLQuery QueryToTest in SQLGetRowLibs)
                    if (QueryToTest != Query)
                        T[Index++] = QueryToTest;
                // Trims the unused tail, e.g. 3 entries with one removed leaves Index at 2.
                Array.Resize(ref T, Index);
                SQLGetRowLibs = T;
            }
        }

        public EMSQLQuery GetQuery(string UID)
        {
            foreach (EMSQLQuery Query in SQLGetRowLibs)
                if (Query.UID == UID)
                {
                    // Normalizes the stored query in place, turning line breaks into spaces and
                    // trimming, so later callers see the changed text; the first UID match wins,
                    // and null is returned when none matches.
                    Query.SQLQuery = Query.SQLQuery.Replace("\n", " ").Replace("\r", " ").Trim();
                    return Query;
                }
            return null;
        }

        public abstract string[] Tables { get; }


        public abstract EMSQLField[] SqlFields{ get; }

        public override string ToString()
        {
            return Name.ToString();
        }

        public static int ComparisonByTitle(EMElement x, EMElement y)
        {
            // Culture-sensitive string comparison; usable as a Comparison<EMElement> for sorting
            // by title.
            return x.Title.ToString().CompareTo(y.Title.ToString());
        }

        public static int ComparisonByName(EMElement x, EMElement y)
        {
            return x.Name.ToString().CompareTo(y.Name.ToString());
        }

        public object Clone(Hashtable Analyse)
        {
            return AutoObject.StaticClone(Analyse, this);
        }

        public int CompareTo(Hashtable Analyse, object obj)
        {
            return AutoObject.StaticCompareTo(Analyse, this, obj);
        }
        public object Clone()
        {
            return AutoObject.StaticClone(this);
        }

        public int CompareTo(object obj)
        {
            return AutoObject.StaticCompareTo(this, obj);
        }
        
		public abstract int GetBaseType();

        public static EMElement LoadFromBase(ProgressTraitment LoadingTraitment, ISqlConnectionsPool DbLinker, string UID)
        {
            // Quotes are doubled and a null UID becomes an empty string; no matching row leaves
            // the result null.
            var Reader = new SQLDirectReader(DbLinker, string.Format("SELECT type_element, xml_def, no_mr_element FROM mr_element WHERE uid = '{0}'", (UID ?? "").Replace("'", "''")));
            // Rows are handled in LectureElement, which returns the element through
            // ContextReturnData.
            Reader.DatasTraitment += LectureElement;
            Reader.Execute(LoadingTraitment);
            return (EMElement)Reader.ContextReturnData;
        }

        private static void LectureElement(SQLDirectReader TRead, SQLReaderResult Results)
        {
            EMElement Element = null;
            // If several rows match, the last one read is kept.
            while (Results.DataReader.Read())
            {
                TRead.CancelCheck();
                // A type_element of 0 selects the SQL element parser; any other value selects the
                // operation parser.
                if (Results.DataReader.GetInt32(0) == 0)
                    Element = EMSQLElement.FromXml(Results.DataReader.GetString(1));
                else
                    Element = EMOperationElement.FromXml(Results.DataReader.GetString(1));
                Element.InternalNo = Results.DataReader.GetValue(2).ToString();
            }
            TRead.ContextReturnData = Element;
        }
    }
}
