/*
 * Kinds of site e-mail about an order: confirmation, cancellation, payment confirmation,
 * preparation, shipment, partial shipment and change of order, each with a French display text.
 */
using System.ComponentModel;

namespace sydaZo.Parametrage
{
    public enum TypeMailSiteInternet
    {
        [Description("Confirmation de commande")]
        ConfirmationCde,
        [Description("Annulation de la commande")]
        AnnulationCde,
        [Description("Confirmation de paiement")]
        ConfirmationPaiement,
        [Description("Préparation de la commande")]
        EnPreparation,
        [Description("Avertissement d'expédition")]
        Expedition,
        [Description("Avertissement d'expédition partielle")]
        ExpeditionPartielle,
        [Description("Modification de commande")]
        ModificationCde
    }
}
