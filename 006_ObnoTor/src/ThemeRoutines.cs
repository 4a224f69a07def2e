using System.Windows.Forms;

namespace utilitaires
{
    /// <summary>
    /// Les styles visuels du système sont-ils actifs (1) ou non (0)
    /// </summary>
    public static class ThemeRoutines
    {
        private static int _IsThemeActive = -1;

        public static int IsThemeActive()
        {
            if (_IsThemeActive < 0)
                ActualiseIsThemeActive();
            return _IsThemeActive;
        }

        /// <summary>
        /// Relit l'état des styles visuels (après un changement de thème du système)
        /// </summary>
        public static void ActualiseIsThemeActive()
        {
            _IsThemeActive = Application.RenderWithVisualStyles ? 1 : 0;
        }
    }
}
