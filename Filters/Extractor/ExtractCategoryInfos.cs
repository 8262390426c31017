/*
 * XML-serializable descriptions of a filter category: where its items come from (query, enum or
 * fixed rows), which fields it filters on, its title and its caching flag, along with the field
 * and row types these refer to. LoadFromXML and SaveToXML convert with XmlSerializer, and
 * GetLocalizedTitle puts one user parameter into the title.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using LoadResources;
using DalvaFen;
using logger;


namespace Filters.Extractor
{
    [Serializable]
    public class ExtractCategoryInfos
    {
        public string SaveToXML()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ExtractCategoryInfos));

            MemoryStream XmlBuffer = new MemoryStream();

            xmlSerializer.Serialize(XmlBuffer, this);

            // GetBuffer returns the whole internal array, so only the first Length bytes are
            // decoded.
            return Encoding.UTF8.GetString(XmlBuffer.GetBuffer(), 0, (int)XmlBuffer.Length);
        }

        public string Id = "";

        public string RetrieveDataSqlQuery = "";
        
        /// <summary>
        /// Assembly-qualified or loadable type name of an enum whose described values become the
        /// items.
        /// </summary>
        public string RetrieveFromEnum = "";


        public bool DoNotSort = false;

        public bool Special = false;

        public ExtractFieldInfos[] ConcernedFields = null;

        public string ExtractTitle = "";

        public string IconFile = "";

        public bool Having = false;

        public string TopLevelTitle = "Tous/Toutes";

        /// <summary>
        /// When false, Load skips all cache checks and LoadFromBase does not write the disk cache.
        /// </summary>
        public bool bNeedCache = true;

        public string MappageTable = "";

        /// <summary>
        /// Each row holds the identifier first, the title last and branch labels in between.
        /// </summary>
        public ExtractDataRow[] CustomizedDatas = null;

        public bool Coalesce = false;

        /// <summary>
        /// Replaces only the first "%%Name" placeholder. For "Ventes %%Region", the split gives
        /// ["Ventes ", "Region", ""], the title becomes "Ventes {0}", and the value is the user
        /// parameter Region. Any exception is swallowed and the title is formatted with an empty
        /// value.
        /// </summary>
        public string GetLocalizedTitle(IParamsValues UserParams)
        {
            string title = this.ExtractTitle;

            string valeur = "";

            try
            {
                // On recherche dans le titre un paramètre de remplacement "%%"

                if (title.IndexOf("%%") > -1)
                {
                    Regex rx = new Regex(@"\%\%([a-zA-Z0-9]+)");
                    
                    // Because the pattern has a capture group, Split keeps the captured name, so
                    // extr[1] is the parameter name.
                    string[] extr = rx.Split(title);

                    if (extr.Length > 1)
                    {
                        valeur = UserParams.GetString(extr[1]);

                        title = title.Replace("%%" + extr[1], "{0}");
                    }
                }
            }
            catch
            {
            }

            return LoadPack.StringFormat(title, valeur);
        }

        public static ExtractCategoryInfos LoadFromXML(Stream XmlStream)
        {
            ExtractCategoryInfos ec = null;

            XmlSerializer m_formatter = new XmlSerializer(typeof(ExtractCategoryInfos));

            ec = m_formatter.Deserialize(XmlStream) as ExtractCategoryInfos;

            return ec;
        }
    }

    [Serializable]
    public class ExtractFieldInfos : SerializableXml<ExtractFieldInfos>
    {
        public ExtractFieldInfos()
        {
        }

        public ExtractFieldInfos(string t, string f)
        {
            // Table and field names are stored in lower case.
            Table = t.ToLower();
            Field = f.ToLower();
        }

        public string Table = "";
        public string[] ExceptionsTables = null;
        public string Field = "";
        /// <summary>
        /// When non-empty, SQLExtractedCategory uses this expression instead of Table.Field.
        /// </summary>
        public string ExField = "";

        public string MappedBySubQuery = "";

        public override string ToString()
        {
            return Table + "." + Field;
        }  
    }

    [Serializable]
    public class ExtractDataRow
    {
        public string[] DataRow = null;

        public ExtractDataRow()
        {
        }

        public ExtractDataRow(params string[] args)
        {
            DataRow = args;
        }
    }
}
