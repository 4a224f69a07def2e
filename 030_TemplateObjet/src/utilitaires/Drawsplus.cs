using System.Drawing;

namespace utilitaires
{
    public static class Drawsplus
    {
        /// <summary>
        /// La couleur opaque que donne la couleur transparente posée sur un fond blanc.
        /// </summary>
        public static Color AlphaToSolidColor(Color color)
        {
            if (color.A == 255)
                return color;
            int a = color.A;
            return Color.FromArgb(255,
                (color.R * a + 255 * (255 - a)) / 255,
                (color.G * a + 255 * (255 - a)) / 255,
                (color.B * a + 255 * (255 - a)) / 255);
        }
    }
}
