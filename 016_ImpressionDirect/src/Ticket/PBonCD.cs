/*
 * Prints a deferred-cheque voucher on the receipt station for one payment entry. Print casts
 * donnees[0] to MetierDebit.ModReg; _Print reaches the debit and the sale day from it and takes
 * the number format from the sale day. It then prints the title, shop, document number, seller
 * line, member identity when present, a test warning in isolated or training mode, and the amount
 * with its deferred date. Finally it prints the shared ticket footer and cuts. The port is closed
 * in a finally block.
 */
using System;
using Port;
using TemplateObjet;
using LoadResources;
using TemplateObjet.API;
using static ImpressionDirect.ParamIDirect;
using RepGestionBase;
using ImpressionDirect.Edition;
using RepGestionSQL;
using DalvaFen;
using System.Globalization;
using Parametre;
using evroBex;

namespace ImpressionDirect.Ticket
{
    public class PBonCD :  CodePos, IEditPort
    {
        private System.Globalization.NumberFormatInfo _NumberFormatInfo;

        public PBonCD()
        {
        }
        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            _Print(ContexteMetier, (MetierDebit.ModReg)donnees[0]);
        }
        private void _Print(ContexteMetier ContexteMetier, MetierDebit.ModReg ModReg)
        {
            if (!IsPort())
                throw new logger.FENBEZO_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            MetierDebit metierDebit = ModReg.MetierDebit;
            evroBex.MetierJourneeVente metierJourneeVente = metierDebit.MetierJourneeVente;
            // The number format is read before Open and the try, so a failure here leaves the port
            // unopened.
            _NumberFormatInfo = metierJourneeVente.GetNumberFormatInfo();
            try
            {
                Open();
                Command(CodePos.InitPrint);
                CommandCodePage();
                Command(CodePos.SelectTicket);
                Command(CodePos.FontANormal);
                WriteLn(LoadResources.LoadPack.Translate("Bon de chèque différé"));
                Command(CodePos.SautLigne);
                WriteLn(ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, null, metierJourneeVente.GetCodeMagasin(), metierJourneeVente.GetNomMagasin(), metierJourneeVente.GetVilleMagasin(), metierJourneeVente.GetNomSociete()));
                // GetLigVteNoLigVte() is read through .Value, which on a Nullable without a value
                // throws InvalidOperationException before anything past this point prints.
                WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "D{0}", Signature.FormatNF525DocumentTicket(metierDebit.GetLigVteNoLigVte().Value)));
                // The placeholders are out of argument order: {0} is the seller code, {2} is O or
                // N for the outside flag, and {1} gives the current date and time. Seller 12 with
                // an outside sale prints "V12EO" followed by the date and time.
                WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "V{0}E{2} {1:d} {1:t}", metierDebit.GetCaissier().Code_Vendeur, DateTime.Now, metierDebit.GetLigVteExterieur() ? "O" : "N"));

                if (metierDebit.IsMembre())
                {
                    torbeZo.MetierCarteClient MetierCarteClient = metierDebit.MetierCarteClient;
                    // The member identifier is upper-cased and joined to the formatted name. Trim
                    // removes the joining space when the formatted name is empty.
                    string Membre = MetierCarteClient.GetMembreIdent().ToUpper()
                                    + " "
                                    + ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, null,
                                                                 MetierCarteClient.GetMembreNom(),
                                                                 MetierCarteClient.GetMembrePrenom());
                    WriteLn(Membre.Trim());
                }

                if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse)
                {
                    EtoileTiketB();
                    WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    EtoileTiketB();
                }

                // The amount uses the sale day's currency format, and the deferred date uses the
                // culture's short date pattern.
                WriteLn(string.Format(_NumberFormatInfo, "{0:c} {1:d}", ModReg.Rg, ModReg.Date_Dif));
                Command(CodePos.SautLigne);
                Ticket.TicketEpson.FinTicket(ContexteMetier, this);
                CutTicket();

            }
            finally
            {
                Close();
            }
        }
    }
}
