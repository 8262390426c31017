using System;


namespace BaseSetup.Tickets
{
	/// <summary>
	///  Définie une position de champ ou non de puisque vous hérité de cet attribut.
	/// </summary>
	public class TicketFieldPositionArgs : Attribute
	{
		/// <summary>
		/// Indique si la position est multiple
		/// </summary>
		public bool Multiple = false;

		/// <summary>
		/// Indique si lees en-têtes de colonnes sont personnalisables
		/// </summary>
		public bool CustomizableHeader = false;

		public bool Totalisation = false;

		/// <param name="val"></param>
		public TicketFieldPositionArgs(bool val)
		{
			// The single-flag constructor leaves CustomizableHeader and Totalisation false.
			Multiple = val;
		}

		/// <param name="val"></param>
		/// <param name="Custom"></param>
		/// <param name="Totalisation"></param>
		public TicketFieldPositionArgs(bool val, bool Custom, bool Totalisation)
			: this(val)
		{
			// Multiple is set first by the chained constructor, then these two flags are layered
			// on.
			this.CustomizableHeader = Custom;
			this.Totalisation = Totalisation;
		}
	}

}
