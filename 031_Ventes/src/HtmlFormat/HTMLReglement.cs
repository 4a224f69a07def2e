/*
 * Builds the HTML body lines that list an account's settlement entries in up to five tables,
 * titled with the translated labels Crédits, Avoirs, Arrhes, Acompte and Chèques différés.
 * Generation walks MetierDebit.Comptes once per section and writes everything into one
 * MiniHtmlWriter: a title row, a column header row, one row per matching entry and a total row. It
 * then returns that writer's body lines. The class names it writes are lower-cased by the writer
 * and match the selectors AddCSS supplies, so the two methods have to change together. Sections
 * always come out in the same order, and a section whose count is zero is skipped entirely.
 */
using System.ComponentModel;
using System.Collections.Generic;

namespace Ventes.HtmlFormat
{
    /// <summary>
    /// Holds no instance state, because each Generation call creates its own writer, so one
    /// instance can serve any number of calls.
    /// </summary>
    class HTMLReglement
    {
        #region Champ MiniHtmlWriter
        /// <summary>
        /// Each member's name, lower-cased and sometimes prefixed, becomes a CSS class in the
        /// output. The member itself is handed to EnumDescription.ReturnDescription for header
        /// text. Titre has no Description and is used only for its name, which gives the class
        /// "titre" on section titles.
        /// </summary>
        private enum eReglement
        {
            Titre,
            [Description("Date")]
            Date,
            [Description("Type")]
            Type,
            [Description("Montant")]
            Montant,
            [Description("Date de remise")]
            Date_Dif,
            [Description("Total")]
            Total
        }

        /// <summary>
        /// Mask applied to an entry's ComportementReglement before it is compared with one category
        /// value. Bits outside the mask never affect which of the first four sections an entry
        /// joins. Any extra bit set inside the mask makes the entry match none of those four.
        /// </summary>
        private const DalvaFen.ComportementReglement MasqueEnCompte = (DalvaFen.ComportementReglement)0x7F80000;
        #endregion

        #region CSS
        /// <summary>
        /// Appends to the caller's list and clears nothing, so calling it twice duplicates the
        /// rules. Widths add up to 100% per table: 40 + 10 + 50 for the three-column sections, 40 +
        /// 10 + 25 + 25 for deferred cheques, and 40 + 60 for a total row.
        /// </summary>
        public void AddCSS(List<string> CSS)
        {
            // Centres the section heading cell, which is written with class "titre" taken from
            // eReglement.Titre.
            CSS.Add(".titre {text-align: center;}");

            //Credit
            CSS.Add(".tr_date {width: 40%;}");
            CSS.Add(".tr_type {width: 10%;}");
            CSS.Add(".tr_montant {width: 50%;}");

            // Unprefixed rules match the data cells, because TdClass lower-cases the enum name.
            // Montant becomes "montant", so amounts are right-aligned.
            CSS.Add(".date {width: 40%;}");
            CSS.Add(".type {width: 10%;}");
            CSS.Add(".montant {width: 50%;text-align: right;}");

            //Dif

            CSS.Add(".trd_date {width: 40%;}");
            CSS.Add(".trd_type {width: 10%;}");
            CSS.Add(".trd_montant {width: 25%;}");
            // trd_ rules style the header of the four-column deferred table. "Date_Dif"
            // lower-cases to "date_dif", the extra column.
            CSS.Add(".trd_date_dif {width: 25%;}");

            // d_ rules style the deferred-cheque data cells, for example "d_" + "Date_Dif" gives
            // "d_date_dif".
            CSS.Add(".d_date {width: 40%;}");
            CSS.Add(".d_type {width: 10%;}");
            CSS.Add(".d_montant {width: 25%;text-align: right;}");
            CSS.Add(".d_date_dif {width: 25%;}");

            // Shared by all five total rows: tr_total on the label th and total on the amount
            // cell.
            CSS.Add(".tr_total {width: 40%;}");
            CSS.Add(".total {width: 60%;text-align: right;}");
        }
        #endregion

