/*
 * Sends sales, cash and stock documents to an operating-system printer chosen by name. Most
 * methods build a CustomReport from a report code, options and record keys, then call
 * Print(PrinterName). Ticket, voucher and service outputs go instead to base-class *PDF helpers,
 * which receive the printer name and a mail flag. Param shows a dialog that lists the installed
 * printers. Its SelectionChanged event writes the chosen printer and the Email option back into
 * this object, and every later print call reads those two fields.
 */
using System;
using RepGestionBase;
using evroBex;
using System.Collections.Generic;
using EditionsSpec.Brouillard;
using VReport;
using LienSGBDM.Impressions;
using ralrifen_GestionStock.Metier.Vente;
using System.Drawing;
using System.Windows.Forms;
using LienSGBDM;
using torbeZo;
using CustomReports;
using ManagedReports.Elements;
using System.Linq;
using LoadResources;
using static LoadResources.LoadPack;
using System.Drawing.Printing;
using ManagedReports.Cron;
using Port.Params;

namespace Port
{
    /// <summary>
    /// Driver pour l'impression sur les imprimantes de l'OS
    /// </summary>
    [Serializable]
    public class TOptionPrinterDriver : TOptionPort
    {
        public TOptionPrinterDriver()
        {
            // Sets the port kind so callers can tell this option is an OS printer.
            TypeDePort = Port.TypeDePort.Printer;
        }

        /// <summary>
        /// "Aucune" is the value before any printer is chosen. Param skips preselecting it, and
        /// OpenTiroirCode finds no valid printer with that name.
        /// </summary>
        public string PrinterName = "Aucune";
        /// <summary>
        /// When true, IsVirtuel returns true, and every *PDF delegation below passes a true mail
        /// flag.
        /// </summary>
        public bool Email;

        public override IPort CreatePort()
        {
            return null;
        }

        public override bool IsParametrage
        {
            get
            {
                // Always true for this driver; its settings are edited through Param.
                return true;
            }
        }

        public override bool IsVirtuel
        {
            get
            {
                return Email;
            }
        }

        public override string ParamToString()
        {
            // Adds the " + Email" suffix only when Email is set, so a single string shows both
            // settings.
            return StringFormat("Imprimante Windows {0}{1}", PrinterName, Email ? " + Email" : "");
        }

        /// <summary>
        /// Builds the dialog list from PrinterSettings.InstalledPrinters, using each printer name
        /// as both label and value. The dialog is shown owned by Parent. Changes are not read when
        /// it closes; they are copied into this object by browse_SelectionChanged each time the
        /// selection changes.
        /// </summary>
        public override void Param(Form Parent)
        {
            SaisieParamDriver frm = new SaisieParamDriver(Translate("Choisissez une imprimante à utiliser"));
            List<Tuple<string, object>> liste = new List<Tuple<string, object>>();
            foreach (string imprimante in PrinterSettings.InstalledPrinters)
            {
                liste.Add(new Tuple<string, object>(imprimante, imprimante));
            }

            frm.Liste = liste;
            if (PrinterName != "Aucune")
            {
                // Preselects the current printer only when one was chosen before. A stored name
                // that is no longer installed is still passed as Selected.
                frm.Selected = new Tuple<string, object>(PrinterName, PrinterName);
            }


            frm.Email = Email;

            frm.SelectionChanged += new EventHandler(browse_SelectionChanged);
            frm.ApresParentReactive += new EventHandler(browse_ApresParentReactive);

            frm.ShowOwned(Parent);
        }

        /// <summary>
        /// Forwards the dialog's reactivation event to this option's own OnApresParentReactive.
        /// </summary>
        private void browse_ApresParentReactive(object sender, EventArgs e)
        {
            OnApresParentReactive();
        }

        public override TypePortParam TypePortParam
        {
            get
            {
                return TypePortParam.Printer;
            }
        }

        private void browse_SelectionChanged(object sender, EventArgs e)
        {
            // The sender must be the SaisieParamDriver built in Param. Item2 holds the printer
            // name string that Param put there.
            SaisieParamDriver driver = (SaisieParamDriver)sender;
            PrinterName = (string)driver.Selected.Item2;
            Email = driver.Email;
        }

