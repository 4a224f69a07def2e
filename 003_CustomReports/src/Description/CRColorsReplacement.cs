/*
 * Maps chosen source colours to colours read from the user's parameters, so that a report drawing
 * can swap them as it renders. Five source-colour slots are edited in a property grid as Color
 * values and saved to XML through string twins, and Transparent marks a slot as unused.
 * InitRendering turns the enabled slots into a lookup table, and ResolveColor then reads that
 * table for each colour drawn. The same table can also be saved and reloaded through ColorsStr, so
 * ResolveColor can work from a table that was loaded rather than rebuilt. The table is always
 * replaced as a whole and never edited in place.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using CustomReports.Editor;
using LoadResources;
using System.Windows.Forms;
using System.Xml.Serialization;
using RepGestionBase;
using TemplateObjet.ParamsControl;


namespace CustomReports.Description
{
    /// <summary>
    /// Description d'un module de changement de couleurs à la volée
    /// </summary>
    [TypeConverter(typeof(CustomReportPropertyGridConverter<CRColorsReplacement>))]
    public class CRColorsReplacement
    {
        /// <summary>
        /// Existence ou non du module
        /// </summary>
        [XmlElement("enabled")]
        [DefaultValue(false)]
        [Category("Général")]
        [DisplayName("Activer le remplacement")]
        [Description("Activer ce module de remplacement de couleurs à la volée")]
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }
        /// <summary>
        /// Defaults to off. InitRendering returns early while it is off, and ResolveColor passes
        /// every colour through unchanged.
        /// </summary>
        internal bool _Enabled = false;

        /// <summary>
        /// La couleur de fond pour les titres
        /// </summary>
        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Couleur du fond pour le titre")]
        [Description("Remplace la couleur sélectionnée par la couleur définie dans les paramètres pour le dessin des fonds des titres")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color BackTitleColor { get => _BackTitleColor; set => _BackTitleColor = value; }

        /// <summary>
        /// XML twin of BackTitleColor: the Color property is XmlIgnore, so the value is saved as
        /// text through CRElement. XmlSerializer leaves the element out when the text equals
        /// "auto".
        /// </summary>
        [DefaultValue("auto")]
        [Browsable(false)]
        [XmlElement("bgcolor-title")]
        public string BackTitleColorStr { get { return CRElement.Color2Text(_BackTitleColor); } set { _BackTitleColor = CRElement.Text2Color(value); } }
        /// <summary>
        /// Transparent is the "not used" value: InitRendering adds no replacement for a slot that
        /// still holds it.
        /// </summary>
        internal Color _BackTitleColor = Color.Transparent;

        /// <summary>
        /// La couleur de fond pour les entêtes
        /// </summary>
        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Couleur du fond pour les entêtes de colonne")]
        [Description("Remplace la couleur sélectionnée par la couleur définie dans les paramètres pour le dessin des couleurs de fond")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color BackHeaderColor { get => _BackHeaderColor; set => _BackHeaderColor = value; }

        [DefaultValue("auto")]
        [Browsable(false)]
        [XmlElement("bgcolor-header")]
        public string BackHeaderColorStr { get { return CRElement.Color2Text(_BackHeaderColor); } set { _BackHeaderColor = CRElement.Text2Color(value); } }
        internal Color _BackHeaderColor = Color.Transparent;

        /// <summary>
        /// La couleur de fond pour les sous-entêtes
        /// </summary>
        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Couleur du fond pour les sous-colonnes")]
        [Description("Remplace la couleur sélectionnée par la couleur définie dans les paramètres pour le dessin des couleurs de fond")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color BackSubHeaderColor { get => _BackSubHeaderColor; set => _BackSubHeaderColor = value; }

        [DefaultValue("auto")]
        [Browsable(false)]
        [XmlElement("bgcolor-subheader")]
        public string BackSubHeaderColorStr { get { return CRElement.Color2Text(_BackSubHeaderColor); } set { _BackSubHeaderColor = CRElement.Text2Color(value); } }
        internal Color _BackSubHeaderColor = Color.Transparent;

        /// <summary>
        /// La couleur de fond du paragraphe pour les lignes alternatives
        /// </summary>
        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Couleur du fond de ligne alternative")]
        [Description("Remplace la couleur sélectionnée par la couleur définie dans les paramètres pour le dessin des couleurs de fond")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color BackAltLineColor { get => _BackAltLineColor; set => _BackAltLineColor = value; }

        [DefaultValue("auto")]
        [Browsable(false)]
        [XmlElement("bgcolor-altline")]
        public string BackAltLineColorStr { get { return CRElement.Color2Text(_BackAltLineColor); } set { _BackAltLineColor = CRElement.Text2Color(value); } }
        internal Color _BackAltLineColor = Color.Transparent;

        /// <summary>
        /// La couleur des séparateurs
        /// </summary>
        [Category("Style")]
        [XmlIgnore]
        [DisplayName("Couleur du séparateur")]
        [Description("Remplace la couleur sélectionnée par la couleur définie dans les paramètres pour le dessin des lignes de séparation")]
        [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
        public Color SeparatorColor { get => _SeparatorColor; set => _SeparatorColor = value; }

        [DefaultValue("auto")]
        [Browsable(false)]
        [XmlElement("color")]
        public string SeparatorColorStr { get { return CRElement.Color2Text(_SeparatorColor); } set { _SeparatorColor = CRElement.Text2Color(value); } }
        /// <summary>
        /// Slot for separator lines. InitRendering maps it to the pen parameter rather than to a
        /// background parameter.
        /// </summary>
        internal Color _SeparatorColor = Color.Transparent;

        /// <summary>
        /// Saves the resolved table as text, one "source=target" pair per line, so a rendering can
        /// reuse replacements without calling InitRendering again.
        /// </summary>
        [XmlElement("resolved-colors")]
        [DefaultValue("")]
        [Browsable(false)]
        public string ColorsStr
        {
            get
            {
                // No table yet gives an empty string, which is also the declared XML default, so
                // nothing is written.
                if (_FastReplacementsCache == null)
                {
                    return "";
                }
                StringBuilder b = new StringBuilder();
                foreach(KeyValuePair<Color,Color> kv in _FastReplacementsCache)
                {
                    b.Append(CRElement.Color2Text(kv.Key));
                    b.Append("=");
                    b.Append(CRElement.Color2Text(kv.Value));
                    // AppendLine adds Environment.NewLine. The setter splits on both '\r' and
                    // '\n', so a "\r\n" ending leaves empty pieces that the length check then
                    // drops.
                    b.AppendLine();
                }
                return b.ToString();
            }
            set
            {
                // Null clears the table, so ResolveColor returns colours unchanged. An empty
                // string instead gives an empty table, which has the same effect.
                if (value == null)
                {
                    _FastReplacementsCache = null;
                    return;
                }
                ConcurrentDictionary<Color, Color> colorDict = new ConcurrentDictionary<Color, Color>();
                foreach (string _colorStr in value.Split(new char[] { '\n', '\r' }))
                {
                    // A line with no '=' or with more than one '=' does not give exactly two parts
                    // and is ignored.
                    string[] colorGroup = _colorStr.Split(new char[] { '=' });
                    if (colorGroup.Length == 2)
                    {
                        // If a source colour appears twice, TryAdd keeps the first pair and drops
                        // the later one.
                        colorDict.TryAdd(CRElement.Text2Color(colorGroup[0]), CRElement.Text2Color(colorGroup[1]));
                    }
                }
                // The new dictionary is assigned only once it is complete, so a reader never sees
                // it half filled.
                _FastReplacementsCache = colorDict;
            }
        }
        /// <summary>
        /// Lookup table from a source colour to its replacement. It is filled by InitRendering or
        /// by the ColorsStr setter, and read by ResolveColor.
        /// </summary>
        [XmlIgnore]
        private ConcurrentDictionary<Color, Color> _FastReplacementsCache = null;

        /// <summary>
        /// Builds the lookup table from the five slots and the matching user parameters. It must
        /// run before ResolveColor for the current parameters to take effect.
        /// </summary>
        public void InitRendering(IParamsValues userParams)
        {
            // While disabled, the old table is left as it is. ResolveColor still ignores it
            // because it checks _Enabled first.
            if (!this.Enabled)
            {
                return;
            }
            // Slots are added in a fixed order and TryAdd keeps the first entry, so a shared
            // source colour goes to the earlier slot. Example: if title and header are both set to
            // one colour, that colour maps to VReport_BackColorTitle.
            ConcurrentDictionary<Color, Color> colors = new ConcurrentDictionary<Color, Color>();
            if (_BackTitleColor != Color.Transparent)
            {
                colors.TryAdd(_BackTitleColor, userParams.GetColor("VReport_BackColorTitle"));
            }
            if (_BackHeaderColor != Color.Transparent)
            {
                colors.TryAdd(_BackHeaderColor, userParams.GetColor("VReport_BackColorHeader"));
            }
            if (_BackSubHeaderColor != Color.Transparent)
            {
                colors.TryAdd(_BackSubHeaderColor, userParams.GetColor("VReport_BackColorSubHeader"));
            }
            if (_BackAltLineColor != Color.Transparent)
            {
                colors.TryAdd(_BackAltLineColor, userParams.GetColor("VReport_BackColorAltLine"));
            }
            if (_SeparatorColor != Color.Transparent)
            {
                colors.TryAdd(_SeparatorColor, userParams.GetColor("VReport_PenColorSep"));
            }
            // The whole table is replaced, so entries from an earlier call or from ColorsStr do
            // not carry over.
            this._FastReplacementsCache = colors;
        }

        /// <summary>
        /// Returns the replacement for a colour drawn in the report, or the same colour when the
        /// module is off, has no table, or has no entry for it.
        /// </summary>
        public Color ResolveColor(Color originalColor)
        {
            if (!this._Enabled || this._FastReplacementsCache == null)
            {
                return originalColor;
            }
            Color newColor;
            // Lookup uses Color equality as the dictionary key, so the colour passed in must equal
            // the stored key exactly.
            if (this._FastReplacementsCache.TryGetValue(originalColor, out newColor))
            {
                return newColor;
            }
            return originalColor;
        }

        /// <summary>
        /// Returns a fixed label whatever the settings are.
        /// </summary>
        public override string ToString()
        {
            return "Module de remplacement de couleurs";
        }
    }
}
