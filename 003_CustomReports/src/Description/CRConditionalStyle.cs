/*
 * Describes a conditional text style: its colours, font, size change and text style, plus the id
 * of the condition that decides when the style applies. Colours are edited as Color values and
 * saved to XML through string twins built with CRElement. The condition id is resolved into a
 * CRCondition object by InitConditionals, which must run before _UseCondition is read.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using CustomReports.Editor;
using LoadResources;

namespace CustomReports.Description
{
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CRItem>))]
    [Editor(typeof(NullifiableValueUITypeEditor<CRItem>), typeof(UITypeEditor))]
    public class CRConditionalStyle
    {
        /// <summary>
        /// Id of this style. It defaults to null, so XmlSerializer leaves it out until it is set.
        /// </summary>
        [XmlElement("id")]
        [DefaultValue(null)]
        [Category("Données")]
        [DisplayName("Identifiant")]
        [Description("Identifiant du style conditionel")]
        public string Id { get => _Id; set => _Id = value; }
        internal string _Id = null;

        /// <summary>
        /// Holds only the id of the condition as text. InitConditionals turns it into the
        /// _UseCondition object.
        /// </summary>
        [XmlElement("for-use-condition")]
        [DefaultValue(null)]
        [Category("Style")]
        [DisplayName("Condition d'utilisation")]
        [Description("Inscrire ici l'identifiant de la condition à utiliser pour l'utilisation de cette condition")]
        public string ForShowUseCondition { get => _ForShowUseCondition; set => _ForShowUseCondition = value; }
        internal string _ForShowUseCondition = null;



        /// <summary>
        /// Only stored and saved here; nothing in this class reads it.
        /// </summary>
        [XmlElement("stop-on-use")]
        [DefaultValue(false)]
        [Category("Style")]
        [DisplayName("Pas d'autre style")]
        [Description("Si la condition d'utilisation de ce style est vérifiée et que cette option est choisie, aucun autre style conditionnel postérieur ne sera appliqué.")]
        public bool StopOnUse { get => _StopOnUse; set => _StopOnUse = value; }
        internal bool _StopOnUse = false;




        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Couleur de texte")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color TextColor { get => _TextColor; set => _TextColor = value; }
        /// <summary>
        /// Transparent is the initial value of every colour here; the text twins save it through
        /// CRElement.Color2Text.
        /// </summary>
        internal Color _TextColor = Color.Transparent;

        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Couleur de fond")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color BackColor { get => _BackColor; set => _BackColor = value; }
        internal Color _BackColor = Color.Transparent;

        /// <summary>
        /// XML twin of TextColor, saved under the element name "color". XmlSerializer leaves it out
        /// when the text equals "auto".
        /// </summary>
        [DefaultValue("auto")]
        [Browsable(false)]
        [XmlElement("color")]
        public string TextColorStr { get { return CRElement.Color2Text(_TextColor); } set { _TextColor = CRElement.Text2Color(value); } }

        [DefaultValue("auto")]
        [Browsable(false)]
        [XmlElement("bgcolor")]
        public string BackColorStr { get { return CRElement.Color2Text(_BackColor); } set { _BackColor = CRElement.Text2Color(value); } }


        /// <summary>
        /// Used for blocks on alternate lines. It is saved under "bgaltcolor" through
        /// BackColorAltStr.
        /// </summary>
        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Couleur de fond alternative")]
        [Description("Couleur de fond du bloc, quand le bloc est sur une ligne dîte alternative (1/2)")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color BackColorAlt { get => _BackColorAlt; set => _BackColorAlt = value; }
        internal Color _BackColorAlt = Color.Transparent;

        [DefaultValue("auto")]
        [Browsable(false)]
        [XmlElement("bgaltcolor")]
        public string BackColorAltStr { get { return CRElement.Color2Text(_BackColorAlt); } set { _BackColorAlt = CRElement.Text2Color(value); } }



        /// <summary>
        /// Starts at 0.0 and is saved as "font-size".
        /// </summary>
        [XmlElement("font-size")]
        [DefaultValue(0)]
        [Category("Style")]
        [DisplayName("Modificateur de taille de police")]
        public double FontSizeModifier { get => _FontSizeModifier; set => _FontSizeModifier = value; }
        internal double _FontSizeModifier = 0.0;

        [XmlElement("font")]
        [DefaultValue(null)]
        [Category("Style")]
        [DisplayName("Police de caractère à utiliser")]
        [Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
        public string FontName { get => _FontName; set => _FontName = value; }
        /// <summary>
        /// Null by default, so no font name is written to XML until one is chosen.
        /// </summary>
        internal string _FontName = null;

        [XmlElement("style")]
        [DefaultValue(CRFontStyle.Normal)]
        [Category("Style")]
        [DisplayName("Style de texte")]
        public CRFontStyle TextStyle { get => _TextStyle; set => _TextStyle = value; }
        internal CRFontStyle _TextStyle = CRFontStyle.Normal;

        /// <summary>
        /// The resolved condition object. It stays null until InitConditionals runs, and it is not
        /// saved.
        /// </summary>
        internal CRCondition _UseCondition = null;
        /// <summary>
        /// Looks up the condition named by _ForShowUseCondition in the given array through
        /// CRCondition.FetchCondition and keeps the result for later checks.
        /// </summary>
        internal void InitConditionals(CRCondition[] conditions)
        {
            _UseCondition = CRCondition.FetchCondition(conditions, _ForShowUseCondition);
        }
    }
}
