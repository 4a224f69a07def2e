/*
 * Prints a cheque's amount, payee, town and date on the printer's slip station, in either a
 * horizontal layout or a rotated page-mode layout chosen by OptionIDirect.ChVertical. Print
 * unpacks the first data element as an OptionCheque and passes it to _Print. _Print checks the
 * port, opens it, builds the currency format both layouts read, and dispatches to one layout. The
 * port is closed in a finally block, so it is released even when a layout throws. In isolated or
 * training mode, both layouts add a translated test warning saying the cheque is not valid for
 * payment.
 */
using System;
using Port;
using RepGestionBase;
using LoadResources;
using static ImpressionDirect.ParamIDirect;
using TemplateObjet.API;

namespace ImpressionDirect.Cheque
{
    public  class ChequeEpson : CodePos, IEditPort
    {
        /// <summary>
        /// Set by _Print on every call before either layout runs; horizontal and vertical read it
        /// from here rather than taking it as a parameter.
        /// </summary>
        private System.Globalization.NumberFormatInfo _NumberFormatInfo;

        public ChequeEpson()
        {
        }

	    public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {   
            // donnees[0] must be an OptionCheque: an empty array throws IndexOutOfRangeException,
            // and any other type throws InvalidCastException.
            _Print(ContexteMetier , (OptionCheque)donnees[0]);
	    }

        private void _Print(ContexteMetier ContexteMetier , OptionCheque OptionCheque)
        {
            // The port is checked before Open, so a misconfigured port raises the translated
            // exception without opening anything or reaching the finally.
            if (!IsPort())
                throw new logger.FENBEZO_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));                   
            try
            {
                Open();
                // The culture's format is cloned because a culture's NumberFormat may be
                // read-only, and editing a clone leaves the shared culture untouched.
                _NumberFormatInfo = (System.Globalization.NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
                // With no group separator and TailleDecimal = 2, an amount of 1234.5 prints as
                // 1234.50 with the culture's currency symbol and no thousands separator.
                _NumberFormatInfo.CurrencyGroupSeparator = "";
                _NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
                if (OptionIDirect.ChVertical)
                {
                    vertical(ContexteMetier, OptionCheque);
                }
                else
                {
                    horizontal(ContexteMetier, OptionCheque);
                }
            }
            finally
            {
                Close();
            }
        }

        private void horizontal(ContexteMetier ContexteMetier, OptionCheque OptionCheque)
        {
            Command(CodePos.InitPrint);
            CommandCodePage();
            Command(CodePos.SelectFacturette);
            Command(CodePos.RetourLigne, Convert.ToByte(OptionIDirect.ChRetourLigne));
            Command(CodePos.SautLigne);
            Command(CodePos.SautLigne);
            Command(CodePos.SautLigne);
            if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
            {
                WriteLn(FormatString.Centre(LoadResources.LoadPack.Translate("TEST DE TICKET"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                WriteLn(FormatString.Centre(LoadResources.LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
            }
            // Forty font-B columns is the base slip width. Wider slips shift the right-aligned
            // fields by the extra width so they keep the same position from the right edge.
            if (OptionIDirect.InformationEpson.LargeurFacturette.PoliceB <= 40)
            {
                Command(CodePos.FontANormalX2Y2);
                // The amount is printed twice: once in double-size font A, then in normal font B
                // padded left to 21 columns.
                WriteLn(string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant));
                Command(CodePos.FontBNormal);
                WriteLn(FormatString.PadLeft(string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant), 21));
                WriteLn(OptionCheque.OrdreCheque);
                WriteLn(FormatString.PadLeft(OptionCheque.Ville, 21));
                WriteLn(FormatString.PadLeft(string.Format("{0:d}", OptionCheque.Date), 21));
            }
            else
            {
                // Example: a slip 48 font-B columns wide gives a DeltaBonPhoto of 8, so the
                // amount, town and date are padded to 29 columns instead of 21.
                int DeltaBonPhoto = OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 40;
                Command(CodePos.FontANormalX2Y2);
                WriteLn(string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant));
                Command(CodePos.FontBNormal);
                WriteLn(FormatString.PadLeft(string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant), 21 + DeltaBonPhoto));
                WriteLn(OptionCheque.OrdreCheque);
                WriteLn(FormatString.PadLeft(OptionCheque.Ville, 21 + DeltaBonPhoto));
                WriteLn(FormatString.PadLeft(string.Format("{0:d}", OptionCheque.Date), 21 + DeltaBonPhoto));
            }
            Command(CodePos.EjectPaper);
        }

        private void vertical(ContexteMetier ContexteMetier, OptionCheque OptionCheque)
        {
            Command(CodePos.InitPrint);
            CommandCodePage();
            Command(CodePos.SelectFacturette);
            Command(CodePos.CommandFacturette);
            // Page mode must be entered before the print area and direction are set, and before
            // the fields are written at their configured positions.
            Command(CodePos.ModePage);
            Command(CodePos.PrintEreaWidth, 100, 0, 0, 0, 177, 1, 0, 3);
            Command(CodePos.Direction, 1);
            Command(CodePos.FontANormal);
            // Each Write takes a position value from OptionIDirect (ChMontant2, ChVille, ChOrdre,
            // ChDate), so the layout of the vertical cheque is set by configuration and not by
            // this code.
            Write(OptionIDirect.ChMontant2, string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant));
            Write(OptionIDirect.ChVille, OptionCheque.Ville);
            Write(OptionIDirect.ChOrdre, OptionCheque.OrdreCheque);
            Write(OptionIDirect.ChDate, string.Format("{0:d}", OptionCheque.Date));
            if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
            {
                EtoileTiketB();
                WriteLn(FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                WriteLn(FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                EtoileTiketB();
            }
            // The amount is written a second time at ChMontant1 in double-size font A, after the
            // normal-size copy at ChMontant2.
            Command(CodePos.FontANormalX2Y2);
            Write(OptionIDirect.ChMontant1, string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant));
            Command(CodePos.EjectPaper);

            // After the page-mode eject, the printer is returned to standard mode and a second
            // eject is sent.
            Command(CodePos.ModeStandard);
            Command(CodePos.EjectPaper);
        }
    }
}
