/*
 * Renders a printable formatter's pages into a PDF with PdfSharp. Every Render overload ends in
 * the stream version. That version fills the document metadata, then loops: it adds a page, sizes
 * and orients it, and lets the formatter draw on it until RenderPage reports the last page. It
 * then saves or signs the document to the stream. When the formatter is a PrintableFormater, its
 * total-line event builds a bookmark tree by level in _LastOutlinesByLevel, linked to the page
 * being rendered. AutoDetectPageSize can be called beforehand to take the page dimensions from
 * printer settings.
 */
using System;
using System.Drawing.Printing;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using VReport.ReportDatas;

namespace VReport.Renderer
{
    public class PDF : IRenderer
    {
        /// <summary>
        /// Constructeur de la classe
        /// </summary>
        /// <param name="Formater"></param>
        public PDF(Formaters.IPrintableFormater Formater)
        {
            _Formater = Formater;
        }

        /// <summary>
        /// permet de selectionner le type de page manuellement
        /// </summary>
        public PdfSharp.PageSize PageType = PdfSharp.PageSize.A4;

        /// <summary>
        /// Le formater auquel est attaché le renderer
        /// </summary>
        private Formaters.IPrintableFormater _Formater;

        /// <summary> Rendre le document en PDF</summary>
        /// <param name="userParams"></param>
        /// <param name="Filename">Le nom du fichier de destination</param>
        /// <param name="Titre">Le titre du document</param>
        /// <param name="SignerPDF">Voulez vous que le PDF soit signé</param>
        public void Render(TemplateObjet.ParamsControl.IParamsValues userParams, string Filename, string Titre = "", bool SignerPDF = false)
        {
            Render(null, userParams, Filename, Titre, SignerPDF);
        }

        /// <summary> Rendre le document en PDF</summary>
        /// <param name="userParams"></param>
        /// <param name="WriteStream">Le flux sur lequel se verse le fichier</param>
        /// <param name="Titre">Le titre du document</param>
        /// <param name="SignerPDF">Voulez vous que le PDF soit signé</param>
        public void Render(TemplateObjet.ParamsControl.IParamsValues userParams, System.IO.Stream WriteStream, string Titre = "", bool SignerPDF = false)
        {
            Render(null, userParams, WriteStream, Titre, SignerPDF);
        }

        /// <summary> Rendre le document en PDF</summary>
        /// <param name="SaveTraitment"></param>
        /// <param name="userParams"></param>
        /// <param name="Filename">Le nom du fichier de destination</param>
        /// <param name="Titre">Le titre du document</param>
        /// <param name="SignerPDF">Voulez vous que le PDF soit signé</param>
        public void Render(TemplateObjet.ProgressTraitment SaveTraitment, TemplateObjet.ParamsControl.IParamsValues userParams, string Filename, string Titre = "", bool SignerPDF = false)
        {
            // The stream is closed in finally even when rendering throws, so a partly written file
            // can remain.
            System.IO.Stream WriteStream = System.IO.File.Create(Filename);
            try
            {
                Render(SaveTraitment, userParams, WriteStream, Titre, SignerPDF);
            }
            finally
            {
                WriteStream.Close();
            }
        }

        /// <summary>
        /// PaperSize dimensions are in hundredths of an inch. They are converted to points and
        /// stored in PageWidth and PageHeight before the search, and Render uses those whenever
        /// PageType ends as Undefined.
        /// </summary>
        public void AutoDetectPageSize(System.Drawing.Printing.PageSettings Settings)
        {
            System.Drawing.Size PageSize = new System.Drawing.Size(
                (int)XUnit.FromInch(Settings.PaperSize.Width / 100.0).Point,
                (int)XUnit.FromInch(Settings.PaperSize.Height / 100.0).Point);
            PageWidth = XUnit.FromPoint(PageSize.Width);
            PageHeight = XUnit.FromPoint(PageSize.Height);
            // A size counts as a match when both of its dimensions fall within 5 points of the
            // paper, and the first match ends the search.
            int Delta = 5;
            foreach (PdfSharp.PageSize Item in Enum.GetValues(typeof(PdfSharp.PageSize)))
            {
                // Any exception from the size lookup is ignored, and the search continues with the
                // next value.
                try
                {
                    if (Item == PdfSharp.PageSize.Undefined)
                    {
                        PdfSharp.Drawing.XSize ItemSize = PdfSharp.PageSizeConverter.ToSize(Item);
                        if (PageSize.Width >= ItemSize.Width - Delta && PageSize.Width <= ItemSize.Width + Delta
                            && PageSize.Height >= ItemSize.Height - Delta && PageSize.Height <= ItemSize.Height + Delta)
                        {
                            PageType = Item;
                            return;
                        }
                    }
                }
                catch
                {
                }
            }
            PageType = PdfSharp.PageSize.Undefined;
        }

