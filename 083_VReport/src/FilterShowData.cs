using System;
using System.Globalization;
using LoadResources;

namespace VReport
{
    /// <summary>
    /// Une ligne de filtre affichée dans l'entête d'une édition : la catégorie filtrée et la liste
    /// textuelle de ce qui est retenu (par exemple "Magasins : Paris, Lyon.").
    /// Les lignes se trient par catégorie.
    /// </summary>
    [Serializable]
    public class FilterShowData : IComparable<FilterShowData>
    {
        /// <summary>Titre de la catégorie filtrée.</summary>
        public string Category { get; set; }
        /// <summary>Représentation textuelle des valeurs retenues.</summary>
        public string List { get; set; }

        public FilterShowData()
            : this("", "")
        {
        }

        public FilterShowData(string Category, string List)
        {
            this.Category = Category;
            this.List = List;
        }

        /// <summary>
        /// Ligne unique affichée quand aucun filtre n'est posé.
        /// </summary>
        public static FilterShowData NoFilter(CultureInfo Culture)
        {
            return new FilterShowData(LoadPack.Translate(Culture, "Filtres"), LoadPack.Translate(Culture, "aucun filtre") + ".");
        }

        public int CompareTo(FilterShowData Other)
        {
            if (Other == null) return 1;
            return string.Compare(Category, Other.Category, StringComparison.CurrentCulture);
        }
    }
}
