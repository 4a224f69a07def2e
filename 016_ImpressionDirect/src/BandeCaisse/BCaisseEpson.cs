/*
 * Prints to the journal station of the receipt printer. LogBand checks that a port exists, or
 * throws FENBEZO_Exception. It then opens the port, sends init, the code page, journal selection
 * and font B, prints a dated header and one line per string, and selects the ticket station again.
 * The port is closed in a finally block. BCaisseEpson supplies the line helpers, all sized from
 * LargeurBande.PoliceB.
 */
using LoadResources;
using Parametre;
using Port;
using System;
using TemplateObjet.API;

namespace ImpressionDirect.BandeCaisse
{
    public class LogBand : BCaisseEpson, IEditPort
    {
        public LogBand() : base() { }

        public void Print(RepGestionBase.ContexteMetier ContexteMetier, params object[] donnees)
        {
            // donnees[0] must be a List<string>; the cast throws when it is another type.
            _Print(ContexteMetier, (System.Collections.Generic.List<string>)donnees[0]);
        }

        private void _Print(RepGestionBase.ContexteMetier ContexteMetier, System.Collections.Generic.List<string> ListLog)
        {
            // verifie si un port d'impression est disponible
            if (!IsPort())
            {
                throw new logger.FENBEZO_Exception((int)DalvaFen.VueCodeErreur.ErrorPortNonDispo, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            }
            try
            {
                Open();
                Command(CodePos.InitPrint);
                CommandCodePage();
                Command(CodePos.SelectBandeCaisse);

                Command(CodePos.FontBNormal);
                DebutActionBandeB();
                foreach (string infos in ListLog)
                {
                    WriteLn(infos);
                }
                // Selects the ticket station again so later printing does not land on the journal.
                Command(CodePos.SelectTicket);
            }
            finally
            {
                //controle imprimer close
                Close();
            }
        }
    }

    public abstract class BCaisseEpson : CodePos
    {
        public void DebutActionBandeB()
        {
            // Header: "--" followed by the current date and time, filled with dashes to the full
            // font-B width.
            WriteLn(string.Format("--{0}", DateTime.Now).PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB, '-'));
        }

        public void WriteDecaleBandeCaisseB(string libelle)
        {
            // Indents the label by 4 spaces and fits it into the remaining width.
            WriteLn(string.Format("{0}{1}", "".PadRight(4), TemplateObjet.API.FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB - 4)));
        }

        public void WriteSommeBandeCaisseB(string libelle, decimal Montant)
        {
            // Label in width-11 columns, a space, then the amount right-aligned in 10 columns with
            // the "f" format. With a width of 42: 31 + 1 + 10 = 42.
            WriteLn(string.Format("{0} {1}", FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB - 10 - 1), FormatString.PadLeft(string.Format("{0:f}", Montant), 10)));
        }

        public void BarTotalisationBandeCaisseB()
        {
            // Draws a 10-dash rule aligned with the amount column, ready for a total.
            WriteLn(string.Format("{0} {1}", "".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB - 10 - 1), "".PadLeft(10, '-')));
        }
    }
}
