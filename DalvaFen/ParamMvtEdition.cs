using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Options d'édition des bons (commandes, livraisons, transferts) : colonnes affichées,
    /// prix retenus et façon de construire la requête. Les options sont cumulables.
    /// </summary>
    /// <remarks>
    /// Les préférences utilisateur BI_* donnent les options par défaut (Bons.LoadDefaultParams) ;
    /// les éditions ajoutent leurs options forcées (ForceParams).
    /// </remarks>
    [Flags]
    public enum ParamMvtEdition
    {
        [Description("Aucune")]
        VM_None = 0,
        /// <summary>Prix d'achat unitaire HT</summary>
        [Description("PA unitaire HT")]
        PAOHT = 1,
        /// <summary>Prix de vente unitaire HT</summary>
        [Description("PV unitaire HT")]
        PVOHT = 1 << 1,
        /// <summary>Prix d'achat HT de la ligne</summary>
        [Description("PA HT")]
        PANHT = 1 << 2,
        /// <summary>Prix de vente TTC de la ligne</summary>
        [Description("PV TTC")]
        PVNTTC = 1 << 3,
        /// <summary>Le PAMP remplace le prix d'achat sur le détail</summary>
        [Description("PAMP")]
        REPORTER_PAMP_SUR_DETAIL = 1 << 4,
        [Description("Date de livraison")]
        DateLiv = 1 << 5,
        [Description("Multiple")]
        Mult = 1 << 6,
        [Description("Libellé modèle")]
        LibMod = 1 << 7,
        [Description("Libellé critère")]
        LibCrit = 1 << 8,
        /// <summary>Rayon, famille et sous-famille complets</summary>
        [Description("Rayon/famille/sous-famille")]
        FullRFS = 1 << 9,
        [Description("Marque")]
        Marque = 1 << 10,
        [Description("Catégories")]
        LibCat = 1 << 11,
        /// <summary>Montants dans la seconde monnaie du magasin</summary>
        [Description("Seconde unité monétaire")]
        SECONDE_UNITE_MONETAIRE = 1 << 12,
        /// <summary>Prix de vente soldé HT</summary>
        [Description("PV soldé HT")]
        PVPromoOHT = 1 << 13,
        /// <summary>La monnaie du bon passe avant celle du magasin</summary>
        [Description("Monnaie du bon")]
        TakeMonnaieKadooSociete = 1 << 14,
        /// <summary>Garde les lignes de quantité nulle retenues par l'édition</summary>
        [Description("Filtre sur le type")]
        FilterFlag = 1 << 15,
        /// <summary>Edition de tous les bons d'une commande multiple (entmulti)</summary>
        [Description("Générer depuis l'entête multiple")]
        GENERER_DEPUIS_ENTMULTI = 1 << 16,
        /// <summary>Un seul exemplaire de chaque entête</summary>
        [Description("Entêtes distincts")]
        DISTINCT_ENT = 1 << 17,
        /// <summary>Les bons passent par la préparation : dates de livraison prévues</summary>
        [Description("Passer par la préparation")]
        PASSER_PAR_LA_PREPARATION = 1 << 18,
        /// <summary>Bon d'une société : l'en-tête présente la société au lieu du magasin</summary>
        [Description("Bon de société")]
        BON_SOCIETE = 1 << 19
    }
}
