/*
 * Prints a Z report of sales, payment, cash and remittance totals for a date range as a ticket on
 * the printer port. Print checks the port, builds a ZCaisse from the positional donnees array,
 * loads it and passes its Totalisation page to _Print. _Print opens the port, sends the setup
 * commands, writes the sections in a fixed order through the ZB helpers, adds the shared ticket
 * footer and cuts, with Close in a finally block. The helpers pad each line to
 * OptionIDirect.InformationEpson.LargeurTicket.PoliceB characters and right-align amounts in a
 * 10-character column.
 */
using System;
using System.Collections.Generic;
using Port;
using RepGestionBase;
using logger;
using EditionsSpec.Brouillard;
using LoadResources;
using System.Globalization;
using Parametre;
using TemplateObjet.API;
using RepGestionSQL;
using LienSGBDM;
using static ImpressionDirect.ParamIDirect;

namespace ImpressionDirect.Z
{
    public class ZEpson : CodePos, IEditPort
    {
        /// <summary>
        /// A payment whose Flag shares any bit with this mask is listed in the second payment
        /// group, after TOTAL Caisse. All other payments go in the first group.
        /// </summary>
        private const int MASQUE_AUTRES_REGLEMENTS = 192;

        public ZEpson()
            : base()
        {

        }
        #region IEditPort Members

        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            // Fails with the same error code as the drawer command before any query runs or the
            // port is touched.
            if (!IsPort())
            {
                object[] p = { LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible") };
                throw new FENBEZO_Exception(150994989, p);
            }
            // donnees is read by position: 0 and 1 must be DateTime, 2 a List<string>, 3, 6, 7 and
            // 8 bool, and 4 and 5 int. A shorter array or a wrong type throws before anything is
            // printed. The fourth constructor argument is always false.
            ZCaisse Z = new ZCaisse(LienSGBDM.SGBDM.ListeConnexions, Parametre.CurrentUser.Params, LoadPack.CurrentCulture,
              false, (bool)donnees[6], (bool)donnees[7], (DateTime)donnees[0], (DateTime)donnees[1],
              (bool)donnees[3], (int)donnees[4], (int)donnees[5], (List<string>)donnees[2], (bool)donnees[8]);
            // Load runs before Totalisation is read and before the port is opened, so a failing
            // load leaves the port untouched.
            Z.Load(ContexteMetier.ProgressTraitment, ContexteMetier.Pool);
            _Print(ContexteMetier, Z, Z.Totalisation);
        }

        private void _Print(ContexteMetier ContexteMetier, ZCaisse Z, ZCaisse.PageResult Pg)
        {
            try
            {

                // Open through CutTicket sits inside try, so Close still runs when a write or a
                // page value throws partway through.
                Open();

                // The setup commands go out before any text. The font switches to B after the
                // store and register lines, so everything after them prints in font B.
                Command(InitPrint);
                CommandCodePage();
                Command(SelectTicket);
                Command(FontANormal);
                Command(SautLigne);

                DebutZB(Z.RenderCulture, Z.NomMonnaies);

                WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Z du {0:d} au {1:d}", Z.DateDeb, Z.DateFin));
                WriteLn(LoadPack.Translate(Z.RenderCulture, "Magasin(s)"));
                foreach (ZCaisse.InfoMagasin m in Pg.Magasins.Values)
                {
                    WriteDecaleZB(m.Nom);
                }
                // When AllCaisse is set, CaisseDeb and CaisseFin are not printed.
                if (Z.AllCaisse) WriteLn(LoadPack.Translate(Z.RenderCulture, "Toutes les caisses existantes"));
                else WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Caisse {0} a la caisse {1}", Z.CaisseDeb, Z.CaisseFin));
                Command(FontBNormal);
                // A non-empty Controle prints the error line only while the day is unfinished. A
                // finished day prints Journée terminée whatever Controle holds.
                if (Pg.Controle != "" && !Pg.FinDeJournee) WriteLn(LoadPack.Translate(Z.RenderCulture, "Erreur sur la journée de ventes"));
                if (Pg.FinDeJournee) WriteLn(LoadPack.Translate(Z.RenderCulture, "Journée terminée"));
                SeparateurZB();
                WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "VENTES Article/Acces"), Pg.TotalVtes);
                WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Retours"), Pg.TotalRetours);
                BarTotalisationZB();
                Command(FontBGras);
                // Sales and returns are added as they are, so returns lower this total only when
                // TotalRetours holds a negative value.
                WriteTotalZB(LoadPack.Translate(Z.RenderCulture, "TOTAL C.A. T.T.C"), Pg.TotalVtes + Pg.TotalRetours);
                Command(FontBNormal);
                SeparateurZB();

