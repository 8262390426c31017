/*
 * Choices for which stock counts on the web site: all of it, published stores only, the Internet
 * store only, unpublished stores only, or no stock handling.
 */
using System.ComponentModel;

namespace sydaZo.Parametrage
{
    public enum StockMethod
    {
        [Description("Tout le stock disponible")]
        All,
        [Description("Celui des magasins publiés")]
        OnlyPublished,
        [Description("Celui du magasin Internet seulement ")]
        OnlyInternetMag,
        [Description("Celui des magasins non publiés")]
        OnlyNotPublished,
        [Description("Ne pas gérer le stock sur Internet")]
        DoNotHandle
    }
}
