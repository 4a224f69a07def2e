using System;
using System.IO;

namespace NetworkLayer.Comm
{
    /// <summary>
    /// Côté service d'une liaison. Fournit les fichiers de travail temporaires des tâches.
    /// </summary>
    public class VNWDaemon
    {
        /// <summary>
        /// Chemin d'un nouveau fichier temporaire, unique, pas encore créé.
        /// </summary>
        public string GetNewTmpFilename()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tmp");
        }
    }
}
