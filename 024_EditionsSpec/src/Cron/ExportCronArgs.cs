/*
 * Holds the settings of the export task: destination (FTP address or email), file name pattern,
 * text format, encoding, the date used in queries and the SQL blocks. FileName turns the name
 * pattern into a concrete file name.
 */
using System;
using System.Collections.Generic;
using NetworkLayer.Utilitaires;
using TemplateObjet;

namespace EditionsSpec.Cron
{
    /// <summary>
    /// Fields keep their initializers as defaults, so a new instance exports to a
    /// semicolon-separated UTF-8 file with every field quoted.
    /// </summary>
    public class ExportCronArgs : SerializableXml<ExportCronArgs>
    {
        /// <summary>
        /// One SELECT of the export. Its four SQL parts are base64 text that Export decodes as
        /// UTF-8, and Ensemble supplies the text placed between this block and the next.
        /// </summary>
        public class BlockRequet
        {
            public Ensemble Ensemble;
            public string b64SqlQueryFields = "";
            public string b64SqlQueryJoin = "";
            public string b64SqlQueryWhere = "";
            public string b64SqlQueryNext = "";
        }

        public VNWURL FTP_URL = new VNWURL();
        public string EmailAddress = string.Empty;
        public string EmailSubject = string.Empty;
        public string Name = "export-{y}-{m}-{d}-{h}-{i}.csv";
        public string Filters = string.Empty;
        public string Separateur = ";";
        public ExportTypeEncapsulationChamps TypeEncapsulation = ExportTypeEncapsulationChamps.Always;
        public char Encapsulateur = '"';
        public bool Compression = false;
        public bool OptionEOF = false;
        public ExportEncodage Encodage = ExportEncodage.UTF8;
        /// <summary>
        /// Used only when UseDate is set; otherwise the queries get today's date.
        /// </summary>
        public DateTime Date = DateTime.MinValue;
        public bool UseDate = false;
        public bool SansBuffer = false;
        public List<BlockRequet> ListRequet = new List<BlockRequet>();
        public string b64SqlQueryUnion = string.Empty;

        /// <summary>
        /// Fills the tokens of Name from the current local time and the given store code. {y2}
        /// keeps the year's digits after the first two, and {m}, {d}, {h}, {i} and {s} get two
        /// digits. {ja} is the day of year on three digits (45 gives 045), and {j} is a day-of-week
        /// name such as Monday. {mag:n} pads the code to n digits, so 7 with {mag:3} gives 007,
        /// while longer codes are kept whole.
        /// </summary>
        public string FileName(int Code_magasin)
        {
            DateTime n = DateTime.Now;
            return Name.Replace("{y}", n.Year.ToString()).Replace("{y2}", n.Year.ToString().Substring(2))
                .Replace("{m}", string.Format("{0:00}", n.Month)).Replace("{d}", string.Format("{0:00}", n.Day))
                .Replace("{j}", string.Format("{0}", n.DayOfWeek)).Replace("{ja}", string.Format("{0:000}", n.DayOfYear))
                .Replace("{h}", string.Format("{0:00}", n.Hour))
                .Replace("{i}", string.Format("{0:00}", n.Minute)).Replace("{s}", string.Format("{0:00}", n.Second))
                .Replace("{mag:1}", string.Format("{0:0}", Code_magasin))
                .Replace("{mag:2}", string.Format("{0:00}", Code_magasin))
                .Replace("{mag:3}", string.Format("{0:000}", Code_magasin))
                .Replace("{mag:4}", string.Format("{0:0000}", Code_magasin))
                .Replace("{mag:5}", string.Format("{0:00000}", Code_magasin));
        }
    }
}
