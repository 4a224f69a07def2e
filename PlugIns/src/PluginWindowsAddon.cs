using System;
using IOLicence;

namespace PlugIns
{
    /// <summary>
    /// Complément ajouté à une fenêtre hôte, désignée par son nom (par défaut le nom de son type)
    /// </summary>
    public class PluginWindowsAddon : PluginEntry
    {
        public PluginWindowsAddon(string WindowName, string RefPriority, Type EntryType, params CSTRights[] Rights)
            : base(RefPriority, WindowName, EntryType, Rights)
        { }

        public string WindowName
        {
            get { return Name; }
        }
    }

    /// <summary>
    /// Onglet ajouté au conteneur d'onglets ContainerName de la fenêtre hôte
    /// </summary>
    public class PluginWindowsAddonTab : PluginWindowsAddon
    {
        private readonly string _ContainerName;

        public PluginWindowsAddonTab(string WindowName, string ContainerName, string RefPriority, Type EntryType, params CSTRights[] Rights)
            : base(WindowName, RefPriority, EntryType, Rights)
        {
            _ContainerName = ContainerName;
        }

        public string ContainerName
        {
            get { return _ContainerName; }
        }
    }
}
