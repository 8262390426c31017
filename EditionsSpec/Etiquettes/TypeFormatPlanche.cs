using System.ComponentModel;

namespace EditionsSpec.Etiquettes
{
	/// <summary>
	/// Format d'impression d'une planche : page A4, ou listing à une ou plusieurs étiquettes de front
	/// </summary>
	public enum TypeFormatPlanche
	{
		[Description("Planche A4")]
		A4,
		[Description("Listing")]
		Listing,
		[Description("Listing double")]
		ListingDouble,
		[Description("Listing triple")]
		ListingTriple,
		[Description("Listing quadruple")]
		ListingQuadruple,
		[Description("Listing quintuple")]
		ListingQuintuple,
		[Description("Listing sextuple")]
		ListingSextuple
	}
}