                // TotalRemiseEncaisse is not reset between the two payment loops. With 800 in the
                // first group and 150 in the second, TOTAL Caisse shows 800 and the second TOTAL
                // C.A. T.T.C shows 950.
                decimal TotalRemiseEncaisse = 0;
                List<ZCaisse.InfoReglement> _Reglements = new List<ZCaisse.InfoReglement>();
                _Reglements.AddRange(Pg.Reglements.Values);
                // Every later payment loop reuses this sorted copy, so each payment section lists
                // libelles in the same culture-aware order. Pg.Reglements itself is not reordered.
                _Reglements.Sort((x, y) => { return x.Libelle.CompareTo(y.Libelle); });
                foreach (ZCaisse.InfoReglement m in _Reglements)
                {
                    if (((int)m.Flag & MASQUE_AUTRES_REGLEMENTS) == 0)
                    {
                        // Libelle serves as a composite format pattern with NomMonnaie2 as
                        // argument 0, so a {0} in the libelle receives the currency name.
                        WriteReglementZB(string.Format(FormatString.Style(m.Libelle), m.NomMonnaie2), m.Montant, m.EnPlus, m.EnMoins);
                        TotalRemiseEncaisse += m.Montant;
                    }
                }
                BarTotalisationZB();
                WriteTotalZB(LoadPack.Translate(Z.RenderCulture, "TOTAL Caisse"), TotalRemiseEncaisse);

