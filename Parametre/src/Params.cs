using System;
using System.ComponentModel;
using TemplateObjet.ParamsControl;

namespace Parametre
{
    /// <summary>
    /// Program-wide settings: the list of every setting the plug-ins declare (Set), the design
    /// mode flag that keeps forms from reading the base in the designer, and the theme change.
    /// </summary>
    public static class Params
    {
        /// <summary>
        /// Margin in pixels between a form's edge and its controls, and between two controls.
        /// </summary>
        public const int Distance = 8;

        public static bool DesignMode { get; set; } = LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        public static ParamsSet Set { get; } = new ParamsSet();

        public static event EventHandler ModificationTheme;

        /// <summary>
        /// Tells every themed form that the theme settings changed, so they redraw with them.
        /// </summary>
        public static void AppliquerTheme()
        {
            ModificationTheme?.Invoke(null, EventArgs.Empty);
        }
    }
}
