using System;
using System.ComponentModel;

namespace DalvaFen.Constantes
{
    /// <summary>
    /// Priorités des travaux de réplication.
    /// </summary>
    /// <remarks>
    /// La valeur est stockée dans operations.priority et sert d'indice aux tableaux du service
    /// (une case par valeur de 0 à Count-1) : les valeurs se suivent et aucun nom n'en double
    /// un autre. Les deux premières lettres de la description servent d'étiquette (RepJob, RepMap).
    /// </remarks>
    public enum RepPriorities
    {
        /// <summary>Priorité ordinaire des objets métier</summary>
        [Description("Normale")]
        Normal = 0,
        /// <summary>Envois interactifs de l'interface</summary>
        [Description("Haute")]
        HighPriority = 1,
        /// <summary>Travaux sans urgence</summary>
        [Description("Basse")]
        LowPriority = 2,
        /// <summary>Travaux de masse envoyés par blocs (plans d'achat, soldes...)</summary>
        [Description("Planifiée")]
        RepSchedule = 3,
        /// <summary>Tables de référence qui doivent précéder les autres travaux</summary>
        [Description("Préalable")]
        Previous = 4,
        /// <summary>Clôture et fichiers d'inventaire</summary>
        [Description("Inventaire")]
        INVENTAIRE = 5,
        /// <summary>Données locales</summary>
        [Description("Locale")]
        Local = 6,
    }

    /// <summary>
    /// Type (destination) d'un travail de réplication, stocké dans operations.typeop.
    /// </summary>
    [Flags]
    public enum JobTypes
    {
        None = 0,
        /// <summary>Travail de réplication ordinaire</summary>
        Replication = 1,
        /// <summary>Inventaire partagé, transmis à tous</summary>
        TempInventaire = 2,
        /// <summary>Inventaire privé, transmis au seul magasin</summary>
        TempInventairePrivate = 4,
        /// <summary>Journal applicatif (statistiques)</summary>
        LogApplicatif = 8,
        /// <summary>Envoi SapOcr</summary>
        SapOcrPush = 16,
        /// <summary>Récupération SapOcr</summary>
        SapOcr2GetPlus = 32,
    }

    /// <summary>
    /// Actions en attente sur un service de réplication (rep_replicateur.action).
    /// </summary>
    [Flags]
    public enum RepActions
    {
        [Description("Vérification")]
        Verification = 1,
        [Description("Réparation")]
        Reparation = 2,
        [Description("Remplacement complet")]
        ReplaceAll = 4,
        [Description("Synchronisation de situation")]
        SyncSituation = 8,
        [Description("Blocage de situation")]
        BlockSituation = 16,
    }
}
