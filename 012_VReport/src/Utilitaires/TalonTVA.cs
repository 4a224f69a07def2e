/*
 * Builds and draws a tax summary: for each key, the base amounts summed per rate. The constructor
 * hooks the formatter's BeginRenderEvent. At each render start the handler clears BasesTVA, finds
 * the stock indexes of the rate and base columns and the position of the reset level set through
 * Register, then walks the dataset lines. Each reset-level line opens or reuses a TVA dictionary
 * (rate to summed base), and each deepest detail line is added into the current one. Render looks
 * a key up, built by GetKey as during collection, and draws a title, a header row, one row per
 * rate and a total; with Simulate it only returns the height. A rate key k stands for the rate k −
 * 1, so tax = (k − 1) × base; 1.2 and 100 give 20.
 */
using System;
using System.Collections.Generic;
using VReport.ReportDatas;
using VReport.Configuration;
using VReport.Formaters;
using PdfSharp.Drawing;
using VReport.Formaters.PrintableUtils;
using LoadResources;
using TemplateObjet.ParamsControl;

namespace VReport.Utilitaires
{
    public class TalonTVA
    {
        /// <summary>
        /// Switches GetKey between the full bracketed chain of ancestor keys and the line's own
        /// key. It must not change between collection and Render, or the lookups miss.
        /// </summary>
        public bool GenerateUniqueUID;
        /// <summary>
        /// The three UIDs are set by Register and matched at render start against ColumnsDesc
        /// (rate, base) and LevelsDesc (reset level).
        /// </summary>
        protected string _TauxUID = null;
        protected string _BaseUID = null;
        protected string _ResetUID = null;
        /// <summary>
        /// Maps a key built by GetKey to its rate/base dictionary; it is rebuilt at the start of
        /// every render.
        /// </summary>
        public readonly Dictionary<object, TVA> BasesTVA = new Dictionary<object, TVA>();

        public readonly VReportFormater Formater;

        /// <summary>
        /// Subscribing here makes BasesTVA refill from the report dataset each time the formatter
        /// begins rendering, so Register must be called before rendering.
        /// </summary>
        public TalonTVA(VReportFormater formater)
        {
            this.Formater = formater;
            this.Formater.BeginRenderEvent += new VReportFormater.BeginRenderEventHandler(Formater_BeginRenderEvent);
        }
        /// <summary>
        /// Convenience overloads that take the UIDs from the level and column parameters and
        /// register them.
        /// </summary>
        public TalonTVA(VReportFormater formater, LevelParameter ResetLevel, ColumnParameter Taux, ColumnParameter Base) : this(formater, ResetLevel.UID, Taux.UID, Base.UID) { }
        public TalonTVA(VReportFormater formater, string ResetUID, string TauxUID, string BaseUID) : this(formater) { this.Register(ResetUID,TauxUID,BaseUID); }

        public void Register(string ResetUID, string TauxUID, string BaseUID)
        {
            this._ResetUID = ResetUID;
            this._TauxUID = TauxUID;
            this._BaseUID = BaseUID;
        }

        /// <summary>
        /// Sums the base amounts over all rates for the key; an unknown key gives 0.
        /// </summary>
        public decimal GetTotalBaseTVA(object Key)
        {
            if (BasesTVA.ContainsKey(Key))
            {
                decimal _res=0;
                foreach (KeyValuePair<decimal, decimal> p in BasesTVA[Key])
                {
                    _res += p.Value;
                }
                return _res;
            }
            else
                return decimal.Zero;
        }

        /// <summary>
        /// Sums (rate key − 1) × base over all rates; {1.2: 100, 1.055: 200} gives 20 + 11 = 31. An
        /// unknown key gives 0.
        /// </summary>
        public decimal GetTotalTVA(object Key)
        {
            if (BasesTVA.ContainsKey(Key))
            {
                decimal _res = 0;
                foreach (KeyValuePair<decimal, decimal> p in BasesTVA[Key])
                {
                    _res += (p.Key-1) * p.Value;
                }
                return _res;
            }
            else
                return decimal.Zero;
        }

        /// <summary>
        /// In unique mode the keys are concatenated from the root down, so a chain R → A → B gives
        /// "[R][A][B]", and a null key appears as "[]". Otherwise the line's own key is returned,
        /// with null turned into "".
        /// </summary>
        public object GetKey(DataSetLine Line)
        {
            if (GenerateUniqueUID)
            {
                String _res = "";
                DataSetLine _tmp = Line;
                while (_tmp != null)
                {
                    _res = "[" + _tmp.Key + "]" + _res;
                    _tmp = _tmp.Parent;
                }
                return _res;
            }
            else
            {
                if (Line.Key == null)
                    return "";
                else
                    return Line.Key;
            }
        }