        #region Génération
        /// <summary>
        /// Returns an empty list when MetierDebit or its Comptes is null. The result is also empty
        /// when every section count is zero, since no table is written then. The returned list is
        /// the writer's own Body, not a copy.
        /// </summary>
        public List<string> Generation(evroBex.MetierDebit MetierDebit)
        {
            if (MetierDebit == null || MetierDebit.Comptes == null) return new List<string>();

            // Used only to get the number format. Every amount is therefore formatted as currency
            // with the sales-day settings, while dates use the current culture's short date
            // pattern.
            evroBex.MetierJourneeVente MetierJourneeVente = MetierDebit.MetierJourneeVente;
            MiniHtmlWriter HTMLReglements = new MiniHtmlWriter();

            System.Globalization.NumberFormatInfo NumberFormatInfoSR = MetierJourneeVente.GetNumberFormatInfo();

            // NBCredit decides whether the table is written at all. The rows themselves are still
            // chosen by the masked-flag test below, not by the count.
            if (MetierDebit.Comptes.NBCredit > 0)
            {
                HTMLReglements.Table();
                HTMLReglements.Tr();
                // The title spans the three columns: ThClass("Titre", "idcredit", 3) gives <th
                // colspan="3" class ="titre" id="idcredit">.
                HTMLReglements.ThClass(eReglement.Titre.ToString(), "idcredit", 3);
                HTMLReglements.AddBody(LoadResources.LoadPack.Translate("Crédits"));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();

                //Affichage des champs
                HTMLReglements.Tr();
                // Header classes get the tr_ prefix: "tr_" + "Date" is lower-cased to "tr_date",
                // which matches the AddCSS rule.
                HTMLReglements.ThClass("tr_" + eReglement.Date.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Date));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("tr_" + eReglement.Type.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Type));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("tr_" + eReglement.Montant.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Montant));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();

