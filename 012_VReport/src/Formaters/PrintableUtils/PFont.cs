/*
 * Holds font descriptions as values for font lookup, plus relative modifiers that derive one font
 * from another. PFont is a concrete name, size and style. PFontModifier describes changes to
 * apply: an optional name override, a size multiplier, and a style used only when HaveStyle is
 * set. WrapStyle converts System.Drawing styles into PdfSharp styles for both structs. GetPFont
 * applies a modifier to a concrete font, and MergeWith combines two modifiers.
 */
using System;
using PdfSharp.Drawing;

namespace VReport.Formaters.PrintableUtils
{
    /// <summary>
    /// Value type, used as a dictionary key by PrintableFontStyle. Two PFonts with equal name, size
    /// and style select the same cached font.
    /// </summary>
    public struct PFont
    {
        public string Name;
        public double Size;
        public XFontStyle Style;

        /// <summary>
        /// Empty name and size 0 form the "no font" value that IsNull tests for.
        /// </summary>
        public static readonly PFont None = new PFont("", 0, System.Drawing.FontStyle.Regular);

        public bool Equals(PFont f2)
        {
            if (f2.Name == this.Name
                    && f2.Size == this.Size
                    && f2.Style == this.Style)
                return true;
            return false;
        }

        public PFont(string Name, double Size, System.Drawing.FontStyle FStyle)
        {
            this.Name = Name;
            this.Size = Size;
            this.Style = PFontModifier.WrapStyle(FStyle);
        }

        public PFont(string Name, double Size) : this(Name, Size, XFontStyle.Regular) { }

        public PFont(string Name, double Size, XFontStyle FStyle)
        {
            this.Name = Name;
            this.Size = Size;
            this.Style = FStyle;
        }

        /// <summary>
        /// Only name and size are checked, so the style does not matter here.
        /// </summary>
        public Boolean IsNull()
        {
            return (this.Size == 0 && this.Name == "");
        }

        /// <summary>
        /// AddStyle keeps the current style and ORs in the new one. Variant below replaces the
        /// style entirely.
        /// </summary>
        public PFont AddStyle(XFontStyle VariantStyle)
        {
            return new PFont(Name, Size, Style | VariantStyle);
        }

        public PFont Variant(XFontStyle VariantStyle)
        {
            return new PFont(Name, Size, VariantStyle);
        }

        public PFont Variant(System.Drawing.FontStyle VariantStyle)
        {
            return Variant(PFontModifier.WrapStyle(VariantStyle));
        }
    }

    /// <summary>
    /// A relative change to a font rather than a font. An empty Name keeps the base name, VarSize
    /// multiplies the base size, and Style applies only when HaveStyle is true.
    /// </summary>
    public struct PFontModifier
    {
        public string Name;
        public double VarSize;
        public XFontStyle Style;
        public bool HaveStyle;

        /// <summary>
        /// The name-only constructor gives VarSize 1 and HaveStyle false, so None changes nothing
        /// and IsNull is true for it.
        /// </summary>
        public static readonly PFontModifier None = new PFontModifier("");

        public PFontModifier(string Name, double VarSize, System.Drawing.FontStyle FStyle)
        {
            this.Name = Name;
            this.VarSize = VarSize;
            this.Style = WrapStyle(FStyle);
            this.HaveStyle = true;
        }

        public PFontModifier(string Name, double VarSize, XFontStyle FStyle)
        {
            this.Name = Name;
            this.VarSize = VarSize;
            this.Style = FStyle;
            this.HaveStyle = true;
        }

        /// <summary>
        /// Without a style argument, HaveStyle stays false, so the base font's style is kept.
        /// </summary>
        public PFontModifier(string Name, double VarSize)
        {
            this.Name = Name;
            this.VarSize = VarSize;
            this.Style = XFontStyle.Regular;
            this.HaveStyle = false;
        }

        public PFontModifier(double VarSize, XFontStyle FStyle)
        {
            this.Name = "";
            this.VarSize = VarSize;
            this.Style = FStyle;
            this.HaveStyle = true;
        }

        public PFontModifier(string Name)
        {
            this.Name = Name;
            this.VarSize = 1;
            this.Style = XFontStyle.Regular;
            this.HaveStyle = false;
        }

        public PFontModifier(double VarSize)
        {
            this.Name = "";
            this.VarSize = VarSize;
            this.Style = XFontStyle.Regular;
            this.HaveStyle = false;
        }

        public PFontModifier(XFontStyle FStyle)
        {
            this.Name = "";
            this.VarSize = 1;
            this.Style = FStyle;
            this.HaveStyle = true;
        }

        /// <summary>
        /// True only for the no-op modifier: size factor 1, no name, Regular style and no style
        /// flag.
        /// </summary>
        public Boolean IsNull()
        {
            return (this.VarSize == 1 && this.Name == "" && this.Style == XFontStyle.Regular && !HaveStyle);
        }

        /// <summary>
        /// Maps System.Drawing style flags to XFontStyle flags one by one. For example,
        /// Bold|Underline gives Bold|Underline, and Bold|Italic gives BoldItalic.
        /// </summary>
        public static XFontStyle WrapStyle(System.Drawing.FontStyle WindowsStyle)
        {
            XFontStyle tostyle = XFontStyle.Regular;

            if ((WindowsStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold
                 && (WindowsStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
            {
                tostyle |= XFontStyle.BoldItalic;
            }
            else
            {
                if ((WindowsStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
                {
                    tostyle |= XFontStyle.Bold;
                }
                if ((WindowsStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
                {
                    tostyle |= XFontStyle.Italic;
                }
            }
            if ((WindowsStyle & System.Drawing.FontStyle.Regular) == 0)
            {
                tostyle |= XFontStyle.Regular;
            }
            if ((WindowsStyle & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
            {
                tostyle |= XFontStyle.Strikeout;
            }
            if ((WindowsStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
            {
                tostyle |= XFontStyle.Underline;
            }
            return tostyle;
        }

        /// <summary>
        /// Combines two modifiers. BaseModifier's name wins when it is non-empty, sizes multiply
        /// (1.2 × 0.5 = 0.6), and styles are ORed. The result has a style if either side had one.
        /// </summary>
        public PFontModifier MergeWith(PFontModifier BaseModifier)
        {
            string fDrawingName = this.Name;
            if (BaseModifier.Name != "")
                fDrawingName = BaseModifier.Name;
            Double dFSize = BaseModifier.VarSize * this.VarSize;
            XFontStyle AdvancedStyle = BaseModifier.Style | this.Style;
            if (HaveStyle || BaseModifier.HaveStyle)
                return new PFontModifier(fDrawingName, dFSize, AdvancedStyle);
            return new PFontModifier(fDrawingName, dFSize);
        }

        /// <summary>
        /// Applies this modifier to a concrete font. A 10-point font with VarSize 1.5 becomes 15
        /// points. The name and style are replaced only when this modifier sets them.
        /// </summary>
        public PFont GetPFont(PFont OtherFont)
        {
            string name;
            if (this.Name != "")
                name = this.Name;
            else
                name = OtherFont.Name;

            double fontsize = OtherFont.Size * this.VarSize;
            XFontStyle style;
            if (this.HaveStyle)
                style = this.Style;
            else
                style = OtherFont.Style;

            return new PFont(name, fontsize, style);
        }
    }
}
