/*
 * Drives the end-of-day closing of a sales day and the bank remittance window that can come before
 * it. Run asks for confirmation, then either closes at once or, through Autorisation, opens a
 * remittance window whose OK result leads to the closing. RemiseEnBanque opens the same window
 * without closing afterwards. Both methods store the form and the sales day in fields that the
 * delegates and _SuiteApresRemiseBanque read later, so these fields must be set before any of them
 * run. Closing calls Cloture, prints the reports enabled in ParamVente options, then kills the
 * form or raises EvFin.
 */
using System;
using System.Windows.Forms;
using piu_ChangePrices;
using evroBex;

namespace Ventes.GestionVente
{
    public class FinJourneeNF525
    {
        private MetierJourneeVente _MetierJourneeVente;

        /// <summary>
        /// Used as owner for message boxes and remittance windows; it is set by Run and by
        /// RemiseEnBanque.
        /// </summary>
        private ObnoTor.VForm _vForm;
        /// <summary>
        /// Subscribers take over after a successful closing; when none is attached, the form passed
        /// to Run is killed instead.
        /// </summary>
        public EventHandler EvFin;

        public FinJourneeNF525() { }

        public void Run(ObnoTor.VForm vForm, MetierJourneeVente MetierJourneeVente)
        {
            _vForm = vForm;
            _MetierJourneeVente = MetierJourneeVente;
            // OK proceeds. Button2 makes Cancel the default, so pressing Enter does not close the
            // day.
            if (MessageBox.Show(_vForm,
                    LoadResources.LoadPack.StringFormat(
                        "Après \"la fin de journée\" la journée de ventes {0:d} magasin {1} caisse {2} ne sera plus modifiable par un poste caisse!" +
                        "\nTous les débits en attente seront perdus!" + "\nVoulez-vous continuer ?",
                        MetierJourneeVente.GetEntVteDateVte(), MetierJourneeVente.GetCodeMagasin(),
                        MetierJourneeVente.GetEntVteCaisse()), LoadResources.LoadPack.Translate("Attention"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) ==
                DialogResult.OK)
            {
                // True when the register number is 100 or more, -100 or less, or negative while
                // ModeEcoleCaisse is off. For example, caisse -5 skips remittance unless
                // ModeEcoleCaisse is on, and caisse 3 always goes through it. Registers matching
                // this test are closed at once, with no remittance window.
                if (MetierJourneeVente.GetEntVteCaisse() >= 100 ||
                    (MetierJourneeVente.GetEntVteCaisse() <= -100 ||
                     !LienSGBDM.SGBDM.Replicateur.CurrentService.ModeEcoleCaisse) &&
                    MetierJourneeVente.GetEntVteCaisse() < 0)
                {
                    _SuiteApresRemiseBanque();
                }
                else
                {
                    // The delegate passed to Autorisation opens the remittance window. Closing
                    // continues only through Window_ApresParentReactive, when that window comes
                    // back with OK.
                    AvControl.VBVerrouNext.Autorisation(new LienSGBDM.ContexteFrontEnd(new DesignProgress.Traitment()),
                        IOLicence.CSTRights.gereCaissieres, IOLicence.CSTRights.gereModeEcireudubanque, _vForm,
                        MetierJourneeVente.GetUMsgLogEntVte(), delegate ()
                        {
                            // EnAveugle selects RBAvengleNF525, which gets the sales day through
                            // SetBrowseContext instead of its constructor. Both windows load data
                            // by the day's GetEntVteNoEntVte number.
                            if (!ParamVente.OptionVente.EnAveugle)
                            {
                                var tRemiseParBanque = new RemiseBanqueNF525(_MetierJourneeVente);
                                var vRemiseParBanque = tRemiseParBanque.CreateRecordWindow(_vForm);
                                vRemiseParBanque.Owner = _vForm;
                                vRemiseParBanque.ApresParentReactive += this.Window_ApresParentReactive;
                                tRemiseParBanque.LoadData(_MetierJourneeVente.GetEntVteNoEntVte(), false, "");
                            }
                            else
                            {
                                var tRemiseParBanqueAvengle = new RBAvengleNF525();
                                var vRemiseParBanqueAvengle = tRemiseParBanqueAvengle.CreateRecordWindow(_vForm);
                                vRemiseParBanqueAvengle.Owner = _vForm;
                                vRemiseParBanqueAvengle.ApresParentReactive += this.Window_ApresParentReactive;
                                tRemiseParBanqueAvengle.SetBrowseContext(new object[] { _MetierJourneeVente });
                                tRemiseParBanqueAvengle.LoadData(_MetierJourneeVente.GetEntVteNoEntVte(), false, "");
                            }
                        }, null);
                }
            }
        }

        public void RemiseEnBanque(ObnoTor.VForm vForm, MetierJourneeVente MetierJourneeVente)
        {
            _vForm = vForm;
            _MetierJourneeVente = MetierJourneeVente;
            // Same register test as Run, but here the matching registers get a Stop message
            // instead of being closed.
            if (MetierJourneeVente.GetEntVteCaisse() >= 100 ||
                (MetierJourneeVente.GetEntVteCaisse() <= -100 ||
                 !LienSGBDM.SGBDM.Replicateur.CurrentService.ModeEcoleCaisse) &&
                MetierJourneeVente.GetEntVteCaisse() < 0)
            {
                MessageBox.Show(vForm,
                    LoadResources.LoadPack.Translate(
                        "Les remises en banque ne sont pas réalisées sur des caisses correctives ou des caisses du mode école hors du mode école"),
                    LoadResources.LoadPack.Translate("Stop"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // Unlike Run, no ApresParentReactive handler is attached, so confirming this
                // window never leads to _SuiteApresRemiseBanque.
                AvControl.VBVerrouNext.Autorisation(new LienSGBDM.ContexteFrontEnd(new DesignProgress.Traitment()),
                    IOLicence.CSTRights.gereCaissieres, IOLicence.CSTRights.gereModeEcireudubanque, vForm,
                    MetierJourneeVente.GetUMsgLogEntVte(), delegate ()
                    {
                        if (!ParamVente.OptionVente.EnAveugle)
                        {
                            var tRemiseParBanque = new RemiseBanqueNF525(_MetierJourneeVente);
                            var vRemiseParBanque = tRemiseParBanque.CreateRecordWindow(_vForm);
                            vRemiseParBanque.Owner = this._vForm;
                            tRemiseParBanque.LoadData(_MetierJourneeVente.GetEntVteNoEntVte(), false, "");
                        }
                        else
                        {
                            var tRemiseParBanqueAvengle = new RBAvengleNF525();
                            var vRemiseParBanqueAvengle = tRemiseParBanqueAvengle.CreateRecordWindow(_vForm);
                            vRemiseParBanqueAvengle.Owner = _vForm;
                            tRemiseParBanqueAvengle.SetBrowseContext(new object[] { _MetierJourneeVente });
                            tRemiseParBanqueAvengle.LoadData(_MetierJourneeVente.GetEntVteNoEntVte(), false, "");
                        }
                    }, null);
            }
        }

        private void Window_ApresParentReactive(object sender, EventArgs e)
        {
            // Only an OK result continues to the closing; any other result leaves the day open.
            if (((Form)sender).DialogResult == DialogResult.OK)
            {
                _SuiteApresRemiseBanque();
            }
        }

        private void _SuiteApresRemiseBanque()
        {
            // erreur is written by the first delegate and read by the second, which uses it to
            // choose between the error message and the end handling.
            var erreur = 0;
            var listmag = new System.Collections.Generic.List<string>();
            // The single store number as text, used as the store filter for the Z print and for
            // both report filters.
            listmag.Add(_MetierJourneeVente.GetEntVteNoMagasin().ToString());
            LienSGBDM.SGBDM.Action(_vForm, delegate (LienSGBDM.ContexteFrontEnd c)
            {
                // Cloture returns 0 on success. Any other value skips all printing and is shown in
                // the message caption.
                erreur = _MetierJourneeVente.Cloture(c);
                if (erreur == 0)
                {
                    // Negation of the register test in Run, so printouts happen only for registers
                    // that are not skipped from remittance. For example, caisse -5 prints only
                    // under ModeEcoleCaisse, and caisse 150 never prints.
                    if (_MetierJourneeVente.GetEntVteCaisse() < 100 &&
                        (_MetierJourneeVente.GetEntVteCaisse() > -100 &&
                         LienSGBDM.SGBDM.Replicateur.CurrentService.ModeEcoleCaisse ||
                         _MetierJourneeVente.GetEntVteCaisse() >= 0))
                    {
                        if (ParamVente.OptionVente.SortieZ)
                        {
                            // The date and the register are each passed twice, as range start and
                            // end, which limits the Z to this one day and register.
                            ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.PrintZ(c,
                                _MetierJourneeVente.GetEntVteDateVte(), _MetierJourneeVente.GetEntVteDateVte(), listmag,
                                false, (int)_MetierJourneeVente.GetEntVteCaisse(),
                                (int)_MetierJourneeVente.GetEntVteCaisse(), ParamVente.OptionVente.SortieBanque,
                                ParamVente.OptionVente.Bons, ParamVente.OptionVente.RemiseEs, false);
                        }

                        if (ParamVente.OptionVente.SortieBouillard)
                        {
                            var form = new EditionsSpec.Brouillard.BrouillardCaisse(c);
                            // Starts from None and ORs in one flag per enabled option; for
                            // example, Detailcaisse and ZA4 both set gives DetailCaisse | ZA4.
                            var options = ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.None;
                            if (ParamVente.OptionVente.Detailcaisse)
                                options |= ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.DetailCaisse;
                            if (ParamVente.OptionVente.ClientBrouillard)
                                options |= ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.Client;
                            if (ParamVente.OptionVente.ZA4)
                                options |= ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.ZA4;
                            if (ParamVente.OptionVente.DetailVendeur)
                                options |= ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.Vendeur;
                            if (ParamVente.OptionVente.DocComptable)
                                options |= ManagedReports.Cron.CronArgsBrouillard.BrouillardOptions.DocCompta;
                            form.BrouillardOptions = options;
                            // The brouillard and the day sheet use the same single-day,
                            // single-register filter built from the stored sales day.
                            form.Filters = Filters.FilterComponent.CreateForEntvte(LienSGBDM.SGBDM.ListeConnexions,
                                Parametre.CurrentUser.Params, _MetierJourneeVente.GetEntVteDateVte(),
                                _MetierJourneeVente.GetEntVteDateVte(), false,
                                (int)_MetierJourneeVente.GetEntVteCaisse(), (int)_MetierJourneeVente.GetEntVteCaisse(),
                                listmag);
                            LienSGBDM.Impressions.VReporter.BuildAndPreview(ObnoTor.WindowsManager.Manager.MainWindow,
                                form, LoadResources.LoadPack.CurrentCulture);
                        }

                        if (ParamVente.OptionVente.SortieFeuilleJournee)
                        {
                            var form = new EditionsSpec.FeuilleJournee.FeuilleJournee(c);
                            form.Filter = Filters.FilterComponent.CreateForEntvte(LienSGBDM.SGBDM.ListeConnexions,
                                Parametre.CurrentUser.Params, _MetierJourneeVente.GetEntVteDateVte(),
                                _MetierJourneeVente.GetEntVteDateVte(), false,
                                (int)_MetierJourneeVente.GetEntVteCaisse(), (int)_MetierJourneeVente.GetEntVteCaisse(),
                                listmag);
                            LienSGBDM.Impressions.VReporter.BuildAndPreview(ObnoTor.WindowsManager.Manager.MainWindow,
                                form, LoadResources.LoadPack.CurrentCulture);
                        }

                        // This option is read from the context's user params, not from ParamVente
                        // like the others.
                        if (c.UserParams.LocalComportement.OptionVente.OpenTiroirFin)
                        {
                            ImpressionDirect.ParamIDirect.OptionIDirect.PortTiroir.OpenTiroir(c);
                        }
                    }
                }
            }, delegate (DesignProgress.Traitment p)
            {
                if (erreur != 0)
                {
                    MessageBox.Show(_vForm,
                        LoadResources.LoadPack.Translate("Il n'est pas possible de clôturer la journée de vente"),
                        LoadResources.LoadPack.StringFormat("Erreur {0}", erreur));
                }
                else
                {
                    // Kill happens only when EvFin has no subscriber; otherwise the subscriber
                    // decides what to do with the form.
                    if (EvFin == null)
                    {
                        _vForm.Kill();
                    }

                    EvFin?.Invoke(this, EventArgs.Empty);
                }
            }, null);
        }
    }
}
