using LoadResources;
using PlugIns;
using IOLicence;

namespace Clients
{
    /// <summary>
    /// Plugin that adds the ListeDorrilix tab to the client list window; it is tied to the
    /// "Dorrilix" specifics string returned below.
    /// </summary>
    public class PlugInfosDorrilix : PlugIns.Plugin
    {
        protected override string GetName()
        {
            return "ClientsDorrilix";
        }

        protected override string GetSpecificsNeed()
        {
            return "Dorrilix";
        }
        
        protected override PlugIns.PluginEntry[] GetEntries()
        {
            string grp = LoadResources.LoadPack.Translate("&Clients") + "|";
            // One entry only: the tab is hosted in "conteneurTabForm" of ListeClients and needs
            // the consult and create rights listed.
            return new PlugIns.PluginEntry[] {
				new PlugIns.PluginWindowsAddonTab(
                        typeof(ListeClients).ToString(), 
                        "conteneurTabForm", 
                        "-", 
                        typeof(ListeDorrilix),
                        new CSTRights[] { CSTRights.CONSULTER,
                        CSTRights.CREATE})
            };
        }
    }
}