        /// <summary>
        /// Rebuilds BasesTVA from the dataset that is about to be rendered.
        /// </summary>
        void Formater_BeginRenderEvent(VReportFormater Formater, VReportFormater.BeginRenderEventArgs Args)
        {
            BasesTVA.Clear();

            int _IndexBasesTVADataSet = -1;
            int _IndexTauxDataSet = -1;
            int _IndexResetDataSetLevel = -1;

            // The else-if stops one column from filling both indexes, and the loop ends as soon as
            // both are found.
            foreach (ColumnParameter p in Args.ReportDataSet.Report.ColumnsDesc)
            {
                if (p.UID == _TauxUID)
                {
                    _IndexTauxDataSet = p.DataStockIndex;
                }
                else if (p.UID == _BaseUID)
                {
                    _IndexBasesTVADataSet = p.DataStockIndex;
                }

                if (_IndexBasesTVADataSet >= 0 && _IndexTauxDataSet >= 0)
                    break;
            }
            // The matched position plus one is compared with line levels, so the first entry of
            // LevelsDesc matches lines whose Level is 1. If the reset UID is not found the index
            // stays at -1 and no line opens a dictionary.
            int i = 0;
            foreach (LevelParameter l in Args.ReportDataSet.Report.LevelsDesc)
            {
                if (l.UID == _ResetUID)
                {
                    _IndexResetDataSetLevel = i + 1;
                    break;
                }
                i++;
            }


            // Nothing is collected unless both the rate and the base columns were found.
            if (_IndexBasesTVADataSet >= 0 && _IndexTauxDataSet >= 0)
            {
                // This starting dictionary is never added to BasesTVA, so detail lines met before
                // the first reset-level line are not kept.
                TVA _TVA = new TVA();
                foreach (DataSetLine _Line in Args.ReportDataSet.Datas)
                {
                    // A reset-level line switches the current dictionary to the one for its key; a
                    // repeated key reuses the existing dictionary, so its amounts keep
                    // accumulating.
                    if (_Line.Level == _IndexResetDataSetLevel)
                    {
                        object _Key = GetKey(_Line);
                        if (BasesTVA.ContainsKey(_Key))
                        {
                            _TVA = BasesTVA[_Key];
                        }
                        else
                        {
                            _TVA = new TVA();
                            BasesTVA.Add(_Key, _TVA);
                        }
                    }

                    // Only lines at the deepest level (Level equal to the number of level
                    // definitions) with DetailLevel 0 are added.
                    if (_Line.Level == Args.ReportDataSet._LevelsDef.Length && _Line.DetailLevel == 0)
                    {
                        // Both values are converted before the dictionary is touched, so a line
                        // whose rate or base fails Convert.ToDecimal is skipped without changing
                        // any totals.
                        try
                        {
                            decimal _IndTaux =Convert.ToDecimal( _Line.ColumnsDatas[_IndexTauxDataSet]);
                            if (_TVA.ContainsKey(_IndTaux))
                            {
                                _TVA[_IndTaux] += Convert.ToDecimal(_Line.ColumnsDatas[_IndexBasesTVADataSet]);
                            }
                            else
                            {
                                _TVA.Add(_IndTaux, Convert.ToDecimal(_Line.ColumnsDatas[_IndexBasesTVADataSet]));
                            }
                        }
                        catch
                        {
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Rate key (1 + rate) mapped to the summed base amounts for that rate.
        /// </summary>
        public class TVA : Dictionary<decimal, decimal>
        {
            public TVA() : base() { }
        }

        /// <summary>
        /// Renders the block for the key that GetKey builds from the given line.
        /// </summary>
        public double Render(double hPosition, double vPosition, DataSetLine KeyLine, XGraphics Renderer, PrintableFormater Formater, bool Simulate, IParamsValues UserParams)
        {
            return Render(hPosition, vPosition, GetKey(KeyLine), Renderer, Formater,Simulate,UserParams);
        }

        /// <summary>
        /// Returns the height the block takes, computed the same way whether or not Simulate is
        /// set. A null or unknown key draws nothing and returns 0.
        /// </summary>
        public double Render(double hPosition, double vPosition, object Key, XGraphics Renderer, PrintableFormater Formater,bool Simulate, IParamsValues UserParams)
        {
            double _res = 0;

            try
            {

                if (Key != null)
                {
                    // The title uses the column-header font, the total label uses the first
                    // level's font, the rate rows use the last level's font, and a bold font is
                    // used for measuring widths and for the total amount.
                    PrintableFontStyle.FontData _TTitreFont = Formater.Styles.GetFont(Formater.Styles.ColumnHeaders.FontModifier);
                    PrintableFontStyle.FontData _TDetailFont = Formater.Styles.GetFont(Formater.Styles.Levels[0].Normal.FontModifier);
                    PrintableFontStyle.FontData _TDetailFontsubTVAFont = Formater.Styles.GetFont(Formater.Styles.Levels[Formater.Styles.Levels.Length - 1].Normal.FontModifier);
                    PrintableFontStyle.FontData _TDetailFontBoldGF = Formater.Styles.GetFont(new PFontModifier(XFontStyle.Bold));

                    TVA _TVA = null;
                    if (BasesTVA.ContainsKey(Key))
                    {
                        _TVA = BasesTVA[Key];
                    }

                    if (_TVA != null)
                    {
                        // Height = 3 vertical gaps + title and header rows at 1.4 line heights
                        // each + the total row at 1.2 detail line heights + one rate-font line per
                        // rate.
                        _res += Formater.Styles.VConvSpace * 3
                                + (_TTitreFont.BaseLineHeight(Renderer) * 1.4) * 2
                                + _TDetailFont.BaseLineHeight(Renderer) * 1.2
                                + _TDetailFontsubTVAFont.BaseLineHeight(Renderer) * _TVA.Count;
                        if (!Simulate)
                        {
                            // Everything below only draws; the returned height is already fixed
                            // above.
                            vPosition += Formater.Styles.VConvSpace;

                            XRect[] _TRect = new XRect[3];
                            // The rate label is translated for the render culture. Base and amount
                            // use numeric formatting with the decimal count from the user
                            // parameters.
                            string _LFormatTaux = LoadPack.Translate(this.Formater.RenderCulture, "Taux à {0:p2}");
                            string _LFormatBaseTVA = "{0:n" + UserParams.LocalComportement.TailleDecimal + "}";
                            string _LFormatTVA = "{0:n" + UserParams.LocalComportement.TailleDecimal + "}";

                            int _TRectIndex = 0;
                            double _WMax;

                            _WMax = 0;
                            // The rate column width is the widest measured rate text plus 4
                            // horizontal spacings. Each of the three rectangles starts one spacing
                            // to the right of the previous one.
                            foreach (KeyValuePair<decimal, decimal> p in _TVA)
                            {
                                double _Measure = Renderer.MeasureString(string.Format(_LFormatTaux, p.Key), _TDetailFontBoldGF.Font).Width;
                                if (_Measure > _WMax)
                                    _WMax = _Measure;
                            }

                            _TRect[_TRectIndex] = new XRect(hPosition, vPosition, _WMax + 4 * Formater.Styles.HConvSpace, _TTitreFont.BaseLineHeight(Renderer) * 1.4);
                            hPosition += _TRect[_TRectIndex].Width + Formater.Styles.HConvSpace;
                            _TRectIndex++;


                            _WMax = 0;
                            foreach (KeyValuePair<decimal, decimal> p in _TVA)
                            {
                                double _Measure = Renderer.MeasureString(string.Format(_LFormatBaseTVA, p.Value), _TDetailFontBoldGF.Font).Width;
                                if (_Measure > _WMax)
                                    _WMax = _Measure;
                            }
                            // The base and amount columns get an extra half of their widest
                            // measured text.
                            _TRect[_TRectIndex] = new XRect(hPosition, vPosition, _WMax + _WMax/2 + 4 * Formater.Styles.HConvSpace, _TTitreFont.BaseLineHeight(Renderer) * 1.4);
                            hPosition += _TRect[_TRectIndex].Width + Formater.Styles.HConvSpace;
                            _TRectIndex++;

                            _WMax = 0;
                            foreach (KeyValuePair<decimal, decimal> p in _TVA)
                            {
                                double _Measure = Renderer.MeasureString(string.Format(_LFormatTVA, (p.Key * p.Value - p.Value)), _TDetailFontBoldGF.Font).Width;
                                if (_Measure > _WMax)
                                    _WMax = _Measure;
                            }
                            _TRect[_TRectIndex] = new XRect(hPosition, vPosition, _WMax + _WMax/2 + 4 * Formater.Styles.HConvSpace, _TTitreFont.BaseLineHeight(Renderer) * 1.4);
                            hPosition += _TRect[_TRectIndex].Width + Formater.Styles.HConvSpace;
                            _TRectIndex++;

                            // The title box spans from the left of the first column to the right
                            // edge of the last one.
                            XRect _TitleRect = new XRect(_TRect[0].Left, vPosition, _TRect[_TRect.Length - 1].Left + _TRect[_TRect.Length - 1].Width - _TRect[0].Left, _TTitreFont.BaseLineHeight(Renderer) * 1.4);
                            if (Formater.Styles.ColumnHeaders.BrushBackground != null)
                                Renderer.DrawRectangle(Formater.Styles.ColumnHeaders.BrushBackground, _TitleRect);
                            Renderer.DrawRectangle(Formater.Styles.PenFat, _TitleRect);

                            // When the header foreground brush is null, the default background
                            // brush is used for the text.
                            AdvancedGfxDrawString.DrawText(Renderer,
                                                            LoadPack.Translate(this.Formater.RenderCulture, "Détails Taxes"),
                                                            _TitleRect,
                                                            _TTitreFont.Font,
                                                            (Formater.Styles.ColumnHeaders.BrushForeground == null) ? Formater.Styles.DefaultStyle.BrushBackground : Formater.Styles.ColumnHeaders.BrushForeground,
                                                            Formater.Styles.ColumnHeaders.StringFormat, DrawTextOptions.None);

                            vPosition += _TitleRect.Height + Formater.Styles.HConvSpace;

                            // The header row reuses the three column rectangles, moved down to the
                            // current position.
                            for (int i = 0; i < _TRect.Length; i++)
                            {
                                _TRect[i].Y = vPosition;
                                if (Formater.Styles.SubColumnHeaders.BrushBackground != null)
                                    Renderer.DrawRectangle(Formater.Styles.SubColumnHeaders.BrushBackground, _TRect[i]);
                                Renderer.DrawRectangle(Formater.Styles.PenFat, _TRect[i]);

                                string _TLabel = "-";
                                switch (i)
                                {
                                    case 0:
                                        _TLabel = LoadPack.Translate(this.Formater.RenderCulture, "Taux");
                                        break;
                                    case 1:
                                        _TLabel = LoadPack.Translate(this.Formater.RenderCulture, "Base");
                                        break;
                                    default:
                                        _TLabel = LoadPack.Translate(this.Formater.RenderCulture, "Montant");
                                        break;
                                }
                                AdvancedGfxDrawString.DrawText(Renderer,
                                                                _TLabel,
                                                                _TRect[i],
                                                                _TTitreFont.Font,
                                                                (Formater.Styles.SubColumnHeaders.BrushForeground == null) ? Formater.Styles.DefaultStyle.BrushBackground : Formater.Styles.SubColumnHeaders.BrushForeground,
                                                                Formater.Styles.SubColumnHeaders.StringFormat, DrawTextOptions.None);
                            }
                            vPosition += _TRect[0].Height + Formater.Styles.VConvSpace;

                            XStringFormat _DetailStringFormat = new XStringFormat();
                            _DetailStringFormat.Alignment = XStringAlignment.Far;
                            _DetailStringFormat.LineAlignment = XLineAlignment.Center;

                            double _InitialVPosition = vPosition;

                            decimal _TotalTva = 0;

                            // When an alternate brush is set, every second rate row gets it as a
                            // background across the full title width.
                            bool _BackgroundSwitch = false;
                            foreach (KeyValuePair<decimal, decimal> p in _TVA)
                            {
                                if (_BackgroundSwitch && Formater.Styles.BrushAlternativeBackgroundColor != null)
                                {
                                    Renderer.DrawRectangle(Formater.Styles.BrushAlternativeBackgroundColor, new XRect(_TitleRect.X, vPosition, _TitleRect.Width, _TDetailFontsubTVAFont.BaseLineHeight(Renderer)));
                                }
                                _BackgroundSwitch = !_BackgroundSwitch;

                                // Reset for each rate, so it ends up holding only this rate's tax,
                                // which is then added to _TotalTva.
                                decimal _TVASubTotal = 0;
                                for (int i = 0; i < _TRect.Length; i++)
                                {
                                    string _TDetail = "-";
                                    switch (i)
                                    {
                                        case 0:
                                            // Shows key − 1 as a percentage with two decimals, so
                                            // a key of 1.2 shows 0.2 as a percent.
                                            _TDetail = string.Format(_LFormatTaux, p.Key - 1);
                                            _DetailStringFormat.Alignment = XStringAlignment.Near;
                                            break;
                                        case 1:
                                            _TDetail = string.Format(_LFormatBaseTVA, p.Value);
                                            _DetailStringFormat.Alignment = XStringAlignment.Far;
                                            break;
                                        case 2:
                                            // Tax for this rate is key × base − base, so 1.2 × 100
                                            // − 100 = 20.
                                            _TVASubTotal += p.Key * p.Value - p.Value;
                                            _TDetail = string.Format(_LFormatTVA, _TVASubTotal);
                                            _DetailStringFormat.Alignment = XStringAlignment.Far;
                                            break;
                                    }
                                    // The rectangles keep their X and width but take one rate-font
                                    // line height per row.
                                    _TRect[i].Y = vPosition;
                                    _TRect[i].Height = _TDetailFontsubTVAFont.BaseLineHeight(Renderer);
                                    PrintableFormater.AdvancedDrawString(Formater.Styles,
                                                                        Renderer,
                                                                        _TDetail,
                                                                        _TDetailFontsubTVAFont.Font,
                                                                        Formater.Styles.DefaultStyle.BrushForeground,
                                                                        _TRect[i],
                                                                        _DetailStringFormat);

                                }
                                _TotalTva += _TVASubTotal;
                                vPosition += _TDetailFontsubTVAFont.BaseLineHeight(Renderer);
                            }
                            // Starts at 1, so vertical separators are drawn only to the left of
                            // the base and amount columns, spanning all rate rows.
                            for (int i = 1; i < _TRect.Length; i++)
                            {
                                double _StartLeft = _TRect[i].X - Formater.Styles.HConvSpace / 2;
                                Renderer.DrawLine(Formater.Styles.PenSeparator, _StartLeft, _InitialVPosition, _StartLeft, vPosition);
                            }
                            vPosition += Formater.Styles.VConvSpace;


                            // The total label box is the title width minus the last column and its
                            // gap, which puts the total amount under the amount column.
                            int _TotalTVARectIndex = _TRect.Length - 1;
                            _TitleRect.Y = vPosition;
                            _TitleRect.Height = _TDetailFont.BaseLineHeight(Renderer) * 1.2;
                            _TitleRect.Width = _TitleRect.Width - (_TRect[_TotalTVARectIndex].Width + Formater.Styles.HConvSpace);

                            if (Formater.Styles.ColumnHeaders.BrushBackground != null)
                                Renderer.DrawRectangle(Formater.Styles.ColumnHeaders.BrushBackground, _TitleRect);
                            Renderer.DrawRectangle(Formater.Styles.PenFat, _TitleRect);

                            PrintableFormater.AdvancedDrawString(Formater.Styles,
                                                                Renderer,
                                                                LoadPack.Translate(this.Formater.RenderCulture, "Total Taxes"),
                                                                _TTitreFont.Font,
                                                                Formater.Styles.ColumnHeaders.BrushForeground,
                                                                _TitleRect,
                                                                Formater.Styles.ColumnHeaders.StringFormat);

                            // The last column rectangle is moved to the total row.
                            // _DetailStringFormat still has the Far alignment set for the amount
                            // cells, so the total is right-aligned.
                            _TRect[_TotalTVARectIndex].Y = vPosition;
                            _TRect[_TotalTVARectIndex].Height = _TitleRect.Height;
                            Renderer.DrawRectangle(Formater.Styles.PenFat, _TRect[_TotalTVARectIndex]);
                            PrintableFormater.AdvancedDrawString(Formater.Styles,
                                                                Renderer,
                                                                string.Format(_LFormatTVA, _TotalTva),
                                                                _TDetailFontBoldGF.Font,
                                                                Formater.Styles.DefaultStyle.BrushForeground,
                                                                _TRect[_TotalTVARectIndex],
                                                                _DetailStringFormat);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a new exception with a translated message and the
                // original as its inner exception.
                throw new Exception(LoadPack.Translate("Une erreur s'est produite lors du calcul du talon de TVA"), ex);
            }
            return _res;
        }
    }
}
