/*
 * Holds the settings of a scheduled analysis: draw options, filters, page format and the outgoing
 * message. Assigning a CronArgsReport to ReportOptions copies its settings into the flat fields
 * and builds MsgOut through MsgSanitizer, which supplies the default body, subject and attachment
 * name. At render time, AdvFormat sets the PDF page geometry and ApplyOptions adds the draw flags
 * to a report, both from the fields the setter fills.
 */
using Filters.Data;
using LoadResources;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Utilitaire.TacheCron;
using System.ComponentModel;
using System.Text;
using TemplateObjet;
using VReport;
using VReport.Configuration;
using VReport.Formaters;
using VReport.Renderer;
using PdfSharp;

namespace ManagedReports.Cron
{
    /// <summary>
    /// Declares DateComplexe and DateComplexePeriode as types XmlSerializer must know for this
    /// class.
    /// </summary>
    [System.Xml.Serialization.XmlInclude(typeof(DateComplexe))]
    [System.Xml.Serialization.XmlInclude(typeof(DateComplexePeriode))]
    public class CronArgsMReport : SerializableXml<CronArgsMReport>, ISendResultCronTask
    {
        UMessageModele _Msg;

        public string NoEdition = "";
        public string Subject = "";

        public string CustomReportXMLOptions;

        public bool DrawOptionFax = false;
        public bool DrawOptionClearEmptyLines = true;
        public bool DrawOptionLegends = true;
        public bool DrawOptionFilters = true;
        public bool DontSendIfEmpty = true;
        public string Filters = "";
        public string ComparativeFilters = "";
        public string RenderCultureCode = "";
        public ReportSpecialFormats SpecialFormat = ReportSpecialFormats.Standard;
        public PageSize PageSize = PageSize.A4;
        public bool ExportPDF = true;
        public bool ExportCSV = false;

        public CronArgsMReport() { }

        public UMessageModele MsgOut { get { return _Msg; } set { _Msg = value; } }
        /// <summary>
        /// A new sanitizer is built on each read. It carries a translated HTML body naming the
        /// product, and the subject comes from Subject or from a translated default when Subject is
        /// empty. The attachment name keeps its {y}{m}{d}{h}{i} placeholders unexpanded.
        /// </summary>
        public UMessageSanitizer MsgSanitizer
        {
            get
            {
                object[] objArray1 = new object[] { LoadPack.ProductName };
                string mail = new StringBuilder().AppendLine("<p class=\"hello\">").AppendLine(LoadPack.Translate("Bonjour,")).AppendLine("</p>").AppendLine("<p>").AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire une analyse.", objArray1)).AppendLine("</p>").AppendLine("<p>").AppendLine(LoadPack.Translate("Cette analyse étant terminée, vous en trouverez une copie des données en pièces jointes")).AppendLine("</p>").AppendLine("<p class=\"sign\">").AppendLine(LoadPack.Translate("Le robot de tâches automatisées.")).AppendLine("</p>").ToString();
                string subject = Subject != "" ? Subject : LoadPack.Translate("Votre analyse est prête !");
                string attachmentname = LoadPack.ProductName + "-" + LoadPack.Translate("Analyse") + "-{y}-{m}-{d}-{h}-{i}";
                return new UMessageSanitizer(subject, mail, null, attachmentname, false);
            }
        }

        /// <summary>
        /// The getter always yields null, equal to DefaultValue(null), so XmlSerializer writes no
        /// element for it. The setter unpacks a non-null value into this object's own fields, and a
        /// null value changes nothing.
        /// </summary>
        [System.ComponentModel.DefaultValue(null)]
        public CronArgsReport ReportOptions
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    // Subject must be set before MsgOut because MsgSanitizer reads it. In the
                    // other order, the message would fall back on the previous Subject.
                    Subject = value.EmailSubject;
                    // Each MsgSanitizer read builds a fresh sanitizer. The first gives
                    // ConvertToUMessageModele its base message, and the second passes the result
                    // through Sanitize.
                    MsgOut = MsgSanitizer.Sanitize(value.ConvertToUMessageModele(MsgSanitizer));
                    DrawOptionFax = value.DrawOptionFax;
                    DrawOptionClearEmptyLines = value.DrawOptionClearEmptyLines;
                    DrawOptionLegends = value.DrawOptionLegends;
                    DrawOptionFilters = value.DrawOptionFilters;
                    DontSendIfEmpty = value.DontSendIfEmpty;
                    Filters = value.Filters;
                    ComparativeFilters = value.ComparativeFilters;
                    RenderCultureCode = value.RenderCultureCode;
                    PageSize = value.PageSize;
                    SpecialFormat = value.SpecialFormat;
                    ExportPDF = value.ExportPDF;
                    ExportCSV = value.ExportCSV;
                }
            }
        }

        /// <summary>
        /// The default branch covers Standard and any other value and keeps PageSize. iPhone sets a
        /// custom 105 × 148 mm page with 4 mm margins on the formatter.
        /// </summary>
        public void AdvFormat(PDF PdfRenderer, IPrintableFormater pf)
        {
            switch (SpecialFormat)
            {
                case ReportSpecialFormats.Standard:
                default:
                    {
                        PdfRenderer.PageType = PageSize;
                    }
                    ; break;
                
                case ReportSpecialFormats.iPhone:
                    {
                        PdfRenderer.PageType = PageSize.Undefined;
                        PdfRenderer.PageWidth = PdfSharp.Drawing.XUnit.FromMillimeter(105);
                        PdfRenderer.PageHeight = PdfSharp.Drawing.XUnit.FromMillimeter(148);
                        pf.Margins = VReport.Utilitaires.XMargins.FromSquareMM(4);
                    }
                    ; break;
            }
        }

        /// <summary>
        /// Flags are only added with |=, so options already on the report stay set even when the
        /// field here is false.
        /// </summary>
        public void ApplyOptions(VReport.VReport report)
        {
            if (DrawOptionClearEmptyLines)
            {
                report.Options |= VReport.Constantes.ReportOptions.ClearEmptyLines;
            }
            if (DrawOptionFax)
            {
                report.Options |= VReport.Constantes.ReportOptions.Fax;
            }
            if (DrawOptionFilters)
            {
                report.Options |= VReport.Constantes.ReportOptions.Filters;
            }
            if (DrawOptionLegends)
            {
                report.Options |= VReport.Constantes.ReportOptions.Legends;
            }
        }
    }
}
