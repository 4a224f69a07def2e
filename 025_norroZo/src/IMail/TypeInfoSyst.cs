using System.ComponentModel;

namespace norroZo.IMail
{
    /// <summary>
    /// Listes de diffusion des messages système : le groupe de profils de même nom (en minuscules)
    /// reçoit les messages de ce type.
    /// </summary>
    public enum TypeInfoSyst
    {
        [Description("Alertes système")]
        SystemAlerts,
        [Description("Utilisateurs du magasin")]
        MagUser,
    }
}