                // A full pass over Comptes for this section. Each of the five sections repeats its
                // own pass with a different test.
                foreach (evroBex.MetierDebit.EnCompte Compte in MetierDebit.Comptes)
                {
                    // Masked equality: the entry's bits inside MasqueEnCompte must equal eEnCredit
                    // exactly.
                    if ((Compte.ComportementReglement & MasqueEnCompte) == DalvaFen.ComportementReglement.eEnCredit)
                    {
                        HTMLReglements.Tr();
                        HTMLReglements.TdClass(eReglement.Date.ToString());
                        // Uses the short date pattern of the current culture, because the
                        // sales-day format is passed only for amounts.
                        HTMLReglements.AddBody(string.Format("{0:d}", Compte.Date_Vte));
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass(eReglement.Type.ToString());
                        // The payment type is upper-cased. If the result is the empty string,
                        // AddBody adds nothing and the td stays empty.
                        HTMLReglements.AddBody(Compte.Type_Reg.ToUpper());
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass(eReglement.Montant.ToString());
                        // Formatted as currency with the sales-day NumberFormatInfo. The class
                        // "montant" right-aligns it.
                        HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", Compte.Rg));
                        HTMLReglements.TdFin();
                        HTMLReglements.TrFin();
                    }
                }
                //Affichage du total
                HTMLReglements.Tr();
                // Total row: the label th sits under the date column and the amount cell spans the
                // other two, so 1 + 2 = 3 columns.
                HTMLReglements.ThClass("tr_" + eReglement.Total.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Total));
                HTMLReglements.ThFin();

                HTMLReglements.TdClass(eReglement.Total.ToString(), 2);
                // The total is read from Comptes.TotalCredit; it is not summed from the rows
                // written above.
                HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", MetierDebit.Comptes.TotalCredit));
                HTMLReglements.TdFin();
                HTMLReglements.TrFin();
                HTMLReglements.TableFin();
            }

            // Same layout as the credit section, but with the id "idavoir", eEnAvoir as the
            // selected category and TotalAvoir as the total.
            if (MetierDebit.Comptes.NBAvoir > 0)
            {
                HTMLReglements.Table();
                HTMLReglements.Tr();
                HTMLReglements.ThClass(eReglement.Titre.ToString(), "idavoir", 3);
                HTMLReglements.AddBody(LoadResources.LoadPack.Translate("Avoirs"));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();

                //Affichage des champs
                HTMLReglements.Tr();
                HTMLReglements.ThClass("tr_" + eReglement.Date.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Date));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("tr_" + eReglement.Type.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Type));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("tr_" + eReglement.Montant.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Montant));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();

                foreach (evroBex.MetierDebit.EnCompte Compte in MetierDebit.Comptes)
                {
                    if ((Compte.ComportementReglement & MasqueEnCompte) == DalvaFen.ComportementReglement.eEnAvoir)
                    {
                        HTMLReglements.Tr();
                        HTMLReglements.TdClass(eReglement.Date.ToString());
                        HTMLReglements.AddBody(string.Format("{0:d}", Compte.Date_Vte));
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass(eReglement.Type.ToString());
                        HTMLReglements.AddBody(Compte.Type_Reg.ToUpper());
                        HTMLReglements.TdFin();


                        HTMLReglements.TdClass(eReglement.Montant.ToString());
                        HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", Compte.Rg));
                        HTMLReglements.TdFin();
                        HTMLReglements.TrFin();
                    }
                }
                //Affichage du total
                HTMLReglements.Tr();
                HTMLReglements.ThClass("tr_" + eReglement.Total.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Total));
                HTMLReglements.ThFin();

                HTMLReglements.TdClass(eReglement.Total.ToString(), 2);
                HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", MetierDebit.Comptes.TotalAvoir));
                HTMLReglements.TdFin();
                HTMLReglements.TrFin();
                HTMLReglements.TableFin();
            }

            // Same layout again: the id is "idarrhes", eEnArrhes is the selected category and
            // TotalArrhes is the total.
            if (MetierDebit.Comptes.NBArrhes > 0)
            {
                HTMLReglements.Table();
                HTMLReglements.Tr();
                HTMLReglements.ThClass(eReglement.Titre.ToString(), "idarrhes", 3);
                HTMLReglements.AddBody(LoadResources.LoadPack.Translate("Arrhes"));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();
                //Affichage des champs
                HTMLReglements.Tr();
                HTMLReglements.ThClass("tr_" + eReglement.Date.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Date));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("tr_" + eReglement.Type.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Type));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("tr_" + eReglement.Montant.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Montant));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();


                foreach (evroBex.MetierDebit.EnCompte Compte in MetierDebit.Comptes)
                {
                    if ((Compte.ComportementReglement & MasqueEnCompte) == DalvaFen.ComportementReglement.eEnArrhes)
                    {
                        HTMLReglements.Tr();
                        HTMLReglements.TdClass(eReglement.Date.ToString());
                        HTMLReglements.AddBody(string.Format("{0:d}", Compte.Date_Vte));
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass(eReglement.Type.ToString());
                        HTMLReglements.AddBody(Compte.Type_Reg.ToUpper());
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass(eReglement.Montant.ToString());
                        HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", Compte.Rg));
                        HTMLReglements.TdFin();
                        HTMLReglements.TrFin();
                    }
                }
                //Affichage du total
                HTMLReglements.Tr();
                HTMLReglements.ThClass("tr_" + eReglement.Total.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Total));
                HTMLReglements.ThFin();

                HTMLReglements.TdClass(eReglement.Total.ToString(), 2);
                HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", MetierDebit.Comptes.TotalArrhes));
                HTMLReglements.TdFin();
                HTMLReglements.TrFin();
                HTMLReglements.TableFin();
            }

            // Same layout again: the id is "idacompte", eEnAcompte is the selected category and
            // TotalAcompte is the total.
            if (MetierDebit.Comptes.NBAcompte > 0)
            {
                HTMLReglements.Table();
                HTMLReglements.Tr();
                HTMLReglements.ThClass(eReglement.Titre.ToString(), "idacompte", 3);
                HTMLReglements.AddBody(LoadResources.LoadPack.Translate("Acompte"));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();
                //Affichage des champs
                HTMLReglements.Tr();
                HTMLReglements.ThClass("tr_" + eReglement.Date.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Date));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("tr_" + eReglement.Type.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Type));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("tr_" + eReglement.Montant.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Montant));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();


                foreach (evroBex.MetierDebit.EnCompte Compte in MetierDebit.Comptes)
                {
                    if ((Compte.ComportementReglement & MasqueEnCompte) == DalvaFen.ComportementReglement.eEnAcompte)
                    {
                        HTMLReglements.Tr();
                        HTMLReglements.TdClass(eReglement.Date.ToString());
                        HTMLReglements.AddBody(string.Format("{0:d}", Compte.Date_Vte));
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass(eReglement.Type.ToString());
                        HTMLReglements.AddBody(Compte.Type_Reg.ToUpper());
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass(eReglement.Montant.ToString());
                        HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", Compte.Rg));
                        HTMLReglements.TdFin();
                        HTMLReglements.TrFin();
                    }
                }
                //Affichage du total
                HTMLReglements.Tr();
                HTMLReglements.ThClass("tr_" + eReglement.Total.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Total));
                HTMLReglements.ThFin();

                HTMLReglements.TdClass(eReglement.Total.ToString(), 2);
                HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", MetierDebit.Comptes.TotalAcompte));
                HTMLReglements.TdFin();
                HTMLReglements.TrFin();
                HTMLReglements.TableFin();
            }

            // Deferred cheques use four columns and their own trd_ and d_ classes, with the
            // remittance date placed before the amount. That is why the title spans 4.
            if (MetierDebit.Comptes.NBChequeDif > 0)
            {
                HTMLReglements.Table();
                HTMLReglements.Tr();
                HTMLReglements.ThClass(eReglement.Titre.ToString(), "idchdif", 4);
                HTMLReglements.AddBody(LoadResources.LoadPack.Translate("Chèques différés"));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();
                //Affichage des champs
                HTMLReglements.Tr();
                HTMLReglements.ThClass("trd_" + eReglement.Date.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Date));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("trd_" + eReglement.Type.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Type));
                HTMLReglements.ThFin();

                // Extra header for the remittance date: "trd_" + "Date_Dif" lower-cases to
                // "trd_date_dif".
                HTMLReglements.ThClass("trd_" + eReglement.Date_Dif.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Date_Dif));
                HTMLReglements.ThFin();

                HTMLReglements.ThClass("trd_" + eReglement.Montant.ToString());
                HTMLReglements.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eReglement.Montant));
                HTMLReglements.ThFin();
                HTMLReglements.TrFin();

                foreach (evroBex.MetierDebit.EnCompte Compte in MetierDebit.Comptes)
                {
                    // Unlike the four sections above, an entry qualifies here when any bit of
                    // eEnDifferes is set. MasqueEnCompte is not applied, so the entry's other
                    // behaviour bits have no effect on this test.
                    if ((Compte.ComportementReglement & DalvaFen.ComportementReglement.eEnDifferes) != 0)
                    {
                        HTMLReglements.Tr();
                        HTMLReglements.TdClass("d_" + eReglement.Date.ToString());
                        HTMLReglements.AddBody(string.Format("{0:d}", Compte.Date_Vte));
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass("d_" + eReglement.Type.ToString());
                        HTMLReglements.AddBody(Compte.Type_Reg.ToUpper());
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass("d_" + eReglement.Date_Dif.ToString());
                        // The remittance date also uses the current culture's short date pattern.
                        HTMLReglements.AddBody(string.Format("{0:d}", Compte.Date_dif));
                        HTMLReglements.TdFin();

                        HTMLReglements.TdClass("d_" + eReglement.Montant.ToString());
                        HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", Compte.Rg));
                        HTMLReglements.TdFin();
                        HTMLReglements.TrFin();
                    }
                }
                HTMLReglements.Tr();
                HTMLReglements.ThClass("tr_" + eReglement.Total.ToString());
                // The label here is the translated "Total à remettre" rather than the enum's
                // description.
                HTMLReglements.AddBody(LoadResources.LoadPack.Translate("Total à remettre"));
                HTMLReglements.ThFin();

                // The amount cell spans three columns, so the total row still covers 1 + 3 = 4.
                HTMLReglements.TdClass(eReglement.Total.ToString(), 3);
                // TotalCheDifRestant is taken from Comptes; it is not computed from the rows
                // above.
                HTMLReglements.AddBody(string.Format(NumberFormatInfoSR, "{0:c}", MetierDebit.Comptes.TotalCheDifRestant));
                HTMLReglements.TdFin();
                HTMLReglements.TrFin();
                HTMLReglements.TableFin();
            }

            // Only the body lines are returned. The writer's title, style list and blink script
            // are not part of the result.
            return HTMLReglements.GenerationBody();
        }
        #endregion
    }
}
