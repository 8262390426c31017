using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Type d'un entête de mouvement de stock (entmvt.flag_type, detmvt.flag_type).
    /// </summary>
    /// <remarks>
    /// La valeur est stockée en base et comparée en SQL : en dessous de 128 les réceptions
    /// (rattachées à une collection), de 128 à 255 les ajustements et sorties, les deux comptant
    /// dans le stock (flag_type &lt;= 255) ; à partir de Channel (256) les entêtes de tarification,
    /// qui ne sont pas des mouvements de stock. Les valeurs et les codes suivent le type universel
    /// des mouvements (MetierMvt.TypeUniversalMvt) ; la description commence par le code
    /// ("LD = ...") que PTypeRec isole avant le '=' et que les éditions de bons retirent.
    /// </remarks>
    public enum TypeMvt
    {
        [Description("LD = Réception directe")]
        Reception = 1,
        [Description("LC = Réception sur commande")]
        Receptioncommande = 2,
        /// <summary>Réception saisie par codes barres (fichier de réception)</summary>
        [Description("LB = Réception par codes barres")]
        Bon_Alimentation = 3,
        [Description("BC = Bon de commande")]
        BonCommande = 4,
        [Description("BR = Bon de réception")]
        BonReception = 5,
        [Description("AC = Avoir de prise en compte")]
        AvoirDePriseEnCompte = 6,
        [Description("PC = Bon de commande professionnel")]
        BonCommandeProfessionnel = 7,
        [Description("PR = Bon de réception professionnel")]
        BonReceptionProfessionnel = 8,
        [Description("PA = Avoir de prise en compte professionnel")]
        AvoirDePriseEnCompteProfessionnel = 9,
        /// <summary>Réception d'une commande par codes barres</summary>
        [Description("LBC = Réception sur commande par codes barres")]
        Mvt = 12,

        /// <summary>Transfert entre magasins (retour par codes barres vers un magasin)</summary>
        [Description("AT = Ajustement sur transferts")]
        Tranfert = 128,
        /// <summary>Ajustement d'inventaire ; ne modifie ni le PAMP ni les prix</summary>
        [Description("AI = Ajustement sur inventaires")]
        Inventaire = 131,
        /// <summary>Type par défaut d'un entête de mouvement</summary>
        [Description("AV = Ajustement sur les ventes")]
        VenteComptoir = 132,
        [Description("RF = Retour fournisseur")]
        FournrRetour = 133,
        /// <summary>Stock initial (reprise de stock) ; hors plans d'achat</summary>
        [Description("RS = Reprise de stock")]
        InvInitial = 136,
        /// <summary>Transfert des modèles dans les lots ; ne modifie ni le PAMP ni les prix</summary>
        [Description("LOT = Transfert des modèles dans les lots")]
        Fabrication = 138,
        /// <summary>Eclatement des lots vers leur modèle d'origine ; ne modifie ni le PAMP ni les prix</summary>
        [Description("ECL = Éclatement des lots vers leur modèle d'origine")]
        Defabrication = 139,
        /// <summary>Hors plans d'achat</summary>
        [Description("IM = Import")]
        Import = 140,
        /// <summary>Hors plans d'achat</summary>
        [Description("EX = Export")]
        Export = 141,
        /// <summary>Remplacement d'un code interne ; hors plans d'achat</summary>
        [Description("CI = Remplacement de code interne")]
        CodIntRemp = 142,

        /// <summary>Premier type qui n'est pas un mouvement de stock : le changement de prix</summary>
        [Description("CP = Changement de prix")]
        Channel = 256,
        [Description("CP = Changement de prix")]
        e_ChangePrix = 256,
        /// <summary>Entrée de prix : ne modifie pas le PAMP, sauf PA forcé</summary>
        [Description("CT = Création de modèles avec tarification")]
        EntreePrix = 257,
        /// <summary>Sortie de prix : ne modifie pas les prix</summary>
        [Description("PS = Demande d'étiquettes de soldes")]
        SortiePrix = 258
    }
}
