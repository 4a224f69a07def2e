using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using CustomReports.Editor;

namespace CustomReports.Description
{
    /// <summary>
    /// Décrit un type de ligne, pour la bordure d'un objet.
    /// </summary>
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CRBorder>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CRBorder>), typeof(System.Drawing.Design.UITypeEditor))]
    public class CRBorder
    {
        internal Color _Color = Color.Black;
        internal double _Thick = 1.0;

        [XmlIgnore]
        [Description("Couleur de la bordure")]
        [Category("Style")]
        [DisplayName("Couleur")]
        [Editor(typeof(System.Drawing.Design.ColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Color Color
        {
            get { return this._Color; }
            // The value is only assigned when it differs from the current one.
            set
            {
                if (value != this._Color)
                {
                    this._Color = value;
                }
            }
        }

        /// <summary>
        /// Serialized form of Color, stored by name; Color.FromName gives an unknown color for a
        /// name it cannot resolve, so a color that is not named is read back from its ARGB hex name.
        /// </summary>
        [Browsable(false)]
        [XmlElement("color"), DefaultValue("Black")]
        public string ColorStr
        {
            get
            {
                return Color.Name;
            }
            set
            {
                Color c = Color.FromName(value);
                int argb;
                if (!c.IsKnownColor && int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
                {
                    c = Color.FromArgb(argb);
                }
                Color = c;
            }
        }

        /// <summary>
        /// The DefaultValue is the int 1 while Thick is a double, so the XML serializer may still
        /// write a thickness of 1.0.
        /// </summary>
        [XmlElement("thick"), DefaultValue(1)]
        [Category("Style")]
        [DisplayName("Epaisseur")]
        [Description("Epaisseur de la bordure")]
        public double Thick
        {
            get { return this._Thick; }
            set
            {
                if (value != this._Thick)
                {
                    this._Thick = value;
                }
            }
        }

        /// <summary>
        /// Retourne une description de la bordure
        /// </summary>
        /// <returns>Une chaine de caractère décrivant la bordure</returns>
        public override string ToString()
        {
            // Shows the color and the thickness, for example a color followed by " // 1".
            return this._Color.ToString() + " // " + this._Thick.ToString();
        }

        /// <summary>
        /// Rabaisse la couleur en gamme de noir et blanc
        /// </summary>
        public void ToBlackAndWhite()
        {
            // Only the color becomes black; the thickness is left as it is.
            this._Color = Color.Black;
        }
    }
}
