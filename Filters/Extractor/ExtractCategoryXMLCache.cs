using System.Windows.Forms;

using Parametre;
using TemplateObjet;
using logger;

namespace Filters.Extractor
{    
    /// <summary>
    /// Cache de la hiérarchie des filtres (branches et items)
    /// </summary>
    public class ExtractCategoryXMLCache : SerializableXml<ExtractCategoryXMLCache>
    {        
        /// <summary>
        /// Les branches du filtre (et leurs sous branches)
        /// </summary>
        public string[] Branches;
        /// <summary>
        /// Les items du filtre (par branche)
        /// </summary>
        public ExtractItem[] ExtractItems;

        /// <summary>
        /// Cache vide, ne contenant pas d'information.
        /// </summary>
        public ExtractCategoryXMLCache() { }

        /// <summary>
        /// Cache contenant les branches et les items de filtres
        /// </summary>
        /// <param name="Branches">Les branches du filtre</param>
        /// <param name="Extracts">Les items du filtre</param>
        public ExtractCategoryXMLCache(string[] Branches, ExtractItem[] Extracts)
        {
            // Stores the caller's arrays directly. Either may be null.
            this.Branches = Branches;
            this.ExtractItems = Extracts;
        }
    }
}
