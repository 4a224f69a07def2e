/*
 * Lays out labels on pages row by row, left to right and top to bottom, from a
 * PlancheEtiquettesDataSet. BeginRender rewinds the dataset's cursor, then RenderPage runs once
 * per page: it peeks each label with Read, draws it, and advances with Next, so a label that does
 * not fit is read again at the top of the next page. A group change can end a page early, through
 * a pending separator or, without one, through a new page-break value. Listing mode prints one
 * copy per line, and Simulate walks the same path without drawing to count pages.
 */
using System;
using System.Collections.Generic;
using VReport.Configuration;
using VReport.ReportDatas;
using PdfSharp.Drawing;
using VReport.Utilitaires;
using VReport.Globals;
using VReport.Constantes;
using logger;
using System.IO;
using VReport.Formaters.PrintableUtils;
using VReport.Formaters;

namespace VReport.Etiquette
{
    public class PlancheEtiquettesFormater : PrintableFormater
    {
        /// <summary>
        /// Number of label cells skipped at the start of page 1, so a partly used sheet can be
        /// reused; 2 shifts the first label by two cell widths.
        /// </summary>
        public int DecalageColumn;
        /// <summary>
        /// Number of label rows skipped, on page 1 only.
        /// </summary>
        public int DecalageLine;
        /// <summary>
        /// Running label number across all pages, reset by BeginRender and stored in each placed
        /// label's data.
        /// </summary>
        private int _NoCurrentEtiquette;

        public int NoCurrentEtiquette { get { return _NoCurrentEtiquette; } }

        /// <summary>
        /// Images collected by Etiquette.Render, keyed by file name; DeleteTempImages deletes these
        /// files once the last page is done.
        /// </summary>
        private Dictionary<String, System.Drawing.Image> _ImageBuffer = new Dictionary<string, System.Drawing.Image>();
        /// <summary>
        /// Set when a separator arrives after a label on the current page; the page then ends
        /// before the next cell is placed.
        /// </summary>
        private Boolean _PageBreak;
        /// <summary>
        /// When true, a page number is drawn at the bottom right, except when simulating or in
        /// listing mode.
        /// </summary>
        private Boolean _Pagination;

        public Boolean Pagination
        {
            get { return _Pagination; }
            set { _Pagination = value; }
        }

        public PlancheEtiquettesFormater()
        {
        }

        public override String ToString()
        {
            return LoadResources.LoadPack.Translate("Planche d'étiquettes");
        }

        public PlancheEtiquettesDataSet ResultDataSet { get { return this.ReportDataSet as PlancheEtiquettesDataSet; } }

        /// <summary>
        /// Only effective together with CanDoListingMode, since RenderPage passes both combined as
        /// ignoreQty to Next.
        /// </summary>
        public bool ListingMode;
        public bool CanDoListingMode;

        public override bool SupportReportOption(string optionName)
        {
            switch (optionName)
            {
                case "listing-mode":
                    return true;
            }
            return base.SupportReportOption(optionName);
        }

        public override object GetReportOption(string optionName, object defaultValue)
        {
            switch (optionName)
            {
                case "listing-mode":
                    // Reported as 1 or 0; SetReportOption treats any non-zero value as enabled.
                    return CanDoListingMode ? 1 : 0;
            }
            return base.GetReportOption(optionName, defaultValue);
        }

        public override void SetReportOption(string optionName, object value)
        {
            switch (optionName)
            {
                case "listing-mode":
                    CanDoListingMode = (Convert.ToInt32(value) != 0);
                    break;
                default:
                    base.SetReportOption(optionName, value);
                    break;
            }
        }

        public override void BeginRender()
        {
            _NoCurrentEtiquette = 0;

            PlancheEtiquettesDataSet dataset = this.ReportDataSet as PlancheEtiquettesDataSet;
            // Rewinds so each rendering starts again from the first line.
            dataset.Rewind();
            dataset.BeginRender();

            // Clears any pending separator and the page-break value left by a previous rendering.
            _LastRupture = null;
            _LastRef = "";

            base.BeginRender();
        }
        public override void EndRender()
        {
            (this.ReportDataSet as PlancheEtiquettesDataSet).EndRender();
            _LastRupture = null;

            base.EndRender();
        }

