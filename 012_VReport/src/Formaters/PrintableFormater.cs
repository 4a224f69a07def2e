/*
 * Renders a report page by page onto a PdfSharp XGraphics surface, overriding the layout hooks of
 * VReportFormater to draw headers, footers, filter, legend and sort blocks, charts, column headers
 * and data lines. A caller assigns the surface with RenderOn; BeginRender then builds the styles
 * and clears the column schema, RenderPage lays out each page, and EndRender drops the styles. The
 * column schema is built on the first page of a pass: visible columns are grouped, one column is
 * chosen to absorb spare width, and a scale ratio enlarges the page bounds when the columns are
 * too wide. Each hook measures in Evaluate or Simulate mode and returns the height it uses,
 * drawing only otherwise. Block start and end positions are shared by RenderLine, the survey hooks
 * and page end, so vertical column separators span each run of last-level lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

using Filters;

using Zen.Barcode;

using logger;

using PdfSharp;
using PdfSharp.Drawing;

using RepGestion;

using TemplateObjet.ParamsControl;

using VReport.Configuration;
using VReport.Constantes;
using VReport.Graphs.ObjectGraphique;
using VReport.Graphs.TypeDonnees;
using VReport.Graphs.Grouping;
using VReport.ReportDatas;
using VReport.Utilitaires;
using VReport.Formaters.PrintableUtils;
using VReport.Formaters.PrintableUtils.C;
using VReport.Formaters.PrintableUtils.P;

using ColumnParameter = VReport.Configuration.ColumnParameter;
using DataSetLine = VReport.ReportDatas.DataSetLine;
using P = VReport.Formaters.PrintableUtils.P;

namespace VReport.Formaters
{
    public class PrintableFormater
        : global::VReport.Formaters.VReportFormater, IPrintableFormater
    {
        /// <summary>
        /// When true, headers and footers swap sides between odd and even pages; BeginRender
        /// overwrites it from a user parameter at the start of every render pass.
        /// </summary>
        private bool _BookFormat = true;

        /// <summary>
        /// Page margins built from a 10 mm value; ComputeBounds subtracts them from the renderer
        /// page size to obtain PageBounds.
        /// </summary>
        private XMargins _Margins = XMargins.FromSquareMM(10.0f);

        /// <summary>
        /// Drawable area in renderer units, zero-sized until ComputePageBounds first runs; when the
        /// columns need scaling it holds the enlarged, ratio-divided area.
        /// </summary>
        protected PdfSharp.Drawing.XRect PageBounds = new XRect(0, 0, 0, 0);

        /// <summary>
        /// Target surface assigned by RenderOn; it must be set before RenderPage, ComputeBounds or
        /// any measuring helper, since they all call into it.
        /// </summary>
        protected XGraphics Renderer;

        public virtual XMargins Margins
        {
            get
            {
                return _Margins;
            }
            set
            {
                _Margins = value;
            }
        }

        /// <summary>
        /// Offset subtracted from the left margin in ComputeBounds: with a left margin of 28 and a
        /// HardPosX of 5, PageBounds.X becomes 23 at ratio 1.
        /// </summary>
        private double _HardPosX;

        public virtual double HardPosX
        {
            get
            {
                return _HardPosX;
            }
            set
            {
                _HardPosX = value;
            }
        }

        /// <summary>
        /// Offset subtracted from the top margin in ComputeBounds, in the same way HardPosX shifts
        /// the left edge.
        /// </summary>
        private double _HardPosY;

        public virtual double HardPosY
        {
            get
            {
                return _HardPosY;
            }
            set
            {
                _HardPosY = value;
            }
        }

        /// <summary>
        /// Raised from RenderLine just before a non-last-level line with DetailLevel 0 is drawn,
        /// and never during an Evaluate pass, so subscribers see each total line once per drawn
        /// page.
        /// </summary>
        public delegate void RenderNewTotalLineEventHandler(PrintableFormater Source, DataSetLine ResultLine);
        public event RenderNewTotalLineEventHandler RenderNewTotalLine;


        public const string Ean13FontName = "EanBwrP36Tt";
        public const double Ean13SizeMultiplier = 3;

        public PrintableUtils.PrintableFormaterStyles Styles;

        /// <summary>
        /// Bounds for the first-page title box as fractions of page width: the title wraps within
        /// 80 % of the width, and the box is widened to at least 40 %.
        /// </summary>
        protected float _TitlePageRelativeMaxSize = 0.8f;
        protected float _TitlePageRelativeMinSize = 0.4f;

        /// <summary>
        /// Laid-out column schema used by the header and data-line hooks; it is null after
        /// BeginRender until the first RenderPage of the pass computes it.
        /// </summary>
        protected P.PSchema ColumnsSchema;

        /// <summary>
        /// Positions where the current filter, legend and sort blocks began; the Start hooks record
        /// them, and the End hooks use them to size the rotated side label to the block height.
        /// </summary>
        private double _StartFilterPosition;
        private double _StartLegendPosition;
        private double _StartSortsPosition;
        /// <summary>
        /// Vertical extent of the current run of last-level lines; a start of zero means no block
        /// is open. RenderHSep draws column separators over this range.
        /// </summary>
        protected double _StartBlockPosition;
        protected double _LastBlockPosition;

        /// <summary>
        /// Shading state carried between data lines: the alternate flag flips for each drawn
        /// last-level line, and the first-line flag marks the first last-level line that follows a
        /// group line.
        /// </summary>
        protected bool _LastAlternateLine = true;
        protected bool _LastFirstLastLevelLine;

        /// <summary>
        /// Empty when no report is attached or when the data set generated no rows.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (BaseReport == null)
                    return true;
                if (BaseDataSet.NbGeneratedRows < 1)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Only the landscape and fax options are recognised; GetReportOption and SetReportOption
        /// map them onto flags of BaseReport.Options.
        /// </summary>
        public virtual bool SupportReportOption(string optionName)
        {
            if (optionName == "landscape" || optionName == "fax")
                return true;
            return false;
        }

        public virtual object GetReportOption(string optionName, object defaultValue)
        {
            switch (optionName)
            {
                case "landscape":
                    // Returns the int 1 or 0 rather than a bool; SetReportOption accepts the same
                    // values through Convert.ToInt32.
                    return ((BaseReport.Options & ReportOptions.Landscape) > 0) ? 1 : 0;
                case "fax":
                    return ((BaseReport.Options & ReportOptions.Fax) > 0) ? 1 : 0;
                default:
                    return defaultValue;
            }
        }

        /// <summary>
        /// Any value that converts to a positive integer sets the flag, while zero or a negative
        /// value clears it. Unknown option names are ignored, and a value Convert.ToInt32 cannot
        /// parse throws.
        /// </summary>
        public virtual void SetReportOption(string optionName, object value)
        {
            if (optionName == "landscape")
            {
                if (Convert.ToInt32(value) > 0)
                    BaseReport.Options |= ReportOptions.Landscape;
                else
                    BaseReport.Options &= ~ReportOptions.Landscape;
            }
            else if (optionName == "fax")
            {
                if (Convert.ToInt32(value) > 0)
                    BaseReport.Options |= ReportOptions.Fax;
                else
                    BaseReport.Options &= ~ReportOptions.Fax;
            }
        }

        #region Constructeurs

        public PrintableFormater()
        {
        }

        #endregion

        #region Propriétés

        #endregion

        #region Méthodes implémentées
        public override string ToString()
        {
            // Returns the translated label rather than the type name.
            return LoadResources.LoadPack.Translate("Document imprimable");
        }

        /// <summary>
        /// Draws only the page numbered NoPage: each call to RenderPage(bool) is simulated when its
        /// counter differs from NoPage, and the loop runs until that call returns true. For NoPage
        /// 3, calls 1 and 2 simulate, call 3 draws, and any later calls simulate again. BeginRender
        /// and EndRender bracket the whole pass.
        /// </summary>
        public void RenderPage(int NoPage)
        {
            int P = 1;
            BeginRender();

            while (!RenderPage(P != NoPage))
                P += 1;

            EndRender();
        }

        #region helpers

        /// <summary>
        /// Returns the shrink factor ActualSize / MaxWantedX when the content needs more room than
        /// is available, and 1 otherwise; a non-positive MaxWantedX also yields 1. For 500
        /// available and 1000 needed, the ratio is 0.5.
        /// </summary>
        protected double ComputeScaleRatio(double ActualSize, double MaxWantedX)
        {
            if (MaxWantedX <= 0)
                return 1;
            double currentX = ActualSize;
            if (currentX > MaxWantedX)
                return 1;
            return currentX / (double)(MaxWantedX);
        }

        /// <summary>
        /// The page height given to the base paginator comes from PageBounds, so it grows when a
        /// ratio below 1 enlarges the bounds.
        /// </summary>
        protected override double GetPageSize()
        {
            return PageBounds.Height;
        }


        #endregion

        /// <summary>
        /// Only stores the surface; the schema picks up the new renderer on the next RenderPage
        /// through UpdateRenderer.
        /// </summary>
        public void RenderOn(XGraphics gfx)
        {
            Renderer = gfx;
        }

        /// <summary>
        /// The graphics state is saved and then restored in finally, so transforms applied while
        /// drawing a page cannot carry into the next one, even on an exception. Temporary fonts are
        /// cleared at the start of every page. The schema is computed on the first page after
        /// BeginRender has cleared it, and it is rebound to the current renderer on every page.
        /// </summary>
        public override bool RenderPage(bool Simulate)
        {
            XGraphicsState CacheCtx = Renderer.Save();

            try
            {
                Styles.FontCollection.ClearTemporary();

                if (ColumnsSchema == null)
                {
                    ComputePageBounds();
                    ComputeColumnsSchema();
                }

                ColumnsSchema.UpdateRenderer(Renderer);

                return base.RenderPage(Simulate);
            }
            finally
            {
                Renderer.Restore(CacheCtx);
            }
        }

        /// <summary>
        /// Builds the style set from the report; BeginRender calls it after base.BeginRender, and
        /// subclasses may supply other styles.
        /// </summary>
        protected virtual void InitBrushesStylesAndColors()
        {
            Styles = new PrintableFormaterStyles(Report);
        }

        /// <summary>
        /// Called once the schema and its ratio are stored; empty here.
        /// </summary>
        protected virtual void OnColumnsSchemaComputed()
        {
        }

        /// <summary>
        /// Compares the width the schema needs with the available width. When space is left over,
        /// the resizable column, if any, absorbs it and the ratio stays 1; otherwise the ratio is
        /// available divided by needed. A zero-width LPageBounds is replaced by freshly computed
        /// bounds.
        /// </summary>
        protected double ExtendToPageBounds(CSchema Schema, CColumn ResizeableColumn, PdfSharp.Drawing.XRect LPageBounds)
        {
            if (LPageBounds.Width == 0)
                LPageBounds = ComputeBounds();

            // The temporary PSchema is laid out over the PageBounds field, which
            // ComputeColumnsSchema sets at ratio 1 just before this call.
            double NewX = new P.PSchema(ReportDataSet, Schema, PageBounds).Width;
            double BWidth = LPageBounds.Width;
            double Ratio;

            if (BWidth > NewX)
            {
                if (ResizeableColumn != null)
                    ResizeableColumn.SpreadFreeSpace(BWidth - NewX);
                Ratio = 1;
            }
            else
            {
                Ratio = ComputeScaleRatio(LPageBounds.Width, NewX);
                // Ratios below 0.01 abort with an exception: 500 available for 60000 needed gives
                // about 0.0083.
                if (Ratio != 1 && Ratio < 0.01)
                    throw new FENBEZO_Exception(eVRAnomalyType.evrControlin);
            }

            return Ratio;
        }

        /// <summary>
        /// Columns to lay out, taken from the data set definition; subclasses may return another
        /// set.
        /// </summary>
        protected virtual ColumnParameter[] GetColumnsToCompose()
        {
            return ReportDataSet._ColumnsDef;
        }

        /// <summary>
        /// Builds the schema in a fixed order: the reference column first, unless NoRefColumn is
        /// set, then the visible configured columns. Bounds are computed at ratio 1 so the
        /// resizable column can be measured against the unscaled page, then recomputed with the
        /// resulting ratio before the final PSchema is built. Returns true when scaling was needed.
        /// </summary>
        protected virtual bool ComputeColumnsSchema()
        {
            CSchema MSchema = new CSchema(Styles, Renderer, ReportDataSet);
            CColumn ResizeableColumn = null;

            // The reference column becomes the default resizable column; ComposeResizeableColumn
            // may replace it.
            if ((Report.Options & ReportOptions.NoRefColumn) == 0)
            {
                using (CRefColumn REFCol = new CRefColumn(MSchema))
                {
                    MSchema.Columns.Add(REFCol);
                    ResizeableColumn = REFCol;
                }
            }

            ColumnParameter[] Columns = GetColumnsToCompose();
            ComposeColumnsSchema(MSchema, Columns);

            ComputePageBounds();
            double Ratio = ComposeResizeableColumn(Columns, MSchema, ResizeableColumn, PageBounds);
            // Bounds are divided by the ratio, so a ratio of 0.5 doubles the logical width and
            // height the schema is laid out in.
            ComputePageBounds(Ratio);

            ColumnsSchema = (new PSchema(ReportDataSet, MSchema, PageBounds));
            ColumnsSchema.GRatio = Ratio;

            OnColumnsSchemaComputed();

            return Ratio != 1;
        }

        /// <summary>
        /// The origin is each margin less its hard offset, the size is the page size less the
        /// margins, and all four values are divided by ratio. With a left margin of 28, HardPosX of
        /// 5 and a ratio of 0.5, X becomes 46.
        /// </summary>
        protected XRect ComputeBounds(double ratio = 1)
        {
            double HX = HardPosX;
            double HY = HardPosY;

            return new PdfSharp.Drawing.XRect(
                (_Margins.Left - HX) / ratio,
                (_Margins.Top - HY) / ratio,
                (Renderer.PageSize.Width - _Margins.Width) / ratio,
                (Renderer.PageSize.Height - _Margins.Height) / ratio);
        }

        protected void ComputePageBounds(double ratio = 1)
        {
            PageBounds = ComputeBounds(ratio);
        }

        /// <summary>
        /// Chooses the schema column that absorbs spare width. The report's AutoSizeableColumn
        /// index wins when it is in range. With no reference column and a negative index, the first
        /// visible parameter is used, so [hidden, visible, visible] gives index 1. An out-of-range
        /// index leaves the reference column, or none.
        /// </summary>
        protected double ComposeResizeableColumn(ColumnParameter[] Columns, CSchema Schema, CColumn ResizeableColumn, PdfSharp.Drawing.XRect PageBounds)
        {
            int n = Report.AutoSizeableColumn;

            if ((ResizeableColumn == null) && (n < 0))
            {
                int l = 0;
                foreach (ColumnParameter cp in Columns)
                {
                    if (cp.Visible)
                    {
                        n = l;
                        break;
                    }
                    l += 1;
                }
            }

            if ((n > -1) && (n < Columns.Length))
            {
                string UID;
                // Grouped parameters are matched by their detail element UID, because
                // ComposeColumnsSchema merges them into a single multi-column.
                if (Columns[n].DetailsElement == null)
                    UID = Columns[n].UID;
                else
                    UID = Columns[n].DetailsElement.UID;
                // Every schema column is scanned, so if several share the UID the last one is
                // kept; with no match the earlier choice stays.
                foreach (CColumn C in Schema.Columns)
                {
                    if (C.DataUID == UID)
                        ResizeableColumn = C;
                }
            }

            return ExtendToPageBounds(Schema, ResizeableColumn, PageBounds);
        }

        /// <summary>
        /// Adds one schema column per visible parameter and skips hidden ones. Parameters that
        /// share a DetailsElement UID are merged: the first creates a multi-column at its own
        /// position, and later ones become extra lines of it. The dictionary only lives for the
        /// duration of this call.
        /// </summary>
        protected void ComposeColumnsSchema(CSchema SchemaToComplete, ColumnParameter[] Columns)
        {
            var Schema = SchemaToComplete;

            Dictionary<string, CMultiColumns> MultiColumnDict = new Dictionary<string, CMultiColumns>();

            foreach (ColumnParameter C in Columns)
            {
                if (C.Visible)
                {
                    if (C.DetailsElement != null)
                    {
                        if (MultiColumnDict.ContainsKey(C.DetailsElement.UID))
                        {
                            CColumn.AddOtherLine(MultiColumnDict[C.DetailsElement.UID], Styles.GetStyleForColumn(C), C);
                        }
                        else
                        {
                            // The cast requires CreateFromColumnParameter to return a multi-column
                            // for a parameter with a details element; any other type throws
                            // InvalidCastException.
                            CMultiColumns PCC = (CMultiColumns)CColumn.CreateFromColumnParameter(Schema, Styles.GetStyleForColumn(C), C);
                            MultiColumnDict.Add(C.DetailsElement.UID, PCC);
                            Schema.Columns.Add(PCC);
                        }
                    }
                    else
                    {
                        CColumn PC = CColumn.CreateFromColumnParameter(Schema, Styles.GetStyleForColumn(C), C);
                        Schema.Columns.Add(PC);
                    }
                }
            }

            MultiColumnDict.Clear();
        }

        /// <summary>
        /// Clearing the schema forces RenderPage to recompute the layout for this pass. Styles are
        /// built after base.BeginRender, and EndRender discards them, so the drawing hooks only
        /// work between the two calls.
        /// </summary>
        public override void BeginRender()
        {
            ColumnsSchema = null;
            // The book-format flag is read again from the user parameters on every render pass.
            _BookFormat = Report.UserParams.GetBool("VReport_NoBookFormat");

            base.BeginRender();
            InitBrushesStylesAndColors();
        }

        public override void EndRender()
        {
            base.EndRender();
            Styles = null;
        }

        /// <summary>
        /// Does nothing when no report is attached.
        /// </summary>
        public void SetUserParams(IParamsValues userParams)
        {
            if (BaseReport != null)
                BaseReport.UserParams = userParams;
        }

        #endregion

        #region Fonctions de dessin

        /// <summary>
        /// Falls back to the default style's foreground brush when none is given.
        /// </summary>
        private XBrush GetForegroundBrush(XBrush Brush)
        {
            if (Brush == null)
                return Styles.DefaultStyle.BrushForeground;
            return Brush;
        }

        /// <summary>
        /// Measures the text wrapped to MaxWidth, then widens the result by HMargin. The default of
        /// -1 means the width of an "i" in this font is added instead, so an explicit margin of 0
        /// adds nothing.
        /// </summary>
        protected XSize CorrectSizeWithMultilines(string Text, XFont UsedFont, XStringFormat Format, double MaxWidth, double HMargin = -1)
        {
            XSize correctedSize = AdvancedGfxDrawString.MeasureText(Renderer, Text, UsedFont, MaxWidth, Format, DrawTextOptions.AutoReturn);
            if (HMargin == -1)
                correctedSize.Width += Renderer.MeasureString("i", UsedFont, Format).Width;
            else
                correctedSize.Width += HMargin;
            return correctedSize;
        }

        /// <summary>
        /// Draws with automatic line wrapping; a null brush falls back to the default style's
        /// background brush. AdvancedDrawString below does the same without wrapping.
        /// </summary>
        public static void AdvancedMLDrawString(PrintableUtils.PrintableFormaterStyles Styles,
            XGraphics Renderer, string txt, XFont font, XBrush brush, XRect bounds, XStringFormat format)
        {
            AdvancedGfxDrawString.DrawText(Renderer, txt, bounds, font, brush == null ? Styles.DefaultStyle.BrushBackground : brush, format, DrawTextOptions.AutoReturn);
        }

        public static void AdvancedDrawString(PrintableUtils.PrintableFormaterStyles Styles,
            XGraphics Renderer, string txt, XFont font, XBrush brush, XRect bounds, XStringFormat format)
        {
            AdvancedGfxDrawString.DrawText(Renderer, txt, bounds, font, brush == null ? Styles.DefaultStyle.BrushBackground : brush, format, DrawTextOptions.None);
        }

        #endregion

        #region PlugIn methods

        #region Rendu de format

        protected override double RenderColumnsHeader(double Position, bool Evaluate)
        {
            return DrawColumnsHeader(Position, ColumnsSchema, Evaluate);
        }

        /// <summary>
        /// With multi-columns, the header height is two rows of 1.1 font heights plus a gap;
        /// otherwise it is two main-font heights. A multi-title band adds 1.5 font heights plus a
        /// gap, and the returned value adds two vertical gaps. With a 10-unit font and no
        /// multi-columns or band, the result is 20 plus twice VConvSpace. Evaluate mode only
        /// computes this height.
        /// </summary>
        protected virtual double DrawColumnsHeader(double Position, P.PSchema Schema, bool Evaluate)
        {
            double result;
            double L1PixHalf = 0;
            double L2PixHalf = 0;
            XFont bfnt = Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font;
            XFont bnfnt = null;
            XFont sfnt = Styles.GetFont(Styles.SubColumnHeaders.FontModifier).Font;
            XFont sfntn = null;
            double Y = bfnt.GetHeight() * 1.5;

            // The top gap shifts drawing down; it is covered by the two gaps added to the returned
            // height.
            Position += Styles.VConvSpace;

            if (Schema.ContainMultiColumns)
            {
                L1PixHalf = bfnt.GetHeight() * 1.1;
                L2PixHalf = sfnt.GetHeight() * 1.1;

                result = L1PixHalf + Styles.HConvSpace + L2PixHalf;
            }
            else
            {
                result = bfnt.GetHeight() * 2;
            }

            double H = result;
            if (_HaveMultiHeader)
                result += Y + Styles.VConvSpace;

            // Consecutive columns that share a MultiTitle form one band. A band is drawn when the
            // title changes, or on the last column; it spans from its start X to the current
            // column's PosX less the gap, and it covers the last column too when that column
            // shares the title. The first band starts at X 0, and empty titles draw nothing.
            if (!Evaluate)
            {
                string CurrentMTitle = "";
                double MStartPos = -1;
                XRect R, R2;

                R = new XRect(0, Position, 0, Y);

                if (_HaveMultiHeader)
                    Position += Y + Styles.VConvSpace;

                int n = Schema.Columns.Length;

                foreach (PColumn C in Schema.Columns)
                {
                    n--;

                    if (_HaveMultiHeader)
                    {
                        if (MStartPos == -1)
                        {
                            MStartPos = 0;
                            CurrentMTitle = C.MultiTitle;
                        }

                        if ((CurrentMTitle != C.MultiTitle) || (n == 0))
                        {
                            if (CurrentMTitle != "")
                            {
                                XBrush brsh = null;
                                // A band whose title equals the translated main or comparative
                                // filter label is filled with that style's foreground brush; other
                                // bands use the column-header background.
                                if (CurrentMTitle == LoadResources.LoadPack.Translate(RenderCulture, "Filtre principal"))
                                    brsh = Styles.MainFilters.BrushForeground;
                                else
                                if (CurrentMTitle == LoadResources.LoadPack.Translate(RenderCulture, "Filtre comparatif"))
                                    brsh = Styles.ComparativeFilters.BrushForeground;
                                else
                                    brsh = Styles.ColumnHeaders.BrushBackground;

                                R.X = MStartPos;
                                R.Width = (C.PosX - MStartPos) - Styles.HConvSpace;
                                if ((n == 0) && (CurrentMTitle == C.MultiTitle))
                                    R.Width += C.Width + Styles.HConvSpace;

                                if (brsh != null)
                                    Renderer.DrawRectangle(brsh, R);

                                Renderer.DrawRectangle(Styles.PenFat, R);
                                AdvancedDrawString(Styles, Renderer, CurrentMTitle, bfnt,
                                    Styles.ColumnHeaders.BrushForeground, R, Styles.ColumnHeaders.StringFormat);
                            }
                            MStartPos = C.PosX;
                            CurrentMTitle = C.MultiTitle;
                        }
                    }

                    // A multi-column's own title fills only the first row; its sub-column titles
                    // go in the second row, below it.
                    R2 = new XRect(C.PosX, Position, C.Width, H);
                    if (C is PMultiColumns)
                        R2.Height = L1PixHalf;

                    if (Styles.ColumnHeaders.BrushBackground != null)
                        Renderer.DrawRectangle(Styles.ColumnHeaders.BrushBackground, R2);

                    Renderer.DrawRectangle(Styles.PenFat, R2);

                    if (C.Title.Deleted)
                    {
                        // The strikeout variant for deleted titles is built the first time it is
                        // needed and reused for later columns.
                        if (bnfnt == null)
                            bnfnt = Styles.GetFont(new PFontModifier(Styles.ColumnHeaders.FontModifier.Name, Styles.ColumnHeaders.FontModifier.VarSize, Styles.ColumnHeaders.FontModifier.Style | XFontStyle.Strikeout)).Font;
                        AdvancedDrawString(Styles, Renderer, (C.Title.Text), bnfnt,
                            Styles.ColumnHeaders.BrushForeground, R2, Styles.ColumnHeaders.StringFormat);
                    }
                    else
                    {
                        AdvancedDrawString(Styles, Renderer, (C.Title.Text), bfnt,
                            Styles.ColumnHeaders.BrushForeground, R2, Styles.ColumnHeaders.StringFormat);
                    }

                    if (C is PMultiColumns)
                    {
                        R2.Y += R2.Height + Styles.HConvSpace;
                        R2.Height = L2PixHalf;

                        foreach (PSingleColumn PC in ((PMultiColumns)C).Columns)
                        {
                            R2.X = PC.PosX;
                            R2.Width = PC.Width;

                            if (Styles.SubColumnHeaders.BrushBackground != null)
                                Renderer.DrawRectangle(Styles.SubColumnHeaders.BrushBackground, R2);

                            Renderer.DrawRectangle(Styles.PenFat, R2);

                            if (PC.Title.Deleted)
                            {
                                if (sfntn == null)
                                    sfntn = Styles.GetFont(new PFontModifier(Styles.SubColumnHeaders.FontModifier.Name, Styles.SubColumnHeaders.FontModifier.VarSize, Styles.SubColumnHeaders.FontModifier.Style | XFontStyle.Strikeout)).Font;
                                AdvancedDrawString(Styles, Renderer, (PC.Title.Text), sfntn,
                                    Styles.SubColumnHeaders.BrushForeground, R2, Styles.SubColumnHeaders.StringFormat);
                            }
                            else
                            {
                                AdvancedDrawString(Styles, Renderer, (PC.Title.Text), sfnt,
                                    Styles.SubColumnHeaders.BrushForeground, R2, Styles.SubColumnHeaders.StringFormat);
                            }
                        }
                    }

                }
            }

            return (result + (Styles.VConvSpace * 2));
        }

        /// <summary>
        /// The header text joins the report name and subname and is measured to the page width with
        /// a double horizontal gap. It is left-aligned normally and right-aligned on odd page
        /// numbers when book format is on. Only the text height is returned.
        /// </summary>
        protected virtual double BeginPageDrawHeader(bool Evaluate, double Position)
        {
            string HeaderText = LoadResources.LoadPack.StringLangFormat(
                ReportDataSet.RenderCulture, "{0} par {1}", ReportLocalizedName, ReportLocalizedSubName);
            XFont MBFnt = Styles.GetFont(Styles.Headers.FontModifier).Font;
            XSize HTextExtend = CorrectSizeWithMultilines(HeaderText, MBFnt, Styles.Headers.StringFormat,
                PageBounds.Width, Styles.HConvSpace * 2);

            if (!Evaluate)
            {
                double X = PageBounds.X;
                XStringFormat StrF = new XStringFormat();
                StrF.LineAlignment = XLineAlignment.Center;
                StrF.Alignment = XStringAlignment.Near;

                if (((_NoPage % 2) == 1) && _BookFormat)
                {
                    X = PageBounds.Right - HTextExtend.Width;
                    StrF.Alignment = XStringAlignment.Far;
                }

                AdvancedGfxDrawString.DrawText(Renderer, HeaderText,
                    new XRect(X, Position, HTextExtend.Width, HTextExtend.Height), MBFnt,
                    Styles.Headers.BrushForeground == null ? Styles.DefaultStyle.BrushBackground : Styles.Headers.BrushForeground, StrF,
                    DrawTextOptions.None);
            }

            return HTextExtend.Height;
        }

        /// <summary>
        /// Draws the upper-cased title in a centred rounded box, with a smaller italic subtitle
        /// beneath it, and returns the height consumed. The title wraps within 80 % of the page
        /// width, and the box is at least 40 % wide: on a 500-wide page, a 150-wide title gets a
        /// 200-wide box at X + 150 + 1.
        /// </summary>
        protected virtual double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            double MinorYPosition = Position;
            XFont HFont = Styles.GetFont(Styles.Headers.FontModifier).Font;

            var MT = Styles.MainTitle;
            string MainTitleText = base.ReportLocalizedName.Trim().ToUpper();
            XFont TFont = Styles.FontCollection.Get(MT.FontModifier.GetPFont(Styles.TitleFont));
            XSize TSize = CorrectSizeWithMultilines(MainTitleText, TFont,
                MT.StringFormat, PageBounds.Width * _TitlePageRelativeMaxSize, 10);

            double MinTitleWidth = PageBounds.Width * _TitlePageRelativeMinSize;

            if (TSize.Width < MinTitleWidth)
                TSize.Width = MinTitleWidth;

            // BSize is a 1-unit shadow offset: a black box is drawn at +1,+1, then the filled box
            // is moved back up and left over it. Without a background brush only the move happens,
            // so the outline still lands in the same place.
            float BSize = 1;
            double InternMargin = TSize.Height * 0.1;
            XRect MainBounds = new XRect(PageBounds.X + (PageBounds.Width - TSize.Width) / 2 + BSize
                , Position + BSize, TSize.Width, TSize.Height + 2 * InternMargin);

            if (!Evaluate)
            {
                if (MT.BrushBackground != null)
                {
                    Renderer.DrawRoundedRectangle(XBrushes.Black, MainBounds, Styles.BoundsForRectangle);
                    MainBounds.X -= BSize;
                    MainBounds.Y -= BSize;
                    Renderer.DrawRoundedRectangle(MT.BrushBackground, MainBounds,
                        Styles.BoundsForRectangle);
                }
                else
                {
                    MainBounds.X -= BSize;
                    MainBounds.Y -= BSize;
                }

                Renderer.DrawRoundedRectangle(Styles.PenLight, MainBounds,
                    Styles.BoundsForRectangle);
                MainBounds.Y += InternMargin;
                AdvancedMLDrawString(Styles, Renderer, MainTitleText, TFont,
                    MT.BrushForeground, MainBounds, MT.StringFormat);
            }

            // Two units of space separate the title box from the subtitle.
            Position += MainBounds.Height + 2;

            XFont SFont = Styles.FontCollection.Get(MT.FontModifier.MergeWith(new PFontModifier(0.5F, XFontStyle.Italic)).GetPFont(Styles.TitleFont));
            string SecondTitleText = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Par {0}", ReportLocalizedSubName);
            XSize STSize = CorrectSizeWithMultilines(SecondTitleText, SFont,
                Styles.Headers.StringFormat, TSize.Width, 0);

            MainBounds.Y = Position;
            MainBounds.Height = STSize.Height;

            if (!Evaluate)
            {
                AdvancedMLDrawString(Styles, Renderer, SecondTitleText, SFont,
                    MT.BrushForeground, MainBounds, Styles.Headers.StringFormat);
            }

            // The subtitle height is added twice, which leaves a blank band of the same height
            // before the page content.
            Position += MainBounds.Height * 2;

            return Position - MinorYPosition;
        }

        /// <summary>
        /// From page 2 onward, repeats the group labels of the last visible line. The labels of
        /// levels 1 up to that line's level are joined with " - ", and the leading separator is cut
        /// off: "North", an empty label and "Paris" give "North - Paris". An 8-unit gap is always
        /// added, so page 1 returns 8. If no level has text, the message stays empty, but its
        /// measured height is still added.
        /// </summary>
        protected virtual double LastRefMessage(double Position, bool Evaluate)
        {
            double Y = Position + 8;

            if (_NoPage > 1 && _LastVisibleLine != null)
            {
                string Texte = "";

                for (int L = 1; L <= _LastVisibleLine.Level; L++)
                {
                    string s = GetCurrentLevel(L).Text;
                    if (!string.IsNullOrEmpty(s))
                    {
                        Texte += " - " + s;
                    }
                }

                if (Texte.Length > 0)
                    Texte = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Dernière référence : {0}", Texte.Substring(3));


                XFont LastRefFont = Styles.FontCollection.Get(Styles.ColumnHeaders.FontModifier.MergeWith(new PFontModifier(0.8f, XFontStyle.Italic)).GetPFont(Styles.BaseFont));
                XSize BSize = CorrectSizeWithMultilines(Texte, LastRefFont, Styles.Headers.StringFormat, PageBounds.Width, Styles.HConvSpace * 2);

                if (!Evaluate)
                {

                    AdvancedMLDrawString(Styles, Renderer, Texte, LastRefFont, Styles.Headers.BrushForeground, new XRect(PageBounds.X, Y, BSize.Width, BSize.Height), Styles.Headers.StringFormat);
                }

                Y += BSize.Height;
            }

            return Y - Position;

        }

        /// <summary>
        /// Resets the separator block and starts at the top of the bounds. Page 1 gets the title
        /// header unless NoSpecialFirstPage is set; other pages get the running header unless
        /// SkipPagesHeader is set, so page 1 with SkipPagesHeader still shows the title. Returns
        /// the height used from the top of the bounds.
        /// </summary>
        protected override double BeginPage(bool Evaluate, ref double Position)
        {
            _StartBlockPosition = 0;
            Position = PageBounds.Y;

            if ((Report.Options & ReportOptions.NoSpecialFirstPage) != ReportOptions.NoSpecialFirstPage && (_NoPage < 2))
                Position = Position + BeginPageDrawFirstPageHeader(Evaluate, Position);
            else if ((Report.Options & ReportOptions.SkipPagesHeader) != ReportOptions.SkipPagesHeader)
                Position = Position + BeginPageDrawHeader(Evaluate, Position);

            Position = Position + LastRefMessage(Position, Evaluate);

            return Position - PageBounds.Y;
        }

        /// <summary>
        /// Closes the open separator block. When the Brouillon option is set, it then stamps the
        /// report's translated Filigramme text as a crimson outline across the page. Returns 0, so
        /// no height is reserved.
        /// </summary>
        protected override double OnPrintedPageEnded(double Position, bool Evaluate)
        {
            if (!Evaluate)
            {
                RenderHSep();

                if ((Report.Options & ReportOptions.Brouillon) > 0)
                {
                    XStringFormat Format = new XStringFormat() { Alignment = XStringAlignment.Center, LineAlignment = XLineAlignment.Center };

                    XFont Font = new XFont("arial", PageBounds.Width * 0.8 / 10, XFontStyle.Bold);

                    var oldCtx = Renderer.Save();

                    try
                    {
                        XGraphicsPath GPath = new XGraphicsPath();

                        GPath.AddString(LoadResources.LoadPack.Translate(Report.Filigramme),
                            new XFontFamily("arial"),
                            XFontStyle.Bold, 48, PageBounds, Format);

                        // The angle is minus the bounds' diagonal slope in degrees, so the text
                        // runs from bottom-left to top-right. Bounds 500 wide by 750 high give
                        // about -56.3 degrees, applied around the centre of the bounds.
                        var Angle = -180 * Math.Atan2(PageBounds.Height, PageBounds.Width) / Math.PI;
                        Renderer.RotateAtTransform(Angle,
                            new XPoint((PageBounds.Width / 2) + PageBounds.X, (PageBounds.Height / 2) + PageBounds.Y));
                        Renderer.DrawPath(new XPen(XColors.Crimson), GPath);
                    }
                    finally
                    {
                        Renderer.Restore(oldCtx);
                    }

                }
            }

            return 0;
        }

        /// <summary>
        /// Draws a footer made of a generation notice and a page number, anchored to the bottom of
        /// the bounds. A licence adds user and licence details to the notice, and a non-empty
        /// currency label adds a trailing clause. Evaluate mode returns after measuring the notice
        /// alone. Otherwise the result is the taller of the two texts plus S, which is half a
        /// baseline plus two gaps.
        /// </summary>
        protected override double EndPage(bool Evaluate)
        {
            base.EndPage(Evaluate);

            string duration;
            string pwInfo = ReportDataSet.LibelleMonnaie;


            DateTime generationTimestamp;
            // The timestamp is converted to UTC when the user parameter asks for it and stays
            // local otherwise; both are formatted with the render culture.
            if (Report.UserParams.GetBool("VReport_UniDateTime"))
                generationTimestamp = DateTime.Now.ToUniversalTime();
            else
                generationTimestamp = DateTime.Now;

            if (pwInfo == "")
            {
                if (Report.UserParams.Licence != null)
                {
                    duration = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                        "Analyse générée pour {0} ({1} - {2}), le {3} à {4} par {5} v.{6}", Report.UserParams.Username,
                        Report.UserParams.Licence.LicenceID, Report.UserParams.Licence.Name,
                        generationTimestamp.ToString("d", ReportDataSet.RenderCulture), generationTimestamp.ToString("t", ReportDataSet.RenderCulture),
                        LoadResources.LoadPack.ProductName, Assembly.GetExecutingAssembly().GetName().Version.ToString());
                }
                else
                {
                    duration = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                        "Analyse générée le {0} à {1} par {2} v.{3}",
                        generationTimestamp.ToString("d", ReportDataSet.RenderCulture), generationTimestamp.ToString("t", ReportDataSet.RenderCulture),
                        LoadResources.LoadPack.ProductName, Assembly.GetExecutingAssembly().GetName().Version.ToString());
                }
            }
            else
            {
                if (Report.UserParams.Licence != null)
                {

                    duration = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                        "Analyse générée pour {0} ({1} - {2}), le {3} à {4} par {5} v.{6}, en {7}.", Report.UserParams.Username,
                        Report.UserParams.Licence.LicenceID, Report.UserParams.Licence.Name,
                        generationTimestamp.ToString("d", ReportDataSet.RenderCulture), generationTimestamp.ToString("t", ReportDataSet.RenderCulture),
                        LoadResources.LoadPack.ProductName, Assembly.GetExecutingAssembly().GetName().Version.ToString(), pwInfo);
                }
                else
                {
                    duration = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture,
                        "Analyse générée le {0} à {1} par {2} v.{3}, en {4}.",
                        generationTimestamp.ToString("d", ReportDataSet.RenderCulture), generationTimestamp.ToString("t", ReportDataSet.RenderCulture),
                        LoadResources.LoadPack.ProductName, Assembly.GetExecutingAssembly().GetName().Version.ToString(), pwInfo);
                }
            }


            var FModifier = Styles.GetFont(Styles.Headers.FontModifier);
            XSize NDSize = CorrectSizeWithMultilines(duration, FModifier.Font, Styles.Headers.StringFormat, PageBounds.Width * 3 / 4, 0);
            NDSize.Width += Styles.HConvSpace * 2;
            double S = (FModifier.BaseLineHeight(Renderer) / 2) + (Styles.VConvSpace * 2);

            if (!Evaluate)
            {
                XStringFormat Frm = new XStringFormat();
                Frm.Alignment = XStringAlignment.Near;
                double PosX = PageBounds.Left;
                // In book format, even pages swap the footer sides: the notice moves to the right
                // and the page number to the left. Odd pages keep the notice on the left and the
                // number on the right.
                if (((_NoPage % 2) == 0) && _BookFormat)
                {
                    PosX = PageBounds.Right - NDSize.Width;
                    Frm.Alignment = XStringAlignment.Far;
                }

                AdvancedMLDrawString(Styles, Renderer, duration, FModifier.Font,
                    Styles.Headers.BrushForeground,
                    new XRect(new XPoint(PosX, PageBounds.Bottom - NDSize.Height), NDSize), Frm);
            }
            else
                return NDSize.Height + S;

            // The duration variable is reused to hold the page label.
            duration = LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Page {0}", _NoPage);
            XSize PNSize = CorrectSizeWithMultilines(duration, FModifier.Font, Styles.Headers.StringFormat, PageBounds.Width / 4, 10);

            if (!Evaluate)
            {
                XStringFormat Frm = new XStringFormat();
                Frm.Alignment = XStringAlignment.Far;
                double PosX = PageBounds.Right - PNSize.Width;
                if (((_NoPage % 2) == 0) && _BookFormat)
                {
                    Frm.Alignment = XStringAlignment.Near;
                    PosX = PageBounds.Left;
                }

                AdvancedMLDrawString(Styles, Renderer, duration, FModifier.Font,
                    Styles.Headers.BrushForeground,
                    new XRect(new XPoint(PosX, PageBounds.Bottom - PNSize.Height), PNSize), Frm);
            }

            if (NDSize.Height > PNSize.Height)
                return NDSize.Height + S;
            return PNSize.Height + S;
        }

        /// <summary>
        /// Lays out one filter as a bold "Category : " title, with the wrapped list beside it. Both
        /// follow an indent of one line height plus a quarter, which leaves room for the rotated
        /// label drawn by EndRenderFilters. The title may use a third of the remaining width and
        /// the list the rest: a 500-wide page with a lineH of 12 leaves 485, so the title limit is
        /// about 161.7. Returns the list height, or 0 when filters are disabled.
        /// </summary>
        protected override double RenderFilterLine(double Position, FilterShowData Filter, bool MainFilter, bool Evaluate)
        {
            if ((Report.Options & ReportOptions.Filters) == 0)
                return 0;

            PrintableFormaterStyle FormFilter;
            if (MainFilter)
                FormFilter = Styles.MainFilters;
            else
                FormFilter = Styles.ComparativeFilters;

            string Title = Filter.Category + " : ";
            string Filters = Filter.List;
            XFont fnt = Styles.GetFont(FormFilter.FontModifier).Font;
            XFont fnt2 = Styles.GetFont(FormFilter.FontModifier.MergeWith(new PFontModifier(XFontStyle.Bold))).Font;
            var lineH = fnt2.GetHeight();
            var margin = lineH / 4;
            var restWidthd = PageBounds.Width - lineH - margin;
            XSize BC = CorrectSizeWithMultilines(Title, fnt2, FormFilter.StringFormat, restWidthd / 3, 5);
            XSize SC = CorrectSizeWithMultilines(Filters, fnt, FormFilter.StringFormat, restWidthd - BC.Width, 10);
            double result = SC.Height;

            if (!Evaluate)
            {
                XRect R = new XRect(PageBounds.Left, Position - 1, lineH, SC.Height + 1);
                R.X += lineH + margin;
                R.Width = BC.Width;

                AdvancedMLDrawString(Styles, Renderer, Title, fnt2,
                    FormFilter.BrushForeground, R, new XStringFormat());

                R.X += BC.Width;
                R.Width = SC.Width;

                AdvancedMLDrawString(Styles, Renderer, Filters, fnt,
                    FormFilter.BrushForeground, R, FormFilter.StringFormat);
            }

            return result;
        }

        protected override void StartRenderFilters(double Position, bool MainFilter, bool Simulate)
        {
            _StartFilterPosition = Position;
        }

        /// <summary>
        /// Draws the vertical "Filtres" label beside the block recorded since StartRenderFilters.
        /// The label rectangle is as long as the block and one bold line high; translating by its
        /// length and rotating 270 degrees about its top-left corner stands it upright along the
        /// left edge. The rotation and translation are then undone in reverse order. When filters
        /// are enabled, two gaps are returned even while simulating, so measurement matches
        /// drawing.
        /// </summary>
        protected override double EndRenderFilters(double Position, bool MainFilter, bool Simulate)
        {
            if ((Report.Options & ReportOptions.Filters) == 0)
                return 0;

            if (!Simulate)
            {
                PrintableFormaterStyle FormFilter;
                string Title;
                if (MainFilter)
                {
                    Title = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Filtres");
                    FormFilter = Styles.MainFilters;
                }
                else
                {
                    Title = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Comparatifs (Filtres)");
                    FormFilter = Styles.ComparativeFilters;
                }

                XBrush LBrush = Styles.GetPreferedForeground("VReport_FilterTColor");
                XFont fnt = Styles.GetFont(FormFilter.FontModifier.MergeWith(new PFontModifier(XFontStyle.Bold))).Font;
                XRect R = new XRect(PageBounds.X, _StartFilterPosition - Styles.BoundsForRectangle.Height / 2, Position - _StartFilterPosition, fnt.GetHeight());
                XStringFormat Format = new XStringFormat();
                Format.Alignment = XStringAlignment.Center;
                Format.LineAlignment = XLineAlignment.Center;

                var cp = new XPoint(R.X, R.Y);
                var angle = 270;
                Renderer.TranslateTransform(0, R.Width);
                Renderer.RotateAtTransform(angle, cp);
                Renderer.DrawRoundedRectangle(FormFilter.BrushForeground,
                    R, Styles.BoundsForRectangle);
                AdvancedDrawString(Styles, Renderer, Title, fnt, LBrush, R, Format);

                Renderer.RotateAtTransform(-angle, cp);
                Renderer.TranslateTransform(0, -R.Width);
            }

            return Styles.VConvSpace * 2;
        }

        /// <summary>
        /// A pie chart is chosen when neither the primary histogram nor the primary curve option is
        /// set, or when the synthetic series type is a line, the pie option is on and the main
        /// total has fewer than 8 children. The graph is painted on a bitmap at three times its
        /// point size: page width less 20 mm, by 100 mm. For 500-point bounds, 443.3 truncates to
        /// 443, giving 1329 px, and 283.5 gives 283, so 849 px.
        /// </summary>
        protected override XImage ComputeGraphique(Stat Statistique)
        {
            IGraph graphique;
            
            graphique = new HistoLigne(BaseReport.UserParams, Statistique);

            if ((((Report.Options & ReportOptions.PrimaryHistogramme) == 0)
                    && ((Report.Options & ReportOptions.PrimaryCourbe) == 0))
                || ((BaseDataSet.TypeOfSyntheticGraph(Report.Options) == Graphs.TypeGraphSerie.Ligne)
                    && (Report.Options & ReportOptions.PrimaryCamembert) != 0
                    && BaseDataSet.MainTotalLevelLine.Childs.Count < 8))
            {
                graphique.Camembert = true;
            }

            graphique.GenerationGraph();

            Image O = new Bitmap(Convert.ToInt32(PageBounds.Width - XUnit.FromMillimeter(20).Point) * 3, Convert.ToInt32(XUnit.FromMillimeter(100).Point) * 3);
            Graphics GO = Graphics.FromImage(O);
            try
            {
                graphique.OnPaint(BaseReport.UserParams, new System.Drawing.Rectangle(0, 0, O.Width, O.Height), GO);
            }
            finally
            {
                // The Graphics object is disposed in finally, even when painting throws.
                GO.Dispose();
            }
            
            return O.ToXImage();
        }

        /// <summary>
        /// The image is placed 40 units in from the left and made 80 units narrower than the page,
        /// keeping its pixel aspect ratio: 1329 by 849 pixels on a 500-wide page becomes 420 by
        /// about 268.3. Returns that height plus two gaps.
        /// </summary>
        protected override double RenderGraphique(double Position, XImage Graphique, bool Evaluate)
        {
            double CX = PageBounds.Width - 80;
            double CY = ((double)(Graphique.PixelHeight) / (double)(Graphique.PixelWidth)) * CX;
            XRect Rect = new XRect(PageBounds.Left + 40, Position, CX, CY);

            if (!Evaluate)
            {
                Renderer.DrawImage(Graphique, Rect);
            }

            return Rect.Height + (Styles.VConvSpace * 2);
        }

        /// <summary>
        /// Uses the same two-part layout as the filter lines, with the legend style. When the
        /// legend text measures zero high, the title height is used instead, so the line still
        /// advances.
        /// </summary>
        protected override double RenderLegendLine(double Position, VisualElementParameter Element, bool Evaluate)
        {
            if ((Report.Options & ReportOptions.Legends) == 0)
                return 0;

            double result = 0;
            string Title = Element.CompleteLocalizedTitle + " : ";
            string Legende = Element.GetCompleteLegend(ReportDataSet.RenderCulture);
            PrintableFormaterStyle FormFilter = Styles.Legend;
            XFont fnt = Styles.GetFont(FormFilter.FontModifier).Font;
            XFont fnt2 = Styles.GetFont(FormFilter.FontModifier.MergeWith(new PFontModifier(XFontStyle.Bold))).Font;
            var lineH = fnt2.GetHeight();
            var margin = lineH / 4;
            var restWidthd = PageBounds.Width - lineH - margin;

            XSize BC = CorrectSizeWithMultilines(Title, fnt2, FormFilter.StringFormat, restWidthd / 3, 5);
            XSize SC = CorrectSizeWithMultilines(Legende, fnt, FormFilter.StringFormat, restWidthd - BC.Width, 10);
            result = SC.Height;

            if (result == 0)
                result = BC.Height;

            if (!Evaluate)
            {
                XRect R = new XRect(PageBounds.Left, Position - 1, lineH, SC.Height + 1);
                R.X += lineH + margin;
                R.Width = BC.Width;

                AdvancedMLDrawString(Styles, Renderer, Title, fnt2,
                    FormFilter.BrushForeground, R, new XStringFormat());

                R.X += BC.Width;
                R.Width = SC.Width;

                AdvancedMLDrawString(Styles, Renderer, Legende, fnt,
                    FormFilter.BrushForeground, R, FormFilter.StringFormat);
            }

            return result;
        }

        protected override void StartRenderLegend(double Position, bool Simulate)
        {
            _StartLegendPosition = Position;
        }

        /// <summary>
        /// Nothing is drawn and 0 is returned when legends are off, or when no legend line moved
        /// the position since StartRenderLegend.
        /// </summary>
        protected override double EndRenderLegend(double Position, bool Simulate)
        {
            if ((Report.Options & ReportOptions.Legends) == 0)
                return 0;

            double length = Position - _StartLegendPosition;
            if (length == 0)
                return 0;

            if (!Simulate)
            {
                XBrush LBrush = Styles.GetPreferedForeground("VReport_LegendTColor");
                XFont fnt = Styles.GetFont(Styles.Legend.FontModifier.MergeWith(new PFontModifier(XFontStyle.Bold))).Font;
                XRect R = new XRect(PageBounds.X, _StartLegendPosition - Styles.BoundsForRectangle.Height / 2, length, fnt.GetHeight());
                XStringFormat Format = new XStringFormat();
                Format.Alignment = XStringAlignment.Center;
                Format.LineAlignment = XLineAlignment.Center;

                var cp = new XPoint(R.X, R.Y);
                var angle = 270;
                Renderer.TranslateTransform(0, R.Width);
                Renderer.RotateAtTransform(angle, cp);
                Renderer.DrawRoundedRectangle(Styles.Legend.BrushForeground, R, Styles.BoundsForRectangle);
                AdvancedDrawString(Styles, Renderer, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Légende"), fnt, LBrush, R, Format);
                Renderer.RotateAtTransform(-angle, cp);
                Renderer.TranslateTransform(0, -R.Width);
            }

            return Styles.VConvSpace * 2;
        }

        /// <summary>
        /// Element[0] is the title and Element[1] the text, so the array must hold at least two
        /// entries; the layout matches the filter and legend lines.
        /// </summary>
        protected override double RenderSortsLegendLine(double Position, string[] Element, bool Evaluate)
        {
            if ((Report.Options & ReportOptions.SortLegend) == 0)
                return 0;

            double result = 0;
            string Title = Element[0] + " : ";
            string Legende = Element[1];
            PrintableFormaterStyle FormFilter = Styles.SortsLegend;
            XFont fnt = Styles.GetFont(FormFilter.FontModifier).Font;
            XFont fnt2 = Styles.GetFont(FormFilter.FontModifier.MergeWith(new PFontModifier(XFontStyle.Bold))).Font;
            var lineH = fnt2.GetHeight();
            var margin = lineH / 4;
            var restWidthd = PageBounds.Width - lineH - margin;

            XSize BC = CorrectSizeWithMultilines(Title, fnt2, FormFilter.StringFormat, restWidthd / 3, 5);
            XSize SC = CorrectSizeWithMultilines(Legende, fnt, FormFilter.StringFormat, restWidthd - BC.Width, 10);
            result = SC.Height;

            if (result == 0)
                result = BC.Height;

            if (!Evaluate)
            {
                XRect R = new XRect(PageBounds.Left, Position - 1, lineH, SC.Height + 1);
                R.X += lineH + margin;
                R.Width = BC.Width;

                AdvancedMLDrawString(Styles, Renderer, Title, fnt2,
                    FormFilter.BrushForeground, R, new XStringFormat());

                R.X += BC.Width;
                R.Width = SC.Width;

                AdvancedMLDrawString(Styles, Renderer, Legende, fnt,
                    FormFilter.BrushForeground, R, FormFilter.StringFormat);
            }

            return result;
        }

        protected override void StartRenderSortsLegend(double Position, bool Simulate)
        {
            _StartSortsPosition = Position;
        }

        /// <summary>
        /// Draws the same rotated side label as the legend, titled with the translated sort label;
        /// it is skipped when sorts are off or the sort block is empty.
        /// </summary>
        protected override double EndRenderSortsLegend(double Position, bool Simulate)
        {
            if ((Report.Options & ReportOptions.SortLegend) == 0)
                return 0;

            double length = Position - _StartSortsPosition;
            if (length == 0)
                return 0;

            if (!Simulate)
            {
                XBrush LBrush = Styles.GetPreferedForeground("VReport_SortsLegendTColor");
                XFont fnt = Styles.GetFont(Styles.SortsLegend.FontModifier.MergeWith(new PFontModifier(XFontStyle.Bold))).Font;
                XRect R = new XRect(PageBounds.X, _StartSortsPosition - Styles.BoundsForRectangle.Height / 2, length, fnt.GetHeight());
                XStringFormat Format = new XStringFormat();
                Format.Alignment = XStringAlignment.Center;
                Format.LineAlignment = XLineAlignment.Center;

                var cp = new XPoint(R.X, R.Y);
                var angle = 270;
                Renderer.TranslateTransform(0, R.Width);
                Renderer.RotateAtTransform(angle, cp);
                Renderer.DrawRoundedRectangle(Styles.SortsLegend.BrushForeground,
                    R, Styles.BoundsForRectangle);
                AdvancedDrawString(Styles, Renderer, LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Tri(s)"), fnt, LBrush, R, Format);

                Renderer.RotateAtTransform(-angle, cp);
                Renderer.TranslateTransform(0, -R.Width);
            }

            return Styles.VConvSpace * 2;
        }


        /// <summary>
        /// Draws an end-of-edition box 10 units below the position. Its width is the text width
        /// plus 2 × 10 of padding plus 10, and the text is inset by 5 on each side. Returns the box
        /// height plus the 10-unit gap.
        /// </summary>
        protected override double EndEditionRender(double Position, bool Simulate)
        {
            int SP = 10;
            XFont fnt = Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font;
            string Texte = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Fin de l'édition");
            PrintableFormaterStyle FormTitle = Styles.MainTitle;
            XSize BC = Renderer.MeasureString(Texte, fnt);
            BC.Width += SP * 2;
            BC.Height += 2;

            if (!Simulate)
            {
                XRect R = new XRect(PageBounds.X, Position + SP,
                    BC.Width + 10, BC.Height);

                if (FormTitle.BrushBackground != null)
                    Renderer.DrawRoundedRectangle(FormTitle.BrushBackground, R, Styles.BoundsForRectangle);
                Renderer.DrawRoundedRectangle(Styles.PenLight,
                    R, Styles.BoundsForRectangle);

                R.X += 5;
                R.Width -= 10;

                AdvancedDrawString(Styles, Renderer, Texte, fnt,
                    FormTitle.BrushForeground, R, FormTitle.StringFormat);
            }

            return BC.Height + SP;
        }


        /// <summary>
        /// Draws separators only when a block was started and extends past its start. Index 0 is
        /// skipped, so separators begin at the second column.
        /// </summary>
        protected virtual void RenderHSep()
        {
            if ((_StartBlockPosition > 0) && (_LastBlockPosition > _StartBlockPosition))
            {
                for (int I = 1; I < ColumnsSchema.Columns.Length; I += 1)
                    ColumnsSchema.Columns[I].RenderHSep(_StartBlockPosition, _LastBlockPosition);
            }
        }

        /// <summary>
        /// Sets the shading flags on the schema, draws or measures the line through it, and then
        /// tracks the separator block.
        /// </summary>
        protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            if (!Evaluate && Data.Level != ColumnsSchema.IndexLastLevel && Data.DetailLevel == 0 && RenderNewTotalLine != null)
            {
                RenderNewTotalLine(this, Data);
            }

            // Last-level lines alternate their shading: each drawn line with DetailLevel 0 flips
            // the flag, and detail lines keep the shade of their parent. Evaluate passes read this
            // state without changing it, so measuring does not disturb the sequence.
            if (Data.Level == ReportDataSet._nbLevels)
            {
                ColumnsSchema.FirstLastLevelLine = _LastFirstLastLevelLine;

                if (!Evaluate && (Data.DetailLevel == 0))
                {
                    _LastAlternateLine = !_LastAlternateLine;
                    _LastFirstLastLevelLine = false;
                }

                ColumnsSchema.AlternateLine = _LastAlternateLine;
            }
            else
            {
                ColumnsSchema.FirstLastLevelLine = false;
                ColumnsSchema.AlternateLine = false;
                if (!Evaluate)
                {
                    // After a group line the shade is reset: with no detail lines the flag becomes
                    // true, so the next last-level line flips it to false. The first-line flag is
                    // set for that next line.
                    _LastAlternateLine = (Data.Set._nbDetails <= 0);
                    _LastFirstLastLevelLine = true;
                }
            }

            double result = ColumnsSchema.RenderDataLine(Position, Data, Evaluate);

            if (!Evaluate)
            {
                // A line that is not at the last level closes the block and draws its separators.
                // A last-level line opens a block at its top if none is open, then extends the
                // block to its own bottom. Two lines at 100 and 112, each 12 high, give a block
                // from 100 to 124.
                if (Data.Level != ColumnsSchema.IndexLastLevel)
                {
                    if (_StartBlockPosition != 0)
                    {
                        RenderHSep();
                        _StartBlockPosition = 0;
                        _LastBlockPosition = 0;
                    }
                }
                else
                {
                    if (_StartBlockPosition == 0)
                        _StartBlockPosition = Position;
                    _LastBlockPosition = Position + result;
                }
            }

            return result;
        }

        /// <summary>
        /// Draws a size-grid header band over the multi-column with a fixed data identifier. Each
        /// sub-column gets its size title, or "Total" when its first cell has no detail info, and a
        /// right-aligned size-grid label fills the space to the left of the column. The band height
        /// fh is one baseline times 1.4 plus two gaps; it is returned even when simulating or when
        /// no matching column exists.
        /// </summary>
        protected double DrawSurveyGrTaille(double Position, GrTaillesSurveyParameter Survey, DataSetLine Data, bool Simulate)
        {
            PrintableFontStyle.FontData fnt = Styles.GetFont(Styles.SubColumnHeaders.FontModifier);
            double fh = fnt.BaseLineHeight(Renderer) * 1.4 + (Styles.VConvSpace * 2);

            if (!Simulate)
            {
                RenderHSep();

                // The separator block restarts below the band, so separators do not cross it.
                _StartBlockPosition = Position + fh;
                double R2 = fh - (Styles.VConvSpace * 2);
                Position += Styles.VConvSpace;

                PMultiColumns TheColumn = null;

                foreach (var column in ColumnsSchema.Columns)
                {
                    if (column.DataUID == "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}" && column is PMultiColumns)
                    {
                        TheColumn = column as PMultiColumns;
                        break;
                    }
                }

                if (TheColumn != null)
                {
                    XRect R = new XRect(TheColumn.PosX, Position, TheColumn.Width, R2);

                    if (Styles.SubColumnHeaders.BrushBackground != null)
                        Renderer.DrawRectangle(Styles.SubColumnHeaders.BrushBackground, R);
                    Renderer.DrawRectangle(Styles.PenLight, R);

                    foreach (PSingleColumn PC in TheColumn.Columns)
                    {
                        string s = LoadResources.LoadPack.Translate(ReportDataSet.RenderCulture, "Total");
                        if (PC.Cells[0].DetailInfo != null)
                            s = Survey.GetTailleTitle(PC.Cells[0].DetailInfo.MergeKey);
                        AdvancedDrawString(Styles, Renderer, s, fnt.Font,
                            Styles.SubColumnHeaders.BrushForeground,
                            new XRect(PC.PosX, Position, PC.Width, fh - Styles.VConvSpace), Styles.SubColumnHeaders.StringFormat);
                    }

                    {
                        XStringFormat Frm = new XStringFormat();
                        Frm.Alignment = XStringAlignment.Far;
                        Frm.LineAlignment = XLineAlignment.Center;

                        AdvancedDrawString(Styles, Renderer,
                            LoadResources.LoadPack.StringLangFormat(ReportDataSet.RenderCulture, "Grille de tailles {0}",
                                Survey.Format(Survey.GetGrTaille(Data))), Styles.GetFont(Styles.ColumnHeaders.FontModifier.MergeWith(new PFontModifier(0.8F, XFontStyle.BoldItalic))).Font,
                            Styles.ColumnHeaders.BrushForeground,
                            new XRect(PageBounds.X - Styles.HConvSpace, Position, TheColumn.PosX - PageBounds.X, R2), Frm);
                    }
                }
            }

            return fh;
        }

        /// <summary>
        /// Closes the current block, lets the base class draw the alert, then adds the size-grid
        /// band when the survey is a size-grid survey. The new block starts at the end with equal
        /// start and end, so RenderHSep draws nothing until a last-level line extends it.
        /// </summary>
        protected override double OnSurveyAlert(double Position, SurveyParameter Survey, DataSetLine Line, bool Simulate)
        {
            double result = 0;

            if (!Simulate)
            {
                RenderHSep();
            }

            result += base.OnSurveyAlert(Position, Survey, Line, Simulate);

            Position += result;

            if (Survey is GrTaillesSurveyParameter)
            {
                result += DrawSurveyGrTaille(Position, Survey as GrTaillesSurveyParameter, Line, Simulate);
            }

            if (!Simulate)
            {
                _StartBlockPosition = Position + result;
                _LastBlockPosition = _StartBlockPosition;
            }

            return result;
        }

        /// <summary>
        /// Gets the rectangle indicating how the image should be drawn.
        /// </summary>
        /// <param name="image">
        /// The image.
        /// </param>
        /// <param name="area">
        /// The target drawing area.
        /// </param>
        /// <returns>
        /// Returns a rectangle fitting in the image.
        /// If the image is missing or has no size, the
        /// resulting rectangle has a size of zero.
        /// </returns>
        public static XRect GetXRectForImgWithRatio(Image image, XRect area)
        {
            // Width fills the area first and height follows the image's aspect ratio; if the
            // result is too tall, height fills instead and width follows, and the result is then
            // centred. A 200×100 image in a 300×100 area gives 200×100 at X + 50.
            if (image != null)
            {
                if ((image.Width > 0) && (image.Height > 0))
                {
                    XRect result = new XRect(area.X, area.Y, image.Width, image.Height);
                    double ratio = ((double)image.Width / (double)image.Height);

                    result.Width = area.Width;
                    result.Height = result.Width / ratio;
                    if (result.Height > area.Height)
                    {
                        result.Height = area.Height;
                        result.Width = area.Height * ratio;
                    }

                    result.X += (area.Width - result.Width) / 2;
                    result.Y += (area.Height - result.Height) / 2;


                    return result;
                }
            }

            return new XRect();
        }

        /// <summary>
        /// Null or zero-size images are skipped; any other image is converted and drawn, fitted and
        /// centred, inside Rect.
        /// </summary>
        protected void DrawImageWithRatio(Image Img, XRect Rect)
        {
            if (Img != null)
            {
                if ((Img.Width > 0) && (Img.Height > 0))
                {
                    Renderer.DrawImage(Img.ToXImage(), GetXRectForImgWithRatio(Img, Rect));
                }
            }
        }
        #endregion

        #endregion
    }
}
