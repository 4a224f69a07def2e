/*
 * A report block that holds its style settings (size, rotation, colours, borders, default font,
 * font size modifier) and an array of CRElement children, edited in a property grid and stored as
 * XML. Colours are exposed twice: the Color properties feed the grid and are ignored by XML, while
 * the hidden string properties are what gets serialized. Cleanup shrinks the child array through
 * ShrinkOnEnabled, fills in heights through AutoHeight, then cleans each child. The other walk
 * methods forward a callback, a collection list or the report's conditions to every child in array
 * order.
 */
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing;
using System.Xml.Serialization;
using System.Globalization;
using static ManagedReports.DataConnectors.ConnectorDesc;
using ManagedReports.DataConnectors;
using TemplateObjet;
using System.ComponentModel;
using CustomReports.Data;
using CustomReports.Editor;
using VReport;
using CustomReports.Description.ListBlock;

namespace CustomReports.Description
{
  [TypeConverter(typeof(CustomReportPropertyGridConverter<CustomReportBlock>))]
  [Editor(typeof(NullifiableValueUITypeEditor<CustomReportBlock>), typeof(UITypeEditor))]
  public class CustomReportBlock : IEnableable
  {
    internal double _Rotation = 0;
    /// <summary>
    /// Zero means "compute from the children": AutoHeight replaces it with the largest child
    /// estimate, and Cleanup calls AutoHeight for any value of zero or below.
    /// </summary>
    internal double _Height = 0;
    /// <summary>
    /// Kept as text so it can carry a unit or percentage such as the default "100%" rather than a
    /// plain number.
    /// </summary>
    internal string _Width = "100%";
    internal bool _AutoriseAutoWidth = false;
    internal bool _NoBlockOnLeft = false;
    internal bool _NoBlockOnRight = false;
    internal Color _TextColor = Color.Black;
    internal Color _BackColor = Color.Transparent;
    internal Color _BackColorAlt = Color.Transparent;
    /// <summary>
    /// Serialized as "item" elements but hidden from the grid; none of the tree walks in this class
    /// visit it, nor the shapes array below.
    /// </summary>
    internal CRItem[] _OldVersionItems = null;
    /// <summary>
    /// May be null; every walk except Cleanup checks for null before iterating.
    /// </summary>
    internal CRElement[] _Objects = null;
    internal CRShape[] _OldVersionShapes = null;
    internal string _FontName = null;
    internal CRBorder _TopBorder = null;
    internal CRBorder _BottomBorder = null;
    internal CRBorder _LeftBorder = null;
    internal CRBorder _RightBorder = null;
    internal CRBorder _FullBorder = null;
    internal double _FontSizeModifier = 0;
    /// <summary>
    /// Backs IEnableable; a new block starts enabled.
    /// </summary>
    internal bool _Enabled = true;

    [XmlElement("rotation")]
    [DefaultValue(0)]
    [Category("Style")]
    [DisplayName("Rotation")]
    public double Rotation
    {
      get { return _Rotation; }
      set { _Rotation = value; }
    }

    [XmlAttribute("height")]
    [DefaultValue(-1)]
    [Category("Style")]
    [DisplayName("Hauteur")]
    public double Height
    {
      get { return _Height; }
      set { _Height = value; }
    }

    [XmlAttribute("width")]
    [DefaultValue("100%")]
    [Category("Style")]
    [DisplayName("Largeur")]
    public string Width
    {
      get { return _Width; }
      set { _Width = value; }
    }

    [XmlAttribute("AutoriseAutoWidth")]
    [DefaultValue(false)]
    [Category("Style")]
    [DisplayName("AutoriseAutoWidth (auto-xxx)")]
    public bool AutoriseAutoWidth
    {
      get { return _AutoriseAutoWidth; }
      set { _AutoriseAutoWidth = value; }
    }

    [XmlAttribute("no-block-on-left")]
    [DefaultValue(false)]
    [Category("Style")]
    [DisplayName("Pas de bloc sur la gauche")]
    public bool NoBlockOnLeft
    {
      get { return _NoBlockOnLeft; }
      set { _NoBlockOnLeft = value; }
    }

    [XmlAttribute("no-block-on-right")]
    [DefaultValue(false)]
    [Category("Style")]
    [DisplayName("Pas de bloc sur la droite")]
    public bool NoBlockOnRight
    {
      get { return _NoBlockOnRight; }
      set { _NoBlockOnRight = value; }
    }

