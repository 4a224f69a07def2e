/*
 * Prints a one-off ticket headed "DEFECTUEUX" for an item: a large title, the message wrapped to
 * the ticket width, a test-mode banner when relevant, then the item code as text and as a barcode.
 * Print only unpacks its argument array for _Print. _Print holds the port from Open to Close and
 * sends the inherited commands in a fixed order, with printer init and code page first and the cut
 * last. WriteMaxB and SeparateurZB both size their output from the same PoliceB width setting.
 */
using ImpressionDirect.Ticket;
using logger;
using LoadResources;
using Port;
using RepGestionBase;
using System;
using System.Linq;

namespace ImpressionDirect.Edition
{
    public class EMessageDefectueux : CodePos, IEditPort
    {
        #region IEditPort Membres
        public EMessageDefectueux()
        {
        }

        /// <summary>
        /// Expects donnees[0] to be the message and donnees[1] the item code; a missing element or
        /// a non-string value fails here, before the port is touched.
        /// </summary>
        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            _Print(ContexteMetier,
                (string)donnees[0],
                (string)donnees[1]);
        }

        public void _Print(ContexteMetier ContexteMetier, string Message, string Code)
        {
            if (!IsPort())
            {
                throw new FENBEZO_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            }

            Open();
            try
            {
                Command(InitPrint);
                CommandCodePage();
                Command(SelectTicket);

                Command(FontBNormal);
                Command(SautLigne);
                Command(FontAGrasX2Y2);
                WriteLn(LoadPack.StringFormat("DEFECTUEUX"));
                Command(FontBNormal);
                SeparateurZB();
                // Only the exact Environment.NewLine sequence splits the message, and empty lines
                // are kept; WriteMaxB prints nothing for them.
                string[] lignes = Message.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                // Set by any line with at least one character, even a line of spaces that prints
                // nothing after trimming, so such a message still gets the closing separator.
                bool isMessage = false;
                foreach (string ligne in lignes)
                {
                    WriteMaxB(ligne);
                    if (ligne.Length > 0)
                    {
                        isMessage = true;
                    }
                }
                if (isMessage)
                {
                    SeparateurZB();
                }
                #region Fin de ticket
                if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
                {
                    EtoileTiketB();
                    WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    EtoileTiketB();
                }
                #endregion
                Command(Centrer);
                WriteLn(LoadPack.StringFormat("Code de l'article : {0}", TemplateObjet.API.FormatString.FormatageCodeBarre(Code)));
                PrintCodeBarre(Code);
                SeparateurZB();
                Command(SautLigne);

                TicketEpson.FinTicket(ContexteMetier, this);

                CutTicket();
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// Word-wraps one line at the last space within the PoliceB width. With width 10, "AAAA
        /// BBBBBB CC" has its last usable space at index 4, so "AAAA" is written and the
        /// 9-character rest fits on the next line. A run with no space is cut hard at the width.
        /// </summary>
        private void WriteMaxB(string Libelle)
        {
            Libelle = Libelle.Trim();
            while (Libelle.Length > ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB)
            {
                int iLenLine = Math.Min(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, Libelle.Length);
                int SpaceLastIndex = Libelle.LastIndexOf(" ", iLenLine, iLenLine);
                if (SpaceLastIndex < 0)
                {
                    WriteLn(Libelle.Substring(0, iLenLine).Trim());
                    Libelle = Libelle.Substring(iLenLine).Trim();
                }
                else
                {
                    WriteLn(Libelle.Substring(0, SpaceLastIndex).Trim());
                    Libelle = Libelle.Substring(SpaceLastIndex).Trim();
                }
            }
            if (Libelle.Trim().Length > 0)
            {
                WriteLn(Libelle.Trim());
            }
        }
        public void SeparateurZB()
        {
            WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
        }
        #endregion
    }
}
