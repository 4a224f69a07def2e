namespace PlugIns.Addons.PluginComportement
{
    /// <summary>
    /// Paramètre passé à un plugin de comportement : le contexte de l'appelant, et la réponse du plugin
    /// </summary>
    public class PluginComportementEnvironment
    {
        public object Context;
        public string NoReturns = "";
    }
}