        protected override void PrintTicketCode(ContexteMetier ContexteMetier, long? no_ligvte, bool SansPrix, string Email, bool ForcePhysique = false)
        {
            // A sale without a line number prints nothing.
            if (!no_ligvte.HasValue)
                return;
            // The mail flag is true when this driver has Email set or the context asks for mailed
            // tickets.
            PrintTicketCodePDF(ContexteMetier, no_ligvte, SansPrix, IsVirtuel || ContexteMetier.OptionsTicketMail, Email, PrinterName, ForcePhysique);
        }

        protected override void PrintTicketCode(ContexteMetier Source, MetierDebit MetierDebit, bool SansPrix, string Email, bool ForcePhysique = false)
        {
            // Resolves the sale line number from the debit. A null result ends in the early return
            // of the overload above.
            PrintTicketCode(Source, MetierDebit.GetLigVteNoLigVte(), SansPrix, Email, ForcePhysique);
        }

        public override void TicketCartePrePayer(ContexteMetier ContexteMetier, MetierCPCarte MetierCPCarte, string Email, MetierDebit MetierDebit, bool ForcePhysique = true)
        {
            // When either card option ForceBarre or CodePre is set, this method prints nothing.
            if (MetierCPCarte.MetierCPParam.OptionCP.ForceBarre || MetierCPCarte.MetierCPParam.OptionCP.CodePre)
                    return;    
            TicketCartePrePayerPDF(ContexteMetier, MetierCPCarte, IsVirtuel || ContexteMetier.OptionsTicketMail, Email, MetierDebit, PrinterName, ForcePhysique);
        }

        public override void TicketService(ContexteMetier ContexteMetier, MetierTicketService MetierTicketService, string Email, MetierDebit MetierDebit, string[] Message, DateTime? Dateprevisionnel, int CptPrint, long? code = null, bool ForcePhysique = true)
        {
            // Passes everything on unchanged, adding the same mail flag rule and the chosen
            // printer.
            TicketServicePDF(ContexteMetier, MetierTicketService, IsVirtuel || ContexteMetier.OptionsTicketMail, Email, MetierDebit, Message, Dateprevisionnel, CptPrint, code, PrinterName, ForcePhysique);
        }

        public override void PrintBandeCaisse(ContexteMetier Source, MetierDebit MetierDebit)
        {
            // Returns without printing when the debit has no sale line number. Otherwise that
            // number, as a string, is the record key of the report.
            if (!MetierDebit.GetLigVteNoLigVte().HasValue)
                return;
            new CustomReport(Source, "BANDE_CAISSE_DEFAUT").BuildAndRender(Source, null, new CustomReportOptions(), null, false, "BROUILLON", MetierDebit.GetLigVteNoLigVte().Value.ToString()).Print(PrinterName);
        }

        public override void PrintCheque(ContexteMetier Source, OptionCheque OptionCheque)
        {
            CustomReport report = new CustomReport(Source, "CHEQUE_CAISSE_DEFAUT");
            CustomReportOptions Opts = new CustomReportOptions();
            // {0:d} formats the date with the current culture's short date pattern.
            Opts.Set("date", string.Format("{0:d}",OptionCheque.Date));
            Opts.Set("montant", OptionCheque.Montant);
            Opts.Set("ordre", OptionCheque.OrdreCheque);
            Opts.Set("ville", OptionCheque.Ville);
            // Uses "0" as the record key, so the report takes its content from the options set
            // above.
            report.BuildAndRender(Source, null, Opts, null, false, "BROUILLON", "0").Print(PrinterName);
        }

        public override void PrintZ(ContexteMetier Source, DateTime DateDeb, DateTime DateFin, List<string> ListMags, bool TouteCaisse, int CaisseDeb, int CaisseFin, bool RemiseBanque, bool Bons, bool RemiseEs,bool CumuleZ = false)
        {
            
            // Starts from SimpleTicket and ORs in one flag for each enabled option. ZsSansVente is
            // always added.
            BrouillardCaisse Z = new BrouillardCaisse(Source);
            Z.BrouillardOptions = CronArgsBrouillard.BrouillardOptions.SimpleTicket;

            if (Bons)
                Z.BrouillardOptions |= CronArgsBrouillard.BrouillardOptions.Bons;
            if (RemiseBanque)
                Z.BrouillardOptions |= CronArgsBrouillard.BrouillardOptions.FDC;
            if (RemiseEs)
                Z.BrouillardOptions |= CronArgsBrouillard.BrouillardOptions.RemiseEs;

            if (CumuleZ)
                Z.BrouillardOptions |= CronArgsBrouillard.BrouillardOptions.CumulZ;
            
            Z.BrouillardOptions |= CronArgsBrouillard.BrouillardOptions.ZsSansVente;

            // The filter covers the date range, either all cash registers or the range CaisseDeb
            // to CaisseFin, and the listed stores, read through the current user's parameters.
            Z.Filters = Filters.FilterComponent.CreateForEntvte(SGBDM.ListeConnexions, Parametre.CurrentUser.Params, DateDeb, DateFin, TouteCaisse, CaisseDeb, CaisseFin, ListMags);
            // Prints with the current culture of LoadPack on the chosen printer.
            VReporter.BuildAndPrintTicket(Source.ProgressTraitment, Z,LoadResources.LoadPack.CurrentCulture, PrinterName);
        }

