namespace MelnoBex
{
	/// <summary>
	/// Position sauvegardée d'une colonne d'une liste
	/// </summary>
	public struct PosCol
	{
		/// <summary>
		/// A struct is copied on assignment, and a default PosCol has every field at zero.
		/// </summary>
		public int Order;
		public int Width;
		public int StateImageIndex;
	}
}
