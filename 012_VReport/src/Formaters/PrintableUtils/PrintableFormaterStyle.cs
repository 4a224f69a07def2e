/*
 * Rendering style for a printable element: a font modifier, optional background and foreground
 * brushes, and text alignment. FetchFromElementStyle fills it from a configuration ElementStyle
 * through the Styler's preferred brushes. Clone makes an independent copy for conditional styling.
 */
using VReport.Configuration;
using PdfSharp.Drawing;

namespace VReport.Formaters.PrintableUtils
{
    public class PrintableFormaterStyle
    {
        public PFontModifier FontModifier = PFontModifier.None;
        public XBrush BrushBackground;
        public XBrush BrushForeground;
        public XStringFormat StringFormat;

        /// <summary>
        /// Defaults: text centred both ways, no brushes, and a modifier that changes nothing.
        /// </summary>
        public PrintableFormaterStyle()
        {
            this.FontModifier = PFontModifier.None;

            this.StringFormat = new XStringFormat();
            this.StringFormat.LineAlignment = XLineAlignment.Center;
            this.StringFormat.Alignment = XStringAlignment.Center;
            this.BrushForeground = null;
            this.BrushBackground = null;
        }

        /// <summary>
        /// Brushes are shared by reference and the modifier is copied by value. The string format
        /// is new, with only its two alignments copied.
        /// </summary>
        public PrintableFormaterStyle Clone()
        {
            PrintableFormaterStyle Other = new PrintableFormaterStyle();
            Other.BrushBackground = this.BrushBackground;
            Other.BrushForeground = this.BrushForeground;
            Other.FontModifier = this.FontModifier;
            Other.StringFormat = new XStringFormat();
            Other.StringFormat.Alignment = this.StringFormat.Alignment;
            Other.StringFormat.LineAlignment = this.StringFormat.LineAlignment;
            return Other;
        }

        public void FetchFromElementStyle(PrintableFormaterStyles Styler, ElementStyle Style)
        {
            // Black text and white or transparent backgrounds leave the brush null rather than
            // creating one. Any other colour goes through the Styler.
            if (Style.TextColor != System.Drawing.Color.Black)
                this.BrushForeground = Styler.GetPreferedForeground(new XSolidBrush(GetXColorFromColor(Style.TextColor)));
            else
                this.BrushForeground = null;

            if (Style.BackColor != System.Drawing.Color.White
                && Style.BackColor != System.Drawing.Color.Transparent)
                this.BrushBackground = Styler.GetPreferedBackground(new XSolidBrush(GetXColorFromColor(Style.BackColor)));
            else
                this.BrushBackground = null;

            // Styles are ORed into the existing modifier, so repeated fetches accumulate them.
            // HaveStyle is set for any non-Regular style but is never cleared here.
            this.FontModifier.Style |= PFontModifier.WrapStyle(Style.TextStyle);
            if (Style.TextStyle != System.Drawing.FontStyle.Regular)
                this.FontModifier.HaveStyle = true;
        }

        public static XColor GetXColorFromColor(System.Drawing.Color Color)
        {
            return XColor.FromArgb(Color.A, Color.R, Color.G, Color.B);
        }
    }
}
