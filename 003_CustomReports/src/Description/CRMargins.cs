/*
 * Holds four margins as text and applies them to a PdfSharp rectangle. Each side's text is turned
 * into a length by CustomReportFormater.ToUnit, measured against the rectangle's width for left
 * and right and its height for top and bottom.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using PdfSharp.Drawing;

namespace CustomReports.Description
{
    public class CRMargins
    {
        public CRMargins()
        {

        }
        /// <summary>
        /// Puts the same text on all four sides.
        /// </summary>
        public CRMargins(string defaultValue)
        {
            this._Left = defaultValue;
            this._Right = defaultValue;
            this._Top = defaultValue;
            this._Bottom = defaultValue;
        }

        [XmlElement("left")]
        [DefaultValue("")]
        [Category("Général")]
        [DisplayName("Gauche")]
        [Description("")]
        public string Left { get { return _Left; } set { _Left = value; } }
        /// <summary>
        /// Each side starts as an empty string, which is also its declared XML default, so sides
        /// left at "" are not written.
        /// </summary>
        internal string _Left = "";



        [XmlElement("right")]
        [DefaultValue("")]
        [Category("Général")]
        [DisplayName("Droite")]
        [Description("")]
        public string Right { get { return _Right; } set { _Right = value; } }
        internal string _Right = "";



        [XmlElement("top")]
        [DefaultValue("")]
        [Category("Général")]
        [DisplayName("Haute")]
        [Description("")]
        public string Top { get { return _Top; } set { _Top = value; } }
        internal string _Top = "";


        [XmlElement("bottom")]
        [DefaultValue("")]
        [Category("Général")]
        [DisplayName("Basse")]
        [Description("")]
        public string Bottom { get { return _Bottom; } set { _Bottom = value; } }
        internal string _Bottom = "";


        /// <summary>
        /// Shrinks baseBounds by the margins. Left and top move the origin and reduce the size,
        /// while right and bottom only reduce the size. Example: bounds (0,0,200,100) with ToUnit
        /// giving left 10, top 5, right 20, bottom 5 give (10,5,170,90).
        /// </summary>
        public static XRect Apply(XRect baseBounds, CRMargins margins, bool convertToPoint = false)
        {
            if (margins != null)
            {
                double marginLeft = CustomReportFormater.ToUnit(margins._Left, baseBounds.Width, convertToPoint);
                double marginTop = CustomReportFormater.ToUnit(margins._Top, baseBounds.Height, convertToPoint);

                return new XRect(baseBounds.Left + marginLeft,
                    baseBounds.Top + marginTop,

                    baseBounds.Width - marginLeft - CustomReportFormater.ToUnit(margins._Right, baseBounds.Width, convertToPoint),
                    baseBounds.Height - marginTop - CustomReportFormater.ToUnit(margins._Bottom, baseBounds.Height, convertToPoint)
                    );
            }
            else
            {
                // With no margins object the rectangle comes back unchanged.
                return baseBounds;
            }
        }
    }
}
