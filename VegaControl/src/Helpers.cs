using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VegaControl.Combos
{
    internal static class Lignes
    {
        /// <summary>Colour of a list's line: ligne1 on even lines, ligne2 on odd ones.</summary>
        internal static Color Alterne(int index, Color ligne1, Color ligne2)
        {
            return index % 2 == 0 ? ligne1 : ligne2;
        }
    }
}

namespace VegaControl.ColorPicker
{
    internal static class Teinte
    {
        internal static Color Eclaircir(Color c)
        {
            return ControlPaint.Light(c);
        }

        internal static Color Assombrir(Color c)
        {
            return ControlPaint.Dark(c);
        }
    }
}

namespace VegaControl.Filtres
{
    internal static class FiltreSaisie
    {
        /// <summary>True when the typed character is one of the forbidden ones.</summary>
        internal static bool Refuse(HashSet<char> interdits, char c)
        {
            return interdits != null && interdits.Contains(c);
        }
    }
}

namespace VegaControl.Fonctions
{
    internal static class Nombres
    {
        /// <summary>Reads a number as typed in the current culture.</summary>
        internal static bool Lire(string texte, out decimal valeur)
        {
            return decimal.TryParse(texte, NumberStyles.Number, CultureInfo.CurrentCulture, out valeur);
        }
    }
}

namespace VegaControl.Design
{
    internal static class Bordure
    {
        /// <summary>Draws the edge of a VPanel's ExStyle.</summary>
        internal static void Dessine(Graphics g, Rectangle r, PanelExStyle style, Color couleur)
        {
            switch (style)
            {
                case PanelExStyle.Border:
                    ControlPaint.DrawBorder(g, r, couleur, ButtonBorderStyle.Solid);
                    break;
                case PanelExStyle.BDR_SUNKENINNER:
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.SunkenInner);
                    break;
                case PanelExStyle.Client3DEdge:
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Sunken);
                    break;
                case PanelExStyle.StandardDouble:
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Etched);
                    break;
                case PanelExStyle.InOutFillAndText:
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Bump);
                    break;
            }
        }
    }
}

namespace VegaControl.ParametreColonneVega
{
    /// <summary>State of an inventory (invent.state).</summary>
    public enum TypeInventaire
    {
        ChargementPartiel = 1
    }
}
