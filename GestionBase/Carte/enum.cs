/*
 * Declares two enums with explicit integer values and a French Description attribute on each
 * member, which System.ComponentModel readers can show as label text.
 */
using System.ComponentModel;

namespace GestionBase.Carte
{
    /// <summary>
    /// Three choices on whether sale or promotional items are counted; per its description, value 2
    /// excludes them only when computing voucher amounts.
    /// </summary>
    public enum CalculChAuto
    {
        [Description("Ne pas tenir compte des articles soldés ou en promotions")]
        SansSolde = 0,
        [Description("Tenir compte des articles soldés")]
        AvecSolde = 1,
        [Description("Ne pas tenir compte des articles soldés ou en promotions pour le calcul des bons")]
        SansSoldeMontant = 2,
    }
    /// <summary>
    /// Kinds of benefit: none, a message, a percentage of all purchases or of the current debit, a
    /// fixed amount, or one based on the items bought.
    /// </summary>
    public enum Avantage
    {
        [Description("Aucun")]
        Aucun = 0,
        [Description("Editer un message")]
        TypeMessage = 1,
        [Description("Pourcentage de tous les achats")]
        PourcentageTotal = 2,
        [Description("Pourcentage du débit en cours")]
        PourcentageDebit = 3,
        [Description("Montant fixe")]
        Montant = 4,
        [Description("Selon les articles achetés")]
        SelonArticle = 5,
    };
}