                foreach (ZCaisse.InfoReglement m in _Reglements)
                {
                    if (((int)m.Flag & MASQUE_AUTRES_REGLEMENTS) != 0)
                    {
                        WriteReglementZB(string.Format(FormatString.Style(m.Libelle), m.NomMonnaie2), m.Montant, m.EnPlus, m.EnMoins);
                        TotalRemiseEncaisse += m.Montant;
                    }
                }
                BarTotalisationZB();
                WriteTotalZB(LoadPack.Translate(Z.RenderCulture, "TOTAL C.A. T.T.C"), TotalRemiseEncaisse);
                // The cash and other-currency block needs exactly one store, whose currencies
                // drive the comparisons below.
                if (Pg.Magasins.Count == 1)
                {
                    SeparateurZB();
                    WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Fonds de caisse"), Pg.fontCaisse);
                    WriteSymboleZB(LoadPack.Translate(Z.RenderCulture, "Frais de caisse"), Pg.totalFraisDeCaisse, '-');
                    WriteSymboleZB(LoadPack.Translate(Z.RenderCulture, "C.A. Especes"), Pg.totalEspece, '+');
                    BarTotalisationZB();
                    // Worked example: a float of 200, expenses of 30 and cash takings of 500 give
                    // Total Espèces 670. A remittance of 400 then leaves Nouveau Fonds at 270.
                    WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Total Espèces"), Pg.fontCaisse - Pg.totalFraisDeCaisse + Pg.totalEspece);
                    WriteSymboleZB(LoadPack.Translate(Z.RenderCulture, "Remise en Banque(ES)"), Pg.remiseBanque, '-');
                    WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Nouveau Fonds"), Pg.fontCaisse - Pg.totalFraisDeCaisse + Pg.totalEspece - Pg.remiseBanque);

                    //montant des sous monnaies
                    ZCaisse.InfoMagasin[] info = new ZCaisse.InfoMagasin[1];
                    // Magasins holds exactly one entry here, so the one-element array gets that
                    // store.
                    Pg.Magasins.Values.CopyTo(info, 0);

                    // Other currencies appear only when more than one cash-management entry
                    // exists. The loop below skips the entry in the store's own currency.
                    if (Pg.ListeGestionCaisse.Count > 1)
                    {
                        Dictionary<string, decimal> TrfFonds = new Dictionary<string, decimal>();
                        // A payment counts when it carries RGC_MULTIMONNAIE in the store's
                        // No_Double_Monnaie, or when it carries RGC_DEV_TRFINT without
                        // RGC_MULTIMONNAIE. Its Devise is summed per No_Monnaies.
                        foreach (ZCaisse.InfoReglement m in _Reglements)
                        {
                            //besoin de retirer les transferts interne
                            if ((((m.Flag & OptionIDirect.RepSuperETF.FLAGS.RGC_MULTIMONNAIE) != 0 && m.No_Monnaies == info[0].No_Double_Monnaie)
                                || ((m.Flag & (OptionIDirect.RepSuperETF.FLAGS.RGC_MULTIMONNAIE | OptionIDirect.RepSuperETF.FLAGS.RGC_DEV_TRFINT)) == OptionIDirect.RepSuperETF.FLAGS.RGC_DEV_TRFINT)))
                            {
                                // The first payment in a currency creates the entry and later ones
                                // add to it, so payments of 40 and 60 give 100.
                                if (!TrfFonds.ContainsKey(m.No_Monnaies))
                                    TrfFonds.Add(m.No_Monnaies, m.Devise);
                                else
                                    TrfFonds[m.No_Monnaies] += m.Devise;
                            }
                        }

                        foreach (ZCaisse.InfoGestionCaisse InfoGest in Pg.ListeGestionCaisse.Values)
                        {
                            if (InfoGest.No_Monnaies != info[0].No_Monnaies)
                            {
                                SeparateurZB();

                                decimal montant;
                                montant = 0;
                                // A currency with no counted payment keeps montant at 0, so its
                                // section still prints with only the float.
                                if (TrfFonds.ContainsKey(InfoGest.No_Monnaies)) montant += TrfFonds[InfoGest.No_Monnaies];

                                WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Autres Monnaies : {0}", FormatString.Style(InfoGest.Monnaies)));
                                WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Fonds de caisse"), InfoGest.FondCaisse);
                                WriteSymboleZB(LoadPack.Translate(Z.RenderCulture, "C.A."), montant, '+');
                                BarTotalisationZB();
                                WriteSommeZB(LoadPack.StringLangFormat(Z.RenderCulture, "Total {0}", FormatString.Style(InfoGest.Monnaies)), montant + InfoGest.FondCaisse);
                                WriteSymboleZB(LoadPack.Translate(Z.RenderCulture, "Remise en Banque"), InfoGest.RemiseBanque, '-');
                                // With a float of 50, takings of 120 and a remittance of 100, the
                                // total is 170 and Nouveau Fonds is 70.
                                WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Nouveau Fonds"), montant + InfoGest.FondCaisse - InfoGest.RemiseBanque);
                            }
                        }
                    }

                }

