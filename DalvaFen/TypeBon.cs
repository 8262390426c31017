using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Nature des bons édités ou étiquetés : commande (entcde/detcde), mouvement (entmvt/detmvt),
    /// transfert (enttra/dettra), sortie de stock, inventaire.
    /// </summary>
    public enum TypeBon
    {
        /// <summary>Aucun bon : options d'impression sans bon</summary>
        [Description("Standard")]
        Standard = 0,
        [Description("Commande")]
        Commande = 1,
        /// <summary>Réception (bon de livraison)</summary>
        [Description("Mouvement")]
        Mouvement = 2,
        [Description("Transfert")]
        Transfert = 3,
        [Description("Mouvement de sortie")]
        MouvementSortie = 4,
        [Description("Inventaire")]
        Inventaire = 5
    }

    /// <summary>
    /// Type d'un bon d'achat (bon.type_bon).
    /// </summary>
    /// <remarks>La valeur est stockée en base (colonne type_bon, 0 par défaut).</remarks>
    public enum TType_Bon
    {
        [Description("Bon d'achat")]
        Bon_d_achat = 0,
        [Description("Avoir")]
        Avoirs = 1,
        [Description("Arrhes")]
        Arrhes = 2,
        [Description("Acompte")]
        Acomptes = 3,
        [Description("Chèque cadeau")]
        ChequeCadeaux = 4,
        [Description("Bon cadeau")]
        BonsCadeaux = 5,
        [Description("Carte cadeau")]
        Carte_Cadeaux = 6,
        [Description("Carte de fidélité")]
        Carte_Fidelite = 7,
        [Description("Tickets restaurant")]
        Tickets_Restos = 8,
        /// <summary>Bon émis sur fidélisation ou en échange d'un bon d'achat</summary>
        [Description("Bon consommable")]
        BonConsommable = 9,
        [Description("Bon de consommation")]
        BonConsommation = 10,
        [Description("Avoir commercial")]
        AvoirCommercial = 11,
        [Description("Surplus d'échange")]
        SurplusEchange = 12,
        /// <summary>Bon en valeur lu sur un code (préfixe RB)</summary>
        [Description("Bon en valeur")]
        EnValeur = 13,
        [Description("Ecart")]
        Ecart = 14
    }
}
