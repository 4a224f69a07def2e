/*
 * Closes a sale by offering to print or email the ticket, and brings customer quotes, orders and
 * reservations into the current sale. ProposeImpressionTicket shows the print dialog only when a
 * user parameter asks for it. From the dialog result it picks a ticket type code and passes it to
 * FinImpressionTicket, then may open a payment URL and print or email the ticket.
 * ListeReservationFermee handles the reservation list's result. A quote or order with a nonzero
 * total can get a deposit payment line, and a reservation is printed. ChargeCommandesClient loads
 * the chosen orders, maps each model/size pair to a product code by SQL, then adds every remaining
 * detail as an article. All three methods work on the shared _MetierDebit and _FenetreVente.
 */
using AvSaisie.Lieur;
using GestionVteBis.Reservation;
using evroBex;
using evroBex.CdeClient;
using Listes;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;
using static ImpressionDirect.ParamIDirect;
using ImpressionDirect;
using LienSGBDM;
using PlugIns;
using TemplateObjet;
using DesignProgress;
using VForm = ObnoTor.VForm;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using Parametre;
using AvControl;
using LoadResources;
using GestionVte;
using Ventes.GestionVente;
using static evroBex.MetierDebit;
using solsaVex;
using RepMetier;
using GestionVteBis;
using static piu_GestionStock.QueVeuxTu;


