/*
 * Lays out and draws one or more custom reports onto PdfSharp XGraphics pages, one page per call,
 * as an IPrintableFormater. Reports are queued with AddCustomRender. The first RenderPage writes
 * column styling from cell groupings into the report descriptions and builds cached pens, brushes,
 * fonts and formats for every block, item and shape. It then runs BuildReport to turn each data
 * set's groups, break levels and conditional blocks into pages of positioned block contents, and
 * fits auto-placed columns to the measured text. Each RenderPage call draws the next page's head,
 * foot, body blocks and layer, plus an optional watermark. RenderOn must supply the graphics
 * context before the first RenderPage, since resource setup measures text on it; BeginRender
 * clears the caches so the next RenderPage rebuilds everything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

using PdfSharp.Drawing;

using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.Renderer;
using VReport.Utilitaires;

using CustomReports.Data;
using CustomReports.Description;
using CustomReports.Drawing;

using static ManagedReports.DataConnectors.ConnectorDesc.Field;

using LoadResources;

using System.Text.RegularExpressions;
using TemplateObjet.API;

namespace CustomReports {
  /// <summary>
  /// The state below is shared by the init, layout and drawing passes, which all run from
  /// RenderPage.
  /// </summary>
  public class CustomReportFormater : IPrintableFormater {
    /// <summary>
    /// When true, each item and shape also gets a dotted gray outline of its area, so the layout
    /// can be seen.
    /// </summary>
    public bool DesignMode = false;
    /// <summary>
    /// Report and data pairs queued by AddCustomRender, kept in order. Styling, resource setup and
    /// layout walk them in that order, and the name and landscape option come from the first one.
    /// </summary>
    List<CustomReportDataSet> _ReportResultsSet = new List<CustomReportDataSet>();
    /// <summary>
    /// Pages built by BuildReport. Null until the first RenderPage after construction or
    /// BeginRender, which is how RenderPage knows it must lay out.
    /// </summary>
    List<CustomReportDrawingPage> _Pages = null;
    CultureInfo _RenderCulture;
    /// <summary>
    /// Page count reported by NbPages. It starts at 1 and is replaced by the built page count in
    /// RenderPage.
    /// </summary>
    int _TotalNbPages = 1;
    /// <summary>
    /// Counts pages passed through RenderToBounds, whether drawn or only evaluated. Exposed as
    /// NoPage and reset by BeginRender.
    /// </summary>
    int _TotalNbPagesGenerated = 0;
    /// <summary>
    /// Index into _Pages of the next page to draw. Set to 0 once pages are built and advanced by
    /// RenderToBounds.
    /// </summary>
    int _CurrentPageIndex = 1;
    /// <summary>
    /// When set, every drawn page gets the rotated _Filigramme watermark in RenderPage.
    /// </summary>
    bool _Isolation;
    /// <summary>
    /// Graphics context from RenderOn. It is used for drawing and also for text measurement in
    /// OnInitRendering, GetTaille and auto placement.
    /// </summary>
    XGraphics _Xgr;
    DebugRenderedObjectBuffer _DebugBuffer;
    /// <summary>
    /// Watermark text, passed through LoadPack.Translate each time it is drawn.
    /// </summary>
    string _Filigramme = "BROUILLON";
    /// <summary>
    /// Width overrides keyed by an element's width string. Cleared at the start of each BuildReport
    /// and read by ComputeElementXRect, which substitutes the mapped number for the element's own
    /// width text.
    /// </summary>
    internal Dictionary<string, double> _DicWidth = new Dictionary<string, double>();

    /// <summary>
    /// Thin dotted gray pen used only in DesignMode, created in OnInitRendering.
    /// </summary>
    XPen _DesignModePen;

    #region Resources
    /// <summary>
    /// Shared cache of pens, brushes, fonts and string formats. Each is keyed by text built from
    /// its parameters, so equal requests return one instance. The owner's black-and-white flag is
    /// read at each call, not captured.
    /// </summary>
    class ResourcesForThings {
      CustomReportFormater _Formater;
      public bool BWMode { get { return _Formater._BlackAndWhiteMode; } }
      Dictionary<string, XPen> _PensCatalog = new Dictionary<string, XPen>();
      Dictionary<string, XBrush> _BrushesCatalog = new Dictionary<string, XBrush>();
      Dictionary<string, XFont> _FontsCatalog = new Dictionary<string, XFont>();
      Dictionary<string, XStringFormat> _FormatCatalog = new Dictionary<string, XStringFormat>();

      public ResourcesForThings(CustomReportFormater formater) {
        _Formater = formater;
      }

      /// <summary>
      /// A transparent colour returns null, so callers draw no fill. In black-and-white mode
      /// backgrounds also give null and any other colour becomes black. The colour then goes
      /// through the report's colour module, and the resolved colour's text is the cache key, so
      /// two inputs that resolve to one colour share a brush.
      /// </summary>
      public XBrush CreateBrush(CustomReportDesc reportDesc, Color color, bool isBackground) {
        if(color == Color.Transparent)
          return null;

        if(_Formater._BlackAndWhiteMode) {
          if(isBackground)
            return null;
          color = Color.Black;
        }

        color = reportDesc._ColorsModule.ResolveColor(color);

        string id = color.ToString();

        if(!_BrushesCatalog.ContainsKey(id))
          _BrushesCatalog.Add(id, new XSolidBrush(XColor.FromArgb(color)));

        return _BrushesCatalog[id];
      }

      /// <summary>
      /// A zero or negative thickness is drawn as 1. The key joins resolved colour and thickness: a
      /// black pen of 0.5 and one of 1 are two entries, while thickness -3 and 0 both land on the 1
      /// entry. Transparent gives null, and black-and-white mode forces black.
      /// </summary>
      public XPen CreatePen(CustomReportDesc reportDesc, double thick, Color color) {
        if(thick <= 0)
          thick = 1;

        if(color == Color.Transparent)
          return null;

        if(_Formater._BlackAndWhiteMode)
          color = Color.Black;

        color = reportDesc._ColorsModule.ResolveColor(color);

        string id = color.ToString() + "/" + thick.ToString();

        if(_PensCatalog.ContainsKey(id))
          return _PensCatalog[id];

        XPen pen = new XPen(XColor.FromArgb(color), thick);
        _PensCatalog.Add(id, pen);

        return pen;
      }

      /// <summary>
      /// Maps the report's style flags onto XFontStyle one flag at a time. Either outline flag adds
      /// Bold, so the outline traced as a path in RenderField follows bold glyphs.
      /// </summary>
      public static XFontStyle GetXStyleFromCRStyle(CRFontStyle style) {
        XFontStyle fontStyle = XFontStyle.Regular;

        if((style & CRFontStyle.Bold) > 0)
          fontStyle |= XFontStyle.Bold;

        if((style & CRFontStyle.Italic) > 0)
          fontStyle |= XFontStyle.Italic;

        if((style & CRFontStyle.Striked) > 0)
          fontStyle |= XFontStyle.Strikeout;

        if((style & CRFontStyle.Underlined) > 0)
          fontStyle |= XFontStyle.Underline;

        if((style & (CRFontStyle.Outlined2 | CRFontStyle.Outlined1)) > 0)
          fontStyle |= XFontStyle.Bold;

        return fontStyle;
      }

      /// <summary>
      /// The font name is taken from the item, else its block, else the report, else "arial". The
      /// size adds the report's base size to the block and item modifiers, e.g. 10 + 2 + (-1) gives
      /// 9.
      /// </summary>
      public XFont CreateFont(CustomReportDesc reportDesc, CustomReportBlock block, CRItem item) {
        string fontName;

        if(item._FontName != null)
          fontName = item._FontName;
        else if(block._FontName != null)
          fontName = block._FontName;
        else if(reportDesc._FontName != null)
          fontName = reportDesc._FontName;
        else
          fontName = "arial";

        double fontSize = reportDesc._FontSize + block._FontSizeModifier + item._FontSizeModifier;
        XFontStyle fontStyle = GetXStyleFromCRStyle(item._TextStyle);

        return CreateFont(fontName, fontSize, fontStyle);
      }

      /// <summary>
      /// Cache key is name;size;style. If creating the font throws for one of the two barcode font
      /// names, a null is cached for that key, and RenderField treats a null font as a request to
      /// draw a Code 3 of 9 barcode. Any other failure is rethrown and nothing is cached.
      /// </summary>
      public XFont CreateFont(string fontName, double fontSize, XFontStyle fontStyle) {
        string id = fontName + ";" + fontSize.ToString() + ";" + fontStyle.ToString();

        if(!_FontsCatalog.ContainsKey(id)) {
          try {
            XPdfFontOptions opt = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEmbedding.Default);
            _FontsCatalog.Add(id, new XFont(fontName, fontSize, fontStyle, opt));
          } catch(Exception ex) {
            if(fontName.ToLower() == "code 3 of 9" || fontName.ToLower() == "code 3 de 9") {
              _FontsCatalog.Add(id, null);
            } else {
              throw ex;
            }
          }
        }

        return _FontsCatalog[id];
      }

      /// <summary>
      /// Maps each ContentAlignment to horizontal and vertical string alignment: Left, Center and
      /// Right become Near, Center and Far, and Top, Middle and Bottom likewise. One format per
      /// alignment is kept; a value outside the nine cases keeps a default XStringFormat.
      /// </summary>
      public XStringFormat CreateFormat(ContentAlignment alignment) {
        string id = alignment.ToString() + ";";

        if(!_FormatCatalog.ContainsKey(id)) {
          XStringFormat fmt = new XStringFormat();

          switch(alignment) {
            case ContentAlignment.TopLeft: {
                fmt.Alignment = XStringAlignment.Near;
                fmt.LineAlignment = XLineAlignment.Near;
                break;
              }
            case ContentAlignment.TopCenter: {
                fmt.Alignment = XStringAlignment.Center;
                fmt.LineAlignment = XLineAlignment.Near;
                break;
              }
            case ContentAlignment.TopRight: {
                fmt.Alignment = XStringAlignment.Far;
                fmt.LineAlignment = XLineAlignment.Near;
                break;
              }
            case ContentAlignment.MiddleLeft: {
                fmt.Alignment = XStringAlignment.Near;
                fmt.LineAlignment = XLineAlignment.Center;
                break;
              }
            case ContentAlignment.MiddleCenter: {
                fmt.Alignment = XStringAlignment.Center;
                fmt.LineAlignment = XLineAlignment.Center;
                break;
              }
            case ContentAlignment.MiddleRight: {
                fmt.Alignment = XStringAlignment.Far;
                fmt.LineAlignment = XLineAlignment.Center;
                break;
              }
            case ContentAlignment.BottomLeft: {
                fmt.Alignment = XStringAlignment.Near;
                fmt.LineAlignment = XLineAlignment.Far;
                break;
              }
            case ContentAlignment.BottomCenter: {
                fmt.Alignment = XStringAlignment.Center;
                fmt.LineAlignment = XLineAlignment.Far;
                break;
              }
            case ContentAlignment.BottomRight: {
                fmt.Alignment = XStringAlignment.Far;
                fmt.LineAlignment = XLineAlignment.Far;
                break;
              }
          }

          _FormatCatalog.Add(id, fmt);
        }

        return _FormatCatalog[id];
      }
    }

    /// <summary>
    /// A block's resolved drawing resources, built once per block in OnInitRendering. A full border
    /// takes priority: when it is set, the four side pens stay null even if sides are defined.
    /// </summary>
    class ResourcesForBlock {
      public XBrush BackBrush;
      public XBrush BackAltBrush;
      public XBrush TextBrush;
      public XPen FullBorderPen = null;
      public XPen LeftBorderPen = null;
      public XPen RightBorderPen = null;
      public XPen TopBorderPen = null;
      public XPen BottomBorderPen = null;

      public ResourcesForBlock(CustomReportDesc reportDesc, ResourcesForThings resCreator, CustomReportBlock block) {
        // Back colours are requested as backgrounds, so black-and-white mode drops them, while the
        // text colour is forced to black there.
        this.BackBrush = resCreator.CreateBrush(reportDesc, block._BackColor, true);
        this.BackAltBrush = resCreator.CreateBrush(reportDesc, block._BackColorAlt, true);
        this.TextBrush = resCreator.CreateBrush(reportDesc, block._TextColor, false);

        if(block._FullBorder != null) {
          this.FullBorderPen = resCreator.CreatePen(reportDesc, block._FullBorder._Thick, block._FullBorder._Color);
        } else {
          CRBorder border;
          if((border = block._LeftBorder) != null)
            this.LeftBorderPen = resCreator.CreatePen(reportDesc, border._Thick, border._Color);

          if((border = block._RightBorder) != null)
            this.RightBorderPen = resCreator.CreatePen(reportDesc, border._Thick, border._Color);

          if((border = block._TopBorder) != null)
            this.TopBorderPen = resCreator.CreatePen(reportDesc, border._Thick, border._Color);

          if((border = block._BottomBorder) != null)
            this.BottomBorderPen = resCreator.CreatePen(reportDesc, border._Thick, border._Color);
        }
      }
    }

    /// <summary>
    /// Fill brush and outline pen for a shape. Either is null for a transparent colour, and
    /// RenderShape then skips that step.
    /// </summary>
    class ResourcesForShape {
      public XBrush BackBrush = null;
      public XPen Pen = null;

      public ResourcesForShape(CustomReportDesc reportDesc, ResourcesForThings resCreator, CustomReportBlock blockParent, CRShape shape) {
        this.BackBrush = resCreator.CreateBrush(reportDesc, shape._BackColor, true);
        this.Pen = resCreator.CreatePen(reportDesc, shape._Thickness, shape._ForeColor);
      }
    }

    /// <summary>
    /// Per-item resources. The cached instance is built once in OnInitRendering and shared by every
    /// rendering of the item.
    /// </summary>
    class ResourcesForItem {
      public XBrush BackBrush = null;
      public XBrush BackAltBrush = null;
      public XBrush TextBrush = null;

      public XFont Font = null;
      public XStringFormat StringFormat = null;

      public XPen OutlinePen = null;
      public XPen FullBorderPen = null;
      public XPen LeftBorderPen = null;
      public XPen RightBorderPen = null;
      public XPen TopBorderPen = null;
      public XPen BottomBorderPen = null;
      public XPen SeparatorPen = null;

      /// <summary>
      /// Shallow copy used by RenderItem before applying conditional styles, so brushes or font can
      /// be swapped for one draw without altering the cached instance. The pen, brush and font
      /// objects themselves stay shared.
      /// </summary>
      public ResourcesForItem(ResourcesForItem otherItem) {
        BackBrush = otherItem.BackBrush;
        BackAltBrush = otherItem.BackAltBrush;
        TextBrush = otherItem.TextBrush;

        Font = otherItem.Font;
        StringFormat = otherItem.StringFormat;

        OutlinePen = otherItem.OutlinePen;
        FullBorderPen = otherItem.FullBorderPen;
        LeftBorderPen = otherItem.LeftBorderPen;
        RightBorderPen = otherItem.RightBorderPen;
        TopBorderPen = otherItem.TopBorderPen;
        BottomBorderPen = otherItem.BottomBorderPen;
        SeparatorPen = otherItem.SeparatorPen;
      }

      public ResourcesForItem(CustomReportDesc reportDesc, ResourcesForThings resCreator, CustomReportBlock blockParent, CRItem item) {
        // The alternate back colour comes from the item's alternate detail colour. RenderField
        // picks between the two brushes through its alt flag.
        this.BackBrush = resCreator.CreateBrush(reportDesc, item._BackColor, true);
        this.BackAltBrush = resCreator.CreateBrush(reportDesc, item._AltDetailBackColor, true);
        this.TextBrush = resCreator.CreateBrush(reportDesc, item._TextColor, false);

        if(item._FullBorder != null) {
          this.FullBorderPen = resCreator.CreatePen(reportDesc, item._FullBorder._Thick, item._FullBorder._Color);
        } else {
          CRBorder border;
          if((border = item._LeftBorder) != null)
            this.LeftBorderPen = resCreator.CreatePen(reportDesc, border._Thick, border._Color);

          if((border = item._RightBorder) != null)
            this.RightBorderPen = resCreator.CreatePen(reportDesc, border._Thick, border._Color);

          if((border = item._TopBorder) != null)
            this.TopBorderPen = resCreator.CreatePen(reportDesc, border._Thick, border._Color);

          if((border = item._BottomBorder) != null)
            this.BottomBorderPen = resCreator.CreatePen(reportDesc, border._Thick, border._Color);
        }

        // A separator pen exists only when a separator is set; ComputePolarisStyle can add one
        // before this constructor runs.
        if(item._Separator != null) {
          this.SeparatorPen = resCreator.CreatePen(reportDesc, item._Separator._Thick, item._Separator._Color);
        }

        // A null font here comes from the barcode fallback in CreateFont.
        this.Font = resCreator.CreateFont(reportDesc, blockParent, item); ;
        this.StringFormat = resCreator.CreateFormat(item._Align);

        // The outline pen takes the colour of the text brush, or of the block's for a transparent
        // text colour, as the text itself does.
        XBrush outlineBrush = this.TextBrush ?? resCreator.CreateBrush(reportDesc, blockParent._TextColor, false);
        // Outlined1 is tested first, so if both flags are set the 1-point pen wins. The brush is
        // cast to XSolidBrush, which is the type CreateBrush builds.
        if((item._TextStyle & CRFontStyle.Outlined1) > 0) {
          this.OutlinePen = new XPen(((XSolidBrush)outlineBrush).Color, 1);
        } else if((item._TextStyle & CRFontStyle.Outlined2) > 0) {
          this.OutlinePen = new XPen(((XSolidBrush)outlineBrush).Color, 2);
        }
      }
    }

    /// <summary>
    /// _GRes being null also serves as the not-initialised flag checked by RenderPage.
    /// </summary>
    ResourcesForThings _GRes = null;
    /// <summary>
    /// Resource maps keyed by description object reference. They are filled in OnInitRendering and
    /// read during drawing; looking up an element absent from them throws.
    /// </summary>
    Dictionary<CustomReportBlock, ResourcesForBlock> _GResForCRBlock = null;
    Dictionary<CRItem, ResourcesForItem> _GResForCRItem = null;
    Dictionary<CRShape, ResourcesForShape> _GResForCRShape = null;
    /// <summary>
    /// Offsets subtracted from the page origin in RenderPage, shifting the whole drawing.
    /// </summary>
    double _HardPosX = 0, _HardPosY = 0;
    #endregion

    #region Formater Function (IPrintableFormater)
    bool _BlackAndWhiteMode = false;
    bool _Landscape = false;

    /// <summary>
    /// Formatter margins, which RenderPage subtracts from the page size before the report's own
    /// margins are applied.
    /// </summary>
    XMargins _Margins = XMargins.FromSquareMM(0);

    /// <summary>
    /// The render culture is read from LoadPack once, here; later translations and value formatting
    /// use it.
    /// </summary>
    public CustomReportFormater(bool Isolation, string Filigramme = "BROUILLON") {
      _Isolation = Isolation;
      _RenderCulture = LoadPack.CurrentCulture;
      _Filigramme = Filigramme;
    }

    public void AddCustomRender(CustomReport report, CultureInfo renderCulture = null) {
      CustomReportDataSet dataSet = new CustomReportDataSet();

      dataSet.Report = report;
      dataSet.Data = report.ResultsSet;

      _ReportResultsSet.Add(dataSet);
    }

    /// <summary>
    /// Drops resources and built pages and resets the generated-page count. The next RenderPage
    /// therefore repeats styling, resource setup and layout.
    /// </summary>
    public void BeginRender() {
      _GRes = null;
      _GResForCRBlock = null;
      _GResForCRItem = null;
      _GResForCRShape = null;
      _Pages = null;
      _TotalNbPagesGenerated = 0;
    }

    /// <summary>
    /// Builds all resources before layout, since BuildReport and drawing read the maps. For each
    /// report, blocks come from the general headers and then each group, and their conditionals are
    /// initialised against the scope that owns them. Each block, item and shape is set up once; one
    /// that appears again, even in another report, keeps its first setup.
    /// </summary>
    void OnInitRendering(XSize realPageSizeInMM) {
      _DesignModePen = new XPen(XColors.Gray, 0.01);
      _DesignModePen.DashStyle = XDashStyle.Dot;

      _GRes = new ResourcesForThings(this);
      _GResForCRBlock = new Dictionary<CustomReportBlock, ResourcesForBlock>();
      _GResForCRItem = new Dictionary<CRItem, ResourcesForItem>();
      _GResForCRShape = new Dictionary<CRShape, ResourcesForShape>();

      ResourcesForThings fmtFactory = _GRes;

      foreach(CustomReportDataSet dataSet in _ReportResultsSet) {
        CustomReportDesc reportDesc = dataSet.Report.WorkReportDescription;

        XRect pageBounds = new XRect(new XPoint(), realPageSizeInMM);

        pageBounds = CRMargins.Apply(pageBounds, reportDesc._Margins, false);

        #region Block
        XSize pageBoundsSize = pageBounds.Size;

        List<CustomReportBlock> blocks = new List<CustomReportBlock>();
        reportDesc._GeneralHeaders.CollectBlock(blocks);
        foreach(CustomReportBlock item in blocks) {
          item.InitConditionals(reportDesc._GeneralHeaders._Conditions, reportDesc._GeneralHeaders._StyleConditions);
        }

        foreach(CustomReportGroupDesc group in reportDesc._Groups) {
          List<CustomReportBlock> groupBlocks = group.CollectBlock();
          blocks.AddRange(groupBlocks);

          foreach(CustomReportBlock item in groupBlocks) {
            item.InitConditionals(group._Conditions, group._StyleConditions);
          }
        }

        foreach(CustomReportBlock block in blocks) {
          // Only unseen blocks get resources and an AutoHeight, so a block collected twice is
          // processed once.
          if(!_GResForCRBlock.ContainsKey(block)) {
            _GResForCRBlock.Add(block, new ResourcesForBlock(reportDesc, fmtFactory, block));

            #region Item
            if(block._Objects != null) {
              List<CRElement> eltList = new List<CRElement>();
              block.CollectObjects(eltList);

              foreach(CRElement elt in eltList) {
                if(elt != null) {
                  switch(elt._TypeOfElement) {
                    case CustomReportTypeElement.Item: {
                        CRItem item = elt as CRItem;
                        if(_GResForCRItem.ContainsKey(item))
                          continue;

                        ResourcesForItem resForItem = new ResourcesForItem(reportDesc, fmtFactory, block, item);
                        // The minimum height given to Check is one line of TEST_FOR_HEIGHT
                        // measured in this item's font, converted from points to mm, plus top and
                        // bottom margins, plus 0.1 mm. For example, a 4.2 mm line with 1 mm
                        // margins gives 6.3 mm. This measurement needs _Xgr, so RenderOn must
                        // already have been called.
                        item.Check(reportDesc, XUnit.FromPoint(
                          _Xgr.MeasureString(CRItem.TEST_FOR_HEIGHT, resForItem.Font).Height).Millimeter + item._VMargins * 2 + .1, block.Height); /* le .1 permet de tenir compte des erreurs d'arrondi */

                        _GResForCRItem.Add(item, resForItem);
                        break;
                      }
                    case CustomReportTypeElement.Shape: {
                        CRShape shape = elt as CRShape;
                        if(!_GResForCRShape.ContainsKey(shape)) {
                          // Shapes get a fixed 10 as their minimum height.
                          shape.Check(reportDesc, 10, block.Height);

                          _GResForCRShape.Add(shape, new ResourcesForShape(reportDesc, fmtFactory, block, shape));
                        }

                        break;
                      }
                    default: {
                        break;
                      }
                  }
                }
              }
            }
            #endregion

            // The block height is recomputed once all its items and shapes have been checked.
            block.AutoHeight();
          }
        }
        #endregion
      }
    }

    /// <summary>
    /// Releases the element maps. _GRes and _Pages are kept, so only BeginRender makes the next
    /// RenderPage rebuild.
    /// </summary>
    public void EndRender() {
      _GResForCRBlock = null;
      _GResForCRItem = null;
      _GResForCRShape = null;
    }

    /// <summary>
    /// Returns the first queued report's name in the given culture, or in the render culture. With
    /// no report queued it returns the translated default name.
    /// </summary>
    public string GetName(CultureInfo culture = null) {
      foreach(CustomReportDataSet dataSet in _ReportResultsSet) {
        return (dataSet.Report.GetReportName(culture == null ? GetRenderCulture() : culture));
      }

      return (LoadPack.Translate("Sans nom"));
    }

    public CultureInfo GetRenderCulture() {
      return _RenderCulture;
    }

    public string GetSubName(CultureInfo Culture = null) {
      return ("");
    }

    public override string ToString() {
      return GetName();
    }

    public virtual XMargins Margins { get { return _Margins; } set { _Margins = value; } }
    public virtual double HardPosX { get { return _HardPosX; } set { _HardPosX = value; } }
    public virtual double HardPosY { get { return _HardPosY; } set { _HardPosY = value; } }

    /// <summary>
    /// True only when every queued report is empty, which includes the case of no report at all.
    /// </summary>
    public bool IsEmpty {
      get {
        foreach(CustomReportDataSet dataSet in _ReportResultsSet) {
          if(!dataSet.Report.IsEmpty)
            return false;
        }

        return (true);
      }
    }
    /// <summary>
    /// Reports 1 until pages have been built.
    /// </summary>
    public int NbPages { get { return _TotalNbPages; } }
    public int NoPage { get { return _TotalNbPagesGenerated; } }

    /// <summary>
    /// Must be called before the first RenderPage, because OnInitRendering measures text with this
    /// context.
    /// </summary>
    public void RenderOn(XGraphics gfx) {
      _Xgr = gfx;
    }

    /// <summary>
    /// When set, drawn blocks and items are recorded per page; BuildReport cleans it at each build.
    /// </summary>
    public void SetDebugBuffer(DebugRenderedObjectBuffer DebugBuffer) {
      _DebugBuffer = DebugBuffer;
    }

    /// <summary>
    /// Only "fax" (black-and-white) is reported as supported. "landscape", "margins" and any other
    /// name give false.
    /// </summary>
    public bool SupportReportOption(string optionName) {
      switch(optionName) {
        case "landscape":
          return (false);

        case "margins":
          return (false);

        case "fax":
          return (true);
      }

      return (false);
    }

    /// <summary>
    /// "fax" gives 1 in black-and-white mode and 0 otherwise. For "landscape", SupportReportOption
    /// refuses it, so the switch breaks and the value comes from the first report's orientation as
    /// 1 or 0, or defaultValue if no report is queued. Any other option gives defaultValue.
    /// </summary>
    public object GetReportOption(string optionName, object defaultValue) {
      switch(optionName) {
        case "fax": {
            if(_BlackAndWhiteMode)
              return 1;
            else
              return 0;
          }
        case "landscape": {
            if(SupportReportOption("landscape")) {
              if(_Landscape)
                return 1;
              else
                return 0;
            }
            break;
          }
        default:
          return defaultValue;
      }

      foreach(CustomReportDataSet dataSet in _ReportResultsSet) {
        return (dataSet.Report.WorkReportDescription._LandscapeOrientation ? 1 : 0);
      }

      return (defaultValue);
    }

    /// <summary>
    /// Values go through Convert.ToInt32, so any positive number turns the option on and 0 or a
    /// negative number turns it off.
    /// </summary>
    public void SetReportOption(string optionName, object value) {
      switch(optionName) {
        case "fax":
          _BlackAndWhiteMode = Convert.ToInt32(value) > 0;
          break;

        case "landscape":
          _Landscape = Convert.ToInt32(value) > 0;
          break;
      }
    }

    public void SetUserParams(TemplateObjet.ParamsControl.IParamsValues userParams) {
    }
    #endregion

    #region Report building (Render Pass)
    /// <summary>
    /// Constructs the report as pages of document objects to draw
    /// </summary>
    /// <param name="realPageBoundsInMM">Bounds (in mm) of each page (all margins included)</param>
    /// <param name="dataSets">Prepared data to feed in the report</param>
    List<CustomReportDrawingPage> BuildReport(XRect realPageBoundsInMM, IEnumerable<CustomReportDataSet> dataSets) {
      if(_DebugBuffer != null) /* le buffer peut déjà avoir servi lors d'un appel préalable a RenderPage */
        _DebugBuffer.Clean();

      List<CustomReportDrawingPage> pages = new List<CustomReportDrawingPage>();
      // Cleared so width overrides from a previous build do not carry into this one.
      _DicWidth.Clear();
      #region Analyse & générations des pages en mode contenu simple
      foreach(CustomReportDataSet dataSet in dataSets) {
        CustomReportDesc reportDesc = dataSet.Report.WorkReportDescription;

        // Report margins are taken off the page before layout; RenderToBounds applies them again,
        // with the true flag, at draw time.
        XRect pageBounds = CRMargins.Apply(realPageBoundsInMM, reportDesc._Margins, false);

        foreach(CustomReportData rawData in dataSet.Data) {
          if(rawData.IsEmpty) /* si lot de données vide on passe */
            continue;

          // Each non-empty data batch gets its own CustomReportDrawing. It collects that batch's
          // pages and appends them to the shared list at the end.
          CustomReportDrawing pageCol = new CustomReportDrawing(
            pageBounds, reportDesc,
            reportDesc._GeneralHeaders,
            dataSet, rawData);

          int groupIndex = 0;
          int nbScope = 0;

          // starts holds, per group index, the location where that group began. maxStart holds the
          // furthest location reached before any group start. Together they let a group go back up
          // beside an earlier one.
          CustomReportDrawing.SaveLocationPoint[] starts = new CustomReportDrawing.SaveLocationPoint[reportDesc._Groups.Length];
          CustomReportDrawing.SaveLocationPoint maxStart = null;

          #region Level Group foreach
          foreach(CustomReportLevelableGroupDesc level in reportDesc._Groups) {
            // Taken before any repositioning, so maxStart reflects where the previous group ended.
            CustomReportDrawing.SaveLocationPoint curStart = pageCol.GetCurrentLocation();
            if(curStart.GreaterThan(maxStart))
              maxStart = curStart;

            // A group aligned on index k restarts where group k began, placing it alongside. The
            // value -2 restarts at the furthest point reached so far, e.g. below the longer of two
            // side-by-side groups. An out-of-range index or a group not yet started leaves the
            // location as it is.
            if(level._VAlignOnGroupIndex >= 0 && level._VAlignOnGroupIndex < starts.Length && starts[level._VAlignOnGroupIndex] != null) {
              pageCol.SetCurrentLocation(starts[level._VAlignOnGroupIndex]);
            } else if(level._VAlignOnGroupIndex == -2 && maxStart != null) {
              pageCol.SetCurrentLocation(maxStart);
            }

            // Recorded after repositioning, so later groups aligned on this one start at the same
            // point.
            if(groupIndex >= 0 && groupIndex < starts.Length) {
              starts[groupIndex] = pageCol.GetCurrentLocation();
            }

            #region is group enabled
            // A non-empty bool option replaces the enabled flag. Only the exact text "true" keeps
            // the group; "True" or "1" disables it.
            bool isEnabled = level != null && level._Enabled;

            if(isEnabled) {
              if(level._ForEnableUseBoolOption != null && level._ForEnableUseBoolOption != "") {
                isEnabled = level._ForEnableUseBoolOption == "true";
              }
            }

            if(isEnabled) {
              #region condition is true : draw group
              // The show condition is tested against a content built from an empty block and the
              // group's data. When there is no data group for this index, the condition is not
              // evaluated and the group stays enabled.
              CRCondition condition = null;
              if(level._ForShowUseCondition != null && level._ForShowUseCondition != "")
                condition = level.FetchCondition(level._ForShowUseCondition);

              if(condition != null) {
                CustomReportDataGroup dataGroup = (rawData.Groups.Count > groupIndex ? rawData.Groups[groupIndex] : null);
                if(dataGroup != null) {
                  if(
                    !condition.Resolve(this,
                    pageCol.CurrentPage,
                    CustomReportDrawingContent.Create(level, new CustomReportBlock(), dataGroup))) /* ElEMENTARY CONTENT REQUIRED for condition */
                    isEnabled = false;
                }
              }
              #endregion

              if(isEnabled) {
                // nbScope counts earlier enabled groups, so a group page break never opens a page
                // before the first group that is drawn.
                if(level._PageBreak && nbScope > 0)
                  pageCol.AddContentOnNewPage(dataSet, this);

                CustomReportDataGroup group = (rawData.Groups.Count > groupIndex ? rawData.Groups[groupIndex] : null);
                if(group != null) {
                  // The first head is added when the group has rows, or when headers are not
                  // hidden on empty. An empty group with hidden headers still gets its footer
                  // handling below.
                  if(group.Data.Count > 0 || !level._HideHeadersOnEmpty) {
                    pageCol.AddContent(dataSet, this, null, CustomReportDrawingContent.Create(level, level.GetHeadBlock(true), group));
                  }

                  // headerForFooter is the repeating head, GetHeadBlock(false). It is passed with
                  // conditional blocks and seeds new pages. The pending group footer is likewise
                  // the repeating foot, GetFootBlock(false).
                  CustomReportDrawingContent headerForFooter = CustomReportDrawingContent.Create(level, level.GetHeadBlock(false), group);
                  pageCol.SetGroupFooter(CustomReportDrawingContent.Create(level, level.GetFootBlock(false), group));

                  #region ConditionalBlock (Before)
                  if(level._CdtBlocksBefore != null) { /* Conditional before */
                    foreach(CustomReportConditionalBlock cdtBlock in level._CdtBlocksBefore) {
                      CustomReportDrawingContent cdtBlockContent = CustomReportDrawingContent.Create(level, cdtBlock._Block, group);
                      // A conditional block whose condition name resolves to nothing is never
                      // drawn.
                      CRCondition condition2 = level.FetchCondition(cdtBlock._ForShowUseCondition);

                      if(condition2 != null && condition2.Resolve(this, pageCol.CurrentPage, cdtBlockContent)) {
                        pageCol.AddContent(dataSet, this, new CustomReportDrawingContent[] { headerForFooter }, cdtBlockContent);
                      }
                    }
                  }
                  #endregion

                  #region DataGroup.Data foreach
                  // counter[n] is the running rank of level n within its parent, starting at 1.
                  // previousValues[n] is the last break value seen for level n and is null before
                  // the first record.
                  int[] counter = new int[level._Levels.Length];
                  IComparable[] previousValues = new IComparable[level._Levels.Length];

                  for(int i = 0; i < counter.Length; ++i) {
                    counter[i] = 1;
                  }

                  // headers[0] is the group head and headers[1] the current start line of the
                  // parent level. Both seed a new page when a level breaks onto one.
                  CustomReportDrawingContent[] headers = new CustomReportDrawingContent[2] { headerForFooter, null };

                  // Start content of each level flagged _ReportOnNewPage, kept so deeper levels
                  // can carry it as a header. Entries stay null for other levels.
                  CustomReportDrawingContent[] prevRowLine = new CustomReportDrawingContent[level._Levels.Length];

                  for(int recordIndex = 0; recordIndex < group.Data.Count; ++recordIndex) { /* RECORD LOOP */
                    #region Record Level/Field foreach
                    // Levels are scanned from outermost to innermost, and the first whose value
                    // changed is handled. The loop then breaks, because closing and reopening from
                    // that level also covers all deeper levels. A level whose field info is
                    // missing never triggers a break.
                    for(int levelIndex = 0; levelIndex < level._Levels.Length; ++levelIndex) {
                      if(!level._Levels[levelIndex]._Enabled)
                        continue;

                      StaticFieldInfo levelFieldInfo = group.GetFieldInfo(level._Levels[levelIndex].EntityField);

                      if(levelFieldInfo != null && levelFieldInfo.Compare(
                        levelFieldInfo.ConvertToComparable(group.GetValue(level._Levels[levelIndex].EntityField, null, recordIndex)),
                        previousValues[levelIndex]) != 0) {
                        // Closing runs from the innermost level up to the changed one, using the
                        // previous record's row. The changed level's rank goes up by one and
                        // deeper ranks restart at 1. Example with levels country and city over
                        // rows (FR, Paris), (FR, Lyon), (DE, Berlin): row 1 closes city and raises
                        // its rank to 2; row 2 closes city, resetting it to 1, then closes
                        // country, raising it to 2.
                        if(recordIndex > 0) {
                          for(int rnIndex = level._Levels.Length - 1; rnIndex >= levelIndex; --rnIndex) {
                            if(level._Levels[rnIndex]._Enabled)
                              pageCol.AddContent(dataSet, this,
                                GetHeaders(rnIndex, prevRowLine),
                                CustomReportDrawingContent.Create(level, level._Levels[rnIndex]._End, group, recordIndex - 1, counter[rnIndex]));

                            if(rnIndex == levelIndex)
                              ++counter[rnIndex];
                            else
                              counter[rnIndex] = 1;
                          }

                        }

                        // Opening runs from the changed level down to the innermost. Each start
                        // block uses the current row and rank, and the new break values are stored
                        // so the next record compares against them.
                        for(int rnIndex = levelIndex; rnIndex < level._Levels.Length; ++rnIndex) {
                          if(level._Levels[rnIndex]._Enabled) {
                            CustomReportDrawingContent content =
                              level._Levels[rnIndex]._Enabled ? CustomReportDrawingContent.Create(level, level._Levels[rnIndex]._Start, group, recordIndex, counter[rnIndex]) : null;

                            if(level._Levels[rnIndex]._ReportOnNewPage) {
                              prevRowLine[rnIndex] = content;
                            }

                            headers[1] = rnIndex > 0 ? prevRowLine[rnIndex - 1] : null;

                            // When the level asks for a page break and this is not the first
                            // record, a new page is started carrying copies of the non-null header
                            // contents and of the start content. Copies keep these objects
                            // distinct from the ones already placed. On the first record the start
                            // is added normally.
                            if(level._Levels[rnIndex]._PageBreak && recordIndex > 0) {
                              List<CustomReportDrawingContent> items = new List<CustomReportDrawingContent>();
                              for(int h = 0; h < headers.Length; ++h) {
                                if(headers[h] != null)
                                  items.Add(headers[h].Copy());
                              }
                              if(content != null)
                                items.Add(content.Copy());

                              pageCol.AddContentOnNewPage(dataSet, this, items.ToArray());
                            } else {
                              pageCol.AddContent(dataSet, this, GetHeaders(rnIndex, prevRowLine), content);
                            }

                            #region ConditionalBlock (of Level)
                            // A level's conditional blocks follow its start block. Each is tested
                            // against its own content with the current row and rank, and each
                            // carries only the group head as header.
                            if(level._Levels[rnIndex]._CdtBlocks != null) {
                              foreach(CustomReportConditionalBlock cdtBlock in level._Levels[rnIndex]._CdtBlocks) {
                                if(cdtBlock._Block != null && cdtBlock._Block._Enabled) {
                                  CustomReportDrawingContent cdtBlockContent = CustomReportDrawingContent.Create(level, cdtBlock._Block, group, recordIndex, counter[rnIndex]);
                                  CRCondition condition2 = level.FetchCondition(cdtBlock._ForShowUseCondition);

                                  if(condition2 != null && condition2.Resolve(this, pageCol.CurrentPage, cdtBlockContent)) {
                                    pageCol.AddContent(dataSet, this, new CustomReportDrawingContent[] { headerForFooter }, cdtBlockContent);
                                  }
                                }
                              }
                            }
                            #endregion
                          }

                          StaticFieldInfo fieldInfo = group.GetFieldInfo(level._Levels[rnIndex].EntityField);

                          if(fieldInfo != null) {
                            previousValues[rnIndex] = fieldInfo.ConvertToComparable(
                              group.GetValue(level._Levels[rnIndex].EntityField, null, recordIndex));
                          }
                        }

                        break;
                      }
                    }
                    #endregion

                  } /* RECORD LOOP */

                  // After the last record, every enabled level is closed from innermost outward,
                  // using the last row and final ranks. With no rows nothing is closed.
                  if(group.Data.Count > 0) {
                    for(int rnIndex = level._Levels.Length - 1; rnIndex >= 0; --rnIndex) {
                      if(level._Levels[rnIndex]._Enabled)
                        pageCol.AddContent(dataSet, this, GetHeaders(rnIndex, prevRowLine),
                          CustomReportDrawingContent.Create(level, level._Levels[rnIndex]._End, group, group.Data.Count - 1, counter[rnIndex]));
                    }
                  }

                  #region ConditionalBlock (After)
                  if(level._CdtBlocksAfter != null) {
                    foreach(CustomReportConditionalBlock cdtBlock in level._CdtBlocksAfter) {
                      CustomReportDrawingContent cdtBlockContent = CustomReportDrawingContent.Create(level, cdtBlock._Block, group);
                      CRCondition condition2 = level.FetchCondition(cdtBlock._ForShowUseCondition);

                      if(condition2 != null && condition2.Resolve(this, pageCol.CurrentPage, cdtBlockContent)) {
                        pageCol.AddContent(dataSet, this, new CustomReportDrawingContent[] { headerForFooter }, cdtBlockContent);
                      }
                    }
                  }
                  #endregion
                  #endregion

                  #region DataGroup foreach

                  // A dedicated last foot replaces the pending repeating footer, which is cleared
                  // first so it is not drawn as well. Otherwise the pending footer is handed to
                  // RenderGroupFooter and then cleared, so it does not follow the next group.
                  CustomReportBlock footBlock = level.GetFootBlock(true);
                  if(footBlock != null) { /* use its own footer on the footer of the group */
                    pageCol.SetGroupFooter(null);
                    pageCol.AddContent(dataSet, this, null, CustomReportDrawingContent.Create(level, footBlock, group));
                  } else {
                    pageCol.RenderGroupFooter(this);
                    pageCol.SetGroupFooter(null);
                  }

                  #endregion
                }

                // nbScope grows for each enabled group, with or without data.
                ++nbScope;
              }
            }
            #endregion
            // groupIndex advances for every group, enabled or not, so it always matches the
            // position in rawData.Groups and in starts.
            ++groupIndex;
          }
          #endregion

          pageCol.AddTo(pages);
        }
      }
      #endregion

      return pages;
    }

    /// <summary>
    /// Returns the first rnIndex entries of the per-level start lines, nulls included. For example,
    /// rnIndex 2 gives levels 0 and 1, and rnIndex 0 gives an empty array.
    /// </summary>
    CustomReportDrawingContent[] GetHeaders(int rnIndex, CustomReportDrawingContent[] last_level_line) {
      List<CustomReportDrawingContent> headers = new List<CustomReportDrawingContent>();

      for(int i = 0; i < rnIndex; ++i) {
        headers.Add(last_level_line[i]);
      }

      return headers.ToArray();
    }

    /// <summary>
    /// Sets elt.area inside blockBounds from the element's Left, Right and Width and its Top,
    /// Bottom and Height strings, each read by ToUnit as mm or as a percentage of the block size.
    /// "auto" on a side flows the element in from that edge past earlier auto elements, with
    /// contextposition tracking the used widths. An empty string means that side is unset, and the
    /// other side plus the size fixes the position.
    /// </summary>
    internal void ComputeElementXRect(XRect blockBounds, CRElement elt, ContextPosition contextposition) {
      XRect bounds = new XRect();

      string widthElt = elt._Width;
      if(_DicWidth.ContainsKey(elt._Width)) {
        widthElt = _DicWidth[elt._Width].ToString();
      }

      // Both sides auto: the element fills whatever space remains between the left and right auto
      // runs, taking a width of 1 when nothing is left, and then counts as used on the left.
      if(elt._Left == "auto" && elt._Right == "auto") {
        double width = ToUnit(widthElt, blockBounds.Width);
        bounds.X = blockBounds.Left + contextposition.postLeft;
        if(blockBounds.Right - contextposition.postRight - bounds.X > 0) {
          bounds.Width = (blockBounds.Right - contextposition.postRight - bounds.X);
        } else {
          bounds.Width = 1;
        }
        contextposition.postLeft += bounds.Width;
      } else if(elt._Left == "auto") {
        double width = ToUnit(widthElt, blockBounds.Width);
        bounds.X = blockBounds.Left + contextposition.postLeft;
        bounds.Width = width;
        contextposition.postLeft += width;
      } else if(elt._Right == "auto") {
        double width = ToUnit(widthElt, blockBounds.Width);

        bounds.X = blockBounds.Right - width - contextposition.postRight;
        bounds.Width = width;
        contextposition.postRight += width;
      } else if(elt._Left == "") {
        double width = ToUnit(widthElt, blockBounds.Width);
        if(width == 0) {
          width = blockBounds.Width - ToUnit(elt._Right, blockBounds.Width);
        }
        bounds.X = blockBounds.Right - ToUnit(elt._Right, blockBounds.Width) - width;
        bounds.Width = width;
      } else if(elt._Right == "") {
        bounds.X = blockBounds.Left + ToUnit(elt._Left, blockBounds.Width);
        bounds.Width = ToUnit(widthElt, blockBounds.Width);
      } else {
        double left = ToUnit(elt._Left, blockBounds.Width);
        bounds.X = blockBounds.Left + left;
        if(blockBounds.Width - left - ToUnit(elt._Right, blockBounds.Width) > 0) {
          bounds.Width = blockBounds.Width - left - ToUnit(elt._Right, blockBounds.Width);
        } else {
          bounds.Width = 1;
        }
      }

      // Vertical placement has no auto. With Top empty the element sits Bottom above the block's
      // bottom edge; with Bottom empty it sits Top below the top edge; with both set it spans
      // between them, and its height has no lower bound.
      if(elt._Top == "") {
        double height = ToUnit(elt._Height, blockBounds.Height);
        bounds.Y = blockBounds.Bottom - ToUnit(elt._Bottom, blockBounds.Height) - height;
        bounds.Height = height;
      } else if(elt._Bottom == "") {
        bounds.Y = blockBounds.Top + ToUnit(elt._Top, blockBounds.Height);
        bounds.Height = ToUnit(elt._Height, blockBounds.Height);
      } else {
        double top = ToUnit(elt._Top, blockBounds.Height);
        bounds.Y = blockBounds.Top + top;
        bounds.Height = blockBounds.Height - top - ToUnit(elt._Bottom, blockBounds.Height);
      }

      elt.area = bounds;
    }

    /// <summary>
    /// Lists placeholder names with translated descriptions, for use inside {{...}} in item texts.
    /// </summary>
    public static string[][] GetSuperVar() {
      return new string[][] {
        new string[]{"page_num", LoadPack.Translate("Numéro de page en cours")},
        new string[]{"page_total", LoadPack.Translate("Nombre de pages total")},
        new string[]{"rank", LoadPack.Translate("Numéro de ligne au même rang")},
        new string[]{"polaris", LoadPack.Translate("Version du logiciel")},
        new string[]{"licence_id", LoadPack.Translate("Numéro de licence")},
        new string[]{"draft", LoadPack.Translate("1 si en mode brouillon, 0 si en mode normal")},
        new string[]{"user_id", LoadPack.Translate("Numéro interne de l'utilisateur")},
        new string[]{"user", LoadPack.Translate("Nom de l'utilisateur")},
        new string[]{"rows", LoadPack.Translate("Nombre de ligne dans le bloc en cours")},
      };
    }

    /// <summary>
    /// Replaces each {{name}} in value, matching the name case-insensitively; names without a case
    /// below stay as written. For example, "Page {{page_num}}/{{Page_Total}}" with PageNo 3 and
    /// PageCount 10 becomes "Page 3/10". With no page, the text is returned untouched.
    /// </summary>
    internal string SuperVar(CustomReportDrawingPage page, CustomReportDrawingContent content, string value) {
      if(page == null)
        return value;

      if(value.Contains("{{")) {
        var superVars = new Regex("\\{\\{(?<balise>[^\\}]+)\\}\\}", RegexOptions.IgnoreCase|RegexOptions.Compiled); 
        foreach(Match match in superVars.Matches(value)) {
          string balise = match.Groups["balise"].Value;

          string res = null;

          switch(balise.ToLower()) {
            case "page_num":
              res = page.PageNo.ToString();
              break;
            case "page_total":
              res = page.PageCount.ToString();
              break;
            case "rank":
              res = content.Rank.ToString();
              break;
            case "polaris":
              res = LoadPack.ProductVersionToString();
              break;
            case "rows":
              res = content.TotalRows.ToString();
              break;
          }

          if(res != null) {
            // Replace uses the placeholder exactly as it appeared, so every repeat of that
            // spelling is replaced at once.
            value = value.Replace("{{" + balise + "}}", res);
          }
        }
      }

      return value;
    }

    /// <summary>
    /// Builds the item's text in three stages. First comes its translated literal text, with "\n"
    /// escapes turned into line breaks and variables filled in when the item is flagged special.
    /// Then, if it has fields, their formatted values for the content's row and optional sub-key
    /// are used. Finally the case transform is applied.
    /// </summary>
    string RenderValue(CustomReportDrawingPage page, CustomReportDrawingContent content, CRItem item, object subDataKey = null) {
      CultureInfo culture = _RenderCulture;

      string currentItemValue = "";

      if(item._Text != null) {
        currentItemValue = item._Text.Translate(culture).Replace("\\n", "\n");
        if(item._SpecialData) {
          currentItemValue = SuperVar(page, content, currentItemValue);
        }
      }

      if(item._Fields != null && item._Fields.Length > 0) {
        string composition = "";
        // The composition text always goes through SuperVar, unlike the literal text.
        if(item._CompositionText != null) {
          composition = item._CompositionText.Translate(culture).Replace("\\n", "\n");
          composition = SuperVar(page, content, composition);
        }

        // Placeholders {0}, {1} and so on follow field positions, and a null field still uses up
        // its index. For example, composition "{0} - {1}" with values "Paris" and "FR" gives
        // "Paris - FR". If every field is empty, the literal text is kept instead.
        if(composition != "") {
          int countIndex = 0;

          bool composedEmpty = true;

          foreach(CustomReportField field in item._Fields) {
            if(field != null) {
              string currentValue = content.Data.GetFormatedValue(field, subDataKey, content.RowIndex, culture);
              if(currentValue != "")
                composedEmpty = false;

              composition = composition.Replace("{" + countIndex.ToString() + "}", currentValue);
            }

            ++countIndex;
          }
          if(!composedEmpty)
            currentItemValue = composition;
        } else {
          // Without a composition only the first field is shown, and it replaces any literal text
          // even when its value is empty.
          currentItemValue = content.Data.GetFormatedValue(item._Fields[0], subDataKey, content.RowIndex, culture);
        }
      }

      switch(item._TextTransform) {
        case CRTextTransformation.LowerCase: {
            currentItemValue = currentItemValue.ToLower();
            break;
          }
        case CRTextTransformation.UcFirst: {
            currentItemValue = FormatString.Style(currentItemValue);
            break;
          }
        case CRTextTransformation.UcWords: {
            currentItemValue = FormatString.StylePrenom(currentItemValue);
            break;
          }
        case CRTextTransformation.UpperCase: {
            currentItemValue = currentItemValue.ToUpper();
            break;
          }
      }


      return (currentItemValue);
    }

    /// <summary>
    /// Draws one item cell in area in this order: background, design outline, separator, then text,
    /// outlined text, barcode or photo, then borders. When the item is rotated, the graphics state
    /// is saved and the rotation about the cell centre is undone in finally, so following elements
    /// are not rotated.
    /// </summary>
    void RenderField(CustomReportDrawingPage page, CustomReportDrawingContent content, ResourcesForItem resItem, ResourcesForBlock resBlock, XRect area, CRItem item, object subKey, bool alt) {
      bool needReinitLocation = item._Rotation != 0;

      XGraphicsState state = null;
      if(needReinitLocation)
        state = _Xgr.Save();

      try {
        if(item._Rotation != 0) {
          _Xgr.RotateAtTransform(item._Rotation, new XPoint(area.Left + area.Width / 2, area.Top + area.Height / 2));
        }

        XBrush backBrush;

        // alt is set by RenderItem for every second sub-key cell and selects the alternate
        // background.
        if(alt)
          backBrush = resItem.BackAltBrush;
        else
          backBrush = resItem.BackBrush;

        if(backBrush != null)
          _Xgr.DrawRectangle(backBrush, area);

        if(DesignMode)
          _Xgr.DrawRectangle(_DesignModePen, area);

        // Margins are given in mm and converted to points. A margin is only applied if the area is
        // more than twice its size; for example, a 3 mm margin (about 8.5 pt) is skipped in a 15
        // pt wide cell.
        double hMargin = ToUnit(item._HMargins);
        XRect textArea = area;
        if(textArea.Width > hMargin * 2) {
          textArea.X += hMargin;
          textArea.Width -= hMargin * 2;
        }

        double vMargin = ToUnit(item._VMargins);
        if(textArea.Height > vMargin * 2 && vMargin > 0) {
          textArea.Y += vMargin;
          textArea.Height -= vMargin * 2;
        }

        if(item._Separator != null) {
          // The separator is a vertical line at the cell's right edge shifted by the separator
          // offset, so a positive offset puts it outside the cell.
          _Xgr.DrawLine(resItem.SeparatorPen, area.Right + ToUnit(item._SeparatorDecay), area.Top, area.Right + ToUnit(item._SeparatorDecay), area.Bottom);
        }

        if(!content.Data.IsPhoto(item.FirstField)) {
          string value = RenderValue(page, content, item, subKey);

          // Outlined text is turned into a glyph path that is only stroked with the outline pen,
          // so the letters are hollow.
          if((item._TextStyle & (CRFontStyle.Outlined2 | CRFontStyle.Outlined1)) > 0) {
            XGraphicsPath path = new XGraphicsPath();

            path.AddString(value,
              resItem.Font.FontFamily,
              resItem.Font.Style,
              resItem.Font.Size,
              textArea,
              resItem.StringFormat);
            _Xgr.DrawPath(resItem.OutlinePen, path);
          } else {
            DrawTextOptions drawOption = default(DrawTextOptions);

            if(item._AutoReturn) {
              drawOption |= DrawTextOptions.TruncateOnOverflow;
            }

            // A null font, which comes from a failed barcode font load, or a barcode font family
            // draws a Code 3 of 9 barcode. The '*' delimiters are trimmed, and the bars are 8
            // points narrower and 2 points shorter than the text area, placed 4 points in from its
            // left edge.
            if(resItem.Font == null || resItem.Font.FontFamily.Name.ToLower() == "code 3 de 9" || resItem.Font.FontFamily.Name.ToLower() == "code 3 of 9") {
              var gr = new PdfSharp.Drawing.BarCodes.Code3of9Standard(value.Trim('*'), new XSize(textArea.Width - 8, textArea.Height - 2));
              _Xgr.DrawBarCode(gr, new XPoint(textArea.Location.X + 4, textArea.Location.Y));
            } else {
              // The item's text colour falls back to the block's when the item's is transparent.
              AdvancedGfxDrawString.DrawText(_Xgr, value, textArea, resItem.Font,
                (resItem.TextBrush != null) ? resItem.TextBrush : resBlock.TextBrush,
                resItem.StringFormat,
                drawOption);
            }
          }
        } else {
          // In photo mode the first field's raw value is the catalogue key, and null, empty or "0"
          // mean no photo. The image is fitted into the text area keeping its ratio and disposed
          // after drawing; a missing file is silently skipped.
          string catalogKeyValue = System.Convert.ToString(content.Data.GetValue(item._Fields[0], subKey, content.RowIndex));

          if(page.DataSet.Report._CatalogPhotos != null && catalogKeyValue != null && catalogKeyValue != "" && catalogKeyValue != "0") {
            try {
              using(System.Drawing.Image photo = page.DataSet.Report._CatalogPhotos.GetPhoto(catalogKeyValue)) {
                if(photo != null) {
                  _Xgr.DrawImage(
                  XImage.FromGdiPlusImage(photo),
                  PrintableFormater.GetXRectForImgWithRatio(photo, textArea));
                }
              }
            } catch(VReport.Utilitaires.TmpDataFile.NotFoundException) {

            }
          }
        }

        #region Borders
        // A full border wins over the individual sides, matching ResourcesForItem, where only one
        // kind of pen is built.
        if(item._FullBorder != null && resItem.FullBorderPen != null) {
          _Xgr.DrawRectangle(resItem.FullBorderPen, area);
        } else {
          if(item._LeftBorder != null && resItem.LeftBorderPen != null)
            _Xgr.DrawLine(resItem.LeftBorderPen, area.Left, area.Top, area.Left, area.Bottom);

          if(item._RightBorder != null && resItem.RightBorderPen != null)
            _Xgr.DrawLine(resItem.RightBorderPen, area.Right, area.Top, area.Right, area.Bottom);

          if(item._TopBorder != null && resItem.TopBorderPen != null)
            _Xgr.DrawLine(resItem.TopBorderPen, area.Left, area.Top, area.Right, area.Top);

          if(item._BottomBorder != null && resItem.BottomBorderPen != null)
            _Xgr.DrawLine(resItem.BottomBorderPen, area.Left, area.Bottom, area.Right, area.Bottom);
        }
        #endregion
      } finally {
        if(needReinitLocation)
          _Xgr.Restore(state);
      }
    }

    /// <summary>
    /// Draws the elements in list order, so later ones paint over earlier ones. One ContextPosition
    /// is shared by every element of this list, so auto-placed elements follow each other; a nested
    /// group starts its own list and position within its area.
    /// </summary>
    void RenderObjects(CustomReportDrawingPage page, CustomReportDrawingContent content, XRect blockBounds, ResourcesForBlock resBlock, CRElement[] elements) {
      if(elements != null) {
        ContextPosition contextposition = new ContextPosition();
        #region Render Objects
        foreach(CRElement elt in elements) {
          if(elt != null) {
            switch(elt._TypeOfElement) {
              case CustomReportTypeElement.Item: {
                  RenderItem(page, content, blockBounds, resBlock, elt as CRItem, contextposition);
                  break;
                }
              case CustomReportTypeElement.Shape: {
                  RenderShape(page, content, blockBounds, resBlock, elt as CRShape, contextposition);
                  break;
                }
              case CustomReportTypeElement.Group: {
                  RenderGroup(page, content, blockBounds, resBlock, elt as CRGroup, contextposition);
                  break;
                }
              default: {
                  break;
                }
            }
          }
        }
        #endregion
      }
    }

    /// <summary>
    /// Measures the item's text as drawn, for a width given in mm. The text is wrapped to that
    /// width less both horizontal margins, then the margins plus 0.01 are added back; the result is
    /// in points. It needs the item's cached resources.
    /// </summary>
    internal XSize GetTaille(CRItem item, double Width, CustomReportDrawingPage page, CustomReportDrawingContent content) {
      XSize taille;

      ResourcesForItem resItem = _GResForCRItem[item];

      DrawTextOptions drawOption = default(DrawTextOptions);
      drawOption |= DrawTextOptions.TruncateOnOverflow;
      string value = RenderValue(page, content, item);

      taille = AdvancedGfxDrawString.MeasureText(_Xgr, value, resItem.Font, ToUnit(Width) - ToUnit(item._HMargins) * 2, resItem.StringFormat, drawOption);

      taille.Height += ToUnit(item._VMargins) * 2 + 0.01;
      taille.Width += ToUnit(item._HMargins) * 2 + 0.01;
      return taille;
    }

    /// <summary>
    /// A group with a condition name but no resolved condition is hidden. Otherwise it is placed in
    /// the block like any other element, and its children are laid out inside its area.
    /// </summary>
    void RenderGroup(CustomReportDrawingPage page, CustomReportDrawingContent content, XRect blockBounds, ResourcesForBlock resBlock, CRGroup group, ContextPosition contextposition) {
      if(group._ForShowUseCondition != null && group._ForShowUseCondition != "") {
        if(group._UseCondition == null)
          return;

        if(!group._UseCondition.Resolve(this, page, content))
          return;
      }

      ComputeElementXRect(blockBounds, group, contextposition);
      XRect itemBounds = group.area;

      RenderObjects(page, content, itemBounds, resBlock, group._Objects);
    }

    /// <summary>
    /// Same visibility rule as groups. Widths and heights stored on the content for this item
    /// overwrite the item's own size strings before placement, and the change stays on the item.
    /// </summary>
    void RenderItem(CustomReportDrawingPage page, CustomReportDrawingContent content, XRect blockBounds, ResourcesForBlock resBlock, CRItem item, ContextPosition contextposition) {
      if(item._ForShowUseCondition != null && item._ForShowUseCondition != "") {
        if(item._UseCondition == null)
          return;

        if(!item._UseCondition.Resolve(this, page, content))
          return;
      }

      ResourcesForItem resItem = _GResForCRItem[item];

      if(content.DicWidth.ContainsKey(item)) {
        item._Width = content.DicWidth[item];
      }

      if(content.DicHeight.ContainsKey(item)) {
        item._Height = content.DicHeight[item];
      }

      // Styles are tested in order, and each match overrides the colours and font set by earlier
      // matches unless an earlier match stopped the scan. A font size modifier is relative to the
      // base font and not cumulative: base 10 with matches of +2 and +3 ends at 13. A new brush or
      // font is only fetched for the parts that differ.
      if(item._CdtStyles != null) { /* Conditional styles => create resItem backup */
        resItem = new ResourcesForItem(resItem);

        Color trc = Color.Transparent;
        Color bgc = Color.Transparent;

        double modFont = resItem.Font.Size;
        string fontname = resItem.Font.FontFamily.Name;
        XFontStyle modFontStyle = resItem.Font.Style;

        // rowAlt is true on even ranks, and only then does a style's alternate back colour apply.
        bool rowAlt = (content.Rank % 2 == 0);

        CustomReportDesc curReport = page.DataSet.Report.WorkReportDescription;

        foreach(CRConditionalStyle cdtStyle in item._CdtStyles) {
          if(cdtStyle._UseCondition.Resolve(this, page, content)) {

            if(cdtStyle._TextColor != Color.Transparent)
              trc = cdtStyle._TextColor;

            if(cdtStyle._BackColor != Color.Transparent)
              bgc = cdtStyle._BackColor;

            if(cdtStyle._BackColorAlt != Color.Transparent && rowAlt)
              bgc = cdtStyle._BackColorAlt;

            if(cdtStyle._FontSizeModifier != 0)
              modFont = resItem.Font.Size + cdtStyle._FontSizeModifier;

            if(cdtStyle._FontName != null && cdtStyle._FontName != "")
              fontname = cdtStyle._FontName;

            if(cdtStyle._TextStyle != CRFontStyle.Normal)
              modFontStyle = ResourcesForThings.GetXStyleFromCRStyle(cdtStyle._TextStyle);

            if(cdtStyle._StopOnUse)
              break;
          }
        }

        if(trc != Color.Transparent)
          resItem.TextBrush = _GRes.CreateBrush(curReport, trc, false);

        if(bgc != Color.Transparent)
          resItem.BackBrush = _GRes.CreateBrush(curReport, bgc, true);

        if(fontname != resItem.Font.FontFamily.Name || modFont != resItem.Font.Size || modFontStyle != resItem.Font.Style)
          resItem.Font = _GRes.CreateFont(fontname, modFont, modFontStyle);
      } /* !!! End of Conditional styles !!! */

      ComputeElementXRect(blockBounds, item, contextposition);
      XRect itemBounds = item.area;

      if(_DebugBuffer != null)
        _DebugBuffer.CurrentPage.AddElement(item, itemBounds, 0);

      // When the first field has a sub-key list in the data, the item is repeated once per key
      // across its area in equally wide cells. A 300-point area with three keys gives cells at X,
      // X+100 and X+200, with backgrounds alternating from the main one.
      if(item._Fields != null && item._Fields.Length > 0 && item._Fields[0] != null && content.Data.DataSubKeysList != null && content.Data.DataSubKeysList.ContainsKey(item._Fields[0].UID)) {
        /*  if Keys-List != null -> Items x Keys */

        List<object> keys = content.Data.DataSubKeysList[item._Fields[0].UID]; /* Keys List */

        double itemWidth = itemBounds.Width / keys.Count; /* recalcul item width -> Keys & Items same width */
        itemBounds.Width = itemWidth;
        bool alt = false;

        foreach(object subKey in keys) {
          RenderField(page, content, resItem, resBlock, itemBounds, item, subKey, alt);
          alt = !alt;

          itemBounds.X += itemBounds.Width; /* next Key -> aligned item has to be on next item position */
        }
      } else { /* regular */
        RenderField(page, content, resItem, resBlock, itemBounds, item, null, false);
      }
    }

    /// <summary>
    /// Same visibility rule. The shape is built as one path so the fill, the image clip and the
    /// outline share the same outline, and any rotation is reverted in finally.
    /// </summary>
    void RenderShape(CustomReportDrawingPage page, CustomReportDrawingContent content, XRect blockBounds, ResourcesForBlock resBlock, CRShape shape, ContextPosition contextposition) {
      if(shape._ForShowUseCondition != null && shape._ForShowUseCondition != "") {
        if(shape._UseCondition == null)
          return;

        if(!shape._UseCondition.Resolve(this, page, content))
          return;
      }

      bool needReinitLocation = shape._Rotation != 0;
      XGraphicsState state = null;
      if(needReinitLocation)
        state = _Xgr.Save();

      try {
        ResourcesForShape resShape = _GResForCRShape[shape];

        try {
          ComputeElementXRect(blockBounds, shape, contextposition);
          XRect shapeBounds = shape.area;

          if(shape._Rotation != 0) {
            _Xgr.RotateAtTransform(shape._Rotation, new XPoint(shapeBounds.Left + shapeBounds.Width / 2, shapeBounds.Top + shapeBounds.Height / 2));
          }

          XGraphicsPath path = new XGraphicsPath();

          switch(shape._Shape) {
            case CRShapeKind.Box: {
                path.AddRectangle(shapeBounds);
                break;
              }
            case CRShapeKind.Circle: {
                path.AddEllipse(shapeBounds);
                break;
              }
            case CRShapeKind.RoundedBox: {
                // Corner radii are a tenth of the width and height, e.g. 8 by 3 for an 80 by 30
                // box. An unknown kind leaves the path empty, so only the design outline can show.
                path.AddRoundedRectangle(shapeBounds, new SizeF((float)(shapeBounds.Width / 10), (float)(shapeBounds.Height / 10)));
                break;
              }
            default: {
                break;
              }
          }

          if(resShape.BackBrush != null)
            _Xgr.DrawPath(resShape.BackBrush, path);

          // The image is clipped to the shape path inside its own saved state, so the clip is
          // removed before the outline is drawn.
          if(shape._Image != null) {
            XGraphicsState imgState = _Xgr.Save();
            try {
              _Xgr.IntersectClip(path);

              _Xgr.DrawImage(shape._Image.ToXImage(), shapeBounds);
            } finally {
              _Xgr.Restore(imgState);
            }
          }

          if(resShape.Pen != null)
            _Xgr.DrawPath(resShape.Pen, path);

          if(DesignMode) {
            _Xgr.DrawRectangle(_DesignModePen, shapeBounds);
          }
        } catch {
          throw;
        }
      } finally {
        if(needReinitLocation)
          _Xgr.Restore(state);
      }
    }

    /// <summary>
    /// Draws one block content: background, all its objects, then borders on top. The bounds come
    /// from overridingBounds when given (page head, foot, layer), otherwise from the content's mm
    /// bounds converted to points. A null content draws nothing.
    /// </summary>
    void RenderBlock(CustomReportDrawingPage page, CustomReportDrawingContent content, XRect overridingBounds) {
      if(content == null)
        return;

      XRect blockBounds;

      if(overridingBounds != XRect.Empty) {
        blockBounds = overridingBounds;
      } else {
        blockBounds = new XRect(ToUnit(content.Bounds.Left), ToUnit(content.Bounds.Top), ToUnit(content.Bounds.Width), ToUnit(content.Bounds.Height));
      }

      bool needReinitLocation = content.Block._Rotation != 0;
      XGraphicsState state = null;

      if(_DebugBuffer != null) {
        _DebugBuffer.CurrentPage.AddBlock(content.Block, blockBounds, content.Block._Rotation);
      }

      if(needReinitLocation)
        state = _Xgr.Save();

      try {
        ResourcesForBlock resBlock = _GResForCRBlock[content.Block];

        if(content.Block._Rotation != 0) {
          _Xgr.RotateAtTransform(content.Block._Rotation, new XPoint(blockBounds.Left + blockBounds.Width / 2, blockBounds.Top + blockBounds.Height / 2));
        }

        XBrush backBrush;

        // Odd ranks use the main back colour and even ranks the alternate one.
        if(content.Rank % 2 == 1)
          backBrush = resBlock.BackBrush;
        else
          backBrush = resBlock.BackAltBrush;

        if(backBrush != null)
          _Xgr.DrawRectangle(backBrush, blockBounds);

        XBrush textBrush = (resBlock.TextBrush != null ? resBlock.TextBrush : new XSolidBrush(XColor.FromArgb(Color.Black)));

        RenderObjects(page, content, blockBounds, resBlock, content.Block._Objects);

        #region Add some block border
        if(content.Block._FullBorder != null && resBlock.FullBorderPen != null) {
          _Xgr.DrawRectangle(resBlock.FullBorderPen, blockBounds);
        } else {
          if(content.Block._LeftBorder != null && resBlock.LeftBorderPen != null)
            _Xgr.DrawLine(resBlock.LeftBorderPen, blockBounds.Left, blockBounds.Top, blockBounds.Left, blockBounds.Bottom);

          if(content.Block._RightBorder != null && resBlock.RightBorderPen != null)
            _Xgr.DrawLine(resBlock.RightBorderPen, blockBounds.Right, blockBounds.Top, blockBounds.Right, blockBounds.Bottom);

          if(content.Block._TopBorder != null && resBlock.TopBorderPen != null)
            _Xgr.DrawLine(resBlock.TopBorderPen, blockBounds.Left, blockBounds.Top, blockBounds.Right, blockBounds.Top);

          if(content.Block._BottomBorder != null && resBlock.BottomBorderPen != null)
            _Xgr.DrawLine(resBlock.BottomBorderPen, blockBounds.Left, blockBounds.Bottom, blockBounds.Right, blockBounds.Bottom);
        }
        #endregion
      } finally {
        if(needReinitLocation)
          _Xgr.Restore(state);
      }
    }

    /// <summary>
    /// Converts millimetres to points: 25.4 mm gives 72 points.
    /// </summary>
    internal static double ToUnit(double mm) {
      return (XUnit.FromMillimeter(mm).Point);
    }

    /// <summary>
    /// Tries the string as is, then with commas turned into dots, then with dots turned into
    /// commas, and returns the first parse that succeeds under the current culture.
    /// </summary>
    internal static bool SafeConvertToDouble(string value, out double d_value) {
      if(double.TryParse(value, out d_value))
        return true;

      if(double.TryParse(value.Replace(',', '.'), out d_value))
        return true;

      if(double.TryParse(value.Replace('.', ','), out d_value))
        return true;

      return false;
    }

    /// <summary>
    /// A trailing % gives that share of parentSize with no unit conversion, e.g. "25%" of 400 gives
    /// 100. Any other number is taken as mm and turned into points unless convertToPoint is false,
    /// e.g. "10" gives about 28.35. Empty or unparseable text, including "auto", gives 0.
    /// </summary>
    internal static double ToUnit(string value, double parentSize, bool convertToPoint = true) {
      if(value.Length > 0) {
        if(value[value.Length - 1] == '%') {
          double percent = 0;
          if(SafeConvertToDouble(value.Substring(0, value.Length - 1), out percent)) {
            return (parentSize * percent) / 100d;
          }
        }

        double tmpD = 0;
        if(SafeConvertToDouble(value, out tmpD)) {
          if(convertToPoint)
            return (XUnit.FromMillimeter(tmpD).Point);
          else
            return (tmpD);
        }
      }

      return (0);
    }

    /// <summary>
    /// Render current page in Gfx context
    /// </summary>
    /// <returns>
    /// ' False' -> if there are more page to draw -> => Call RenderPage again UNTIL ' True'
    /// ' True' -> if (NoPage >= NbPages - 1) => no more page to draw => You can stop the call to 'RenderPage'
    /// </returns>
    bool RenderToBounds(XRect bounds, bool evaluate) {
      // Past the last page there is nothing to draw, so true is returned at once.
      if(_CurrentPageIndex >= _Pages.Count)
        return (true);

      // In evaluate mode the counters advance without any drawing, which lets callers count pages.
      if(!evaluate) {
        if(_DebugBuffer != null)
          _DebugBuffer.SetDebugPage(_CurrentPageIndex, _Xgr.PageSize);

        CustomReportDrawingPage pageCol = _Pages[_CurrentPageIndex];
        CustomReportDesc reportDesc = pageCol.DataSet.Report.WorkReportDescription;

        // The report's own margins are applied inside the formatter's page bounds.
        bounds = CRMargins.Apply(bounds, reportDesc._Margins, true);

        // The page head sits at the top and the foot at the bottom of the area, each at its
        // block's own height; body contents then use their own positions.
        if(pageCol.PageHead != null && pageCol.PageHead.Block != null) {
          RenderBlock(pageCol, pageCol.PageHead, new XRect(bounds.Left, bounds.Top, bounds.Width, ToUnit(pageCol.PageHead.Block._Height)));
        }

        if(pageCol.PageFoot != null) {
          double pageFootHeight = ToUnit(pageCol.PageFoot.Block._Height);
          RenderBlock(pageCol, pageCol.PageFoot, new XRect(bounds.Left, bounds.Bottom - pageFootHeight, bounds.Width, pageFootHeight));
        }

        foreach(CustomReportDrawingContent content in pageCol) {
          RenderBlock(pageCol, content, XRect.Empty);
        }

        // The layer is drawn last, over everything, centred vertically across the page area at its
        // block height. The debug buffer is detached meanwhile so the layer is not recorded as a
        // page element.
        if(reportDesc._GeneralHeaders._GeneralLayer != null) {
          DebugRenderedObjectBuffer debugBuffer = _DebugBuffer;
          _DebugBuffer = null;
          double layerWidth = ToUnit(reportDesc._GeneralHeaders._GeneralLayer._Height);
          RenderBlock(pageCol, pageCol.Layer, new XRect(
            bounds.X,
            bounds.Y + (bounds.Height - layerWidth)/2,
            bounds.Width,
            layerWidth));
          _DebugBuffer = debugBuffer;
        }
      }

      // Both counters advance even in evaluate mode; the return value is true when this was the
      // last page.
      ++_CurrentPageIndex;
      ++_TotalNbPagesGenerated;

      if(_CurrentPageIndex >= _Pages.Count)
        return (true);
      else
        return (false);
    }

    /// <summary>
    /// Render current page in Gfx context ('RenderOn' must be called before)
    /// </summary>
    public bool RenderPage(bool evaluate) {
      // Page area in points: the origin is at the formatter margins shifted back by the hard
      // offsets, and the size is the page less the margins.
      double opX = HardPosX;
      double opY = HardPosY;
      XRect pageBounds = new XRect(_Margins.Left - opX, _Margins.Top - opY, _Xgr.PageSize.Width - _Margins.Width, _Xgr.PageSize.Height - _Margins.Height);

      // First call only. Style rules from cell groupings are written into the descriptions before
      // resources are created, because resources copy borders, separators and colours from them.
      if(_GRes == null) {
        foreach(CustomReportDataSet dataSet in _ReportResultsSet) {
          ComputePolarisStyle(dataSet.Report.WorkReportDescription);
        }

        OnInitRendering(pageBounds.Size);
      }

      // Layout happens once per BeginRender cycle. Pages are split into consecutive runs that
      // share a report description, and auto placement is computed per run against the page width
      // in mm. It rewrites item positions, which are read at draw time.
      if(_Pages == null) {
        XRect realPageBoundsInMM = new XRect(
          XUnit.FromPoint(pageBounds.Left).Millimeter,
          XUnit.FromPoint(pageBounds.Top).Millimeter,
          XUnit.FromPoint(pageBounds.Width).Millimeter,
          XUnit.FromPoint(pageBounds.Height).Millimeter);

        _Pages = BuildReport(realPageBoundsInMM, _ReportResultsSet);
        _CurrentPageIndex = 0;
        _TotalNbPages = _Pages.Count;

        #region Auto Placement Rows
        List<CustomReportDrawingPage> pages = new List<CustomReportDrawingPage>();
        CustomReportDesc preDesc = null;
        foreach(CustomReportDrawingPage page in _Pages) {
          if(preDesc != page.DataSet.Report.WorkReportDescription) { /* first or new */
            if(preDesc != null && pages.Count > 0) {
              ComputeAutoPlacement(preDesc, pages, realPageBoundsInMM.Width);
              pages.Clear();
            }
            preDesc = page.DataSet.Report.WorkReportDescription;
          }

          pages.Add(page);
        }

        if(preDesc != null && pages.Count > 0) {
          ComputeAutoPlacement(preDesc, pages, realPageBoundsInMM.Width);
        }
        pages = null;
        #endregion
      }

      bool ret = RenderToBounds(pageBounds, evaluate);

      // The watermark box is the page area trimmed so its sides are at most 2:1, keeping the
      // top-left corner. Example: 600 by 200 becomes 400 by 200, the font size is 400 × 0.8 / 10 =
      // 32, and the text is rotated by atan2(200, 400) ≈ 26.6 degrees about the box centre so it
      // follows the diagonal.
      if(!evaluate && _Isolation) {
        double width = pageBounds.Width;
        double height = pageBounds.Height;

        if(height * 2 < width)
          width = height * 2;
        else if(width * 2 < height)
          height = width * 2;

        XRect filigraneBounds = pageBounds;
        filigraneBounds.Width = width;
        filigraneBounds.Height = height;

        XStringFormat fmtCenter = new XStringFormat();
        fmtCenter.Alignment = XStringAlignment.Center;
        fmtCenter.LineAlignment = XLineAlignment.Center;

        XFont font = new XFont("arial", (width * 0.8) / 10, XFontStyle.Bold);

        // The rotation is undone by restoring the saved state, so later drawing is not affected.
        XGraphicsState state = _Xgr.Save();
        try {
          XGraphicsPath path = new XGraphicsPath();
          path.AddString(
            LoadPack.Translate(_Filigramme),
            new XFontFamily("arial"),
            XFontStyle.Bold,
            (width * 0.8) / 10,
            filigraneBounds,
            fmtCenter);

          double angle = -180 * Math.Atan2(height, width) / System.Math.PI;        

          _Xgr.RotateAtTransform(-angle, new XPoint((width / 2) + filigraneBounds.X, (height / 2) + filigraneBounds.Y));

          _Xgr.DrawPath(new XPen(XColors.Crimson), path);
        } finally {
          _Xgr.Restore(state);
        }
      }

      return ret;
    }

    /// <summary>
    /// Gives every auto-placed item of one cell grouping a shared column layout. Column n is the
    /// n-th matching item in each block. Its width is the largest of the item's minimum width and
    /// the measured text of every content of that block across the given pages, plus margins, and
    /// the widest value over all blocks wins. Widths are then converted to mm, spread out with
    /// HSpace gaps, and written back as Left and Width with Right cleared.
    /// </summary>
    void ComputeAutoPlacement(IEnumerable<CustomReportDrawingPage> pages, double maxPageWidth, List<CustomReportBlock> blocks, CustomReportCellGrouping placement) {
      if(placement == null)
        return;

      #region compute col
      List<double> cols = new List<double>();

      foreach(CustomReportBlock block in blocks) {
        if(block._Objects != null) {
          int pos = 0;
          foreach(CRElement elt in block._Objects) {
            CRItem item = elt as CRItem;
            if(item != null && item._AutoPlacement == placement._Id && item._AutoPlacement != null) {
              while(cols.Count <= pos)
                cols.Add(0);

              double maxWidth = cols[pos];
              double minWidth = XUnit.FromMillimeter(item._MinWidth).Point;

              if(maxWidth < minWidth)
                maxWidth = minWidth;

              ResourcesForItem resItem = _GResForCRItem[item];

              #region compute fit
              foreach(CustomReportDrawingPage page in pages) {
                foreach(CustomReportDrawingContent content in page) {
                  if(content.Block == block) {
                    string value = RenderValue(page, content, item);
                    double fit = _Xgr.MeasureString(value, resItem.Font, resItem.StringFormat).Width + item._HMargins * 2;

                    if(maxWidth < fit) {
                      maxWidth = fit;
                    }
                  }
                }
              }

              cols[pos] = maxWidth + XUnit.FromMillimeter(item._HMargins * 2).Point;
              #endregion

              ++pos;
            }
          }
        }
      }

      // The total is the column widths plus one gap between each pair; e.g. columns of 30 and 40
      // mm with a 2 mm gap give 72.
      double wTotal = 0;
      for(int indexCol = 0; indexCol < cols.Count; ++indexCol) {
        cols[indexCol] = XUnit.FromPoint(cols[indexCol]).Millimeter;
        wTotal += cols[indexCol];
        wTotal += placement._HSpace;
      }
      wTotal -= placement._HSpace;

      #region fit to page width
      // Leftover width goes to the complement column: with a page width of 100, the example's
      // second column grows to 68. Nothing shrinks when the columns are too wide.
      if(wTotal < maxPageWidth && placement._ComplementIndex >= 0 && placement._ComplementIndex < cols.Count) {
        cols[placement._ComplementIndex] += maxPageWidth - wTotal;
      }
      #endregion

      double[] offsets = new double[cols.Count];

      // Right alignment lays columns out from the right edge and clamps negative offsets to 0;
      // left alignment lays them out from 0. In the example both give offsets 0 and 32, since the
      // total now equals the page width.
      if(placement._RightAlign) {
        double xOffset = maxPageWidth;
        for(int colIndex = cols.Count - 1; colIndex >= 0; --colIndex) {
          offsets[colIndex] = xOffset - cols[colIndex];
          if(offsets[colIndex] < 0)
            offsets[colIndex] = 0;

          xOffset -= cols[colIndex];
          xOffset -= placement._HSpace;
        }
      } else {
        double xOffset = 0;
        for(int colIndex = 0; colIndex < cols.Count; ++colIndex) {
          offsets[colIndex] = xOffset;
          xOffset += cols[colIndex];
          xOffset += placement._HSpace;
        }
      }
      #endregion

      #region set values
      // Left and Width are written as mm numbers, which ComputeElementXRect reads back through
      // ToUnit; clearing Right selects its left-plus-width case.
      foreach(CustomReportBlock block in blocks) {
        if(block._Objects != null) {
          int pos = 0;
          foreach(CRElement elt in block._Objects) {
            CRItem item = elt as CRItem;
            if(item != null && item._AutoPlacement == placement._Id) {
              item._Right = "";
              item._Left = offsets[pos].ToString();
              item._Width = cols[pos].ToString();

              ++pos;
            }
          }
        }
      }
      #endregion
    }

    /// <summary>
    /// Runs each enabled auto placement of every group over all the blocks collected from that
    /// group.
    /// </summary>
    internal void ComputeAutoPlacement(CustomReportDesc reportDesc, IEnumerable<CustomReportDrawingPage> pages, double maxPageWidth) {
      if(reportDesc._Groups != null) {
        foreach(CustomReportLevelableGroupDesc group in reportDesc._Groups) {
          if(group._CellsGroups != null && group._CellsGroups.Length > 0) {
            List<CustomReportBlock> blocks = group.CollectBlock();

            foreach(CustomReportCellGrouping placement in group._CellsGroups) {
              if(placement._AutoPlacement) {
                ComputeAutoPlacement(pages, maxPageWidth, blocks, placement);
              }
            }
          }
        }
      }
    }


    delegate void ComputePolarisStyleProc(CustomReportBlock block, CRItem item, int index);

    /// <summary>
    /// Calls func for each item of the given blocks that belongs to the placement. index counts
    /// every item of the block, matching or not, and null blocks are skipped.
    /// </summary>
    void ComputePolarisStyle(CustomReportDesc reportDesc, CustomReportCellGrouping placement, ComputePolarisStyleProc func, params CustomReportBlock[] blocks) {
      if(placement == null)
        return;
      if(blocks == null)
        return;

      foreach(CustomReportBlock block in blocks) {
        if(block != null && block._Objects != null) {
          int index = 0;
          foreach(CRElement elt in block._Objects) {
            CRItem item = elt as CRItem;
            if(item != null) {
              if(item._AutoPlacement == placement._Id && item._AutoPlacement != null) {
                func(block, item, index);
              }

              ++index;
            }
          }
        }
      }
    }

    /// <summary>
    /// For each cell grouping flagged for this style, rewrites the group's descriptions in place.
    /// Head and foot items without a full border get a 2-thick border, a dark gray background and
    /// bold text. Innermost-level items get a black separator, except one at the block's last
    /// object index, and their block gets a light gray alternate background when it has no colours.
    /// Items of outer levels get a default full border. Because it mutates descriptions, it runs
    /// before resources are built.
    /// </summary>
    internal void ComputePolarisStyle(CustomReportDesc reportDesc) {
      if(reportDesc._Groups != null) {
        foreach(CustomReportLevelableGroupDesc group in reportDesc._Groups) {
          if(group._CellsGroups != null && group._CellsGroups.Length > 0) {
            Color sepColor = Color.Black;
            Color altColor = Color.LightGray;
            Color columnBgColor = Color.DarkGray;

            List<CustomReportBlock> blocks = group.CollectBlock();

            foreach(CustomReportCellGrouping placement in group._CellsGroups) {
              if(placement._PolarisStyle) {
                List<CustomReportBlock> blocksToComp = new List<CustomReportBlock>();
                blocksToComp.Add(group._FirstHead);
                blocksToComp.Add(group._Head);
                blocksToComp.Add(group._LastFoot);
                blocksToComp.Add(group._Foot);

                ComputePolarisStyle(reportDesc, placement, (block, item, index) => {
                  if(item._FullBorder == null) {
                    item._FullBorder = new CRBorder();
                    item._FullBorder._Thick = 2;

                    item._BackColor = columnBgColor;
                    item._TextStyle = CRFontStyle.Bold;
                  }
                }, blocksToComp.ToArray());


                if(group._Levels != null && group._Levels.Length > 0) {
                  blocksToComp.Clear();
                  group._Levels[group._Levels.Length - 1].CollectBlock(blocksToComp);
                  ComputePolarisStyle(reportDesc, placement, (block, item, index) => {
                    if(index < block._Objects.Length - 1) {
                      // Half the column gap puts the separator line midway between this column and
                      // the next.
                      item._SeparatorDecay = (placement._HSpace) / 2;
                      item._Separator = new CRBorder();
                      item._Separator._Color = sepColor;
                      item._Separator._Thick = 1;
                    }

                    if(block._BackColorAlt == Color.Transparent && block._BackColor == Color.Transparent)
                      block._BackColorAlt = altColor;
                  }, blocksToComp.ToArray());

                  if(group._Levels.Length > 1) {
                    blocksToComp.Clear();
                    for(int i = 0; i < group._Levels.Length - 1; ++i) {
                      group._Levels[i].CollectBlock(blocksToComp);
                    }

                    ComputePolarisStyle(reportDesc, placement, (block, item, index) => {
                      item._FullBorder = new CRBorder();
                    }, blocksToComp.ToArray());
                  }
                }
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Running widths already taken from the left and right edges by auto-placed elements of one
    /// element list.
    /// </summary>
    public class ContextPosition {
      public double postLeft = 0;
      public double postRight = 0;
    }

    /// <summary>
    /// Prints through a PrintDocument built on this formatter, sending it to the named printer.
    /// </summary>
    public void Print(string PrinterName) {
      PrintDocument pd = new PrintDocument(this);
      pd.WindowsDocument.PrinterSettings.PrinterName = PrinterName;

      pd.WindowsDocument.Print();
    }
    #endregion
  }
}
