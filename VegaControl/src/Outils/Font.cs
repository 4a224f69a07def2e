using System.Drawing;

namespace VegaControl.Outils
{
    /// <summary>Fonts the controls derive from their own.</summary>
    public static class Font
    {
        /// <summary>The small bold font of a badge (puce).</summary>
        internal static System.Drawing.Font Puce(System.Drawing.Font font)
        {
            return new System.Drawing.Font(font.FontFamily, 7f, FontStyle.Bold);
        }
    }
}
