using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Type d'une commande client (stocké avec la commande)
    /// </summary>
    public enum TypeCdeClient
    {
        [Description("Commande internet")]
        CdeInternet = 0,
        [Description("Réservation")]
        Reservation = 1,
        [Description("Commande")]
        Commande = 2,
        [Description("Devis")]
        Devis = 3,
        [Description("Facture")]
        Facture = 4,
        [Description("Expédition")]
        Expedition = 5,
        /// <summary>Vente directe au client final : expédiée dès la commande</summary>
        [Description("Client final")]
        ClientFinal = 6
    }
}
