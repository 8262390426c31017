/*
 * Declares the horizontal and line alignment choices for labels and the currency symbol option,
 * each value carrying its French label in a DescriptionAttribute.
 */
using System.ComponentModel;

namespace VReport.Etiquette
{
    /// <summary>
    /// Alignement
    /// </summary>
    public enum EtiquetteAlignment
    { 
        /// <summary>
        /// Near, Center and Far are 0, 1 and 2 in both alignment enums, so a cast between them
        /// keeps the position.
        /// </summary>
        [Description("Proche")]
        Near,
        [Description("Centré")]
        Center,
        [Description("Eloigné")]
        Far
    }

    /// <summary>
    /// Alignement d'une ligne
    /// </summary>
    public enum EtiquetteLineAlignment
    { 
        [Description("Proche")]
        Near,
        [Description("Centré")]
        Center,
        [Description("Eloigné")]
        Far
    }

    /// <summary>
    /// Options de conversion monétaire
    /// </summary>
    public enum EtiquetteMoneyMode
    { 
        /// <summary>
        /// None is 0, so an unset mode reads as no symbol.
        /// </summary>
        [Description("Pas de symbole")]
        None,
        [Description("Symb. Monnaie principale")]
        Principal, 
        [Description("Symb. Monnaie secondaire")]
        Secondaire,
        [Description("Pas de symbole sur le HT, symbole sur le TTC")]
        NoSignToHTSingToTTC,
        [Description("Pas de symbole sur le TTC, symbole sur le HT")]
        NoSignToTTCSignToHT
    }
}
