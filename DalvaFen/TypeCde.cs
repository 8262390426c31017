using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Type d'un entête de commande (entcde.flag_type).
    /// </summary>
    /// <remarks>
    /// La valeur est stockée en base. Les deux bits bas portent l'état de la commande
    /// (flag_type &amp; 3 : 0 en cours, 1 annulée partiellement, 2 annulée, 3 reçue) : une commande
    /// encore ouverte a (flag_type &amp; 3) = 0 ou 1. Les types sont donc espacés de 256, comme
    /// la commande de réassort du type universel des mouvements. La commande standard est
    /// flag_type 0. La description commence par un code de trois lettres ("SCD = ...") que
    /// PTypeCde isole avant le '=' et que l'édition des bons de commande retire.
    /// </remarks>
    public enum TypeCde
    {
        [Description("SCD = Commande de saison")]
        TypeStandard = 0,
        [Description("RCD = Commande de réassort")]
        TypeAchat = 256,
        [Description("CMA = Commande manuelle")]
        CommandeManuelle = 512,
        [Description("CIM = Commande importée")]
        Commande = 768,
        [Description("CAP = Commande après import")]
        Apres = 1024,
        [Description("CAC = Commande d'achat")]
        CdeAchat = 1280,
        [Description("CVT = Commande de vente")]
        CdeVente = 1536,
        [Description("LOC = Location")]
        CDE_LOCATION = 1792,
        [Description("LRJ = Location (RJO)")]
        CDE_LOCATION_RJO = 2048,
        [Description("LRA = Location (RAN)")]
        CDE_LOCATION_RAN = 2304,
        [Description("CES = Cession")]
        CDE_CESSION = 2560,
        [Description("SLO = Sous-location")]
        CDE_SOUS_LOCATION = 2816,
        [Description("EMP = Emprunt")]
        CDE_EMPRUNT = 3072,
        [Description("ACH = Achat")]
        CDE_ACHAT = 3328,
        [Description("PAR = Partenariat")]
        CDE_PARTENARIAT = 3584,
        [Description("CPA = Contrepartie")]
        CDE_CONTRE_PARTIE = 3840,
        [Description("ADA = Adaptateur")]
        CDE_ADAPTATEUR = 4096
    }
}
