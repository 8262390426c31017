using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Type d'une adresse d'une famille client (adresses.typeadresse)
    /// </summary>
    public enum TypeAdresses
    {
        [Description("Principale")]
        Principale = 0,
        [Description("Facturation")]
        Facturation = 1,
        [Description("Livraison")]
        Livraison = 2,
        [Description("Autre")]
        Autre = 3
    }

    /// <summary>
    /// Accord d'un membre pour recevoir les mailings
    /// </summary>
    public enum TypeMailingMembre
    {
        [Description("Non renseigné")]
        Aucun = 0,
        [Description("Accepte")]
        ACCEPT = 1,
        [Description("Refuse")]
        DECLINE = 2
    }

    /// <summary>
    /// Type d'une ligne de vente
    /// </summary>
    public enum TTypeVente
    {
        [Description("Vente d'article")]
        tsVteArticle = 0,
        [Description("Ticket interne")]
        TicketInterne = 1
    }

    /// <summary>
    /// Nature d'un sélecteur de carte de fidélité (selecteur.type)
    /// </summary>
    public enum TypeSelecteur
    {
        [Description("Article")]
        Article = 0,
        /// <summary>Famille d'articles, la valeur est un pourcentage</summary>
        [Description("Famille")]
        Famille = 1,
        [Description("Cadeaux")]
        Cadeaux = 2,
        [Description("Montant cumulé")]
        Montant_Cumule = 3,
        [Description("Montant sous condition")]
        Montant_Condition = 4
    }

    /// <summary>
    /// Statut de paiement d'une échéance (ligech.flag)
    /// </summary>
    public enum StatutEcheance
    {
        [Description("Non payée")]
        NonPaye = 0,
        [Description("Payée")]
        Paye = 1
    }

    /// <summary>
    /// Etat d'un inventaire (invent.state)
    /// </summary>
    public enum InventaireStates
    {
        /// <summary>Créé, pas encore préparé</summary>
        [Description("Nouveau")]
        None = 0,
        [Description("En préparation")]
        Preparation = 1,
        /// <summary>Préparé : en cours de saisie</summary>
        [Description("En cours")]
        Inventaire = 2,
        [Description("Clôturé")]
        COMMITED = 3,
        /// <summary>Préparation en échec</summary>
        [Description("Non valide")]
        Non_valide = 4
    }

    /// <summary>
    /// Rang d'une taxe dans son groupe (taxe.ordre) : la première alimente Taxe1, la seconde Taxe2.
    /// </summary>
    public enum TypeTaxe
    {
        /// <summary>Première taxe (TVA)</summary>
        [Description("TVA")]
        TVA = 1,
        /// <summary>Seconde taxe (taxe non française : fédérale, écotaxe...)</summary>
        [Description("Seconde taxe")]
        TVA_NF = 2
    }

    /// <summary>
    /// Sens d'un compte comptable (cpt_compte.sens) ; un compte de vente (produit) est au crédit.
    /// </summary>
    public enum SensCompta
    {
        [Description("Débit")]
        Debit = 0,
        [Description("Crédit")]
        Credit = 1
    }

    /// <summary>
    /// Grille de tarification (entmvt.tarification : grilles A à F)
    /// </summary>
    public enum Tarification
    {
        [Description("Aucune")]
        Aucune = 0,
        [Description("A")]
        A = 1,
        [Description("B")]
        B = 2,
        [Description("C")]
        C = 3,
        [Description("D")]
        D = 4,
        [Description("E")]
        E = 5,
        [Description("F")]
        F = 6,
        /// <summary>Prix du magasin</summary>
        [Description("Magasin")]
        Magasin = 7,
        /// <summary>Prix selon le pays</summary>
        [Description("Par pays")]
        ByPays = 8
    }
}