        public override bool RenderPage(bool Simulate)
        {
            PlancheEtiquettesDataSet dataset = this.ReportDataSet as PlancheEtiquettesDataSet;

            this._NbPages++;
            this._NoPage++;

            // Cell size in points: label size plus its left and right, or top and bottom, margins,
            // all given in millimetres.
            XSize EtiqSize = new XSize(
                XUnit.FromMillimeter(dataset.Etiquette.EtiquetteMargins.Left).Point + XUnit.FromMillimeter(dataset.Etiquette.EtiquetteMargins.Right).Point + XUnit.FromMillimeter(dataset.Etiquette.EtiquetteSize.Width).Point,
                XUnit.FromMillimeter(dataset.Etiquette.EtiquetteMargins.Top).Point + XUnit.FromMillimeter(dataset.Etiquette.EtiquetteMargins.Bottom).Point + XUnit.FromMillimeter(dataset.Etiquette.EtiquetteSize.Height).Point
                );
            ComputePageBounds(1);

            PlancheEtiquettesDataSet.CoupleEtiquetteData element;
            double currentX = PageBounds.X;
            double currentY = PageBounds.Y;

            if (!Simulate && _Pagination && !ListingMode)
            {
                XFont font = this.Styles.GetFont(new PFontModifier(this.Styles.BaseFont.Name)).Font;
                string SIdPage = String.Format("{0}", _NoPage);

                XStringFormat format = new XStringFormat();


                format.LineAlignment = XLineAlignment.Far;
                XSize idPageSize = this.Renderer.MeasureString(SIdPage, font);
                this.Renderer.DrawString(SIdPage, font, XBrushes.Black, PageBounds.Right - idPageSize.Width - XUnit.FromMillimeter(5).Inch * 100, PageBounds.Bottom - idPageSize.Height);
            }

            // The offsets apply on the first page only.
            if (_NoPage == 1)
            {
                currentX += DecalageColumn * EtiqSize.Width;
                currentY += DecalageLine * EtiqSize.Height;
            }

            XPen pen = new XPen(XColors.DarkGray, XUnit.FromMillimeter(.1f).Point);
            // Length of each arm of the corner cut marks.
            Double deltaCut = XUnit.FromMillimeter(5).Point;

            // Stays true until a label is placed on this page, so a group change at the top of a
            // page does not end it again.
            Boolean flagFirstLabel = true;
            // Read only peeks; the cursor moves in Next at the end of the loop, so returning false
            // mid-loop leaves the same label to open the next page.
            while ((element = dataset.Read()) != null)
            {
                // Any template other than the main one is the separator.
                if (element.Etiquette != dataset.Etiquette)
                {
                    if (dataset.PageBreakOn != "" && !flagFirstLabel)
                    {
                        _PageBreak = true;
                    }


                    // The separator is held and drawn in the cell just before the next label is
                    // placed.
                    _LastRupture = element;
                }
                else
                {

                    // With a page-break column and no separator, a new value starts a new page.
                    // _LastRef is updated before returning, so the same label does not break again
                    // on the next page.
                    if (dataset.PageBreakOn != "" && dataset._EtiquetteIntercalaire == null && _LastRef != element.Data.RuptureData)
                    {
                        _LastRef = element.Data.RuptureData;

                        if (flagFirstLabel == false)
                        {
                            _PageBreak = false;
                            return false;
                        }
                    }

                    // Labels with zero quantity are not drawn, but the cursor still moves past
                    // them.
                    if (element.Data.Qty > 0)
                    {
                        while (true)
                        {
                            // Ends the page so the pending separator and its label begin the next
                            // one.
                            if (_PageBreak)
                            {
                                _PageBreak = false;
                                return false;
                            }

                            // Wraps to a new row when the cell would pass the right edge by more
                            // than MargeErreurInPoint; if even the first cell of a row overflows,
                            // the label can never fit and rendering stops with an error.
                            if (currentX + EtiqSize.Width > PageBounds.X + PageBounds.Width + Etiquette.MargeErreurInPoint)
                            {
                                if (currentX == PageBounds.X)
                                {
                                    throw new Exception(LoadResources.LoadPack.Translate("L'étiquette ne tient pas dans le format de papier sélectionné. Merci de sélectionner un autre format."));
                                }

                                currentX = PageBounds.X;
                                currentY += EtiqSize.Height;
                                // No room for another row: the page ends and this label is read
                                // again on the next page.
                                if (currentY + EtiqSize.Height > PageBounds.Bottom) return false;
                            }

                            // A pending separator takes the current cell, then the loop checks
                            // space again for the label itself.
                            if (_LastRupture != null)
                            {
                                if (!Simulate)
                                    _LastRupture.Etiquette.Render(Renderer, currentX + XUnit.FromMillimeter(_LastRupture.Etiquette.EtiquetteMargins.Left).Point, currentY + XUnit.FromMillimeter(_LastRupture.Etiquette.EtiquetteMargins.Top).Point, _LastRupture.Data, false, ref _ImageBuffer);
                                _LastRupture = null;
                                currentX += EtiqSize.Width;
                                continue;
                            }

                            break;
                        }

                        // Numbered even when simulating, so numbers match between counting and
                        // drawing.
                        element.Data.NumeroEtiquette = ++_NoCurrentEtiquette;

                        // si Simulate = true on calcule pas, juste le nombre de pages
                        if (!Simulate)
                        {
                            element.Etiquette.Render(Renderer, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point, element.Data, false, ref _ImageBuffer);
                            // Each corner of the cell gets an L-shaped mark, both arms deltaCut
                            // long, pointing inward.
                            if (dataset.ShowMarquee)
                            {
                                XSize dset = EtiqSize;
                                Renderer.DrawLine(pen, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + 0, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + 0 + deltaCut, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point);
                                Renderer.DrawLine(pen, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + 0 + deltaCut);

                                Renderer.DrawLine(pen, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + dset.Width, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + dset.Width - deltaCut, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point);
                                Renderer.DrawLine(pen, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + dset.Width, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + dset.Width, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + deltaCut);

                                Renderer.DrawLine(pen, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + dset.Width, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + dset.Height, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + dset.Width - deltaCut, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + dset.Height);
                                Renderer.DrawLine(pen, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + dset.Width, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + dset.Height, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + dset.Width, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + dset.Height - deltaCut);

                                Renderer.DrawLine(pen, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + dset.Height, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point + deltaCut, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + dset.Height);
                                Renderer.DrawLine(pen, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + dset.Height, currentX + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Left).Point, currentY + XUnit.FromMillimeter(element.Etiquette.EtiquetteMargins.Top).Point + dset.Height - deltaCut);
                            }
                        }
                        currentX += EtiqSize.Width;

                        // From here on, a group change ends the page.
                        flagFirstLabel = false;
                    }
                }
                // il reste des étiquettes dans le dataset?
                if (!dataset.Next(this.ListingMode && CanDoListingMode))
                {
                    // No line remains: the temporary images are deleted and true tells the caller
                    // rendering is complete.
                    DeleteTempImages();
                    return true;
                }
            }