    /// <summary>
    /// The text colour is saved by its Color.Name and read back with Color.FromName, or from its
    /// ARGB hex name when it is not a named colour.
    /// </summary>
    [XmlElement("color")]
    [DefaultValue("black")]
    [Browsable(false)]
    public string TextColorStr
    {
      get { return _TextColor.Name; }
      // The getter returns Color.Name, which for a non-named colour is its ARGB value in hex, so
      // the setter must accept both forms to read back what it wrote.
      set {
        _TextColor = Color.FromName(value);
        int argb;
        // Example: "ff0000ff" is not a known colour name, parses as hex to the int -16776961, and
        // FromArgb gives alpha 255, red 0, green 0, blue 255; "red" is known and skips the parse.
        if (!_TextColor.IsKnownColor && int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
          _TextColor = Color.FromArgb(argb);
      }
    }

    [XmlIgnore]
    [Category("Style")]
    [DisplayName("Couleur du texte")]
    [Description("Couleur du texte par défaut pour ce bloc")]
    [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
    public Color TextColor
    {
      get { return _TextColor; }
      set { _TextColor = value; }
    }

    [XmlElement("bgcolor")]
    [DefaultValue("auto")]
    [Browsable(false)]
    public string BackColorStr
    {
      get { return CRElement.Color2Text(_BackColor); }
      set { _BackColor = CRElement.Text2Color(value); }
    }

    [XmlIgnore]
    [Category("Style")]
    [DisplayName("Couleur de fond")]
    [Description("Couleur de fond du bloc")]
    [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
    public Color BackColor
    {
      get { return _BackColor; }
      set { _BackColor = value; }
    }

    [XmlIgnore]
    [Category("Style")]
    [DisplayName("Couleur de fond alternative")]
    [Description("Couleur de fond du bloc, quand le bloc est sur une ligne dîte alternative (1/2)")]
    [Editor(typeof(ColorEditor), typeof(UITypeEditor))]
    public Color BackColorAlt
    {
      get { return _BackColorAlt; }
      set { _BackColorAlt = value; }
    }

    [XmlElement("bgaltcolor")]
    [DefaultValue("auto")]
    [Browsable(false)]
    public string BackColorAltStr
    {
      get { return CRElement.Color2Text(_BackColorAlt); }
      set { _BackColorAlt = CRElement.Text2Color(value); }
    }

    /// <summary>
    /// Elément à utiliser si connecteur "Items"
    /// </summary>
    [XmlElement("item")]
    [DefaultValue(null)]
    [Browsable(false)]
    public CRItem[] OldVersionItems
    {
      get { return _OldVersionItems; }
      set { _OldVersionItems = value; }
    }

    [XmlElement("object")]
    [DefaultValue(null)]
    [Category("Logique de rendu")]
    [DisplayName("Elements")]
    [Editor(typeof(CRElementsCollectionEditor), typeof(UITypeEditor))]
    public CRElement[] Objects
    {
      get { return _Objects; }
      set { _Objects = value; }
    }


    [XmlElement("shape")]
    [DefaultValue(null)]
    [Browsable(false)]
    public CRShape[] OldVersionShapes
    {
      get { return _OldVersionShapes; }
      set { _OldVersionShapes = value; }
    }

    [XmlElement("font")]
    [DefaultValue(null)]
    [Category("Style")]
    [DisplayName("Police par défaut")]
    [Description("Famille de police de caractères à utiliser par défault pour les éléments de ce bloc lorsqu'un élément ne la définit pas")]
    [Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
    public string FontName
    {
      get { return _FontName; }
      set
      {
        _FontName = value;
        // An empty name becomes null so it equals the null DefaultValue, which keeps XmlSerializer
        // from writing an empty font element and lets elements fall back as if no font were set.
        if (_FontName == "")
          _FontName = null;
      }
    }

    [XmlElement("top-border")]
    [Category("Style")]
    [DisplayName("Bordure en haut")]
    [DefaultValue(null)]
    public CRBorder TopBorder
    {
      get { return _TopBorder; }
      set { _TopBorder = value; }
    }

    [XmlElement("bottom-border")]
    [Category("Style")]
    [DisplayName("Bordure en bas")]
    [DefaultValue(null)]
    public CRBorder BottomBorder
    {
      get { return _BottomBorder; }
      set { _BottomBorder = value; }
    }

    [XmlElement("left-border")]
    [Category("Style")]
    [DisplayName("Bordure à gauche")]
    [DefaultValue(null)]
    public CRBorder LeftBorder
    {
      get { return _LeftBorder; }
      set { _LeftBorder = value; }
    }

    [XmlElement("right-border")]
    [Category("Style")]
    [DisplayName("Bordure à droite")]
    [DefaultValue(null)]
    public CRBorder RightBorder
    {
      get { return _RightBorder; }
      set { _RightBorder = value; }
    }

    [XmlElement("full-border")]
    [Category("Style")]
    [DisplayName("Bordure")]
    [DefaultValue(null)]
    public CRBorder FullBorder
    {
      get { return _FullBorder; }
      set { _FullBorder = value; }
    }

    [XmlElement("font-size")]
    [DefaultValue(0)]
    [Category("Style")]
    [DisplayName("Modificateur de taille de police")]
    public double FontSizeModifier
    {
      get { return _FontSizeModifier; }
      set { _FontSizeModifier = value; }
    }

    [XmlElement("enabled")]
    [DefaultValue(true)]
    [Category("Logique de rendu")]
    [DisplayName("Activé")]
    [Description("Activer ou désactiver rapidement le rendu de ce bloc")]
    public bool Enabled
    {
      get { return _Enabled; }
      set { _Enabled = value; }
    }

    /// <summary>
    /// Parameterless constructor required by XmlSerializer; a plain new CustomReportBlock() binds
    /// here rather than to the optional-argument overload.
    /// </summary>
    public CustomReportBlock()
    {
    }

    /// <summary>
    /// Fixed label used wherever the block is shown as text, for example in editors listing blocks.
    /// </summary>
    public override string ToString()
    {
      return "Bloc";
    }

    /// <summary>
    /// Lets code create a block with a fixed height; passing 0 leaves the height to be computed by
    /// AutoHeight.
    /// </summary>
    public CustomReportBlock(double height = 0)
    {
      _Height = height;
    }

    /// <summary>
    /// Two directions: with no height set, the block takes its height from its children; with a
    /// height set, children lacking one inherit it.
    /// </summary>
    public void AutoHeight()
    {
      if (_Height == 0)
      {
        // Starts from the current height, 0, and keeps the maximum of the children's estimates,
        // e.g. estimates 12, -1 and 20 give 20.
        double autoHeight = _Height;

        if (_Objects != null)
        {
          foreach (CRElement e in _Objects)
          {
            double elementHeight = e.EstimateAutoHeight();

            if (elementHeight > autoHeight)
              autoHeight = elementHeight;
          }

          if (autoHeight < 0)
            autoHeight = 0; // Comme ça c'est fermé.

          _Height = autoHeight;
        }

        // With no children the height stays 0.
        _Height = autoHeight;
      }
      else
      {
        // This branch also runs for a negative height, since Cleanup calls AutoHeight for any
        // height of zero or below, so a negative value is copied into the children.
        if (_Objects != null)
        {
          foreach (CRElement e in _Objects)
          {
            // A child height of "" or "0" counts as unset; e.g. a block height of 15 gives the
            // child "15". The text comes from double.ToString with the current culture.
            if (e.Height == "" || e.Height == "0")
              e.Height = _Height.ToString();
          }
        }
      }
    }

    /// <summary>
    /// Empty hook that derived blocks can override to run code before rendering starts.
    /// </summary>
    public virtual void OnBeginRender()
    {
    }

    /// <summary>
    /// Exécute une fonction de rappel sur les éléments du bloc (ainsi que sur le bloc lui-même).
    /// Utile, par exemple, pour modifier une propriété sur n'importe quel élément.
    /// </summary>
    public void ExecuteCallBackOnElements(CustomReportDesc.OnElementEventHandler callback)
    {
      // The block itself is visited first, then each non-null child recursively, so a callback
      // sees parents before their elements.
      callback(this);

      if (_Objects != null)
      {
        foreach (CRElement e in _Objects)
        {
          if (e != null)
            e.ExecuteCallBackOnElements(callback);
        }
      }
    }

    /// <summary>
    /// Appends to the caller's list rather than returning a new one, so one list can gather fields
    /// across all blocks; derived blocks can override to add more.
    /// </summary>
    internal virtual void CollectFields(List<ConnectorDesc.Field> fields)
    {
      if (_Objects != null)
      {
        foreach (CRElement e in _Objects)
        {
          e.CollectFields(fields);
        }
      }
    }

    /// <summary>
    /// Same accumulation pattern as CollectFields, filling the caller's list with the elements
    /// found under this block.
    /// </summary>
    internal virtual void CollectObjects(List<CRElement> elements)
    {
      if (_Objects != null)
      {
        foreach (CRElement e in _Objects)
        {
          e.CollectObjects(elements);
        }
      }
    }

    internal virtual void Cleanup(CustomBuildArgs args)
    {
      // Passed by ref because the shrink may replace the array; it runs before AutoHeight so
      // heights are estimated only from the children that remain.
      CustomReportDesc.ShrinkOnEnabled<CRElement>.Shrink(ref _Objects);

      // Heights are settled before the children are cleaned, so children with an unset height
      // already carry the block height during their own cleanup.
      if (_Height <= 0)
        AutoHeight();

      // On cleanup les enfants
      //
      foreach (CRElement o in _Objects)
      {
        o.Cleanup(args);
      }
    }

    /// <summary>
    /// Every child receives the same condition and conditional-style arrays, letting each one
    /// resolve its own references against them.
    /// </summary>
    internal void InitConditionals(CRCondition[] conditions, CRConditionalStyle[] conditionalStyles)
    {
      if (_Objects != null)
      {
        foreach (CRElement o in _Objects)
        {
          o.InitConditionals(conditions, conditionalStyles);
        }
      }
    }
  }
}
