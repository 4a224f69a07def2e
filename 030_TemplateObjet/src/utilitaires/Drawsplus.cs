using System.Drawing;
using System.Drawing.Imaging;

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

        /// <summary>
        /// Éclaircit (percent_B &gt; 0, vers le blanc) ou assombrit (percent_B &lt; 0) la couleur, et
        /// sature (percent_S &gt; 0) ou désature (percent_S &lt; 0) sa teinte, en pourcentage de l'écart.
        /// </summary>
        public static Color HLS_Transform(this Color rgb, int percent_B, int percent_S)
        {
            float h = rgb.GetHue();
            float b = rgb.GetBrightness();
            float s = rgb.GetSaturation();
            if (percent_B > 0)
                b = b + ((1f - b) * percent_B) / 100f;
            else if (percent_B < 0)
                b = b * (100 + percent_B) / 100f;
            if (percent_S > 0)
                s = s + ((1f - s) * percent_S) / 100f;
            else if (percent_S < 0)
                s = s * (100 + percent_S) / 100f;
            if (s == 0)
                return Color.FromArgb(rgb.A, (int)(b * 255f), (int)(b * 255f), (int)(b * 255f));
            float rm2 = b <= 0.5f ? b + b * s : b + s - b * s;
            float rm1 = 2f * b - rm2;
            return Color.FromArgb(rgb.A, ToRGB(rm1, rm2, h + 120f), ToRGB(rm1, rm2, h), ToRGB(rm1, rm2, h - 120f));
        }

        static int ToRGB(float rm1, float rm2, float rh)
        {
            if (rh > 360)
                rh -= 360;
            else if (rh < 0)
                rh += 360;
            if (rh < 60)
                rm1 = rm1 + (rm2 - rm1) * rh / 60f;
            else if (rh < 180)
                rm1 = rm2;
            else if (rh < 240)
                rm1 = rm1 + (rm2 - rm1) * (240 - rh) / 60f;
            return (int)(rm1 * 255f);
        }

        /// <summary>
        /// Couleur de fond de sélection tirée d'une couleur de contour : la même teinte, éclaircie.
        /// </summary>
        public static Color HLSSelect(Color Couleur)
        {
            return HLS_Transform(Couleur, 60, 0);
        }

        /// <summary>
        /// Règle les attributs d'une image pour la dessiner grisée, teintée de la couleur donnée.
        /// </summary>
        public static void CalculDisable(ref ImageAttributes Attributs, Color Couleur)
        {
            if (Attributs == null)
                Attributs = new ImageAttributes();
            // Moitié luminance de l'image, moitié couleur donnée ; la transparence reste.
            float r = Couleur.R / 255f / 2, g = Couleur.G / 255f / 2, b = Couleur.B / 255f / 2;
            Attributs.SetColorMatrix(new ColorMatrix(new float[][]
            {
                new float[] { 0.15f, 0.15f, 0.15f, 0, 0 },
                new float[] { 0.295f, 0.295f, 0.295f, 0, 0 },
                new float[] { 0.055f, 0.055f, 0.055f, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 },
                new float[] { r, g, b, 0, 1 },
            }));
        }
    }
}