        protected override void OpenTiroirCode(ContexteMetier Source)
        {
            // Sends a print job whose page handler draws nothing. pd.Print runs only when
            // PrinterSettings.IsValid, which requires PrinterName to name an installed printer;
            // otherwise the method does nothing.
            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings.PrinterName = PrinterName;
            pd.PrintPage += (sender, e) =>
            {
              
            };

            if (pd.PrinterSettings.IsValid)
                pd.Print();

        }

        /// <summary>
        /// Copies ident, nom and prenom into the options only when the card belongs to a member;
        /// otherwise Opts is left as it was.
        /// </summary>
        private void _InfoMembre2ToCustomReportOptions(MetierCarteClient Membre, ref CustomReportOptions Opts)
        {
            if (Membre.IsMembre())
            {
                Opts.Set("ident", Membre.GetMembreIdent());
                Opts.Set("nom", Membre.GetMembreNom());
                Opts.Set("prenom", Membre.GetMembrePrenom());
            }
        }

        public override void PrintLogBand(ContexteMetier Source, List<string> ListLog)
        {
            CustomReport report = new CustomReport(Source, "LOGBAND_DEFAUT");
            CustomReportOptions Opts = new CustomReportOptions();
            // The log lines go into the report as an array under "listlog".
            Opts.Set("listlog", ListLog.ToArray());
            report.BuildAndRender(Source, null, Opts, null, false, "BROUILLON", "0").Print(PrinterName);
        }

        public override void PrintBon(ContexteMetier ContexteMetier, MetierBon Bon, string no_magasin, string Email, MetierDebit MetierDebit = null, bool ForcePhysique = true)
        {
            // Same mail flag rule as the ticket methods. MetierDebit may be null, its default.
            PrintBonPDF(ContexteMetier, Bon, no_magasin, IsVirtuel || ContexteMetier.OptionsTicketMail, Email, MetierDebit, PrinterName, ForcePhysique);
        }

        public override void PrintBonCD(ContexteMetier Source, MetierDebit.ModReg ModReg)
        {
            CustomReport report = new CustomReport(Source, "BON_CHEQUEDIFF_CAISSE_DEFAUT");
            CustomReportOptions Opts = new CustomReportOptions();
            // Member details are added only when the debit belongs to a member.
            if (ModReg.MetierDebit.IsMembre())
            {
                _InfoMembre2ToCustomReportOptions(ModReg.MetierDebit.MetierCarteClient, ref Opts);
            }
            // Formats the amount Rg with the "n" format and the number format of the sales day, so
            // separators follow that day's settings.
            Opts.Set("montant", string.Format(ModReg.MetierDebit.MetierJourneeVente.GetNumberFormatInfo(), "{0:n}", ModReg.Rg));
            Opts.Set("date_diff", string.Format("{0:d}", ModReg.Date_Dif));
            // No_ModReg must have a value. .Value throws InvalidOperationException when it is
            // null.
            report.BuildAndRender(Source, null, Opts, null, false, "BROUILLON", ModReg.No_ModReg.Value.ToString()).Print(PrinterName);
        }

