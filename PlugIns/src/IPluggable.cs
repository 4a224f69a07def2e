using System;

namespace PlugIns
{
    /// <summary>
    /// Objet lancé par une entrée de plugin (fenêtre, action de menu...)
    /// </summary>
    public interface IPluggable
    {
        event EventHandler EvPlugIn;

        void RunPlug(PluginEntry Options, object Param);
    }
}
