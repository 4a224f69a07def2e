using LoadResources;
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using TemplateObjet;

namespace ManagedReports.Cron
{
    /// <summary>
    /// Scheduled cash-register summary job: which sections to produce, plus the file naming and
    /// delivery settings.
    /// </summary>
    public class CronArgsBrouillard : SerializableXml<CronArgsBrouillard>
    {
        /// <summary>
        /// Flags: each value is a distinct bit, so options combine with |, and Rien means none
        /// selected.
        /// </summary>
        [Flags]
        public enum BrouillardOptions
        {
            Rien = 0,
            [Description("Détails client")]
            Client = 1,
            [Description("Détails brouillard")]
            Details = 2,
            [Description("Z de caisse A4")]
            ZA4 = 4,
            [Description("Détail vendeurs")]
            Vendeurs = 8,
            [Description("Document comptable")]
            Comptable = 16,
            [Description("Grouper les caisses sur le document comptable")]
            GroupCaisseOnComptable = 32,
            [Description("Remise en banque")]
            RemiseBanque = 64,
            [Description("Avoir, Acompte et Arrhes émis")]
            Bons = 128,
            [Description("Remise des espèces")]
            RemiseEs = 256,
            [Description("Mode Ticket")]
            ModeTicket = 512,
            [Description("Cumuler les Z en un seul")]
            CumuleZ = 1024,
            // Names of the cash journal (EditionsSpec.Brouillard): its sections (the A4 Z, the Z's
            // deposits, vouchers and cash deposits, the accounting document grouped or not) and modes.
            Ticket = ModeTicket,
            DetailsClient = Client,
            Vendors = Vendeurs,
            LTickets = ZA4,
            Timbres = RemiseBanque,
            Mouvement = Bons,
            SansRA = RemiseEs,
            PimsCaisse = Comptable,
            ClotureUnique = GroupCaisseOnComptable,
            Payment = 2048,
            ForceTypeRenderer = 4096,
            PasswordEdition = 8192,
            // Names of the Z printed on a Windows printer (Port.TOptionPrinterDriver).
            SimpleTicket = ModeTicket,
            FDC = RemiseBanque,
            CumulZ = CumuleZ,
            ZsSansVente = 16384,
            // Names of the cash-journal panel (ElneVel.BrouillardCaisseParam); TotalDetail is the default pair.
            None = Rien,
            Clients = Client,
            DocComptable = Comptable,
            TotalGeneral = ZA4,
            GroupByCaisseInDocComptable = GroupCaisseOnComptable,
            RBsurZ = RemiseBanque,
            // Names of the end of day (031 FinJourneeNF525).
            DetailCaisse = Details,
            Vendeur = Vendeurs,
            DocCompta = Comptable,
            AAAemis = Bons,
            RBespecesSurZ = RemiseEs,
            TotalDetail = Details | ZA4,
            // Names of the statistics and utilities window (031 UtilitairesNF525).
            InformationsFactures = Client,
            Articles = Details,
            CommununicationAll = ZA4,
            ModeDesTickets = ModeTicket,
        }

        public CronArgsReport ReportOptions = new CronArgsReport();
        /// <summary>
        /// By default both the detail listing and the A4 Z report are produced.
        /// </summary>
        public BrouillardOptions Options = BrouillardOptions.Details | BrouillardOptions.ZA4;
        public bool FeuilleJournee = false;

        public string XMLFilters = "";

        public CronArgsBrouillard()
        {
            // The name keeps its {y}-{m}-{d}-{h}-{i} placeholders; they are only replaced when a
            // file name is built.
            ReportOptions.Name = LoadPack.ProductName + "-" + LoadPack.Translate("Brouillard de caisse") + "-{y}-{m}-{d}-{h}-{i}";
        }
    }
}
