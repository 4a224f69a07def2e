/*
 * Attribute that carries a plugin name string given when it is applied.
 */
using System;

namespace IOLicence
{
    public class PluginNameAttribute : Attribute
    {
        public  string PluginName;

        public PluginNameAttribute(string PluginName)
        {
            this.PluginName = PluginName;
        }
    }
}
