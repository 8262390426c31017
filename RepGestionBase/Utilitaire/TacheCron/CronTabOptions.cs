using System;

namespace RepGestionBase.Utilitaire.TacheCron
{
    /// <summary>
    /// Options d'une tâche planifiée (colonne crontab.options). Le concepteur de tâches nomme
    /// certaines options autrement (St*, Osd*, DeleteOnComplete) : ces noms valent les mêmes bits.
    /// </summary>
    [Flags]
    public enum CronTabOptions : int
    {
        None = 0,
        /// <summary>Le compte rendu est envoyé au profil propriétaire</summary>
        SendToProfil = 0x01,
        /// <summary>Le compte rendu n'est envoyé qu'en cas d'erreur</summary>
        SendOnlyWhenError = 0x02,
        /// <summary>Le propriétaire est prévenu à l'écran</summary>
        OSDInform = 0x04,
        /// <summary>Tous les utilisateurs connectés sont prévenus à l'écran</summary>
        OsdNotifyEveryone = 0x08,
        /// <summary>La tâche est supprimée après son exécution</summary>
        DeleteAfterExecution = 0x10,
        /// <summary>La tâche est lancée sans attendre son heure</summary>
        Immediate = 0x20,
        /// <summary>L'état est signalé au retour en ligne</summary>
        StKnowBackToOnline = 0x40,
        /// <summary>Tâche système (purge, mises à jour, maintenance...)</summary>
        SystemTask = 0x80,
        /// <summary>Tâche d'utilisateur</summary>
        UserTask = 0x100,

        StGetReportByEmail = SendToProfil,
        StGetReportOnlyWhenError = SendOnlyWhenError,
        OsdNotifyOwner = OSDInform,
        StOneShotTask = DeleteAfterExecution,
        DeleteOnComplete = DeleteAfterExecution
    }
}
