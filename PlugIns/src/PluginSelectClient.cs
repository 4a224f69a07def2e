using System;
using IOLicence;

namespace PlugIns
{
    /// <summary>
    /// Fenêtre qui reçoit une sélection de clients (lancée avec le filtre en paramètre)
    /// </summary>
    public class PluginSelectClient : PluginEntry
    {
        public PluginSelectClient(string EntryName, Type EntryType, params CSTRights[] Rights)
            : base("", EntryName, EntryType, Rights)
        { }
    }

    /// <summary>
    /// Fenêtre qui reçoit une sélection de modèles (lancée avec le filtre en paramètre)
    /// </summary>
    public class PluginSelectModele : PluginEntry
    {
        public PluginSelectModele(string EntryName, Type EntryType, params CSTRights[] Rights)
            : base("", EntryName, EntryType, Rights)
        { }
    }
}