namespace Ventes
{
    public partial class OVentesNF525 : IOVentesNF525
    {
        /// <summary>
        /// The dialog appears only when the email or print auto-select parameter is set. Otherwise
        /// nothing is printed and only the payment URL may be opened.
        /// </summary>
        public void ProposeImpressionTicket(MetierDebit metierdebit, MetierDebit metierdebitold, bool isclone, string url)
        {
            VForm form = ((VForm) _FenetreVente);
            bool isemail = Parametre.CurrentUser.Params.GetBool("ParamVenteAutoSelectEmail");
            bool isprint = Parametre.CurrentUser.Params.GetBool("ParamVenteAutoSelectImpression");
            if (isemail || isprint)
            {
                // Ticket type codes: 0 means nothing, 1 prints the customer request, and 2 or 3
                // send by email. The closure captures the variable, so the value set in the switch
                // is the one read further down in the same handler.
                int typedeImpressionTicket = 0;
                GestionVente.AppelImpression f = new GestionVente.AppelImpression(_MetierDebit.IsCsvRequired(), isemail, isprint, Parametre.CurrentUser.Params.GetBool("REPTICKER"));
                f.ApresParentReactive += delegate (object sender2, EventArgs e2)
                {
                    // Mapping: OK gives 2, Yes gives 1, Abort gives 3 and Cancel gives 0, and all
                    // four go through FinImpressionTicket. Any other result skips
                    // FinImpressionTicket, may open the cash drawer and may start a new debit.
                    switch (f.DialogResult)
                    {
                        case DialogResult.OK:
                        case DialogResult.Yes:
                        case DialogResult.Abort:
                        case DialogResult.Cancel:
                            {
                                // 2 is the default that covers OK. The checks below replace it for
                                // Yes, Abort and Cancel.
                                typedeImpressionTicket = 2;
                                if (f.DialogResult == DialogResult.Yes)
                                {
                                    typedeImpressionTicket = 1;
                                }
                                if (f.DialogResult == DialogResult.Abort)
                                {
                                    typedeImpressionTicket = 3;
                                }
                                if (f.DialogResult == DialogResult.Cancel)
                                {
                                    typedeImpressionTicket = 0;
                                }
                                // url is passed by ref, so FinImpressionTicket can change the
                                // value that the URL check below reads.
                                FinImpressionTicket(metierdebit, metierdebitold, isclone, ref url, f.Email, typedeImpressionTicket);
                            }
                            break;
                        default:
                            // The drawer is opened inside an SGBDM.Action that supplies the
                            // ContexteFrontEnd.
                            if (metierdebit.IsOpenTiroir())
                            {
                                SGBDM.Action(this._FenetreVente.GetForm(), delegate (ContexteFrontEnd c)
                                {
                                    OptionIDirect.PortTiroir.OpenTiroir(c);
                                });
                            }
                            if (_MetierDebit != null)
                            {
                                // A new debit is started and shown only when the current debit
                                // already has a sale line number. Otherwise the screen is left as
                                // it is.
                                long? noligvte = _MetierDebit.GetLigVteNoLigVte();
                                if (noligvte != null)
                                {
                                    InitNewDebit(null, null, false, "");
                                    AfficheDebit();
                                }
                            }
                            break;
                    }
                    // An empty url is never opened. A non-empty one is passed to Process.Start
                    // only when ParamsSolPayOpen is true.
                    if (url != "")
                    {
                        if (Parametre.CurrentUser.Params.GetBool("ParamsSolPayOpen") == true)
                        {
                            System.Diagnostics.Process.Start(url);
                        }
                    }
                    // Cancel and every result other than OK, Yes or Abort leave the code at 0, so
                    // no printing or emailing happens here.
                    if (typedeImpressionTicket != 0)
                    {
                        VForm fen = _FenetreVente.GetForm();
                        SGBDM.Action(fen, delegate (ContexteFrontEnd c)
                        {
                            switch (typedeImpressionTicket)
                            {
                                // Yes prints the customer request. OK (2) and Abort (3) both send
                                // the ticket by email.
                                case 1:
                                    metierdebit.ImpressionDemandeClient(c, true);
                                    break;
                                case 2:
                                case 3:
                                    metierdebit.ImpressionEmail(c, true);
                                    break;
                            }
                        });
                    }
                };
                // The handler reads f.DialogResult, so it depends on ApresParentReactive being
                // raised after the dialog closes. Nothing after ShowOwned waits for that result.
                f.ShowOwned((Form) form);
            }
            else
            {
                // Same URL rule as in the dialog path: the URL is opened only when it is non-empty
                // and ParamsSolPayOpen is true.
                if (url != "")
                {
                    if (Parametre.CurrentUser.Params.GetBool("ParamsSolPayOpen") == true)
                    {
                        System.Diagnostics.Process.Start(url);
                    }
                }
            }
        }
        /// <summary>
        /// Runs _Run with no extra argument, false and an empty string, and closes the form only
        /// after _Run returns.
        /// </summary>
        public void ValideEtFerme(Form Form, ListeAvecBouton Liste)
        {
            _Run(Form, Liste, null, false, "");
            Form.Close();
        }
        /// <summary>
        /// Does nothing unless the reservation list was closed with OK.
        /// </summary>
        public void ListeReservationFermee(object sender, EventArgs e)
        {
            ListeReservation lr = (this._FenetreVente.ListReservation as ListeReservation);
            if ((lr).DialogResult == DialogResult.OK)
            {
                // Quotes and orders get the deposit offer and the customer change. Reservations
                // are handled in the next block.
                if (lr.TypeCommande == MetierCdeClient.TypeCdeClient.Devis || lr.TypeCommande == MetierCdeClient.TypeCdeClient.Commande)
                {
                    string no_entcdecli = lr.No_Si_EntCdeCli;
                    decimal total = lr.MontantTotal;
                    string membreret = lr.No_MembreRet;
                    // A zero total skips the deposit dialog, but the search field still gets the
                    // focus and the customer can still be changed.
                    if (total != 0)
                    {
                        // SendKeys.Flush processes the pending Windows messages before the deposit
                        // dialog opens.
                        SendKeys.Flush();
                        GenerationAcompteReservation gar = new GenerationAcompteReservation();
                        gar.ApresParentReactive += delegate (object sender2, EventArgs e2)
                        {
                            if (gar.DialogResult == DialogResult.OK)
                            {
                                // Math.Round on a decimal rounds half to even. A total of 250 at
                                // 30% gives 75, and a total of 125 at 10% gives 12.5, which rounds
                                // to 12. A percentage above 100 would give more than the total, so
                                // the amount is capped at the total.
                                decimal montant = Math.Round((decimal) total * gar.P100 / 100);
                                if (montant > total)
                                {
                                    montant = total;
                                }

                                ModReg modreg = null;
                                // The Acompte flag chooses the "epa" payment mode and otherwise
                                // "era". The amount is always added as a negative value.
                                if (gar.Acompte)
                                {
                                    modreg = _MetierDebit.AddModReg("epa", -montant);
                                }
                                else
                                {
                                    modreg = _MetierDebit.AddModReg("era", -montant);
                                }

                                // Links the new payment line to the order number from the list.
                                // The second delegate selects that line in the payment list and
                                // refreshes the debit and the total display.
                                SGBDM.Action(this._FenetreVente.GetForm(), delegate (ContexteFrontEnd c)
                                {
                                    modreg.SetSiEntCdeCli(c, Convert.ToInt64(no_entcdecli));
                                },
                                delegate (Traitment t)
                                {
                                    (_FenetreVente.ListReglement as Listes.ListeAvecBouton).SelectReference = modreg;
                                    (_FenetreVente.ListReglement as Listes.ListeAvecBouton).ActiveFocus = false;
                                    AfficheDebit();
                                    _AddAfficheurTotal();
                                });
                            }
                        };
                        // The deposit dialog is owned by the sale window. Its result is only read
                        // in the handler above.
                        gar.ShowOwned(this._FenetreVente.GetForm());
                    }

                    _FenetreVente.ControlRecherche.Focus();
                    // The customer changes only when the debit has no member yet and the list
                    // returned a non-empty member number.
                    if (!_MetierDebit.IsMembre() && membreret != "")
                    {
                        this.ChangeClient(Convert.ToInt64(membreret));
                    }
                }


                // Builds a dictionary with one Reservation key whose list holds only the chosen
                // reservation number, and hands it to ImpressionReservation.
                if (lr.DialogResult == DialogResult.OK && lr.TypeCommande == MetierCdeClient.TypeCdeClient.Reservation)
                {
                    Dictionary<MetierCdeClient.TypeCdeClient, List<string>> nosByType = new Dictionary<MetierCdeClient.TypeCdeClient, List<string>>();
                    nosByType.Add(MetierCdeClient.TypeCdeClient.Reservation, new List<string>());
                    nosByType[MetierCdeClient.TypeCdeClient.Reservation].Add(lr.No_Si_EntCdeCli);
                    {
                        CustomReports.CustomReportFormater liasse = null;
                        SGBDM.Action(lr.FindForm(), delegate (ContexteFrontEnd c)
                        {
                            liasse = OptionIDirect.PortTicket.ImpressionReservation(c, nosByType);
                        }, delegate (Traitment t)
                        {
                            // The report is launched only when ImpressionReservation returned a
                            // formatter.
                            if (liasse != null)
                                LienSGBDM.Impressions.VReporter.LoadPrintEnvAndLaunch(lr, delegate (RepGestionBase.ContexteMetier ctx) { return liasse; });
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Expects e.ChampsDeSelection to be an object array of order numbers, and the cast fails
        /// for any other type. The loading and the SQL lookup run in the first delegate; the second
        /// delegate adds the articles to the sale.
        /// </summary>
        public void ChargeCommandesClient(Listes.BrowseEventDataArgs e, object source)
        {
            List<MetierCdeClient> ccs = null;
            Dictionary<string, string> dic = new Dictionary<string, string>();
            SGBDM.Action(this._FenetreVente.GetForm(), (Traitment Source, ProgressStats Stats) =>
            {
                List<string> noscdecli = new List<string>();
                foreach (object code in ((object[]) e.ChampsDeSelection))
                    noscdecli.Add(Convert.ToString(code));
                ccs = MetierCdeClient.LoadFromCdeClients(new ContexteFrontEnd(Source), noscdecli);

                // Keeps only orders and quotes. The model number of every line is collected, but a
                // size number only for details whose remaining quantity is above zero.
                List<MetierCdeClient> ccsok = new List<MetierCdeClient>();
                List<string> nosligtaille = new List<string>();
                List<string> noscritmod = new List<string>();
                foreach (MetierCdeClient ccli in ccs)
                {
                    if (ccli.TypeCommande == MetierCdeClient.TypeCdeClient.Commande || ccli.TypeCommande == MetierCdeClient.TypeCdeClient.Devis)
                    {
                        ccsok.Add(ccli);
                        foreach (var ligcdecli in ccli.GetSiLigCdeClis())
                        {
                            noscritmod.Add(ligcdecli.NoCritmod.ToString());
                            foreach (MetierCdeClient.SiDetCdeCli det in ligcdecli.GetSiDetCdeClis(false))
                            {
                                if (det.QteRestante > 0)
                                {
                                    nosligtaille.Add(det.NoLibTaille.ToString());
                                }
                            }
                        }
                    }
                }
                ccs = ccsok;
                // If no order, size or model is left, ccs is set to null so the second delegate
                // stops early.
                if (ccs.Count == 0 || nosligtaille.Count == 0 || noscritmod.Count == 0)
                {
                    ccs = null;
                    return;
                }

                // For each (critmod, libtaille) pair the query returns the smallest product code.
                // The key "critmod-libtaille" is built from columns 2 and 1 so that it matches the
                // key built when adding articles.
                StringBuilder specializedStringBuilder22 = new StringBuilder();
                specializedStringBuilder22.Append("SELECT DISTINCT MIN(c.code), cc.no_libtaille, cc.no_critmod ");
                specializedStringBuilder22.Append("FROM code AS c ");
                specializedStringBuilder22.Append("LEFT JOIN critcode AS cc ON(c.no_code = cc.no_code) ");
                specializedStringBuilder22.Append("WHERE ");
                specializedStringBuilder22.AppendFormat("cc.no_critmod IN({0}) AND ", StringSQL.GenerationIN(noscritmod));
                specializedStringBuilder22.AppendFormat("cc.no_libtaille IN({0}) ", StringSQL.GenerationIN(nosligtaille));
                specializedStringBuilder22.Append("GROUP BY cc.no_critmod, cc.no_libtaille ");
                SQLDirectReader sdr = new SQLDirectReader(SGBDM.ListeConnexions, specializedStringBuilder22.ToString());
                sdr.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        // CancelCheck is called on each row so the action can be interrupted
                        // during a long read.
                        Reader.CancelCheck();
                        string key = string.Format("{0}-{1}", SqlDataResult.DataReader.GetString(2), SqlDataResult.DataReader.GetString(1));
                        // The first code read for a key is kept and any later duplicate is
                        // ignored. The code is trimmed.
                        if (!dic.ContainsKey(key))
                            dic.Add(key, SqlDataResult.DataReader.GetString(0).Trim());
                    }
                };
                // source is passed as the only element of the execution argument array.
                sdr.Execute(null, new object[] { source });
            }, delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // An error or an empty selection ends the handler without changing the sale.
                if (Error != null)
                        return;
                if (ccs == null)
                    return;
                // The member number is taken from the first accepted order only.
                long? membreret = ccs[0].NoMembre;
                if (!_MetierDebit.IsMembre() && membreret != null)
                {
                    this.ChangeClient(Convert.ToInt64(membreret));
                }
                _FenetreVente.ControlRecherche.Focus();

                int nbarticles = 0;
                foreach (MetierCdeClient ccli in ccs)
                {
                    // A null or DateTime.MinValue validity date means the order has no limit. A
                    // date before the sale day asks the user, with No as the default button, and
                    // answering No skips the whole order and all its lines.
                    DateTime? devent = ccli.DateValiditeAnnulation;
                    if(devent != null)
                    {
                        devent = ccli.DateValiditeAnnulation;
                        if(devent != DateTime.MinValue)
                        {
                            devent = ccli.DateValiditeAnnulation;
                            if(devent < _MetierJourneeVente.GetEntVteDateVte())
                                if(MessageBox.Show(_FenetreVente.GetForm(), LoadResources.LoadPack.StringFormat("La {0} : {1} n'est plus valide.\nVoulez-vous quand même l'accepter?", TemplateObjet.EnumDescription.ReturnDescription(ccli.TypeCommande).ToLower(), ccli.CodeCdeFormated), LoadResources.LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                    continue;
                        }
                    }
                    // The order is registered on the debit before its lines are added.
                    _MetierDebit.AddCdeClis(Convert.ToInt64(ccli.NoSiEntCdeCli));
                    foreach (var ligcdecli in ccli.GetSiLigCdeClis())
                    {
                        foreach (MetierCdeClient.SiDetCdeCli det in ligcdecli.GetSiDetCdeClis(false))
                        {
                            if (det.QteRestante > 0)
                            {
                                nbarticles++;
                                // Every pair reaching this point must have a row from the query,
                                // because the dictionary indexer throws on a missing key.
                                string key = string.Format("{0}-{1}", ligcdecli.NoCritmod, det.NoLibTaille);
                                // Each detail is added as a reservation sale with its remaining
                                // quantity and remaining price.
                                AddArticle(Convert.ToInt64(ligcdecli.NoCritmod), Convert.ToInt64(det.NoLibTaille), dic[key], TAction.VendreReservation, det.QteRestante, null, 1, TypeQuarantaine.Neutre, det.PVTTTCRestante);
                            }
                        }
                    }
                }
                // The display is refreshed here only when no article was added, for example when
                // every order was declined.
                if (nbarticles == 0)
                {
                    AfficheDebit();
                }
            });
        }
    }
}
