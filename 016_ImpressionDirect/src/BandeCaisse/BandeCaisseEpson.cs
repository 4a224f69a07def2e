/*
 * Prints one sale on the journal station. After the port check and printer setup it writes a
 * header, the NF525 document number and a seller line. Then come the sale details with their
 * amounts, discounts as negative amounts, a rule and the computed TOTAL. Other payments, extra
 * payment details and the member name follow, then the ticket station is selected again. The port
 * is closed in a finally block even if a step throws.
 */
using logger;
using LoadResources;
using Parametre;
using evroBex;
using static evroBex.MetierDebit;
using Port;
using DalvaFen;
using Constantes = DalvaFen.Constantes;
using RepGestionBase;
using System;
using System.Collections.Generic;
using TemplateObjet.API;

namespace ImpressionDirect.BandeCaisse
{
    public class BandeCaisseEpson : BCaisseEpson, IEditPort
    {

        public BandeCaisseEpson() : base()
        { }


        public void Print(ContexteMetier ContexteMetier, params object[] donnees)
        {
            _Print(ContexteMetier, (MetierDebit)donnees[0]);
        }

        private void _Print(ContexteMetier ContexteMetier, MetierDebit MetierDebit)
        {
            // verifie si un port d'impression est disponible
            if (!IsPort())
            {
                throw new FENBEZO_Exception((int)VueCodeErreur.ErrorPortNonDispo, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
            }
            try
            {
                Open();
                _ = MetierDebit.MetierJourneeVente;

                Command(CodePos.InitPrint);
                CommandCodePage();
                Command(CodePos.SelectBandeCaisse);

                Command(CodePos.FontBNormal);
                DebutActionBandeB();
                // "D" followed by the NF525-formatted sale line number; .Value requires
                // GetLigVteNoLigVte to return a value.
                WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "D{0}", Signature.FormatNF525DocumentTicket(MetierDebit.GetLigVteNoLigVte().Value)));
                // Format arguments: {0} is the seller code, {1} is the current time shown as short
                // date and short time, and {2} is "O" when GetLigVteExterieur is true, else "N".
                WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "V{0}E{2} {1:d} {1:t}", MetierDebit.GetCaissier().Code_Vendeur, DateTime.Now, MetierDebit.GetLigVteExterieur() ? "O" : "N"));
                Command(CodePos.SautLigne);
                decimal total = 0;
                List<DetVte> listDetVtes = MetierDebit.GetDetVtes();
                foreach (DetVte det in listDetVtes)
                {
                    // A line total below quantity × unit price marks a reduced line, which gets an
                    // "S" prefix. For example, 3 × 2.00 = 6.00 against PVT 5.00.
                    if ((det.QT_Vte * det.PV) > det.PVT)
                    {
                        WriteSommeBandeCaisseB(LoadPack.StringFormat("S{0}", det.FormatDescriptif()), det.PVT);
                    }
                    else { WriteSommeBandeCaisseB(det.FormatDescriptif(), det.PVT); }
                    // The indented "price x quantity" line appears for reduced lines, quantities
                    // other than 1, or items not sold by unit count.
                    if ((det.QT_Vte * det.PV) > det.PVT || det.QT_Vte != 1 || det.SystemeMetrique != SystemeMetrique.Quantite)
                    {
                        SystemeMetrique sMetrique = det.SystemeMetrique;
                        int tailleEnVente = det.TailleEnVente;
                        WriteDecaleBandeCaisseB(string.Format("{0:f} x {1}", det.PV, ConvertionMetrique.AfficheQte(sMetrique, det.QT_Vte, tailleEnVente)));
                    }

                    total += det.PVT;
                }

                //Remises
                List<ModReg> listRemises = MetierDebit.GetRemises();

                foreach (ModReg det in listRemises)
                {
                    // Discounts lower the printed total and appear as negative amounts. Details of
                    // 10.00 and 5.00 with a 2.00 discount print TOTAL 13.00.
                    total -= det.Rg;
                    WriteSommeBandeCaisseB(FormatString.Style(det.LibelleCourtReg), -det.Rg);
                }

                BarTotalisationBandeCaisseB();
                WriteSommeBandeCaisseB(LoadPack.Translate("TOTAL"), total);

                //Not Remises
                List<ModReg> listNotRemises = MetierDebit.GetNotRemises();
                foreach (ModReg det in listNotRemises)
                {
                    WriteSommeBandeCaisseB(FormatString.Style(det.LibelleCourtReg), det.Rg);
                    // Deferred payments (DIFFERE bit set) get their deferral date on an indented
                    // line.
                    if ((det.ComportementReglement & Constantes.CmptReglement.DIFFERE) != 0)
                    {
                        WriteDecaleBandeCaisseB(string.Format("{0:d}", det.Date_Dif));
                    }
                    // Credit-note payments get the sale line label on an indented line.
                    if (det.TypeReglement == Constantes.ModeleReglement.AVOIR.Signature)
                    {
                        WriteDecaleBandeCaisseB(MetierDebit.GetLigVteLibelle());
                    }
                }

                if (MetierDebit.IsMembre())
                {
                    // Member identifier in upper case, followed by the name formatted from the
                    // current user's parameters, with outer spaces trimmed.
                    string NomMembre = MetierDebit.MetierCarteClient.GetMembreIdent().ToUpper() + " " + DalvaFen.ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, null, MetierDebit.MetierCarteClient.GetMembreNom(), MetierDebit.MetierCarteClient.GetMembrePrenom());
                    WriteLn(NomMembre.Trim());
                }

                Command(CodePos.SautLigne);
                Command(CodePos.SelectTicket);
            }
            finally
            {
                //controle imprimer close
                Close();
            }
        }


    }
}
