/*
 * Builds HTML body fragments for a debit: a table of vouchers and prepaid cards, and a table of
 * recent tickets for returns. AddCSS adds the class rules, and Generation writes the tables
 * through a MiniHtmlWriter. Generation takes its cell class names from eBon member names, with a
 * "tr_" prefix for header cells, so the CSS selectors must match those names. Header labels come
 * from the eBon Description attributes via ReturnDescription, or from LoadPack.Translate. Links
 * use the schemes code:, rpp: and ticket:, and each carries the id "codebarre".
 */
using DalvaFen;
using RepMetier;
using evroBex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using TemplateObjet;
using TemplateObjet.API;
using LoadResources;

namespace Ventes.HtmlFormat
{
    internal class HTMLBons
    {
        public void AddCSS(List<string> CSS)
        {
            // Rule names mirror eBon member names. Header cells use the "tr_" variant and data
            // cells the plain name.
            CSS.Add(".btitre {text-align: center;}");
            CSS.Add(".tr_btype {width: 35%;}");
            CSS.Add(".tr_bcode {width: 40%;}");
            CSS.Add(".tr_bmontant {width: 15%;}");
            CSS.Add(".tr_bdatevalide {width: 10%;}");
            CSS.Add(".btype {width: 35%;}");
            CSS.Add(".bcode {width: 40%;}");
            CSS.Add(".bcode2 {width: 20%;}");
            CSS.Add(".bmontant {width: 15%;text-align: right;}");
            CSS.Add(".bdatevalide {width: 10%;}");
            // The doubled braces escape String.Format, so the output is one literal CSS rule whose
            // colour is red converted by HTML.CouleurToHtml. Generation picks this class by
            // appending "red" to bDateValide.
            CSS.Add(string.Format(".bdatevalidered {{width: 10%; color: {0};}}", HTML.CouleurToHtml(System.Drawing.Color.Red)));
        }

