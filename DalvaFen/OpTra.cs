using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Opération d'un transfert : octet bas du flag des entêtes de transfert
    /// (voir StringSQL.ComputeFlagTra). Le mode de transfert 0 est le transfert direct.
    /// </summary>
    public enum OpTra
    {
        [Description("Transfert direct")]
        TransfertDirect = 0,
        [Description("Demande de transfert")]
        DemandeTransfert,
        [Description("Commande de transfert")]
        CommandeTransfert,
        [Description("Commande par profil")]
        poTraCmdProfile,
        [Description("Transfert")]
        Transfert,
        [Description("Recouvrement")]
        Recouvrement,
        [Description("Départ")]
        Depart,
        [Description("Arrivage")]
        Arrivage,
        [Description("Entrée")]
        Entree,
        [Description("Perte")]
        Perte,
        [Description("Trouvé")]
        Trouve,
        [Description("Préparation")]
        Preparation,
        [Description("Intersite")]
        Intersite,
        [Description("Imputation")]
        Imputation,
        [Description("Imputation restitution")]
        Imputationrestitution,
        [Description("Réimputation portique")]
        Réimputationportique,
        [Description("Réimputation postérieure")]
        Réimputationpostérieur,
        [Description("Récupération")]
        RécupÚnSel,
        [Description("Création origine")]
        CréerOrig,
        [Description("Modification origine")]
        ModifOrig,
        [Description("Suppression origine")]
        SupprOrig,
        [Description("Validation origine")]
        ValidOrig,
        [Description("Création directe")]
        CréerDir,
        [Description("Modification directe")]
        ModifDir,
        [Description("Transfert manuel")]
        TRANSFERTMANUEL,
        [Description("Transfert automatique")]
        TRANSFERTAUTO,
        [Description("Transfert rapide")]
        TRANSFERTRAPIDE,
        [Description("Vers le stock")]
        _OpAstock,
        [Description("Vers les transferts")]
        _OpAtrans,
        [Description("Import centrale 1")]
        OPImpCentr1,
        [Description("Import centrale 2")]
        OPImpCentr2,
        [Description("Base")]
        Base,
        [Description("Vente")]
        Vente,
        [Description("Achat")]
        Achat,
        [Description("Aucune")]
        Aucun
    }

    /// <summary>
    /// Type d'un transfert : second octet du flag des entêtes de transfert
    /// </summary>
    public enum TypeTra
    {
        [Description("Interne")]
        Interne = 0,
        [Description("Transfert")]
        Transfert,
        [Description("Par paquet")]
        ParPaquet,
        [Description("Entrant")]
        Entrant,
        [Description("En cours")]
        EnCours,
        [Description("Transfert manuel")]
        TRANSFERTMANUEL
    }

    /// <summary>
    /// Opération d'un fichier de réception (flag) : réception simple ou réception de commande, dans
    /// l'ordre de la liste de l'entête (EnteteRec : 0 sans commande, 1 sur commandes liées)
    /// </summary>
    public enum OpRec
    {
        /// <summary>Entrée diverse, mise à jour par MAJRECBAR</summary>
        [Description("Réception")]
        Reception = 0,
        /// <summary>Réception d'une commande, mise à jour par MAJRECCDEBAR</summary>
        [Description("Réception de commande")]
        Commande = 1,
        [Description("Aucune")]
        Aucun = 2
    }

    /// <summary>
    /// Opération d'un fichier de mouvements (flag)
    /// </summary>
    public enum OpMvt
    {
        [Description("Aucune")]
        Aucun = 0
    }
}