            // Read returned null, meaning every line has been used.
            return (element == null);
        }

        /// <summary>
        /// Files that cannot be deleted are left in place; the buffer is cleared either way.
        /// </summary>
        private void DeleteTempImages()
        {
            foreach (string fileName in _ImageBuffer.Keys)
                try
                {
                    System.IO.File.Delete(fileName);
                }
                catch
                {
                }
            _ImageBuffer.Clear();
        }

        /// <summary>
        /// Suggests listing mode only when the user parameter is on and the paper is at most 1.5
        /// times the label in both dimensions; pageSize is in hundredths of an inch. Example: a
        /// 100×50 mm label on 100×60 mm paper gives true (60 ≤ 75), on 210×297 mm paper false.
        /// </summary>
        public bool AutoDetectListingMode(System.Drawing.Size pageSize)
        {
            if (!Report.UserParams.GetBool("VReport_SpeedEtqListing"))
                return false;

            double PaperWidthInMM = XUnit.FromInch(pageSize.Width / 100d).Millimeter;
            double PaperHeightInMM = XUnit.FromInch(pageSize.Height / 100d).Millimeter;

            bool ret = false;
            if (ResultDataSet.Etiquette == null || (PaperWidthInMM > (ResultDataSet.Etiquette.EtiquetteSize.Width * 1.5)) || (PaperHeightInMM > (ResultDataSet.Etiquette.EtiquetteSize.Height * 1.5)))
                ret = false;
            else
                ret = true;

            ULog.AppLog.Debug("Etq size : {0:F0}x{1:F0}mm, Paper size: {2:F0}x{3:F0}mm, result auto listing = {4}", ResultDataSet.Etiquette.EtiquetteSize.Width, ResultDataSet.Etiquette.EtiquetteSize.Height, PaperWidthInMM, PaperHeightInMM, ret);

            return ret;
        }

