using System.Drawing;

namespace VegaControl.Block
{
    /// <summary>Background shades of the flat ("metro") look.</summary>
    public static class MetroColor
    {
        public static Color FondClair()
        {
            return FondClair(SystemColors.Control);
        }

        /// <summary>A lighter shade of the given background.</summary>
        public static Color FondClair(Color fond)
        {
            return ColorPicker.Teinte.Eclaircir(fond);
        }

        public static Color FondFoncer()
        {
            return ColorPicker.Teinte.Assombrir(SystemColors.Control);
        }
    }
}
