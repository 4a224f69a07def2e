using PlugIns;

namespace SaisieCodeBarres
{
    public class PluginInfos : Plugin
    {
        /// <summary>
        /// Returns the identifier this add-on is registered under.
        /// </summary>
        protected override string GetName()
        {
            return "SaisieCodeBarres";
        }
    }
}
