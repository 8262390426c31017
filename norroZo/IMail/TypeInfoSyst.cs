// Fichier : Mails.cs
using System.ComponentModel;

namespace norroZo.IMail
{
    /// <summary>
    /// Each member carries a Description attribute with its display text, and the numeric values
    /// are set explicitly from zero.
    /// </summary>
    public enum TypeInfoSyst
    {
        [Description("Alertes systèmes")]
        SystemAlerts = 0,
        [Description("Alertes de stock")]
        StockAlerts = 1,
        [Description("Notifications de préparations d'impression")]
        PrepaImp = 2,
    }
}
