namespace Filters
{
	/// <summary>
	/// Permet de savoir les sélections mises en place lors du filtrage par extracteur
	/// </summary>
	public enum ExtractMode
	{
		/// <summary>
		/// Pas de limitation en nombre
		/// </summary>
		Full,
		/// <summary>
		/// Aucun élément ne doit être sélectionné
		/// </summary>
		None,
		/// <summary>
		/// Un seul item peut être sélectionné
		/// </summary>
		OnlyOne
	}
}
