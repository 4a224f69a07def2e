using System;

namespace RepGestionSQL.UIs
{
    /// <summary>
    /// Panneau de configuration d'une tâche qui reçoit la date de sa dernière exécution sans erreur
    /// avant de lire ses arguments.
    /// </summary>
    public interface ICronConfControlPlus
    {
        void SetLastExecution(DateTime LastExecution);
    }
}