        public override void PrintSaisieBarre(ContexteMetier Source, OptionSaisieBarre Params)
        {
            // With no header numbers there is nothing to print, so the method returns before
            // choosing a report.
            if (Params.No_Entetes == null || Params.No_Entetes.Count <= 0)
                return;

            string ReportCode = "";

            // Maps each entry type to its report code. MajTransfert and any unlisted type throw
            // NotImplementedException before a report is built.
            switch (Params.TypeSaisie)
            {
                case TypeSaisie.MajTransfert:
                    throw new NotImplementedException();
                case TypeSaisie.ChangementdePrix:
                    ReportCode = "SAISIE_BARRE_PRIX_CAISSE_DEFAUT";
                    break;
                case TypeSaisie.Inventaire:
                    ReportCode = "SAISIE_BARRE_INV_CAISSE_DEFAUT";
                    break;
                case TypeSaisie.Reception:
                    ReportCode = "SAISIE_BARRE_REC_CAISSE_DEFAUT";
                    break;
                case TypeSaisie.RetourFournisseur:
                    ReportCode = "SAISIE_BARRE_MVT_CAISSE_DEFAUT";
                    break;
                case TypeSaisie.Transfert:
                    ReportCode = "SAISIE_BARRE_TRA_CAISSE_DEFAUT";
                    break;
                default:
                    throw new NotImplementedException();
            }


            var report = new CustomReport(Source, ReportCode);
            var options = new CustomReportOptions();
            _SetParamsBar(Params.OptionsEdition, ref options);
            // All header numbers are passed together as record keys, so one print job covers every
            // entry.
            report.BuildAndRender(Source, null, options, null, false, "BROUILLON", Params.No_Entetes.ToArray()).Print(PrinterName);
        }

        /// <summary>
        /// Writes the four edit settings into Opts: the two enums as int and the two display
        /// choices as bool.
        /// </summary>
        private void _SetParamsBar(Port.Params.ParametrageEditionSaisieBarre ParamsBar,ref CustomReportOptions Opts)
        {
            Opts.Set("crit", (int)ParamsBar.AffichageCriteres);
            Opts.Set("code_modele", (bool)ParamsBar.AfficherCodeModele);
            Opts.Set("lib_modele", (bool)ParamsBar.AfficherLibelleModele);
            Opts.Set("tri", (int)ParamsBar.TriCriteres);
        }

        public override void PrintEtiquetteBon(ContexteMetier Source, OptionBons OptionsBons)
        {
        }

        public override void PrintEtiquetteClient(ContexteMetier Source, OptionClients OptionClients)
        {
        }

        public override void PrintEtiquetteCarteInterne(ContexteMetier Source, string No_CP_Carte)
        {
        }


        public override void EditionDesVente(ContexteMetier Source, DateTime DateDeb, DateTime DateFin, List<string> ListMags, bool TouteCaisse, int CaisseDeb, int CaisseFin,
                                         bool EditLibelle, bool FiltreH, DateTime HeureDeb, DateTime HeureFin, bool FiltreD, Int64 CodeDeb, Int64 CodeFin)
        {
            // Dates use the short date format, and hours use HH:mm (for example, 2:05 PM becomes
            // "14:05"). The filters and code range are passed through unchanged for the report to
            // apply.
            CustomReport report = new CustomReport(Source, "VENTES_CAISSE_DEFAUT");
            CustomReportOptions Opts = new CustomReportOptions();
            Opts.Set("date_deb", string.Format("{0:d}", DateDeb));
            Opts.Set("date_fin", string.Format("{0:d}", DateFin));
            Opts.Set("mags", ListMags.ToArray());
            Opts.Set("toute_caisse", TouteCaisse);
            Opts.Set("caisse_deb", CaisseDeb);
            Opts.Set("caisse_fin", CaisseFin);
            Opts.Set("edit_lib", EditLibelle);
            Opts.Set("filtre_h", FiltreH);
            Opts.Set("heure_deb", string.Format("{0:HH:mm}", HeureDeb));
            Opts.Set("heure_fin", string.Format("{0:HH:mm}", HeureFin));
            Opts.Set("filtre_d", FiltreD);
            Opts.Set("code_deb", CodeDeb);
            Opts.Set("code_fin", CodeFin);
            report.BuildAndRender(Source, null, Opts, null, false, "BROUILLON", "0").Print(PrinterName);
        }

        public override void MessageDefectueur(ContexteMetier Source, string Message, string Code)
        {
            CustomReport report = new CustomReport(Source, "MSG_DEFECTUEUX_CAISSE_DEFAUT");
            CustomReportOptions Opts = new CustomReportOptions();
            Opts.Set("message", Message);
            // An empty code becomes "0". A null code is passed through unchanged.
            if (Code == "")
                Code = "0";
            Opts.Set("code", Code);
            report.BuildAndRender(Source, null, Opts, null, false, "BROUILLON", "0").Print(PrinterName);

        }

