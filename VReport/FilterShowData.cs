using System;
using System.Globalization;
using LoadResources;

namespace VReport
{
	/// <summary>
	/// Filtre affiché en tête d'édition : une catégorie et la liste textuelle de ses valeurs.
	/// </summary>
	[Serializable]
	public class FilterShowData : IComparable<FilterShowData>
	{
		public string Category;
		public string List;

		public FilterShowData(string Category, string List)
		{
			this.Category = Category;
			this.List = List;
		}

		/// <summary>
		/// Ligne affichée quand aucun filtre n'est appliqué.
		/// </summary>
		public static FilterShowData NoFilter(CultureInfo Culture)
		{
			return new FilterShowData(LoadPack.Translate(Culture, "Filtres"), LoadPack.Translate(Culture, "aucun filtre appliqué") + ".");
		}

		// Tri par catégorie, puis par liste
		public int CompareTo(FilterShowData Other)
		{
			if (Other == null) return 1;
			int Result = string.Compare(Category, Other.Category, StringComparison.CurrentCulture);
			if (Result == 0) Result = string.Compare(List, Other.List, StringComparison.CurrentCulture);
			return Result;
		}
	}
}