        public List<String> Generation(MetierDebit MetierDebit)
        {
            // A null debit, or one where IsCreation is false, gives an empty list and no HTML.
            if (MetierDebit == null || !MetierDebit.IsCreation())
                return new List<String>();

            var MetierVente = MetierDebit.MetierJourneeVente;
            var MetierCli = MetierDebit.MetierCarteClient;

            MiniHtmlWriter LeHtmlWriter = new MiniHtmlWriter();
            // This number format is used for every currency and percentage value below.
            var Format = MetierVente.GetNumberFormatInfo();
            // The first table needs both lists to be non-null, and is written when at least one of
            // them has entries. For example, no vouchers and one card still produce the table.
            if (MetierDebit.LBons != null && MetierDebit.LCPCarte != null)
            {
                if (MetierDebit.LBons.Count > 0 || MetierDebit.LCPCarte.Count > 0)
                {
                    LeHtmlWriter.Table();
                    LeHtmlWriter.Tr();
                    LeHtmlWriter.ThClass("tr_" + eBon.bType.ToString());
                    LeHtmlWriter.AddBody(LoadPack.Translate("Bons ou cartes"));
                    LeHtmlWriter.ThFin();
                    // Both this header and the non-rechargeable card cell pass 2. That matches the
                    // two bCode2 cells a rechargeable card row writes, so every row fills the same
                    // code area.
                    LeHtmlWriter.ThClass("tr_" + eBon.bCode.ToString(), 2);
                    LeHtmlWriter.AddBody(eBon.bCode.ReturnDescription());
                    LeHtmlWriter.ThFin();
                    LeHtmlWriter.ThClass("tr_" + eBon.bMontant.ToString());
                    LeHtmlWriter.AddBody(eBon.bMontant.ReturnDescription());
                    LeHtmlWriter.ThFin();
                    LeHtmlWriter.ThClass("tr_" + eBon.Libelle.ToString());
                    LeHtmlWriter.AddBody(eBon.Libelle.ReturnDescription());
                    LeHtmlWriter.ThFin();
                    LeHtmlWriter.ThClass("tr_" + eBon.bDateValide.ToString());
                    LeHtmlWriter.AddBody(eBon.bDateValide.ReturnDescription());
                    LeHtmlWriter.TrFin();
                    foreach (var o in MetierDebit.LBons)
                    {
                        LeHtmlWriter.Tr();
                        LeHtmlWriter.TdClass(eBon.bType.ToString());
                        LeHtmlWriter.AddBody(o.TypeBon.ReturnDescription());
                        LeHtmlWriter.TdFin();
                        LeHtmlWriter.TdClass(eBon.bCode.ToString(), 2);
                        // The href carries the raw code, while the visible text is the code
                        // formatted by FormatageCodeBarre.
                        LeHtmlWriter.AddBody(String.Format("<a href=\"code:{0}\" id=\"codebarre\">", o.Code));
                        LeHtmlWriter.AddBody(TemplateObjet.API.FormatString.FormatageCodeBarre(o.Code));
                        LeHtmlWriter.AddBody("</a>");
                        LeHtmlWriter.TdFin();
                        LeHtmlWriter.TdClass(eBon.bMontant.ToString());
                        // A voucher with a P100 value shows a percentage; otherwise it shows its
                        // amount as currency.
                        if (o.P100.HasValue)
                            LeHtmlWriter.AddBody(string.Format(Format, "{0:p}", o.P100));
                        else
                            LeHtmlWriter.AddBody(string.Format(Format, "{0:c}", o.Montant));
                        LeHtmlWriter.TdFin();
                        LeHtmlWriter.TdClass(eBon.Libelle.ToString());
                        LeHtmlWriter.AddBody(o.Libelle);
                        LeHtmlWriter.TdFin();

                        // DateTime.MaxValue marks a voucher with no expiry. It still gets an empty
                        // cell so the row keeps its column count.
                        if (o.Date_Validite != DateTime.MaxValue)
                        {
                            // An expiry before the sale date gets the red class. For example,
                            // validity the 10th and sale the 12th gives "bDateValidered".
                            LeHtmlWriter.TdClass(eBon.bDateValide.ToString() + (o.Date_Validite < MetierVente.GetEntVteDateVte() ? "red" : ""));
                            LeHtmlWriter.AddBody(String.Format("{0:d}", o.Date_Validite));
                            LeHtmlWriter.TdFin();
                        }
                        else
                        {
                            LeHtmlWriter.TdClass(eBon.bDateValide.ToString());
                            LeHtmlWriter.AddBody("");
                            LeHtmlWriter.TdFin();
                        }

                        LeHtmlWriter.TrFin();
                    }
                    foreach (var o in MetierDebit.LCPCarte)
                    {
                        LeHtmlWriter.Tr();
                        LeHtmlWriter.TdClass(eBon.bType.ToString());
                        // The type cell shows the translated label, then the formatted card code.
                        LeHtmlWriter.AddBody(LoadPack.Translate("Carte prépayée</br>") + FormatString.FormatageCodeBarre(o.GetCodeCode()));
                        LeHtmlWriter.TdFin();
                        // A rechargeable card gets two links: pay (code:) and recharge (rpp:). Any
                        // other card gets only the pay link.
                        if (o.MetierCPParam.OptionCP.Rechargeable)
                        {
                            LeHtmlWriter.TdClass(eBon.bCode2.ToString());
                            LeHtmlWriter.AddBody(String.Format("<a href=\"code:{0}\" id=\"codebarre\">", o.GetCodeCode()));
                            LeHtmlWriter.AddBody(LoadPack.Translate("Payer avec cette carte (CPP)"));
                            LeHtmlWriter.AddBody("</a>");
                            LeHtmlWriter.TdFin();
                            LeHtmlWriter.TdClass(eBon.bCode2.ToString());
                            LeHtmlWriter.AddBody(String.Format("<a href=\"rpp:{0}\" id=\"codebarre\">", o.GetCodeCode()));
                            LeHtmlWriter.AddBody(LoadPack.Translate("Recharger cette carte (RPP)"));
                            LeHtmlWriter.AddBody("</a>");
                            LeHtmlWriter.TdFin();
                        }
                        else
                        {
                            LeHtmlWriter.TdClass(eBon.bCode.ToString(), 2);
                            LeHtmlWriter.AddBody(String.Format("<a href=\"code:{0}\" id=\"codebarre\">", o.GetCodeCode()));
                            LeHtmlWriter.AddBody(LoadPack.Translate("Payer avec cette carte (CPP)"));
                            LeHtmlWriter.AddBody("</a>");
                            LeHtmlWriter.TdFin();
                        }
                        LeHtmlWriter.TdClass(eBon.bMontant.ToString());
                        LeHtmlWriter.AddBody(string.Format(Format, "{0:c}", o.GetCPCarteValeur()));
                        // The "/ maximum" suffix appears only when the ValeurMax flag is set,
                        // MaxValue is non-zero and the card is rechargeable. For example, 20 of
                        // 100 shows both amounts.
                        if (o.MetierCPParam.OptionCP.ValeurMax && o.MetierCPParam.OptionCP.MaxValue != 0 && o.MetierCPParam.OptionCP.Rechargeable)
                            LeHtmlWriter.AddBody(string.Format(Format, "</br>/ {0:c}", o.MetierCPParam.OptionCP.MaxValue));
                        LeHtmlWriter.TdFin();
                        
                        // A card with a validity end shows a "from … to …" range, with the red
                        // class if that end is before the sale date. Without an end, only the
                        // start date is shown.
                        if (o.GetCPCarteDateValidite() != null)
                        {
                            LeHtmlWriter.TdClass(eBon.bDateValide.ToString() + (o.GetCPCarteDateValidite() < MetierVente.GetEntVteDateVte() ? "red" : ""));
                            LeHtmlWriter.AddBody(String.Format("du {0:d} au {1:d}", o.GetCPCarteDateDepart(),o.GetCPCarteDateValidite()));
                            LeHtmlWriter.TdFin();
                        }
                        else
                        {
                            LeHtmlWriter.TdClass(eBon.bDateValide.ToString());
                            LeHtmlWriter.AddBody(String.Format("à partir du {0:d}", o.GetCPCarteDateDepart()));
                            LeHtmlWriter.TdFin();
                        }
                        LeHtmlWriter.TrFin();
                    }
                    LeHtmlWriter.TableFin();
                }
            }
            // The ticket table is written whether or not the voucher table was, as long as the
            // recent-ticket list has entries.
            if(MetierDebit.ListTicketRecent != null && MetierDebit.ListTicketRecent.Count >0)
            {
                LeHtmlWriter.Table();
                LeHtmlWriter.Tr();
                LeHtmlWriter.ThClass("tr_" + eBon.bType.ToString());
                LeHtmlWriter.AddBody(LoadPack.Translate("Tickets recents pour les retours"));
                LeHtmlWriter.ThFin();
                LeHtmlWriter.ThClass("tr_" + eBon.bDateValide.ToString());
                LeHtmlWriter.AddBody(LoadPack.Translate("Date du ticket"));
                LeHtmlWriter.ThFin();
                LeHtmlWriter.ThClass("tr_" + eBon.Magasin.ToString());
                LeHtmlWriter.AddBody(LoadPack.Translate("Magasin"));
                LeHtmlWriter.TrFin();
                foreach(var o in MetierDebit.ListTicketRecent)
                {
                    LeHtmlWriter.Tr();
                    LeHtmlWriter.TdClass(eBon.bCode.ToString());
                    // The same formatted document number is used as the ticket: link target and as
                    // the visible text.
                    LeHtmlWriter.AddBody(String.Format("<a href=\"ticket:{0}\" id=\"codebarre\">", ProcedureFormatage.PFormatNF525DocumentNoInterne(null,null, o.no_ligvte)));
                    LeHtmlWriter.AddBody(ProcedureFormatage.PFormatNF525DocumentNoInterne(null, null, o.no_ligvte));
                    LeHtmlWriter.AddBody("</a>");
                    LeHtmlWriter.TdFin();
                    LeHtmlWriter.TdClass(eBon.bDateValide.ToString());
                    LeHtmlWriter.AddBody(String.Format("{0:d}", o.DateVte));
                    LeHtmlWriter.TdFin();
                    LeHtmlWriter.TdClass(eBon.Magasin.ToString());
                    LeHtmlWriter.AddBody(String.Format("{0:d}", o.Magasin));
                    LeHtmlWriter.TdFin();
                    LeHtmlWriter.TrFin();
                }
                LeHtmlWriter.TableFin();
            }

            // The result holds the body of both tables, or is empty if neither was written.
            return LeHtmlWriter.GenerationBody();
        }

        /// <summary>
        /// Member names become CSS class names. Description texts become column headers through
        /// ReturnDescription.
        /// </summary>
        enum eBon
        {
            bTitre,
            [Description("Date de validité")]
            bDateValide,
            [Description("Type")]
            bType,
            [Description("Valeur")]
            bMontant,
            [Description("Date de création")]
            bDateEmis,
            [Description("Codes Barres")]
            bCode,
            [Description("Codes Barres")]
            bCode2,
            [Description("Libellé")]
            Libelle,
            [Description("Magasin")]
            Magasin
        }
    }
}
