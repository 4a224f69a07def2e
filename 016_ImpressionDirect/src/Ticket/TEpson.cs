/*
 * Formats receipt lines for an Epson ticket printer: label/amount pairs, a totals bar, indented
 * lines and separators. Each line is sized from the ticket width configured for font A or B in
 * ParamIDirect.OptionIDirect.InformationEpson. Amounts are formatted with _NumberFormatInfo and
 * _SSomme and right-aligned in a 12-character column after the label column. Every line goes out
 * through WriteLn, inherited from CodePos.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using static ImpressionDirect.ParamIDirect;
using InfosReaders;
using LoadResources;
using logger;
using LSDocument;
using ManagedReports;
using Modele.ArticleBase;
using Modele.Client.ClientBase;
using MouchardCommun;
using Port;
using Port.PortPC;
using PortLib;
using DalvaFen;
using DalvaFen.Imprimante;
using RepGestionBase;
using RepGestionBase.Client;
using RepGestionBase.OptionIDirect;
using RepGestionBase.PaysBase;
using RepGestionBase.StatutBase;
using RepGestionBase.Stock;
using RepGestionBase.TaxeBase;
using RepGestionBase.TaxeBase.Description_TVA;
using RepGestionBase.Vente;
using TemplateObjet.API;

namespace ImpressionDirect.Ticket
{
    public class TEpson : CodePos
    {
        /// <summary>
        /// Culture used for amounts; a null provider makes String.Format fall back to the current
        /// culture.
        /// </summary>
        protected NumberFormatInfo _NumberFormatInfo;
        /// <summary>
        /// Composite format applied to every amount; "c" gives currency formatting according to the
        /// provider.
        /// </summary>
        protected string _SSomme = "{0:c}";
        protected string _Symbole = "";

        #region LigneEntete
        public void WriteSommeTiketB(string libelle, decimal Montant)
        {
            // calcul le nombre de caractres par ligne sur la police B
            int nb = (ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10) - 3;

            // on gre le decoupage le texte
            List<string> lstStr = new List<string>();
            // Wrapping happens only for labels longer than the column; the first chunk goes beside
            // the amount and the others go on the lines below.
            if (libelle.Length > nb)
            {
                string[] lstMots = libelle.Split(' ');
                string strCourant = "";
                foreach (string mot in lstMots)
                {
                    // The strict "<" with the +1 separator keeps each chunk under nb; because
                    // strCourant starts empty, the first chunk begins with a space.
                    if (strCourant.Length + mot.Length + 1 < nb)
                    {
                        strCourant = strCourant + " " + mot;
                    }
                    else
                    {
                        // A single word longer than nb is put on its own line without being split,
                        // so its printed width depends on FormatString.PadRight.
                        if (mot.Length > nb)
                        {
                            if (strCourant.Length > 0)
                                lstStr.Add(strCourant);
                            lstStr.Add(mot);
                            strCourant = "";
                        }
                        else
                        {
                            if (strCourant.Length > 0)
                                lstStr.Add(strCourant);
                            strCourant = mot;
                        }
                    }
                }
                if (strCourant.Length > 0)
                    lstStr.Add(strCourant);

                // The label is replaced by its first chunk, which is the only one printed with the
                // amount.
                if (lstStr.Count > 0)
                    libelle = lstStr[0];
            }

            WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, nb), FormatString.PadLeft(String.Format(_NumberFormatInfo, _SSomme, Montant), 12)));
            // The loop starts at 1 because chunk 0 was already written beside the amount; these
            // lines carry no amount.
            for (int i = 1; i < lstStr.Count; i++)
            {
                WriteLn(FormatString.PadRight(lstStr[i], nb));
            }
        }


        public void WriteSommeTiketA(string libelle, decimal Montant)
        {
            // Same layout as the font B variant but over the font A width, with no wrapping.
            WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, (ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA - 10) - 3), FormatString.PadLeft(String.Format(_NumberFormatInfo, _SSomme, Montant), 12)));
        }

        public void WriteSommeTiketBX2(string libelle, decimal Montant)
        {
            // Same layout computed over half the font B character count.
            WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, (ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB / 2 - 10) - 3), FormatString.PadLeft(String.Format(_NumberFormatInfo, _SSomme, Montant), 12)));
        }

        public void WriteSommeTiketB(string libelle, decimal Montant, bool EnPourCentage)
        {
            // The percentage column is 10 wide, so the label gets width - 11; "p" uses the current
            // culture, not _NumberFormatInfo, and multiplies by 100 (0.2 prints as about 20 %).
            if (EnPourCentage)
                WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 1), FormatString.PadLeft(String.Format("{0:p}", Montant), 10)));
            else
                WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, (ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10) - 3), FormatString.PadLeft(String.Format(_NumberFormatInfo, _SSomme, Montant), 12)));
        }

        public void BarTotalisationTiketB()
        {
            // Blank label column followed by 12 dashes, aligned under the amount column of the
            // lines above.
            WriteLn(string.Format("{0} {1}", "".PadRight((ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10) - 3), "".PadLeft(12, '-')));
        }

        public void WriteDecaleTiketB(string libelle)
        {
            // A 4-space indent plus the label padded to width - 4 keeps the line at the full font
            // B width.
            WriteLn(string.Format("{0}{1}", "".PadRight(4), FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 4)));
        }

        public void SeparateurTiketB()
        {
            WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
        }
        #endregion
    }
}