                //test de ticket
                if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
                {
                    // When IsolatedMode or ModeEcoleCaisse is set, a test banner is added in the
                    // middle of the report. The banner is centred on the font B width, and the
                    // rest of the report still prints.
                    EtoileTiketB();
                    WriteLn(FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    WriteLn(FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    EtoileTiketB();
                }

                SeparateurZB();
                WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Total remises caisses"), Pg.totalRemiseCaisse);
                WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Total soldes articles"), Pg.TotalSoldes);
                WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Total promotions articles"), Pg.TotalPromo);
                // The rate is discounts divided by discounts plus net sales, printed only when
                // that sum is positive so the divisor is never zero. For example, soldes 20, promo
                // 30, remises 50 and sales 900 give 100 / 1000, which the p format prints as 10
                // percent.
                if (Pg.TotalSoldes + Pg.TotalPromo + Pg.totalRemiseCaisse + Pg.TotalVtes + Pg.TotalRetours > 0)
                    WriteSommeZB(LoadPack.Translate(Z.RenderCulture, "Taux de remise"),
                        (Pg.TotalSoldes + Pg.TotalPromo + Pg.totalRemiseCaisse) /
                        (Pg.TotalSoldes + Pg.TotalPromo + Pg.totalRemiseCaisse + Pg.TotalVtes + Pg.TotalRetours),
                        true);
                WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Nombre de Tickets : {0}", Pg.NbDebits));
                WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Nombre de débits totals : {0}", Pg.NbDebitsTotal));
                WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Nombre de pièces vendues : {0}", Pg.QteVte));
                // Returned and defective counts are negated for display and left out when they are
                // zero.
                if (Pg.QteRet != 0) WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Nombre de pièces retournées : {0}", -Pg.QteRet));
                if (Pg.NombreDefectueux != 0)
                {
                    WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Nombre de défectueux : {0}", -Pg.NombreDefectueux));
                    foreach (ZCaisse.PageResult.Defectueux def in Pg.ListDefectueux)
                    {
                        WriteLn(LoadPack.StringFormat(
                            "{0} x {1}", FormatString.FormatageCodeBarre(def.Code), -def.Nombre).
                            PadLeft(OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    }
                }
                WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Total visites : {0}", Convert.ToInt32(Pg.totalPassages)));
                // The zero check avoids a zero divisor. Casting NbDebits to decimal keeps the
                // fraction, so 45 tickets over 150 visits prints 30 percent.
                if (Pg.totalPassages == 0)
                    WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Taux de transformation : {0:p}", 0));
                else
                    WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Taux de transformation : {0:p}", ((decimal)Pg.NbDebits / Pg.totalPassages)));

                // Each currency name gets its own block listing only the RGC_MULTIMONNAIE payments
                // whose NomMonnaie2 matches. The reused total is reset first, so each block sums
                // only its own lines.
                if (Pg.listeMonnaie.Count > 0)
                    foreach (string ML in Pg.listeMonnaie)
                    {
                        SeparateurZB();
                        WriteLn(LoadPack.StringLangFormat(Z.RenderCulture, "Règlement en {0}", ML));

                        TotalRemiseEncaisse = 0;
                        foreach (ZCaisse.InfoReglement m in _Reglements)
                        {
                            if (((m.Flag & OptionIDirect.RepSuperETF.FLAGS.RGC_MULTIMONNAIE) != 0) && (m.NomMonnaie2 == ML))
                            {
                                WriteReglementZB(string.Format(FormatString.Style(m.Libelle), m.NomMonnaie2), m.Devise, m.EnPlus, m.EnMoins);
                                // The lines show Devise, the foreign amount, and the subtotal adds
                                // Devise too. So this "TOTAL Caisse" is in the currency named in
                                // the header.
                                TotalRemiseEncaisse += m.Devise;
                            }
                        }
                        BarTotalisationZB();
                        WriteTotalZB(LoadPack.Translate(Z.RenderCulture, "TOTAL Caisse"), TotalRemiseEncaisse);
                    }

                // The heading prints at most once, just before the first payment with RGC_DEVISES
                // set and RGC_MULTIMONNAIE clear. Without such a payment the section is left out.
                bool FlagEntete = false;
                foreach (ZCaisse.InfoReglement m in _Reglements)
                {
                    if ((m.Flag & (OptionIDirect.RepSuperETF.FLAGS.RGC_MULTIMONNAIE | OptionIDirect.RepSuperETF.FLAGS.RGC_DEVISES)) == OptionIDirect.RepSuperETF.FLAGS.RGC_DEVISES)
                    {
                        if (FlagEntete == false)
                        {
                            FlagEntete = true;
                            SeparateurZB();
                            WriteLn(LoadPack.Translate(Z.RenderCulture, "Règlement en devise"));
                        }
                        WriteReglementZB(string.Format(FormatString.Style(m.Libelle), m.NomMonnaie2), m.Devise, m.EnPlus, m.EnMoins);
                    }
                }

                // Blind remittances need a single store, and each libelle is a format pattern
                // filled with that store's NomMonnaies2.
                if ((Pg.Magasins.Count == 1) && (Pg.ListeRemiseAveugle.Count > 0))
                {
                    ZCaisse.InfoMagasin[] info = new ZCaisse.InfoMagasin[1];
                    Pg.Magasins.Values.CopyTo(info, 0);
                    SeparateurZB();
                    WriteLn(LoadPack.Translate(Z.RenderCulture, "Remise en banque en aveugle"));
                    foreach (ZCaisse.InfoRemiseAveugle m in Pg.ListeRemiseAveugle.Values)
                        WriteSommeZB(string.Format(FormatString.Style(m.Libelle), info[0].NomMonnaies2), m.Montant);
                }


                // These listings print only when Z.Bons is set, and each list gets its separator
                // and heading only when it has entries.
                if (Z.Bons)
                {

                    if ((Pg.ListAvoir.Count != 0) || (Pg.ListAcompte.Count != 0) || (Pg.ListArrhes.Count != 0))
                    {
                        if (Pg.ListAvoir.Count != 0)
                        {
                            SeparateurZB();
                            WriteLn(LoadPack.Translate(Z.RenderCulture, "Avoir émis"));

                            int i = 0;
                            foreach (ZCaisse.PageResult.Emission m in Pg.ListAvoir)
                            {
                                i++;
                                // The code takes width minus 22 characters. Because argument 2
                                // comes before argument 1, the date comes next and the amount
                                // last, each in 10 characters.
                                WriteLn(string.Format("{0} {2} {1}", FormatString.PadRight(m.Code, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 12),
                                    FormatString.PadLeft(string.Format("{0:f}", m.Montant), 10),
                                    FormatString.PadLeft(string.Format("{0:d}", m.Date), 10)));
                            }
                        }

                        if (Pg.ListAcompte.Count != 0)
                        {
                            SeparateurZB();
                            WriteLn(LoadPack.Translate(Z.RenderCulture, "Acompte émis"));

                            int i = 0;
                            foreach (ZCaisse.PageResult.Emission m in Pg.ListAcompte)
                            {
                                i++;
                                WriteLn(string.Format("{0} {2} {1}", FormatString.PadRight(m.Code, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 12),
                                    FormatString.PadLeft(string.Format("{0:f}", m.Montant), 10),
                                    FormatString.PadLeft(string.Format("{0:d}", m.Date), 10)));
                            }

                        }

                        if (Pg.ListArrhes.Count != 0)
                        {
                            SeparateurZB();
                            WriteLn(LoadPack.Translate(Z.RenderCulture, "Arrhes émis"));

                            int i = 0;
                            foreach (ZCaisse.PageResult.Emission m in Pg.ListArrhes)
                            {
                                i++;
                                WriteLn(string.Format("{0} {2} {1}", FormatString.PadRight(m.Code, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 12),
                                    FormatString.PadLeft(string.Format("{0:f}", m.Montant), 10),
                                    FormatString.PadLeft(string.Format("{0:d}", m.Date), 10)));
                            }

                        }
                    }
                }

                // Card and cheque remittances depend on Z.RemiseBanque. Cash remittances also need
                // Z.RemiseEs.
                if (Z.RemiseBanque)
                {

                    if (Pg.listeCarte.Count != 0)
                    {
                        SeparateurZB();
                        WriteLn(LoadPack.Translate(Z.RenderCulture, "Remise de carte de crédit"));

                        int i = 0;
                        foreach (ZCaisse.InfoRemiseBanque m in Pg.listeCarte)
                        {
                            i++;
                            // The 1-based counter is the line label, and the value of Devise
                            // decides which WriteCarte layout is used.
                            WriteCarte(i, m.DateRemise, m.Devise, m.Symbole2, m.Montant);
                        }
                    }

                    if (Pg.listeCheque.Count != 0)
                    {
                        SeparateurZB();
                        WriteLn(LoadPack.Translate(Z.RenderCulture, "Remise de chèques"));

                        int i = 0;
                        foreach (ZCaisse.InfoRemiseBanque m in Pg.listeCheque)
                        {
                            i++;
                            WriteCarte(i, m.DateRemise, m.Devise, m.Symbole2, m.Montant);
                        }
                    }

                    if (Z.RemiseEs)
                    {
                        if (Pg.listeEs.Count != 0)
                        {
                            SeparateurZB();
                            WriteLn(LoadPack.Translate(Z.RenderCulture, "Remise des espèces"));

                            int i = 0;
                            foreach (ZCaisse.InfoRemiseBanque m in Pg.listeEs)
                            {
                                i++;
                                WriteCarte(i, m.DateRemise, m.Devise, m.Symbole2, m.Montant);
                            }
                        }
                    }

                }


                // Deferred cheques are listed whenever the list has entries, whatever
                // Z.RemiseBanque holds.
                if (Pg.ListeRGDIF.Count != 0)
                {
                    SeparateurZB();
                    WriteLn(LoadPack.Translate(Z.RenderCulture, "Chèque différé à remettre en banque"));

                    int i = 0;
                    foreach (ZCaisse.InfoRemiseBanque m in Pg.ListeRGDIF)
                    {
                        WriteCarte(i, m.DateRemise, m.Devise, m.Symbole2, m.Montant);
                    }
                }

                // TicketEpson.FinTicket writes the footer through this same open port, so it must
                // run before CutTicket and before the finally block closes the port.
                Command(SautLigne);
                ImpressionDirect.Ticket.TicketEpson.FinTicket(ContexteMetier, this);

                CutTicket();
            }
            finally
            {
                Close();
            }

        }

        /// <summary>
        /// Writes two dashes, the current timestamp padded with dashes, and then the currency tag.
        /// With a width of 42 and an 8-character tag, the timestamp is padded to 32 and the line
        /// fills 2 + 32 + 8 characters. DateTime.Now.ToString() uses the thread culture, not
        /// RenderCulture. A timestamp longer than the pad width is kept whole, which makes the line
        /// longer than the width.
        /// </summary>
        public void DebutZB(CultureInfo RenderCulture, string Monnaie)
        {
            string Monnaies = LoadPack.StringLangFormat(RenderCulture, "En {0}--", FormatString.Style(Monnaie));
            WriteLn(string.Format("--{0}{1}", DateTime.Now.ToString().PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceB - Monnaies.Length - 2, '-'), Monnaies));
        }

        public void SeparateurZB()
        {
            WriteLn("".PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
        }

        /// <summary>
        /// The label takes width minus 12, followed by the sign, a space and the 10-character
        /// amount, so the line fills the width exactly. The sign is only displayed and never
        /// applied to Montant.
        /// </summary>
        public void WriteSymboleZB(String libelle, decimal Montant, char symbole)
        {
            WriteLn(string.Format("{1}{0} {2}", symbole, FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 2 - 10),
                FormatString.PadLeft(string.Format("{0:f}", Montant), 10)));
        }

        /// <summary>
        /// Amounts use {0:f} without a provider, so they follow the thread culture. The quantity
        /// format leaves a zero count blank and prints negatives with a minus, each in a
        /// 3-character column before the amount.
        /// </summary>
        public void WriteReglementZB(string libelle, decimal Montant, int QtePlus, int QteMoins)
        {
            // (Net soustrait 3)+1+(moins soustrait 3)+1+10
            WriteLn(string.Format("{0} {2} {3} {1}", FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 3 - 6 - 10),
                FormatString.PadLeft(string.Format("{0:f}", Montant), 10),
                FormatString.PadLeft(string.Format("{0:###;-##;}", QtePlus), 3),
                FormatString.PadLeft(string.Format("{0:###;-##;}", QteMoins), 3)));
        }

