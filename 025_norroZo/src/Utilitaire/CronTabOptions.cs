using System;

namespace norroZo.Utilitaire
{
    /// <summary>
    /// Options d'une tâche planifiée (crontab.options).
    /// </summary>
    [Flags]
    public enum CronTabOptions
    {
        None = 0,
        /// <summary>Le rapport n'est envoyé qu'en cas d'erreur.</summary>
        SendOnlyWhenError = 0x01,
        /// <summary>La progression est affichée à tous les postes.</summary>
        OSDInform = 0x02,
        /// <summary>Journal de la tâche en mode debug.</summary>
        DebugMode = 0x04,
        /// <summary>La tâche est supprimée après son exécution.</summary>
        DeleteAfterExecution = 0x08,
        /// <summary>La tâche n'est pas exécutée si elle a plus d'une heure de retard.</summary>
        DoNotIfInLate = 0x10,
        /// <summary>La progression est affichée au profil de la tâche.</summary>
        PushProgression = 0x20,
        /// <summary>Tâche du système (créée par le programme).</summary>
        SystemTask = 0x40,
        /// <summary>Les utilisateurs connectés sont prévenus de l'exécution.</summary>
        WebServiceNotify = 0x80,
        // Names of the task editor and list (ElneVel.CronTabRecord, CronTab).
        SendMailOnError = SendOnlyWhenError,
        DebugModeJournaling = DebugMode,
        OperationOSDAll = OSDInform,
        OperationOSDProfil = PushProgression,
        StopWhenTerminalKnowledge = DeleteAfterExecution,
        NotInLate = DoNotIfInLate,
        cb_NoDisplay = SystemTask,
    }
}
