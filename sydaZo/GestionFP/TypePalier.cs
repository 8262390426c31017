/*
 * Kinds of threshold: ordered quantity, goods value or product bulk, each with a French display
 * text.
 */
using System.ComponentModel;

namespace sydaZo.GestionFP
{
    public enum TypePalier
    {
        [Description("Quantité commandée")]
        Qte,
        [Description("Valeur des marchandises")]
        Valeur,
        [Description("Encombrement des produits")]
        Encombrement
    }
}
