/*
 * Enumerations for minimum-stock settings: one priority calculation mode, two alert kinds based on
 * a sales-to-stock percentage, and three priority kinds, with French display labels in Description
 * attributes.
 */
using System.ComponentModel;

namespace norteRo.StockMini
{
    public enum ModeCalculPrioReappro
    {
        [Description("Proportion des ventes de l'article par magasin puis par marque")]
        VentesSurLivr
    }
    public enum TypeAlerte
    {
        [Description("Atteindre un % de ventes par rapport au stock")]
        PourcentVentesStock,
        [Description("Ne pas atteindre un % de ventes par rapport au stock")]
        PourcentNonVentesStock,
    }
    public enum TypePrio { SavedPrio, AutoPrio, ForcedPrio }
}
