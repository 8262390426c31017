using System.ComponentModel;
namespace VReport.Etiquette
{
	/// <summary>
	/// Mode d'un dégrade pour une étiquettes
	/// </summary>
    public enum EtiquetteDegradMode
    {
        /// <summary>
        /// Values are explicit and not in declaration order: Horizontal 0, Vertical 1,
        /// ForwardDiagonal 2, BackwardDiagonal 3. Keep the numbers when reordering.
        /// </summary>
        [Description("Biais à gauche")]
        BackwardDiagonal = 3,
        [Description("Biais à droite")]
        ForwardDiagonal = 2,
        [Description("Horizontal")]
        Horizontal = 0,
        [Description("Vertical")]
        Vertical = 1
    }

}