        /// <summary>
        /// Returns the copy count of each label line in reading order, with a 1 inserted before a
        /// label preceded by a separator; a separator with no label after it is not counted. It
        /// uses its own line index and rewinds before and after, so the formater's cursor restarts
        /// at the first line.
        /// </summary>
        public List<int> CountListingPage()
        {
            List<int> result = new List<int>();

            PlancheEtiquettesDataSet.CoupleEtiquetteData element;
            PlancheEtiquettesDataSet dataset = this.ReportDataSet as PlancheEtiquettesDataSet;
            dataset.Rewind();

            int c = 0;
            EtiquetteData intercalaireData = null;
            while ((element = dataset.NextResult(ref c)) != null)
            {
                if (element.Etiquette == ResultDataSet._EtiquetteIntercalaire)
                {
                    intercalaireData = element.Data;
                }
                else
                {
                    if (intercalaireData != null)
                    {
                        result.Add(1);
                        intercalaireData = null;
                    }

                    result.Add(element.Data.Qty);
                }
            }
            dataset.Rewind();

            return result;
        }

        /// <summary>
        /// Pending separator label, or null; BeginRender and EndRender reset it.
        /// </summary>
        private PlancheEtiquettesDataSet.CoupleEtiquetteData _LastRupture = new PlancheEtiquettesDataSet.CoupleEtiquetteData();
        /// <summary>
        /// Page-break value of the last label seen, compared with each label's RuptureData.
        /// </summary>
        private String _LastRef = "";

        public override void Render(DataSet DataSet)
        {
            PlancheEtiquettesDataSet dataset = (PlancheEtiquettesDataSet)DataSet;
            // Page margins come from the template's sheet margins and are set before the base
            // rendering uses them.
            this.Margins = XMargins.FromMMMargin(dataset.Etiquette.PlancheMargins);

            base.Render(DataSet);
        }

        /// <summary>
        /// Exposes both offsets as integer settings in the preview, read and written directly on
        /// DecalageColumn and DecalageLine.
        /// </summary>
        protected override IEnumerable<ReportFormaterPreviewAction> ObtainPreviewActionsList()
        {
            ReportFormaterPreviewAction decColumn = new ReportFormaterPreviewAction(LoadResources.LoadPack.Translate("Décalage col."), ReportFormaterPreviewAction.TypeAction.Integer);
            decColumn.GetValueEvent += (Source, Args) =>
            {
                Args.Value = this.DecalageColumn;
            };
            decColumn.SetValueEvent += (Source, Args) =>
            {
                this.DecalageColumn = (Int32)Args.Value;
            };

            ReportFormaterPreviewAction decLine = new ReportFormaterPreviewAction(LoadResources.LoadPack.Translate("Décalage lig."), ReportFormaterPreviewAction.TypeAction.Integer);
            decLine.GetValueEvent += (Source, Args) =>
            {
                Args.Value = this.DecalageLine;
            };
            decLine.SetValueEvent += (Source, Args) =>
            {
                this.DecalageLine = (Int32)Args.Value;
            };

            return new ReportFormaterPreviewAction[]
            {
                decColumn,
                decLine,
            };
        }


    }
}
