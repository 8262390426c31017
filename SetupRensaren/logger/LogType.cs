using System;
using System.Diagnostics;
using System.ComponentModel;

namespace logger
{
    /// <summary>
    /// Enum de déclaration des niveaux de sévérité des logs
    /// </summary>
    public enum LogType
    {
        /// <summary>
        /// Description holds the French label shown to users; the numeric values rise with
        /// severity.
        /// </summary>
        [Description("Déboggage")]
        Debug = 0 /* tous les logs */,

        [Description("Information")]
        Info = 1 /* log invitant à la transparence dans le déroulement du programme*/,

        [Description("Alerte")]
        Warning = 2 /* log présentant un comportement anormal autorisé par l'exécution du programme */,

        [Description("Erreur")]
        Error = 3 /* log présentant une erreur de déroulement du programme */,

        [Description("Critique")]
        Critical = 4 /* idem Error, mais avec un degré de sévérité plus important */,

        /// <summary>
        /// Highest value, so using it as a threshold lets no entry through.
        /// </summary>
        [Description("Aucune")]
        None = 5 /* aucun log */
    }
}
