/*
 * Pairs a rectangle with the text to show for it; graphs expose lists of these through
 * ListInfoToolTips.
 */
using System.Drawing;

namespace VReport.Graphs.TypeDonnees
{
    public class InfoToolTip
    {
        public Rectangle Rectangle = Rectangle.Empty;
        public string TextToolTip = "";

        public InfoToolTip(Rectangle Rectangle, string TextToolTip)
        {
            this.Rectangle = Rectangle;
            this.TextToolTip = TextToolTip;
        }
    }
}
