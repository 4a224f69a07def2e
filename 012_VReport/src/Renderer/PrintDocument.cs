/*
 * Prints or previews a printable formatter through System.Drawing printing. The constructor builds
 * the Windows PrintDocument from the formatter's name, landscape option and margins, and
 * subscribes to its BeginPrint, PrintPage and EndPrint events. BeginPrint picks the page range,
 * from the current page for previews or from the printer settings, and starts the formatter. Each
 * PrintPage skips pages before the range, draws one page and, once the range ends, consumes the
 * remaining pages. EndPrint ends the formatter. A lock shared by every instance lets only one of
 * these handlers run at a time.
 */
using System;
using System.Drawing.Printing;
using PdfSharp;
using PdfSharp.Drawing;

namespace VReport.Renderer
{
    /// <summary>
    /// Permet d'imprimer sur un document
    /// </summary>	
    public class PrintDocument : IRenderer
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="Formater"></param>
        public PrintDocument(global::VReport.Formaters.IPrintableFormater Formater)
        {
            _Formater = Formater;

            // Création du document
            System.Drawing.Printing.PrintDocument Document = new System.Drawing.Printing.PrintDocument();
            Document.DocumentName = _Formater.GetName(LoadResources.LoadPack.CurrentCulture);

            Document.DefaultPageSettings.Landscape = (Convert.ToInt32(_Formater.GetReportOption("landscape", 0)) > 0);
            // Margins are converted to hundredths of an inch, the unit that System.Drawing page
            // settings use.
            Document.DefaultPageSettings.Margins = _Formater.Margins.ToCInchMargins();

            Document.OriginAtMargins = false;

            // Evenements spécifique surchargeable par les dérivants
            OnSetDefaultDocumentOptions(Document);

            // _Document must be assigned before the binding call, because the handlers are
            // attached to this field and not to the parameter.
            _Document = Document;

            // Création des evenements gérés par le VReport
            OnBindingPrintDocument(Document);
        }

        private global::VReport.Formaters.IPrintableFormater _Formater;
        /// <summary>
        /// Inclusive bounds of the pages to output; BeginPrint overwrites them for each job.
        /// </summary>
        protected int _EndPage = 32767;//le numéro de la dernière page
        public int InternalStartPage
        {
            get { return _StartPage; }
            set { _StartPage = value; }
        }
        public int InternalEndPage
        {
            get { return _EndPage; }
            set { _EndPage = value; }
        }
        protected int _StartPage = 0;
        /// <summary>
        /// -1 means there is no current page, in which case previews show every page.
        /// </summary>
        protected int _CurrentPage = -1;
        public int CurrentPage
        {
            get { return _CurrentPage; }
            set { _CurrentPage = value; }
        }
        protected int _NbCurrentPages = 1;
        public int NbCurrentPages
        {
            get { return _NbCurrentPages; }
            set { _NbCurrentPages = value; }
        }
        protected System.Drawing.Printing.PrintDocument _Document;
        protected System.Drawing.Printing.PrintPageEventArgs _CurrentContext;
        private PrintAction _CurrentPrintAction = PrintAction.PrintToPreview;

        public System.Drawing.Printing.PrintDocument WindowsDocument
        {
            get { return _Document; }
        }

        public global::VReport.Formaters.IPrintableFormater Formater
        {
            get { return _Formater; }
        }

        /// <summary>
        /// Evenement pour surcharge de certaines valeurs du document
        /// </summary>
        /// <param name="Document"></param>
        protected void OnSetDefaultDocumentOptions(System.Drawing.Printing.PrintDocument Document)
        {
        }

        /// <summary>
        /// Appelé au démarrage de chaque page
        /// </summary>
        /// <param name="e"></param>
        protected void OnBeginPage(System.Drawing.Printing.PrintPageEventArgs e)
        {
        }

        /// <summary>
        /// Appelé à la fin de chaque page
        /// </summary>
        protected void OnEndPage()
        {
        }

        protected void OnBindingPrintDocument(System.Drawing.Printing.PrintDocument document)
        {
            _Document.BeginPrint += new System.Drawing.Printing.PrintEventHandler(OnDocumentBeginPrint);
            _Document.EndPrint += new System.Drawing.Printing.PrintEventHandler(OnDocumentEndPrint);
            _Document.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(OnDocumentPrintPage);
        }