        public override void TestImpressionTicket(ContexteMetier Source)
        {
            CustomReport report = new CustomReport(Source, "TICKET_CAISSE_DEFAUT");
            // Passes a query that selects the highest no_ligvte as the record argument instead of
            // a fixed number, so the test prints from the latest sale line.
            report.BuildAndRender(Source, null, null, null, false, "BROUILLON", "SELECT no_ligvte FROM ligvte ORDER BY no_ligvte DESC LIMIT 1").Print(PrinterName);
        }

        public override void TestImpressionEltron(ContexteMetier Source)
        {       
        }

        public override void ImpressionTransfert(ContexteMetier Source, OptionSaisieBarre OptionSaisieBarre)
        {
            CustomReport report = new CustomReport(Source, "TRANSFERT_TICKET_DEFAUT");
            CustomReportOptions Opts = new CustomReportOptions();
            _SetParamsBar(OptionSaisieBarre.OptionsEdition, ref Opts);
            // Unlike PrintSaisieBarre, this method does not check No_Entetes, so it must be
            // non-null here.
            report.BuildAndRender(Source, null, Opts, null, false, "BROUILLON", OptionSaisieBarre.No_Entetes.ToArray()).Print(PrinterName);
        }
        /// <summary>
        /// For each order type in nosByType, picks a report code. With the user parameter
        /// ImpreReservationTicket set, it uses the ticket variants and prints each one straight to
        /// PrinterName. Otherwise it builds each report and renders it into one shared formater,
        /// which it returns. Types outside the four listed get no report.
        /// </summary>
        public override CustomReportFormater ImpressionReservation(ContexteMetier ContexteMetier, Dictionary<evroBex.CdeClient.MetierCdeClient.TypeCdeClient, List<string>> nosByType)
        {
            // The first argument is true in isolated mode or cash training mode, paired with the
            // "SPECIMEN" text. It is created even when ticket mode leaves it unused.
            var formater = new CustomReportFormater(ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse, "SPECIMEN");

            foreach (var CoupleTNos in nosByType)
            {
                string rapport = null;
                if (ContexteMetier.UserParams.GetBool("ImpreReservationTicket"))
                {
                    switch (CoupleTNos.Key)
                    {
                        case evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Devis:
                            rapport = "BON_DEVIS_CLIENT_TICKET";
                            break;
                        case evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Internet:
                            rapport = "INTERNET_CDE_BONCDE_TICKET";
                            break;
                        case evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Negoce:
                            rapport = "BON_COMMANDE_CLIENT_TICKET";
                            break;
                        case evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Reservation:
                            rapport = "BON_RESERVATION_CLIENT_TICKET";
                            break;
                    }
                }
                else
                {
                    switch (CoupleTNos.Key)
                    {
                        case evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Devis:
                            rapport = "BON_DEVIS_CLIENT";
                            break;
                        case evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Internet:
                            rapport = "INTERNET_CDE_BONCDE";
                            break;
                        case evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Negoce:
                            rapport = "BON_COMMANDE_CLIENT";
                            break;
                        case evroBex.CdeClient.MetierCdeClient.TypeCdeClient.Reservation:
                            rapport = "BON_RESERVATION_CLIENT";
                            break;
                    }
                }

                // A null code means the order type had no match, so that group is skipped.
                if (rapport != null)
                {
                    var report = new CustomReport(ContexteMetier, rapport);
                    if (ContexteMetier.UserParams.GetBool("ImpreReservationTicket"))
                    {
                        report.BuildAndRender(ContexteMetier, null, null, null, false, "BROUILLON", CoupleTNos.Value.ToArray()).Print(PrinterName);
                    }
                    else
                    {
                        // Build and RenderInto append each group to the same formater, so all
                        // non-ticket reports come back in one result.
                        report.Build(ContexteMetier, null, null, CoupleTNos.Value.ToArray());
                        report.RenderInto(ContexteMetier, formater);
                    }
                }
            }
            // In ticket mode everything is already printed, so the method returns null and callers
            // must handle a null result.
            if (ContexteMetier.UserParams.GetBool("ImpreReservationTicket"))
                return null;
            return formater;
        }
    }
}
