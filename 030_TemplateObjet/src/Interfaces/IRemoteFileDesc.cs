using System.Collections.Generic;

namespace TemplateObjet.Interfaces
{
    // Descrit une ressource serveur
    public interface IRemoteFileDesc
    {
        /// <summary>
        /// Returns the UIDs of the server resources this resource depends on.
        /// </summary>
        List<string> CollectDependencyUID();
    }
}