        /// <summary>
        /// The line indents 4 spaces and puts "= " before the amount, and 4 + (width − 16) + 2 + 10
        /// equals the width.
        /// </summary>
        public void WriteTotalZB(string libelle, decimal Montant)
        {
            WriteLn(string.Format("{0}{1}= {2}", "".PadRight(4), FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 4 - 2 - 10),
                FormatString.PadLeft(string.Format("{0:f}", Montant), 10)));
        }

        /// <summary>
        /// The label takes width minus 11, followed by a space and the 10-character amount.
        /// </summary>
        public void WriteSommeZB(string libelle, decimal Montant)
        {
            WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 1),
                FormatString.PadLeft(string.Format("{0:f}", Montant), 10)));
        }

        /// <summary>
        /// With EnPourCentage the p format multiplies by 100 and adds the culture's percent sign,
        /// so 0.1 prints as 10 percent. Otherwise the output matches the two-argument overload.
        /// </summary>
        public void WriteSommeZB(string libelle, decimal Montant, bool EnPourCentage)
        {
            if (EnPourCentage)
                WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 1),
                    FormatString.PadLeft(string.Format("{0:p}", Montant), 10)));
            else
                WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 1),
                    FormatString.PadLeft(string.Format("{0:f}", Montant), 10)));
        }

        /// <summary>
        /// Dashes are drawn only under the 10-character amount column, lined up with the
        /// WriteSommeZB amounts.
        /// </summary>
        public void BarTotalisationZB()
        {
            WriteLn(string.Format("{0} {1}", "".PadRight(OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 1),
                "".PadLeft(10, '-')));
        }

        public void WriteDecaleZB(string libelle)
        {
            WriteLn(string.Format("{0}{1}", "".PadRight(4), FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 4)));
        }

        /// <summary>
        /// A zero Devise prints the counter and the amount, with the date between them when
        /// DataARemettre is not DateTime.MinValue. A non-zero Devise adds the foreign amount in
        /// currency format.
        /// </summary>
        public void WriteCarte(int Cpt, DateTime DataARemettre, decimal Devise, string Symbole, decimal Montant)
        {
            if (Devise == 0)
            {
                if (DataARemettre != DateTime.MinValue)
                    WriteLn(string.Format("{0} {2} {1}",
                        FormatString.PadRight(Cpt.ToString(), OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 12),
                        FormatString.PadLeft(string.Format("{0:f}", Montant), 10), //on passe a une référence Euro                                                    
                        FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10)));
                else
                    WriteLn(string.Format("{0} {1}",
                        FormatString.PadRight(Cpt.ToString(), OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 1),
                        FormatString.PadLeft(string.Format("{0:f}", Montant), 10)));
            }
            else
            {
                // Cloning the NumberFormat keeps the symbol, empty group separator and
                // TailleDecimal digits to this line and leaves LoadPack.CurrentCulture unchanged.
                NumberFormatInfo newFormat = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                newFormat.CurrencySymbol = Symbole.Trim();
                newFormat.CurrencyGroupSeparator = "";
                newFormat.CurrencyDecimalDigits = CurrentUser.Params.LocalComportement.TailleDecimal;
                if (DataARemettre != DateTime.MinValue)
                    WriteLn(string.Format("{0} {3} {2} {1}",
                        FormatString.PadRight(Cpt.ToString(),
                        OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 20 - 2 - Symbole.Length),
                        FormatString.PadLeft(string.Format("{0:f}", Montant), 10), //on passe a une référence Euro                                                    
                        FormatString.PadLeft(string.Format(newFormat, "{0:c}", Devise), 10 + Symbole.Length),
                        FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10)));
                else
                    WriteLn(string.Format("{0} {2} {1}",
                        FormatString.PadRight(Cpt.ToString(), OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 20 - 3),
                        FormatString.PadLeft(string.Format("{0:f}", Montant), 10), //on passe a une référence Euro                                                    
                        FormatString.PadLeft(string.Format(newFormat, "{0:c}", Devise), 11)));

            }
        }
        #endregion
    }
}