        public void OnDocumentBeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Recorded so that PrintPage can tell real printing from preview when it sets the hard
            // margins.
            _CurrentPrintAction = e.PrintAction;
            lock (_OneRenderAtATime)
            {
                // A preview starts at the current page and shows NbCurrentPages pages, so
                // CurrentPage 3 with 2 pages gives pages 3 to 4.
                if (_Document.PrintController.IsPreview)//si c'est une prévisualisation, la pagination est àpd de la page courante
                {
                    if (_CurrentPage >= 0)
                    {
                        _StartPage = _CurrentPage;
                        _EndPage = _CurrentPage + _NbCurrentPages - 1;
                    }
                    else
                    {
                        _StartPage = 0;
                        _EndPage = int.MaxValue;
                    }
                }
                else
                {

                    // Real printing follows the dialog's range. Any other PrintRange value, such
                    // as Selection, leaves the previous bounds in place.
                    switch (_Document.PrinterSettings.PrintRange)
                    {
                        case PrintRange.AllPages:
                            _StartPage = 0;
                            _EndPage = int.MaxValue;
                            break;
                        case PrintRange.CurrentPage:
                            _StartPage = _CurrentPage;
                            _EndPage = _CurrentPage;
                            break;
                        case PrintRange.SomePages:
                            _StartPage = _Document.PrinterSettings.FromPage;
                            _EndPage = _Document.PrinterSettings.ToPage;
                            break;
                    }
                }
                // An empty formatter is neither begun nor ended, and PrintPage outputs nothing for
                // it.
                if (!_Formater.IsEmpty)
                {
                    _Formater.BeginRender();
                }
            }
        }
        public void OnDocumentEndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            lock (_OneRenderAtATime)
            {
                if (!_Formater.IsEmpty)
                {
                    _Formater.EndRender();
                }
            }
        }

        /// <summary>
        /// Static, so every PrintDocument instance shares this one lock and only one formatter
        /// renders at a time across them.
        /// </summary>
        private static object _OneRenderAtATime = new object();

        public void OnDocumentPrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            lock (_OneRenderAtATime)
            {
                // An empty formatter ends the job on the first page callback.
                if (_Formater.IsEmpty)
                {
                    e.HasMorePages = false;
                    return;
                }
                try
                {
                    _CurrentContext = e;
                    //l'unite de mesure est le "point" (c'est la seule coherente entre toutes les unités de Wind
                    e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Point;

                    // Impression de chaque page
                    XSize pagesize = new XSize(XUnit.FromInch(e.PageBounds.Width / 100.0).Point, XUnit.FromInch(e.PageBounds.Height / 100.0).Point);
                    // The printer's hard margins, converted from hundredths of an inch to points,
                    // go to the formatter only for real printing; previews and other actions use
                    // 0.
                    if (_CurrentPrintAction == PrintAction.PrintToPrinter)
                    {
                        _Formater.HardPosX = XUnit.FromInch(_Document.DefaultPageSettings.HardMarginX / 100.0).Point;
                        _Formater.HardPosY = XUnit.FromInch(_Document.DefaultPageSettings.HardMarginY / 100.0).Point;
                    }
                    else
                    {
                        _Formater.HardPosX = 0;
                        _Formater.HardPosY = 0;
                    }
                    
                        using (XGraphics g = XGraphics.FromGraphics(e.Graphics, pagesize, XGraphicsUnit.Point))
                        {
                            g.PageOrigin = new XPoint(0, 0);
                            g.SmoothingMode = XSmoothingMode.HighQuality;
                            _CurrentContext.Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                            _CurrentContext.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            _CurrentContext.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            OnBeginPage(e);

                            e.HasMorePages = true;
                            // This must come before any RenderPage call on this page.
                            _Formater.RenderOn(g);//initialise avec les variables et permet aussi de les ignorer
                            //d'abord on itere les pages inutiles à l'affichage/impression
                            while (_Formater.NoPage < _StartPage - 1 && e.HasMorePages)
                            {
                                // Pages before the range are run through with RenderPage(true)
                                // while NoPage is below _StartPage - 1 and pages remain.
                                e.HasMorePages = !_Formater.RenderPage(true);
                            }
                            // Draws one page. RenderPage returns true when that page was the last.
                            e.HasMorePages = !_Formater.RenderPage(false);
                            OnEndPage();
                            //si la page limite est arrivée on annule la suite
                            if (_Formater.NoPage >= _EndPage)
                            {
                                // Past _EndPage, the remaining pages are run through in skip mode
                                // until none are left, so HasMorePages ends false and the job
                                // stops.
                                while (e.HasMorePages)
                                {
                                    e.HasMorePages = !_Formater.RenderPage(true);
                                }
                            }
                        }
                }
                catch (Exception Ex)
                {
                    // Any error is logged and stops the job, instead of escaping from the print
                    // event.
                    logger.ULog.AppLog.Error(Ex);
                    e.HasMorePages = false;
                }
            }
        }
    }
}