        /// <summary> Rendre le document en PDF</summary>
        /// <param name="SaveTraitment"></param>
        /// <param name="userParams"></param>
        /// <param name="WriteStream">Le flux sur lequel se verse le fichier</param>
        /// <param name="Titre">Le titre du document</param>
        /// <param name="SignerPDF">Voulez vous que le PDF soit signé</param>
        public void Render(TemplateObjet.ProgressTraitment SaveTraitment, TemplateObjet.ParamsControl.IParamsValues userParams, System.IO.Stream WriteStream, string Titre = "", bool SignerPDF = false)
        {
            PdfDocument Document = new PdfDocument();
            Document.Info.Author = TemplateObjet.API.FormatString.StylePrenom(userParams.Username);
            Document.Info.CreationDate = DateTime.Now;
            Document.Info.Creator = LoadResources.LoadPack.ProductName + " " + LoadResources.LoadPack.ProductVersionToString();
            // A null or empty title falls back to the formatter's name.
            if (Titre != null && Titre != "")
            {
                Document.Info.Title = Titre;
            }
            else
            {
                Document.Info.Title = _Formater.GetName(null);
            }
            Document.Info.Subject = _Formater.GetSubName(null);
            Document.Language = _Formater.GetRenderCulture().EnglishName;

            Document.Options.CompressContentStreams = true;
            // Reset on every render so that outlines from an earlier document are not reused. The
            // array has one slot per level, plus slot 0 for the root.
            _LastOutlinesByLevel = null;
            Formaters.PrintableFormater SpecificFormater = _Formater as global::VReport.Formaters.PrintableFormater;
            if (SpecificFormater != null)
            {
                _LastOutlinesByLevel = new PdfOutline[SpecificFormater.BaseReport.LevelsDesc.Count + 1];
            }
            try
            {
                // The handler is attached only when outlines are tracked, and finally removes it,
                // so repeated renders do not stack handlers.
                if (_LastOutlinesByLevel != null)
                    SpecificFormater.RenderNewTotalLine += new Formaters.PrintableFormater.RenderNewTotalLineEventHandler(_Formater_RenderNewTotalLine);
                _Formater.BeginRender();
                bool Terminated;
                do
                {
                    if (SaveTraitment != null)
                    {
                        // When a progress object is given, this is called before every page.
                        SaveTraitment.CancelCheck();
                    }
                    PdfPage Page = Document.AddPage();
                    _CurrentRenderingPage = Page;
                    // Undefined means using PageWidth and PageHeight directly, which
                    // AutoDetectPageSize sets.
                    if (PageType == PdfSharp.PageSize.Undefined)
                    {
                        Page.Width = PageWidth;
                        Page.Height = PageHeight;
                    }
                    else
                    {
                        Page.Size = PageType;
                    }
                    // A report option "landscape" above 0 turns every page to landscape; otherwise
                    // pages are portrait.
                    if (Convert.ToInt32(_Formater.GetReportOption("landscape", 0)) > 0)
                    {
                        Page.Orientation = PageOrientation.Landscape;
                    }
                    else
                    {
                        Page.Orientation = PageOrientation.Portrait;
                    }
                    // The root bookmark is created once, on the first page, and serves as parent
                    // for the level-1 outlines.
                    if (_LastOutlinesByLevel != null && _LastOutlinesByLevel[0] == null)
                    {
                        _LastOutlinesByLevel[0] = new PdfOutline(LoadResources.LoadPack.Translate("Total général"), Page);
                        _LastOutlinesByLevel[0].Style = PdfOutlineStyle.BoldItalic;
                        Document.Outlines.Add(_LastOutlinesByLevel[0]);
                    }
                    XGraphics graph = XGraphics.FromPdfPage(Page, XGraphicsUnit.Point);

                    graph.SmoothingMode = XSmoothingMode.HighQuality;
                    // RenderOn binds the formatter to this page's graphics before RenderPage
                    // draws. RenderPage(false) returns true on the last page, which ends the loop.
                    _Formater.RenderOn(graph);
                    Terminated = _Formater.RenderPage(false);
                    graph.Dispose();
                } while (!Terminated);
                _Formater.EndRender();
                // Either the signing helper or Save writes the finished document to WriteStream.
                if (SignerPDF)
                    logger.Chiffrement.ZalvarenSigneXML.SignePDF(Document, WriteStream);
                else
                    Document.Save(WriteStream);
            }
            finally
            {
                if (_LastOutlinesByLevel != null)
                    SpecificFormater.RenderNewTotalLine -= new Formaters.PrintableFormater.RenderNewTotalLineEventHandler(_Formater_RenderNewTotalLine);
                Document = null;
                _CurrentRenderingPage = null;
            }
        }

        private PdfOutline[] _LastOutlinesByLevel;

        /// <summary>
        /// Only total lines from level 1 up to _nbLevels get a bookmark, titled with the formatted
        /// key of that level and pointing at the page being rendered. The bookmark nests under the
        /// latest outline of the parent level and becomes the latest of its own level, so a level-2
        /// line goes under slot 1 and fills slot 2. If the parent slot is empty, the outline is not
        /// attached anywhere.
        /// </summary>
        void _Formater_RenderNewTotalLine(Formaters.PrintableFormater Source, DataSetLine ResultLine)
        {
            if (ResultLine.Level > 0 && ResultLine.Level != (ResultLine.Set._nbLevels + 1))
            {
                PdfOutline CurrentOutline = new PdfOutline(ResultLine.Set._LevelsDef[ResultLine.Level - 1].Format(ResultLine.Key).Text, _CurrentRenderingPage);
                if (ResultLine.Level == 1)
                    CurrentOutline.Style = PdfOutlineStyle.Bold;
                PdfOutline LastOutline = _LastOutlinesByLevel[ResultLine.Level - 1];
                if (LastOutline != null)
                {
                    LastOutline.Outlines.Add(CurrentOutline);
                    _LastOutlinesByLevel[ResultLine.Level] = CurrentOutline;
                }
            }
        }
        /// <summary>
        /// The page that new outlines point to; it is set for each page and cleared in finally.
        /// </summary>
        private PdfSharp.Pdf.PdfPage _CurrentRenderingPage = null;
        public XUnit PageHeight;
        public XUnit PageWidth;
    }
}
