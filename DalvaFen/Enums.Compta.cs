using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Journal comptable exporté (cpt_journal.type) ; chaque journal a son export (TacheCompta).
    /// </summary>
    /// <remarks>La valeur est stockée en base : le journal est retrouvé par cpt_journal.type.</remarks>
    public enum JournauxCompta
    {
        /// <summary>Ventes aux clients (JVenteClient)</summary>
        [Description("Ventes")]
        Vente = 0,
        /// <summary>Frais des clients (JFrais)</summary>
        [Description("Frais")]
        Frais = 1,
        /// <summary>Règlements des clients (JReglementClient)</summary>
        [Description("Règlements")]
        Reglement = 2,
        /// <summary>Factures (JFacture)</summary>
        [Description("Factures")]
        Facture = 3,
        /// <summary>Ventes par groupe de taxe et compte de produit (JVenteSimple)</summary>
        [Description("Ventes simplifiées")]
        VenteSimple = 4,
        /// <summary>Espèces (JEspece)</summary>
        [Description("Espèces")]
        Cash = 5
    }

    /// <summary>
    /// Objet auquel un compte comptable est lié (cpt_compte.lien). Un compte lié sans numéro
    /// d'objet est le compte générique de ce lien.
    /// </summary>
    /// <remarks>La valeur est stockée en base et comparée en SQL (cc.lien = valeur).</remarks>
    public enum LienCompta
    {
        [Description("Aucun")]
        Aucun = 0,
        /// <summary>Famille client (cpt_compte.no_familleclient)</summary>
        [Description("Client")]
        Client = 1,
        [Description("Fournisseur")]
        Fournisseur = 2,
        [Description("Membre")]
        Membre = 3,
        [Description("Groupe de taxe")]
        GroupeTaxe = 4,
        /// <summary>Mode de règlement (cpt_compte.no_reglement)</summary>
        [Description("Règlements")]
        Reglements = 5,
        /// <summary>Sous-familles (liste cpt_liencomptarfs) : compte de produit</summary>
        [Description("Sous-famille")]
        SousFamille = 6
    }

    /// <summary>
    /// Niveau auquel un compte comptable s'applique : toute la société (cpt_compte.no_societe) ou
    /// un seul magasin (cpt_compte.no_magasin). Choisi dans la fiche du compte, non stocké.
    /// </summary>
    public enum LienCompte
    {
        [Description("Société")]
        Societe = 0,
        [Description("Magasin")]
        Magasin = 1
    }
    /// <summary>
    /// Entêtes de mouvement (entmvt.flag_type) qui portent une facture fournisseur, exportés par le
    /// journal des factures (JFacture).
    /// </summary>
    /// <remarks>
    /// La valeur est stockée dans la même colonne que TypeMvt et comparée en SQL. Une facture est une
    /// réception (elle compte dans le stock et porte la collection de l'entête) : ses types restent
    /// sous 128, hors des types de réception de MetierMvt.TypeUniversalMvt.
    /// </remarks>
    public enum TypeFlagEnt
    {
        Facture = 20,
        ImportEdi = 21,
        Echange = 22,
        FactureLiee = 23,
        ImportEdiInt = 24,
        FactureLieeEchange = 25,
        TransfertInvIm = 26
    }
}
