using System;
using System.ComponentModel;

namespace CronDesigner.PreparationImpression
{
    /// <summary>
    /// Type d'impression
    /// </summary>
    public enum TypeImpression
    {
        /// <summary>
        /// Etiquette
        /// </summary>
        [Description("étiquettes")]
        Etiquettes = 0
    }

    /// <summary>
    /// type d'action
    /// </summary>
    public enum TypeAction
    {
        /// <summary>
        /// creation
        /// </summary>
        [Description("Création")]
        Creation = 0,
        /// <summary>
        /// Impression
        /// </summary>
        [Description("Impression")]
        Impression = 1,
        /// <summary>
        /// re-impression
        /// </summary>
        [Description("Ré-impression")]
        ReImpression = 2
    }

    /// <summary>
    /// Statut d'impression
    /// </summary>
    public enum StatutImpression
    {
        /// <summary>
        /// Batch Imprimé
        /// </summary>
        [Description("Imprimé")]
        Printed=  0,
        /// <summary>
        /// Est un batch à imprimer
        /// </summary>
        [Description("A imprimer")]
        ToPrint = 1
    }
}
