/*
 * Registers the plugin as ElneVel with priority 98 and an empty entry array, so it adds no
 * entries.
 */
using PlugIns;

namespace ElneVel
{
    public class PluginInfos : Plugin
    {
        protected override int GetPriority()
        {
            return 98;
        }

        protected override string GetName()
        {
            return "ElneVel";
        }

        protected override PluginEntry[] GetEntries()
        {
            return
                new PluginEntry[] 
                { 
                };
        }
    }
}
