/*
 * Two enums list payment suppliers, each member carrying a Description attribute with its display
 * label, which may differ from the member name.
 */
using System.ComponentModel;

namespace sydaZo.Parametrage.PaymentsConfig
{
    /// <summary>
    /// Members take implicit values 0 to 2 in declaration order, so reordering them changes their
    /// numbers.
    /// </summary>
    public enum CMCICSuppliers
    {
        [Description("Crédit Mutuel")]
        CM,
        [Description("CIC")]
        CIC,
        [Description("OBC")]
        OBC
    }

    public enum SIPSSuppliers
    {
        [Description("Mercanet")]
        MercaNET,
        [Description("Sherlocks")]
        Sherlocks,
        [Description("Cyberplus")]
        CyberPlus,
        [Description("SogenActif")]
        Sogen
    }
}
