using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace Filters
{
	/// <summary>
	/// Permet de savoir le status d'un item dans l'extractor
	/// </summary>
	[System.Flags]
	public enum ExtractItemState
	{
		/// <summary>
		/// L'élément est sélectionné
		/// </summary>
		Selected = 1,
		/// <summary>
		/// L'élément n'existe pas dans la requête (Déjà traité ou element introuvable)
		/// </summary>
		NotExists = 2
	}
}
