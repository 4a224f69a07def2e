/*
 * Runs the printing and follow-up steps after a sale is finished, driven by the ticket mode of the
 * sale window and by `typedeImpressionTicket`. The steps run in this order: service tickets for
 * each unit sold, then cheque and deferred-payment vouchers, then the drawer, receipt, bons,
 * defect messages, card labels and cash-roll print, then prepaid-card tickets, and then the member
 * invoice. Work that touches the printing ports is handed to `SGBDM.Action` callbacks, which all
 * lock the same `mutexEdition` object. The UI thread waits on an `AutoResetEvent` for at most 60
 * seconds after each callback is queued. Whatever happens, the method ends by resetting the window
 * for a new sale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using ObnoTor;
using AvSaisie.Lieur;
using CustomReports;
using DesignProgress;
using GestionVte.Bons;
using ImpressionDirect;
using ImpressionDirect.Afficheur;
using LienSGBDM;
using LienSGBDM.Impressions;
using LoadResources;
using logger;
using ManagedReports.Elements;
using PdfSharp.Drawing;
using solsaVex.ClientApi.Ticket;
using solsaVex.ExternalApi;
using piu_GestionStock.Metier.Mouvement;
using piu_GestionStock.Metier.Vente;
using ralrifen_GestionStock.Metier.Vente;
using norroZo.IMail;
using evroBex;
using Port;
using RepGestionBase;
using TemplateObjet;
using TemplateObjet.API;
using TemplateRecord;

namespace Ventes
{
  public partial class OVentesNF525 : IOVentesNF525
  {
    /// <summary>
    /// `typedeImpressionTicket` selects the output. Values 1 and 2 print tickets, and only 1 turns
    /// on the mail option. A value of 3 starts the QR-code activation flow after the receipt step.
    /// The prepaid-card step also accepts 0. `metierdebitold` is read only for card and defect
    /// data.
    /// </summary>
    private void FinImpressionTicket(MetierDebit metierdebit, MetierDebit metierdebitold, bool isclone, ref string url, string email, int typedeImpressionTicket)
    {
      try
      {
        // This lock object is local to the call and shared by every callback below. Their port
        // calls therefore run one at a time, even when several queued callbacks overlap.
        object mutexEdition = new object();
        // The ticket mode is read once here for the callback below. The invoice step near the end
        // reads the property again.
        int ticket = this._FenetreVente.Ticket;
        // Holds the numbers of internal prepaid cards found on the previous sale's lines. It is
        // filled before the receipt callback and read by it, by the card-ticket step and by the
        // label step.
        List<long> listCpCarte = new List<long>();
        foreach (MetierDebit.DetVte detVte in metierdebit.GetDetVtes())
        {
          if (detVte.IsService())
          {
            MetierTicketService metierTicketService = detVte.GetMetierTicketService();
            // One service ticket is handled per unit, so a line with quantity 3 opens the dialog
            // or window three times. A quantity of 0 skips the line entirely.
            for (int index = 0; index < detVte.QT_Vte; ++index)
            {
              if (!metierTicketService.InfoService.Suivi)
              {
                // Untracked services get the print dialog only for a sale that is neither a clone
                // nor an external sale.
                if (!isclone && !metierdebit.GetLigVteExterieur())
                {
                  GestionVteBis.TicketService.ImpressionService impressionService = new GestionVteBis.TicketService.ImpressionService();
                  impressionService.Init(metierTicketService);
                  ((VForm)impressionService).ShowDialog(this._FenetreVente.GetForm());
                  if (impressionService.DialogResult == DialogResult.OK)
                  {
                    string[] message = impressionService.Message;
                    DateTime? dateprevisionnel = impressionService.DatePrevisionnel;
                    int nombredecopy = impressionService.NombreDeCopy;
                    // This event is set as soon as the callback holds the lock, not when the
                    // printing is done. The 60-second wait below therefore only waits for the
                    // print to start.
                    AutoResetEvent[] autoEvents = new AutoResetEvent[1]
                    {
                      new AutoResetEvent(false)
                    };
                    SGBDM.Action((Form)this._FenetreVente.GetForm(), (Action<ContexteFrontEnd>)(c =>
                    {
                      lock (mutexEdition)
                      {
                        autoEvents[0].Set();
                        // Copy 1 is printed only for types 1 and 2, with mail enabled only for
                        // type 1. Copies 2 through `nombredecopy` are always printed. With
                        // `nombredecopy` = 1, the loop does nothing.
                        if (typedeImpressionTicket < 3 && typedeImpressionTicket > 0)
                          ParamIDirect.OptionIDirect.PortTicket.TicketService((ContexteMetier)c, metierTicketService, email, metierdebit, message, dateprevisionnel, 1, new long?(), ((ContexteMetier)this.parametreOnly).OptionsTicketMail && typedeImpressionTicket == 1);
                        for (int copie = 2; copie <= nombredecopy; ++copie)
                          ParamIDirect.OptionIDirect.PortTicket.TicketService((ContexteMetier)c, metierTicketService, email, metierdebit, message, dateprevisionnel, copie, new long?(), true);
                        // A requested duplicate is printed as copy number 2, which is added to any
                        // copy 2 the loop already produced.
                        if (!impressionService.GetDuplicata())
                          return;
                        ParamIDirect.OptionIDirect.PortTicket.TicketService((ContexteMetier)c, metierTicketService, email, metierdebit, message, dateprevisionnel, 2, new long?(), true);
                      }
                    }), (Action<Traitment>)null, (Func<Traitment, Exception, bool>)null);
                    WaitHandle.WaitAll((WaitHandle[])autoEvents, 60000, true);
                  }
                }
              }
              else
              {
                // Tracked services go through a record window instead of the dialog. The printing
                // is attached to the window's reactivation event, so it happens only once the user
                // closes the window with OK.
                GestionVteBis.TicketService.ModifGestionService impressionService = new GestionVteBis.TicketService.ModifGestionService();
                VForm Window = ((RecordObjectControl)impressionService).CreateRecordWindow((Form)this._FenetreVente.GetForm());
                ((Form)Window).Owner = (Form)this._FenetreVente.GetForm();
                long? nullable = new long?();
                // The card number is passed only for a member sale. Otherwise that slot of the
                // browse context stays null.
                if (metierdebit.IsMembre())
                  nullable = metierdebit.MetierCarteClient.GetCarteClientNoMembre();
                ((RecordObjectControl)impressionService).SetBrowseContext((object)new long?[5]{ metierTicketService.GetTicketServiceNoTSParams(), new long?(this._MetierJourneeVente.GetEntVteNoMagasin()), nullable, new long?(Convert.ToInt64(System.Math.Truncate(detVte.PVTSaisie / (decimal)detVte.QT_Vte * new Decimal(1000)))), detVte.GetNoDetVte()});
                impressionService.Init(metierTicketService);
                ((RecordObjectControl)impressionService).SetAgainFlag(false);
                // The handler reads the tracking record from the control after the window has
                // closed. Any result other than OK prints nothing.
                Window.ApresParentReactive += (EventHandler)((sender, e) =>
                {
                  if (((Form)Window).DialogResult != DialogResult.OK)
                    return;
                  MetierSuiviService notifs = (MetierSuiviService)((RecordMetier)impressionService).Metier;
                  // The copy count comes from the service settings here, not from a dialog, and no
                  // duplicate option exists on this path.
                  int nombredecopy = metierTicketService.InfoService.NombreDeCopy;
                  AutoResetEvent[] autoEvents = new AutoResetEvent[1]
                  {
                    new AutoResetEvent(false)
                  };
                  SGBDM.Action((Form)this._FenetreVente.GetForm(), (Action<ContexteFrontEnd>)(c =>
                  {
                    lock (mutexEdition)
                    {
                      autoEvents[0].Set();
                      // The customer notes and the tracking number of the saved record are passed
                      // with every copy. The copy rules match the untracked path.
                      if (typedeImpressionTicket < 3 && typedeImpressionTicket > 0)
                        ParamIDirect.OptionIDirect.PortTicket.TicketService((ContexteMetier)c, metierTicketService, email, metierdebit, notifs.GetTSSuivieNoteClients(), new DateTime?(), 1, new long?(notifs.GetTSSuivieNoTSSuivis()), ((ContexteMetier)this.parametreOnly).OptionsTicketMail && typedeImpressionTicket == 1);
                      for (int copie = 2; copie <= nombredecopy; ++copie)
                        ParamIDirect.OptionIDirect.PortTicket.TicketService((ContexteMetier)c, metierTicketService, email, metierdebit, notifs.GetTSSuivieNoteClients(), new DateTime?(), copie, new long?(notifs.GetTSSuivieNoTSSuivis()), true);
                    }
                  }), (Action<Traitment>)null, (Func<Traitment, Exception, bool>)null);
                  WaitHandle.WaitAll((WaitHandle[])autoEvents, 60000, true);
                });
                ((RecordObjectControl)impressionService).LoadData((object)"", false, "");
              }
            }
          }
        }
        // For an external sale, printing is only recorded in the audit log and the method returns.
        // The `finally` block still resets the sale.
        if (metierdebit.GetLigVteExterieur())
        {
          ULog.AppLog.NF525.Audit150_ImprimanteIndisponible(string.Format("Impression ticket {0} désactivée, car la vente est extérieure", (object)Signature.FormatNF525DocumentNoInterne(metierdebit.GetLigVteNoLigVte().Value)));
          return;
        }
        else
        {
          // Each payment line can trigger up to two prompts: a cheque print when the type matches
          // the tested value and a cheque port is configured, and a deferred-payment voucher when
          // the Date behaviour flag is set.
          using (List<MetierDebit.ModReg>.Enumerator enumerator = metierdebit.GetModRegs(true, (MetierDebit.ModReg)null).GetEnumerator())
          {
            while (enumerator.MoveNext())
            {
              MetierDebit.ModReg modreg = enumerator.Current;
              if ((int)modreg.TypeReglement == 2621440 && ParamIDirect.OptionIDirect.PortCheque.IsParametrage)
              {
                NumberFormatInfo numberFormatInfo = this._MetierJourneeVente.GetNumberFormatInfo(new long?());
                // The amount is formatted with the day's number format, so `{0:c}` shows the store
                // currency.
                if (MessageBox.Show((IWin32Window)this._FenetreVente.GetForm(), LoadPack.StringFormat((IFormatProvider)numberFormatInfo, "Le chèque d'un montant de {0:c} va être imprimé.\nCliquer sur Ok pour continuer.", new object[1]
                {
                  (object) modreg.Rg
                }), LoadPack.Translate("Demande d'impression"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                {
                  AutoResetEvent[] autoEvents = new AutoResetEvent[1]
                  {
                    new AutoResetEvent(false)
                  };
                  // The cheque takes its date, payee and city from the sales day. The amount comes
                  // from this payment line.
                  OptionCheque optionCheque = new OptionCheque();
                  optionCheque.Date = this._MetierJourneeVente.GetEntVteDateVte();
                  optionCheque.Montant = modreg.Rg;
                  optionCheque.OrdreCheque = this._MetierJourneeVente.GetOrdreCheque();
                  optionCheque.Ville = this._MetierJourneeVente.GetVilleMagasin();
                  SGBDM.Action((Form)this._FenetreVente.GetForm(), (Action<ContexteFrontEnd>)(c =>
                  {
                    lock (mutexEdition)
                    {
                      autoEvents[0].Set();
                      ParamIDirect.OptionIDirect.PortCheque.PrintCheque((ContexteMetier)c, optionCheque);
                    }
                  }), (Action<Traitment>)null, (Func<Traitment, Exception, bool>)null);
                  WaitHandle.WaitAll((WaitHandle[])autoEvents, 60000, true);
                }
              }
              // The flag test is a bitwise AND, so it matches whenever the Date bit is present
              // among other behaviour bits. The voucher is offered only when a ticket port is
              // configured.
              if ((modreg.ComportementReglement & DalvaFen.ComportementReglement.Date) == DalvaFen.ComportementReglement.Date && ParamIDirect.OptionIDirect.PortTicket.IsParametrage && MessageBox.Show((IWin32Window)this._FenetreVente.GetForm(), LoadPack.StringFormat((IFormatProvider)this._MetierJourneeVente.GetNumberFormatInfo(new long?()), "Voulez-vous imprimer un bon pour le règlement différé de {0:c}?", new object[1]
              {
                (object) modreg.Rg
              }), LoadPack.Translate("Demande d'impression"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
              {
                AutoResetEvent[] autoEvents = new AutoResetEvent[1]
                {
                  new AutoResetEvent(false)
                };
                SGBDM.Action((Form)this._FenetreVente.GetForm(), (Action<ContexteFrontEnd>)(c =>
                {
                  lock (mutexEdition)
                  {
                    autoEvents[0].Set();
                    ParamIDirect.OptionIDirect.PortTicket.PrintBonCD((ContexteMetier)c, modreg);
                  }
                }), (Action<Traitment>)null, (Func<Traitment, Exception, bool>)null);
                WaitHandle.WaitAll((WaitHandle[])autoEvents, 60000, true);
              }
            }
          }
          // Card numbers come from the previous sale object. `Value` assumes each internal-card
          // line has a card number.
          foreach (MetierDebit.DetVte detVte in metierdebitold.GetDetVtes())
          {
            if (detVte.IsDonneeCarteInterne)
            {
              lock (mutexEdition)
                listCpCarte.Add(detVte.DonneeCartePrePayer.ModReg.MetierCPCarte.GetCPCarteNoCPCarte().Value);
            }
          }
          AutoResetEvent[] autoEvents1 = new AutoResetEvent[1]
          {
            new AutoResetEvent(false)
          };
          // This callback signals its event in `finally`, after all of its work. The wait below
          // therefore lasts until the receipt step ends or until 60 seconds pass, unlike the other
          // callbacks, which signal as soon as they start.
          SGBDM.Action((Form)this._FenetreVente.GetForm(), (Action<ContexteFrontEnd>)(c =>
          {
            try
            {
              // The cash drawer opens before any receipt is printed, and only when the sale asks
              // for it.
              if (metierdebit.IsOpenTiroir())
              {
                lock (mutexEdition)
                  ParamIDirect.OptionIDirect.PortTiroir.OpenTiroir((ContexteMetier)c);
              }
              // `&` binds tighter than `||`, so the condition is true for ticket mode 1, 3 or 4,
              // and for mode 2 only when the sale is not a member sale. Member sales in mode 2 get
              // an invoice instead, further down.
              if (ticket == 1 || ticket == 3 || (ticket == 4 || ticket == 2 & !metierdebit.IsMembre()))
              {
                lock (mutexEdition)
                {
                  // An unconfigured ticket port is logged as unavailable unless an email is given
                  // and the type is 1 or 2. In that case the receipt is still produced, through
                  // the mail option.
                  if (!ParamIDirect.OptionIDirect.PortTicket.IsParametrage && (!(email != "") || typedeImpressionTicket >= 3 || typedeImpressionTicket <= 0))
                    ULog.AppLog.NF525.Audit150_ImprimanteIndisponible(string.Format("Impression ticket {0} aucun paramétre", (object)Signature.FormatNF525DocumentNoInterne(metierdebit.GetLigVteNoLigVte().Value)));
                  else if (typedeImpressionTicket < 3 && typedeImpressionTicket > 0)
                    ParamIDirect.OptionIDirect.PortTicket.PrintTicket((ContexteMetier)c, metierdebit, false, "Demande automatique", email, ((ContexteMetier)this.parametreOnly).OptionsTicketMail && typedeImpressionTicket == 1);
                }
                foreach (MetierBon metierBon in (IEnumerable<MetierBon>)metierdebit.GetBonDebit((ContexteMetier)c))
                {
                  lock (mutexEdition)
                  {
                    // A bon whose flag has bit 4 set is not printed. The others are printed only
                    // for types 1 and 2.
                    if (((int)metierBon.GetBonFlag() & 4) == 0 && typedeImpressionTicket < 3 && typedeImpressionTicket > 0)
                      ParamIDirect.OptionIDirect.PortTicket.PrintBon((ContexteMetier)c, metierBon, metierdebit.MetierJourneeVente.GetEntVteNoMagasin().ToString(), email, metierdebit, ((ContexteMetier)this.parametreOnly).OptionsTicketMail && typedeImpressionTicket == 1);
                  }
                }
                // When the user setting is enabled, the codes of the returned bons are sent to the
                // external API. A failure there is logged as a warning and does not stop the
                // remaining steps.
                if (c.UserParams.GetBool("ParamsSiliconSaladUse"))
                {
                  List<string> stringList = new List<string>();
                  foreach (MetierBon metierBon in metierdebit.GetBonRetour())
                  {
                    lock (mutexEdition)
                      stringList.Add(metierBon.GetBonCode());
                  }
                  try
                  {
                    new SiliconSaladApi(c.UserParams.GetString("ParamsSiliconSaladAdresseServeur"), c.UserParams.GetString("ParamSiliconSaladLogin"), c.UserParams.GetString("ParamSiliconSaladPW")).Customers(stringList.ToArray());
                  }
                  catch (Exception ex)
                  {
                    c.Logs.Warning("erreur Silicon Salad " + ex.ToString());
                  }
                }
                foreach (MetierDebit.DetVte detVte in metierdebitold.GetDetVtes())
                {
                  // A defect message is printed only for lines flagged both defective and as
                  // needing the message.
                  if (detVte.Defectueux && detVte.IsMessageDefectueux)
                  {
                    lock (mutexEdition)
                      ParamIDirect.OptionIDirect.PortTicket.MessageDefectueur((ContexteMetier)c, detVte.Libelle, detVte.Code);
                  }
                }
                // The label printer prints one label per card collected earlier. An empty list
                // prints nothing.
                if (ParamIDirect.OptionIDirect.EltronCarte)
                {
                  foreach (long noCPCarte in listCpCarte)
                  {
                    lock (mutexEdition)
                      ParamIDirect.OptionIDirect.PortEltronCarte.PrintEtiquetteCarteInterne((ContexteMetier)c, noCPCarte.ToString());
                  }
                }
              }
              if (ticket == 0)
                ULog.AppLog.NF525.Audit150_ImprimanteIndisponible(string.Format("Impression ticket {0} désactivée", (object)Signature.FormatNF525DocumentNoInterne(metierdebit.GetLigVteNoLigVte().Value)));
              // Modes 3 and 4 print the receipt a second time here, whatever the type. Mode 3
              // passes true as the third argument, and mode 4 always enables the mail option.
              if (ticket == 3 || ticket == 4)
                ParamIDirect.OptionIDirect.PortTicket.PrintTicket((ContexteMetier)c, metierdebit, ticket == 3, "Demande automatique", email, ticket == 4 || ((ContexteMetier)this.parametreOnly).OptionsTicketMail && typedeImpressionTicket == 1);
              // The cash-roll print runs in every mode, including mode 0, which has already been
              // logged as disabled.
              lock (mutexEdition)
                ParamIDirect.OptionIDirect.PortBand.PrintBandeCaisse((ContexteMetier)c, metierdebit);
            }
            finally
            {
              autoEvents1[0].Set();
            }
          }), (Action<Traitment>)(t =>
          {
            if (typedeImpressionTicket != 3)
              return;
            long noLigVte = metierdebit.GetLigVteNoLigVte().Value;
            VForm form = this._FenetreVente.GetForm();
            Action<ContexteFrontEnd, Traitment> action = (Action<ContexteFrontEnd, Traitment>)((c, tt) =>
            {
              // The signature is the third tab-separated field of the value read from `ligvte` for
              // this sale number.
              string signature = ((string)c.SQLReader(string.Format("SELECT signature FROM ligvte WHERE no_ligvte = {0}", (object)noLigVte))).Split('\t')[2];
              ClientTicket clientTicket = new ClientTicket(SGBDM.Replicateur.WebAPI.WebServiceURI + "/api/Ticket");
              clientTicket.SetSessionToken(SGBDM.Replicateur.WebAPI.SessionID);
              int tentative = 0;
              ApiPolaris.Ticket.Ticket.TicketInfo ticketInfo;
              // The ticket info is posted again every 250 ms until the response reports it as
              // active. `CancelCheck` gives the user a way to stop the loop.
              do
              {
                ticketInfo = clientTicket.TicketPostTicketActif(new ApiPolaris.Ticket.Ticket.TicketInfo()
                {
                  noTicket = noLigVte,
                  Signature = signature,
                  Montant = metierdebit.GetLigVtePVTTTC().Value
                }, new CancellationToken(), (RestJsonApiArgs)null);
                c.ProgressTraitment.CancelCheck();
                // The PIN is shown only after the first attempt. The format `00 00` splits it into
                // pairs, so 1234 is shown as "12 34".
                if (tentative == 0)
                {
                  tt.Stats.ClearSteps();
                  tt.Stats.AddStep(new ProgressStep(LoadPack.StringFormat("Le numéro du ticket est : {0:00 00}", new object[1]
                  {
                    (object) ticketInfo.CodePin
                  }), LoadPack.Translate("Donner ce code au client pour qu'il puisse télécharger son ticket"), false));
                  tt.Stats.Invalidate();
                }
                ++tentative;
                System.Threading.Thread.Sleep(250);
              }
              while (!ticketInfo.Activer);
              // The receipt email is sent only after activation has succeeded.
              metierdebit.ImpressionEmail((ContexteMetier)c, true);
            });
            Action<Traitment> preTreatment = (Action<Traitment>)(tt => { });
            // Only a cancellation is accepted as handled. The handler returns false for any other
            // exception.
            Func<Traitment, Exception, bool> erreur = (Func<Traitment, Exception, bool>)((tt, Error) => Error is CancelException);
            MetierJourneeVente metierJourneeVente = this._MetierDebit.MetierJourneeVente;
            long? nullable = new long?();
            string operationMessage = string.Format(metierJourneeVente.GetNumberFormatInfo(nullable), "Scan du QR-Code par le client", (object)this._MetierDebit.GetLigVtePVTTTC().Value);
            SGBDM.ActionTraitement((Form)form, action, preTreatment, erreur, operationMessage, LoadPack.Translate("En attente d'attribution de numéro de ticket"), "...", new int?(1));
          }), (Func<Traitment, Exception, bool>)null);
          WaitHandle.WaitAll((WaitHandle[])autoEvents1, 60000, true);
        }
        // Prepaid-card tickets are printed after the receipt step, and only when at least one card
        // was collected and the option is enabled.
        if (listCpCarte.Count > 0 && ParamIDirect.OptionIDirect.EditeTicketCP_Carte)
        {
          long? nullable = new long?();
          this._MetierJourneeVente.GetNumberFormatInfo(nullable);
          AutoResetEvent[] autoEvents1 = new AutoResetEvent[1]
          {
            new AutoResetEvent(false)
          };
          SGBDM.Action((Form)this._FenetreVente.GetForm(), (Action<ContexteFrontEnd>)(c =>
          {
            lock (mutexEdition)
            {
              autoEvents1[0].Set();
              foreach (long noCPCarte in listCpCarte)
              {
                // Each card is reloaded from its number so the ticket shows its current data.
                MetierCPCarte cpCarte = MetierCPCarte.LoadFromCPCarte((ContexteMetier)c, Convert.ToInt64(noCPCarte));
                // Types 0 to 2 print the card ticket, with mail enabled for 0 and 1. A second
                // ticket, with mail forced on, is added when the type is not 1 and the user
                // setting forces it.
                if (typedeImpressionTicket < 3 && typedeImpressionTicket >= 0)
                  ParamIDirect.OptionIDirect.PortTicket.TicketCartePrePayer((ContexteMetier)c, cpCarte, email, metierdebit, ((ContexteMetier)this.parametreOnly).OptionsTicketMail && typedeImpressionTicket <= 1);
                if (typedeImpressionTicket != 1 && Parametre.CurrentUser.Params.GetBool("ParamsEditeTicketforceCP"))
                  ParamIDirect.OptionIDirect.PortTicket.TicketCartePrePayer((ContexteMetier)c, cpCarte, email, metierdebit, true);
              }
            }
          }), (Action<Traitment>)null, (Func<Traitment, Exception, bool>)null);
          WaitHandle.WaitAll((WaitHandle[])autoEvents1, 60000, true);
        }
        // Member sales in ticket mode 2 get an invoice. It is emailed when a valid address is
        // given and the type is not 1, and is printed through the reporter otherwise.
        if (this._FenetreVente.Ticket == 2 && metierdebit.IsMembre())
        {
          if (email != "" && FormatString.IsMail(email) && typedeImpressionTicket != 1)
          {
            bool modeecole = false;
            AutoResetEvent[] autoEvents1 = new AutoResetEvent[1]
            {
              new AutoResetEvent(false)
            };
            SGBDM.Action((Form)this._FenetreVente.GetForm(), (Action<ContexteFrontEnd>)(c =>
            {
              lock (mutexEdition)
              {
                // A due date is set only when the `"ec"` payment lookup returns a payment. It is
                // today plus the `FactDebitDelay` setting in days, so a delay of 30 puts it 30
                // days out.
                DateTime? nullable = new DateTime?();
                if (metierdebit.RechercherReg("ec") != null)
                  nullable = new DateTime?(System.DateTime.Now.AddDays((double)Parametre.CurrentUser.Params.GetInt32("FactDebitDelay")));
                autoEvents1[0].Set();
                // The invoice is created or fetched for this sale's number. A null result, or no
                // report, ends the callback without sending mail.
                MetierFacture metierFacture = MetierFacture.CreateOrFacture((ContexteMetier)c, metierdebit.GetLigVteNoLigVte().Value.ToString(), true, nullable);
                if (metierFacture == null)
                  return;
                CustomReport[] facturesReports = MetierFacture.GetFacturesReports((ContexteMetier)c, (IEnumerable<string>)new string[1]
                {
                  metierFacture.GetFactureNoFacture().ToString()
                }, ref modeecole, "Demande automatique", (EMElementLibrary)null);
                if (facturesReports == null || facturesReports.Length == 0)
                  return;
                foreach (CustomReport customReport in facturesReports)
                {
                  UMessage umessage = new UMessage();
                  // The message body is built from the HTML template and the configured invoice
                  // text, using the net amount, due date and invoice number.
                  TOptionPort.BalisePDF((ContexteMetier)c, metierdebit, umessage, new Decimal?((Decimal)metierFacture.MontantNet), false, metierFacture.GetFactureDateExigibilite(), metierFacture.GetFactureNumero(), "", "", "Facture", TOptionPort.ParametreHTML("facture.html", c.UserParams.LocalComportement.OptionVente.ParamsMessageFacturePDF));
                  // The subject format gets three arguments, in this order: the sale date, the
                  // store name and the company name.
                  umessage.Subject = LoadPack.StringFormat(c.UserParams.GetString("ParamsMessageFacturePDFtitre"), (object)metierdebit.MetierJourneeVente.GetEntVteDateVte(), (object)FormatString.StylePrenom(metierdebit.MetierJourneeVente.GetNomMagasin()), (object)FormatString.StylePrenom(metierdebit.MetierJourneeVente.GetNomSociete()));
                  umessage.AddRecipient(email);
                  // The PDF carries a SPECIMEN watermark in isolated mode, in school-till mode, or
                  // when the report lookup turned on `modeecole`.
                  string fichierPdf = customReport.BuildAndRenderToPDF((ContexteMetier)c, (EMElementLibrary)null, (CustomReportOptions)null, new XRect?(), "", true, c.IsolatedMode || c.ModeEcoleCaisse || modeecole, "SPECIMEN", new string[1]
                  {
                    metierFacture.GetFactureNoFacture().ToString()
                  });
                  umessage.AddAttachment(RepGestionBase.Utilitaire.IMessage.UMessageAttachment.CreateFromFile(fichierPdf, umessage.Subject, (string)null, true), ".pdf", RepGestionBase.Utilitaire.IMessage.UMessageAttachmentZipMethod.NONE, (UMessage.Balise[])null);
                  umessage.Send((ContexteMetier)c, "{{mag}}");
                }
              }
            }), (Action<Traitment>)null, (Func<Traitment, Exception, bool>)null);
            WaitHandle.WaitAll((WaitHandle[])autoEvents1, 60000, true);
          }
          else
          {
            // The print path builds the same invoice inside the reporter's context. It returns
            // null, so nothing is printed, when there is no invoice or no report.
            VReporter.LoadPrintEnvAndLaunch(this._FenetreVente.GetForm(), new VReporter.LaunchHandler(ctx =>
            {
              DateTime? nullable = new DateTime?();
              if (metierdebit.RechercherReg("ec") != null)
                nullable = new DateTime?(System.DateTime.Now.AddDays((double)Parametre.CurrentUser.Params.GetInt32("FactDebitDelay")));
              MetierFacture metierFacture = MetierFacture.CreateOrFacture(ctx, metierdebit.GetLigVteNoLigVte().Value.ToString(), true, nullable);
              if (metierFacture == null)
                return (CustomReportFormater) null;
              bool modeecole = false;
              CustomReport[] facturesReports = MetierFacture.GetFacturesReports(ctx, (IEnumerable<string>)new string[1]
              {
                metierFacture.GetFactureNoFacture().ToString()
              }, ref modeecole, "Demande automatique", (EMElementLibrary)null);
              if (facturesReports == null || facturesReports.Length == 0)
                return (CustomReportFormater) null;
              CustomReportFormater customReportFormater = new CustomReportFormater(ctx.IsolatedMode || ctx.ModeEcoleCaisse || modeecole, "SPECIMEN");
              foreach (CustomReport customReport in facturesReports)
                customReport.RenderInto(ctx, customReportFormater);
              return customReportFormater;
            }), (ThreadStart) null, (VReporter.CallBackErrorHandler) (e =>
            {
              // Only the error with this specific id is handled, by showing a message that a sale
              // without items cannot be invoiced. Any other error returns false and is left to the
              // reporter.
              logger.FENBEZO_Exception fenbeZoException = e as logger.FENBEZO_Exception;
              if (fenbeZoException == null || fenbeZoException.UError.IdErr != 16777378)
                return false;
              MessageBox.Show((IWin32Window)this._FenetreVente.GetForm(), LoadPack.Translate("Impossible de générer une facture pour une vente sans article !"), LoadPack.Translate("Erreur"));
              return true;
            }));
          }
        }
        // When change is due and a customer display is present, a total line is queued with the
        // change as a negative amount.
        if (this.RenduMonnaies != 0M && this._IsAfficheur())
        {
          GestionAfficheur.AfficheurEnCours.ModeVente = true;
          DonneeVente donneeVente = new DonneeVente();
          donneeVente.Total = true;
          donneeVente.Symbole = this._MetierJourneeVente.GetSymboleMonnaire();
          donneeVente.PrixTotal = -this.RenduMonnaies;
          donneeVente.Text = LoadPack.Translate("Rendu monnaie");
          GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(donneeVente);
        }
      }
      finally
      {
        long? noLigVte = new long?();
        long? nullable = new long?();
        // Runs even after an exception or the early return for an external sale, so the window
        // always starts a new sale with no sale number.
        this.InitNewDebit(noLigVte, nullable, false, "");
      }
    }
  }
}
