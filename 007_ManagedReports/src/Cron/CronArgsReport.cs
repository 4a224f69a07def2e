/*
 * Holds the delivery and rendering settings of a scheduled report: destinations, a file-name
 * pattern with date placeholders, draw options and page format. FileNamePDF and FileNameCSV expand
 * the pattern with the current time. ConvertToUMessageModele turns the destinations into
 * recipients of a message that a sanitizer starts. AdvFormat and ApplyOptions apply page geometry
 * and draw flags.
 */
using LoadResources;
using ManagedReports.Elements;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Utilitaire.TacheCron;
using System;
using System.IO;
using TemplateObjet;
using VReport;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Renderer;
using PdfSharp;

namespace ManagedReports.Cron
{
    /// <summary>
    /// None is an alias equal to Standard and shares its label.
    /// </summary>
    public enum ReportSpecialFormats
    {
        [System.ComponentModel.Description("Standard")]
        Standard,
        [System.ComponentModel.Description("Optimisé iPhone")]
        iPhone,
        [System.ComponentModel.Description("Standard")]
        None = Standard
    }

    public class CronArgsReport : SerializableXml<CronArgsReport>
    {
        public VNWURL FTP_URL = new VNWURL();
        public string EmailAddress = "";
        public string EmailSubject = "";
        public string NoDestinataire = "";
        public string Destinataires = "";
        /// <summary>
        /// Pattern for output and attachment names. FileNamePDF and FileNameCSV expand the braces;
        /// ConvertToUMessageModele does not.
        /// </summary>
        public string Name = LoadResources.LoadPack.ProductName + "-{y}-{m}-{d}-{h}-{i}";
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

        [System.Xml.Serialization.XmlIgnore]
        public string FileNamePDF
        {
            get
            {
                // DateTime.Now is read once, so every placeholder comes from the same instant.
                var now = DateTime.Now;
                // {y} gives the year and {y2} the year without its first two characters. {m}, {d},
                // {h}, {i} and {s} give two digits, {ja} gives the three-digit day of year, and
                // {j} gives the DayOfWeek name. No token contains another, so the replacement
                // order is free. With month 3, day of year 5 and minute 7, "{m}-{ja}-{i}" becomes
                // "03-005-07".
                return Name.Replace("{y}", now.Year.ToString()).Replace("{y2}", now.Year.ToString().Substring(2)).Replace(
                    "{m}",
                    String.Format("{0:00}", now.Month)).Replace(
                    "{d}",
                    String.Format("{0:00}", now.Day)).Replace(
                    "{j}",
                    String.Format("{0}", now.DayOfWeek.ToString())).Replace(
                    "{ja}",
                    String.Format("{0:000}", now.DayOfYear)).Replace(
                    "{h}",
                    String.Format("{0:00}", now.Hour)).Replace(
                    "{i}",
                    String.Format("{0:00}", now.Minute)).Replace(
                    "{s}",
                    String.Format("{0:00}", now.Second)) + ".pdf";
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string FileNameCSV
        {
            get
            {
                var now = DateTime.Now;
                // This is the same expansion as FileNamePDF with a .csv extension, so a token
                // change belongs in both.
                return Name.Replace("{y}", now.Year.ToString()).Replace("{y2}", now.Year.ToString().Substring(2)).Replace(
                    "{m}",
                    String.Format("{0:00}", now.Month)).Replace(
                    "{d}",
                    String.Format("{0:00}", now.Day)).Replace(
                    "{j}",
                    String.Format("{0}", now.DayOfWeek.ToString())).Replace(
                    "{ja}",
                    String.Format("{0:000}", now.DayOfYear)).Replace(
                    "{h}",
                    String.Format("{0:00}", now.Hour)).Replace(
                    "{i}",
                    String.Format("{0:00}", now.Minute)).Replace(
                    "{s}",
                    String.Format("{0:00}", now.Second)) + ".csv";
            }
        }

        public CronArgsReport() { }

        /// <summary>
        /// For iPhone, sets a custom 105 × 148 mm page with 4 mm margins. Otherwise, keeps
        /// PageSize.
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

        public UMessageModele ConvertToUMessageModele(UMessageSanitizer sanitizer)
        {
            // Starts from the message the sanitizer gives for null; its settings stand unless
            // overridden below.
            var msg = sanitizer.Sanitize(null);

            // Each destination is added only when non-null and non-empty, and every set one
            // becomes a recipient.
            if (EmailSubject != null && EmailSubject != "") msg.Subject = EmailSubject;
            if (EmailAddress != null && EmailAddress != "") msg.AddRecipient(EmailAddress);
            if (Destinataires != null && Destinataires != "") msg.AddRecipients(Destinataires);
            if (NoDestinataire != null && NoDestinataire != "") msg.AddRecipient("imsg://" + NoDestinataire);
            if (FTP_URL != null)
            {
                if (FTP_URL.Host != "")
                {
                    msg.AddRecipient(FTP_URL.Protocol + "://"
                        + System.Net.WebUtility.UrlEncode(FTP_URL.User) + ":" + System.Net.WebUtility.UrlEncode(FTP_URL.Password) + "@"
                        + FTP_URL.Host + ":" + FTP_URL.Port.ToString()
                        + "/" + FTP_URL.Path.Trim(new[] { '/', '\\' }) + "/"
                    );
                }
                else if (FTP_URL.Path != "")
                {
                    msg.AddRecipient("file://" + FTP_URL.Path.Trim(new[] { '/', '\\' }) + "/");
                }
            }
            // The raw Name pattern, placeholders unexpanded, replaces the sanitizer's attachment
            // name.
            msg.AttachmentName = Name;
            return msg;
        }
    }
}
