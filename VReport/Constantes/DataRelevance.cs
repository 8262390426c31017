/*
 * Ranks a datum as primary, secondary or tertiary, with a French Description attribute giving each
 * member its display label.
 */
using System.ComponentModel;

namespace VReport.Constantes
{
	public enum DataRelevance
	{
        [Description("Donnée primaire")]
		Primary = 0,
        [Description("Donnée secondaire")]
		PropertiesOnLevel = 1,   // Propriétés sur niveau
        [Description("Donnée tertiaire")]
		PropertiesOnTotal = 2
	}
}
