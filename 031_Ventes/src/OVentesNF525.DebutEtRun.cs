/*
 * Opens and drives a point-of-sale window for a sales day, from the entry checks to the first
 * debit. PluginRun checks whether the sales day may be edited and, when allowed, calls _Run. _Run
 * wires the prepaid-card events, builds the StandardVentesNF525 window, hooks every control and
 * list, and starts InitNewDebit once the window is shown. A cashier validation then reaches
 * DebutDeLaVente, which creates a debit and passes it to ActiveSaisieVente; _RepriseDebit instead
 * resumes an existing debit. All of them share _MetierDebit, _PhaseDeVente and _FenetreVente, so
 * the window must exist before any debit is shown, and _MetierDebit stays null until a debit is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using RepGestionBase;
using AvTextBox;
using AvControl;
using VegaControl;

using Listes;
using Browse;
using TemplateObjet;

using GestionVte;

using DalvaFen;
using RepMetier;
using RepMetier.MsgLog;
using RepClient;
using RepGestionSQL;
using norroZo;
using evroBex;
using piu_ChangePrices;
using ImpressionDirect.Afficheur;
using Clients;
using AvSaisie.Lieur;
using LienSGBDM;
using LoadResources;
using IOLicence;

namespace Ventes
{
	public partial class OVentesNF525 : IOVentesNF525
    {
        /// <summary>Action lors de la validation du caissier (noter le caissier et passer au code articles */
        public void DebutDeLaVente(Int64 No_Caissier)
        {
            MetierDebit metierDebit;
            // Processes the Windows messages already queued before the reentrancy flag is checked.
            System.Windows.Forms.SendKeys.Flush();
            lock (this)
            {
                // A second cashier validation that arrives while a debit is still being created
                // returns here without creating another debit.
                if (reentrancecreationdebit)
                    return;
                reentrancecreationdebit = true;
                // Captured by both delegates so that the debit built in the work delegate can be
                // handed to ActiveSaisieVente in the completion delegate.
                metierDebit = null;

                SGBDM.Action(_FenetreVente.GetForm(), c =>
                {
                    metierDebit = _MetierJourneeVente.CreateDebit(c, No_Caissier, false);
                }, delegate(DesignProgress.Traitment t)
                {
                    ActiveSaisieVente(metierDebit);
                    // The flag is cleared under the same lock that set it, and only after the new
                    // debit has been activated.
                    lock (this)
                    {
                        reentrancecreationdebit = false;
                    }
                }, null);
            }
        }
        /// <summary>Initialiser le client dans la saisie détails</summary>
        private void ActiveSaisieVente(MetierDebit MetierDebit)
        {
            // The debit becomes current before the window is refreshed, so AfficheDebit and Add
            // below work on it.
            _MetierDebit = MetierDebit;
            if (ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Count > 0)  //Nettoyage de la queue buffer en cas d'anomalie constaté 
                ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Clear();
            _FenetreVente.ControlRecherche.Enabled = true;
            _FenetreVente.ControlNote.Enabled = true;
            // The cashier field is locked once a debit exists, so a new cashier must wait until
            // the debit is finished or cancelled.
            _FenetreVente.ControlCaissier.Enabled = false;
            _FenetreVente.ValeurRecherche = "";
            _FenetreVente.ControlRecherche.Focus();
            _FenetreVente.ListDetvte.SaisieBox = true;
            _FenetreVente.ListReglement.SaisieBox = true;
            _RenduMonnaies = 0;
            AfficheDebit();
            _PhaseDeVente = PhaseDeVente.Vente;
            _FenetreVente.ChangementDePhase(_PhaseDeVente);

            System.Windows.Forms.SendKeys.Send("%a"); //Trier la liste par détail des ventes pour toujours voir la derniere article saisie.
            // A pending ticket code is replayed only into a newly created debit. It is then
            // cleared, so it is added once and not again on the next debit.
            if (_MetierJourneeVente.AutoDebitAnnuleCodeTicket != null && _MetierDebit.IsCreation())
            {
                Add(_MetierJourneeVente.AutoDebitAnnuleCodeTicket, _FenetreVente.ControlRecherche, 0);
                _MetierJourneeVente.AutoDebitAnnuleCodeTicket = null;
            }
        }

        /// <summary>Méthode de reprise d'un débit saisie ou traitement d'un débit existant</summary>
        /// <param name="MetierDebit">Débit à reprendre</param>
        private void _RepriseDebit(MetierDebit MetierDebit)
        {
            if (ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Count > 0)  //Nettoyage de la queue buffer en cas d'anomalie constaté 
                ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Clear();

            // RepriseDebit works on the debit passed in; _MetierDebit is only replaced afterwards,
            // in the completion delegate.
            SGBDM.Action(_FenetreVente.GetForm(), c =>
            {
                _MetierJourneeVente.RepriseDebit(c, MetierDebit);
            }, delegate(DesignProgress.Traitment t)
            {
                // Only an existing debit has a number to show; a debit still in creation leaves
                // the number field as it is.
                if (!MetierDebit.IsCreation())
                    _FenetreVente.ValeurNDebit = MetierDebit.GetLigVteNDebit().Value;
                _FenetreVente.ControlRecherche.Enabled = true;
                _FenetreVente.ControlCaissier.Enabled = false;
                _FenetreVente.ControlNDebit.Enabled = false;
                _FenetreVente.RechercheParListeDebit.Enabled = false;
                _FenetreVente.ValeurRecherche = "";
                _FenetreVente.ControlRecherche.Focus();

                _PhaseDeVente = PhaseDeVente.Vente;
                _FenetreVente.ListDetvte.SaisieBox = true;
                _FenetreVente.ListReglement.SaisieBox = true;
                _FenetreVente.ChangementDePhase(_PhaseDeVente);
                _MetierDebit = MetierDebit;
                AfficheDebit();
                
                // Unlike ActiveSaisieVente, the pending ticket code is replayed here whether or
                // not the resumed debit is new.
                if (_MetierJourneeVente.AutoDebitAnnuleCodeTicket != null)
                {
                    Add(_MetierJourneeVente.AutoDebitAnnuleCodeTicket, _FenetreVente.ControlRecherche, 0);
                    _MetierJourneeVente.AutoDebitAnnuleCodeTicket = null;
                }
                // For a debit still in creation, the "DonneeVente" local value is reset to null
                // and the customer display receives the current total.
                if (MetierDebit.IsCreation())
                {
                    _MetierDebit.SetVariableLocal("DonneeVente", null);
                    _AddAfficheurTotal();
                }
            }, null);
        }
        /// <summary>Initialise le menu contextuel de la ListDetvte : active ou désactive les menus selon la sélection et la phase de la vente</summary>
        private void MBrowse_PopupListDetvte(object sender, EventArgs e)
        {
            // Deleting a sale line needs both a valid selection and the Vente phase; outside that
            // phase the menu entry is greyed out.
            if (_FenetreVente.ListDetvte.SelectValide() && _PhaseDeVente == PhaseDeVente.Vente)
            {
                _SuppListDetvte.Enabled = true;
            }
            else
            {
                _SuppListDetvte.Enabled = false;
            }
            // Removing the client needs a current debit that carries a card, and only during the
            // Vente phase.
            if (_MetierDebit == null || ! _MetierDebit.IsCarte() || _PhaseDeVente != PhaseDeVente.Vente)
            {
                _SuppClient1.Enabled = false;
            }
            else
            {
                _SuppClient1.Enabled = true;
            }
            if (_FenetreVente.ListDetvte.SelectValide())
            {
                // These two entries depend only on flags of the selected line, whatever the phase:
                // the internal prepaid-card flag and the defective flag.
                MetierDebit.DetVte DetVte = (MetierDebit.DetVte)_FenetreVente.ListDetvte.GetChampDeReference(_FenetreVente.ListDetvte.Selected);
                _ModificationOptionCarte.Enabled = DetVte.IsDonneeCarteInterne;
                _ModificationDefectueux.Enabled = DetVte.Defectueux;
            }
            else
            {
                _ModificationOptionCarte.Enabled = false;
                _ModificationDefectueux.Enabled = false;
            }
        }

        /// <summary>
        /// Entry point of the window. With No_LigVte set, the sale line is opened or cloned
        /// directly, and the editing state computed below is ignored.
        /// </summary>
        public void PluginRun(Form Form, MetierJourneeVente MetierJourneeVente, Listes.ListeAvecBouton Liste = null, long? No_LigVte = null, bool clone = false, string libelle = "")
        {
            _Owner = Form;
            _MetierJourneeVente = MetierJourneeVente;

            MetierJourneeVente.EtatVente e = MetierJourneeVente.IsAutoriseSaisie(new ContexteFrontEnd(new ProgressTraitment()));
            // Example: No_LigVte = 42 and clone = false call _Run(Form, Liste, 42, false), so
            // Libelle keeps its default "". With clone = true, the libelle argument is passed on
            // as well.
            if (No_LigVte != null && clone == false)
                _Run(Form, Liste, No_LigVte, clone);
            else if (No_LigVte != null && clone)
                _Run(Form, Liste, No_LigVte, clone, libelle);
            else
                switch (e)
                {
                    case MetierJourneeVente.EtatVente.VenteTerminee:
                        {
                            MessageBox.Show(Form, "La journée de ventes est terminée, elle ne peut plus être modifiée", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            break;
                        }
                    case MetierJourneeVente.EtatVente.PasAPasEcole:
                        {
                            MessageBox.Show(Form, "Il est impossible de saisir des ventes 'en mode école' et 'en mode normal' sur une même caisse", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                        }
                    case MetierJourneeVente.EtatVente.ModificationInterdite:
                        {
                            MessageBox.Show(Form, "Seul le poste qui a crée la journéede ventes peut la modifier", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            break;
                        }
                    case MetierJourneeVente.EtatVente.Cloture:
                        {
                            MessageBox.Show(Form, "Les journées de ventes clôturées ne peuvent être modifiées", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            break;
                        }
                    case MetierJourneeVente.EtatVente.NonGere:
                        {
                            // A user with post-level access may not edit another shop's day. The
                            // shop number is compared as text, so a parameter of "12" matches a
                            // day whose shop number is 12.
                            if (SGBDM.Replicateur.CurrentUser.ProfilToken == TokenKind.NiveauAccesPoste &&
                                Parametre.CurrentUser.Params.No_Magasin != MetierJourneeVente.GetEntVteNoMagasin().ToString())
                            {
                                MessageBox.Show(Form, "Un poste caisse ne peut pas modifier une journée de ventes d'un autre magasin", "Attention", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            }
                            // The default button is No, so pressing Enter does not open a day that
                            // does not match the post or today's date.
                            if (MessageBox.Show(Form, "Le magasin, la caisse ou la date de la journée de ventes ne correspond pas au poste ou à la date d'aujourd'hui.\nVoulez-vous continuer ?",
                                "Attention", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                // Opening needs the sales access and sales modification rights.
                                // When authorised, the window opens with no line number; when
                                // refused, the calling form closes.
                                VBVerrouNext.Autorisation(new ContexteFrontEnd(new DesignProgress.Traitment()), CSTRights.AccesVentes, CSTRights.ModificationVentes, Form, MetierJourneeVente.GetUMsgLogEntVte(),
                                    delegate
                                    {
                                        _Run(Form, Liste);
                                    }, delegate { Form.Close(); });
                            }
                            else if (Liste != null)
                                ((ListeAvecBouton)Liste).GeneListe();
                            else
                                Form.Close();
                            
                            break;
                        }
                    // Both step-by-step normal states open the window in the same way.
                    case MetierJourneeVente.EtatVente.PasAPasModeNormal:
                        {
                            _Run(Form, Liste);
                            break;
                        }
                    case MetierJourneeVente.EtatVente.PasAPasModeNormalPeutInterrompre:
                        {
                            _Run(Form, Liste);
                            break;
                        }
                }
        }
        private void _Run(Form Form, Listes.ListeAvecBouton Liste = null, long? No_LigVte = null, bool Clone = false, string Libelle = "")
        {
            // The prepaid-card handler is created on each run for the current sales day. Each of
            // its handlers returns at once while no debit is current.
            _CartePrePayee = new CartePrePayeeFE(_MetierJourneeVente);
            _CartePrePayee.EvErreurDInsertion += delegate(object sender, CartePrePayeeFE.EventArgsDetVte e)
            {
                if (_MetierDebit == null)
                    return;
                // Removes the line that failed insertion. If the selection index now equals the
                // item count, it steps back one: with Selected = 2 and Count = 2 it becomes 1. On
                // an empty list it becomes -1, and no line is reselected.
                e.Detvte.Remove();
                if (_FenetreVente.ListDetvte.Selected == _FenetreVente.ListDetvte.Items.Count)
                    _FenetreVente.ListDetvte.Selected -= 1;
                if (_FenetreVente.ListDetvte.Selected >= 0)
                    _FenetreVente.ListDetvte.SelectReference = _FenetreVente.ListDetvte.ChampDeReference;
                _FenetreVente.ListDetvte.ActiveFocus = false;

                AfficheDebit();
                System.Windows.Forms.SendKeys.Send("%a");
            };
            _CartePrePayee.EvValidation += delegate(object sender, CartePrePayeeFE.EventArgsSaisie e)
            {
                if (_MetierDebit == null)
                    return;
                // Only internal prepaid-card lines are handled. A card tied to a member switches
                // the client when the debit has no card yet; otherwise the debit is just redrawn.
                if (e.Detvte != null && e.Detvte.IsDonneeCarteInterne)
                {
                    if (e.Detvte.DonneeCartePrePayer.MetierCPCarte.GetCPCarteNoMembre() != null && !_MetierDebit.IsCarte())
                    {
                        ChangeClient(e.Detvte.DonneeCartePrePayer.MetierCPCarte.GetCPCarteNoMembre());
                    }
                    else
                        AfficheDebit();
                }
            };
            _CartePrePayee.EvValidationPassWord += delegate(object sender, CartePrePayeeFE.EventArgsCarte e)
            {
                if (_MetierDebit == null)
                    return;
                // The same prepaid card cannot be added twice as a payment on one debit: a
                // duplicate shows a message and adds nothing.
                if (_MetierDebit.IsCPCarteExiste(e.CarteInterne.No_CP_Carte.Value))
                {
                    MessageCPDoublons();
                    return;
                }
                MetierDebit.ModReg modreg = null;


                SGBDM.Action(_FenetreVente.GetForm(), c =>
                {
                    // AddRegCPCarte returns the new payment line. It is kept so that the
                    // completion delegate can select it in the payment list.
                    modreg = _MetierDebit.AddRegCPCarte(c, e.CarteInterne);

                    if (e.CarteInterne.No_Membre != null && !_MetierDebit.IsCarte())
                    {
                        ChangeClient(e.CarteInterne.No_Membre);
                    }
                }, t =>
                {
                    _FenetreVente.ControlRecherche.Focus();

                    _FenetreVente.ListReglement.SelectReference = modreg;
                    _FenetreVente.ListReglement.ActiveFocus = false;

					AfficheDebit();
                }, null);
            };

            // The work delegate is empty, so all window building and wiring below happens in the
            // completion delegate.
            SGBDM.Action(Form, c => { }, delegate(DesignProgress.Traitment p)
            {
                var f = new StandardVentesNF525();
                _FenetreVente = f;
                _FenetreVente.SetOVentes(this);
                _FenetreVente.Titre = _MetierJourneeVente.GetTitre();
                // Registers a callback for sale details posted to the sales day. A null sender is
                // ignored; otherwise the sender is used as the target debit, gets the code,
                // action, quantity and price, and the display and customer total are refreshed.
                _MetierJourneeVente.AddFiledeAddDetVte(delegate(object o, AddVenteEventArgs data)
                {
                    if (o != null)
                    {
                        var metierDebit = (MetierDebit)o;
                        SGBDM.Action(_FenetreVente.GetForm(), c => metierDebit.AddDetail(c, data.Code, data.TAction, data.Qte, data.Pv), delegate
                        {
                            AfficheDebit();
                            _AddAfficheurTotal();
                        }, null);
                    }
                });
                _FenetreVente.ControlRecherche.PressTabKey += ControlRecherche_PressTabKey;
                _FenetreVente.ControlRecherche.Enter += delegate
                {
                    // When cptTest is positive and a line is selected, the selected line and the
                    // total are sent to the customer display once, and the counter is reset to 0.
                    if (cptTest > 0 && _FenetreVente.ListDetvte.SelectValide())
                    {
                        cptTest = 0;
                        _AddAfficheur((MetierDebit.DetVte)_FenetreVente.ListDetvte.GetChampDeReference(_FenetreVente.ListDetvte.Selected));
                        _AddAfficheurTotal();
                    }

                    _FenetreVente.TotalDebit = StringTotal();

                    _ControleFT(false);
                    _VerrouFT = false;
                };
                _FenetreVente.ControlNDebit.PressTabKey += new EventHandler<VegaControl.VTextBox.EventArgTab>(ControlNDebit_PressTabKey);
                _FenetreVente.ControlNDebit.KeyDown += delegate(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.F3)
                        RechercherDebit();
                };
                _FenetreVente.RechercheParListeDebit.Click += delegate
                {
                    RechercherDebit();
                };
                _FenetreVente.ControlNDebit.Validated += delegate
                {
                    // Once a new debit has been controlled, the debit number field and the list
                    // search button are locked.
                    if (_ControlNouveauDebit)
                    {
                        _FenetreVente.ControlNDebit.Enabled = false;
                        _FenetreVente.RechercheParListeDebit.Enabled = false;
                    }
                };
                _FenetreVente.ControlCaissier.AvNonValidated += ControlCaissier_RecherchebKey;
                _FenetreVente.ControlCaissier.Validated += delegate
                {
                    // A filled cashier value starts the sale. It must be a numeric string, since
                    // Convert.ToInt64 throws on anything else. An empty value re-enables and
                    // refocuses the cashier field.
                    if (_FenetreVente.ValeurCaissier != "")
                    {
                        _No_Vendeur = _FenetreVente.ValeurCaissier;
                        _VendeurName = _FenetreVente.ControlCaissier.Text;
                        DebutDeLaVente(Convert.ToInt64(_FenetreVente.ValeurCaissier));
                    }
                    else
                    {
                        _FenetreVente.ControlCaissier.Enabled = true;
                        _FenetreVente.ControlCaissier.Focus();
                    }
                };
                _FenetreVente.ControlCaissier.EvFinRecherche += delegate
                {
                    // The field text is selected only when AutoVendeur is on and _PullsRecherche
                    // was set. The flag is reset after every search, so the selection happens once
                    // per request.
                    if (ParamVente.OptionVente.AutoVendeur && _PullsRecherche)
                        _FenetreVente.ControlCaissier.SelectAll();
                    _PullsRecherche = false;
                };
                _FenetreVente.ListDetvte.ApresGenerationList += delegate
                {
                    // Resets the quantity total each time the detail list is regenerated.
                    TotalQte = 0;
                };
                _FenetreVente.ListDetvte.ApresConstructionListe += ListDetvte_ApresConstructionListe;
                _FenetreVente.ListDetvte.SelectEdit += new BListView.PEdit(ListDetvte_SelectEdit);
                _FenetreVente.ListDetvte.CanEditLine += new BListView.PEdit(ListDetvte_CanEditLine);
                _FenetreVente.ListDetvte.ValideEdit += new BListView.PEdit(ListDetvte_ValideEdit);
                _FenetreVente.ListDetvte.LostFocus += new EventHandler(ListDetvte_LostFocus);
                _FenetreVente.ListDetvte.EvColonneEdit += ListDetvte_EvColonneEdit;
                _FenetreVente.ListDetvte.SelectedIndexChanged += delegate
                {
                    if (_FenetreVente.ListDetvte.SelectValide())
                    {
                        // A line marked for deletion returns early: the quantity editor keeps its
                        // previous size settings and the photo is not reloaded. With no valid
                        // selection, only the photo is read.
                        var detVte = _FenetreVente.ListDetvte.ChampDeReference as MetierDebit.DetVte;
                        if (detVte.A_Supprimer)
                            return;
                        _EditBoxQte.SystemeMetrique = detVte.SystemeMetrique;
                        _EditBoxQte.Taille = detVte.TailleEnVente;
                        _EditBoxQte.TailleConvert = detVte.TailleEnVente;

                    }
                    LecturePhoto();
                };
                // A separator comes first, then the items. Deleting a line calls SuppressionDetVte
                // directly; the other items go through ActionKey with their shortcut, so a menu
                // click and the keyboard shortcut take the same path.
                VMenuItem li = new VMenuItem("-");
                _SuppListDetvte = new VMenuItem(LoadPack.Translate("Suppression du détail vente CTRL + S)"));
                _SuppClient1 = new VMenuItem(LoadPack.Translate("Suppression du client du débit (CTRL + C)"));
                _ModificationOptionCarte = new VMenuItem(LoadPack.Translate("Modification de la carte pré-payée (CTRL + P)"));
                _ModificationDefectueux = new VMenuItem(LoadPack.Translate("Motif de l'article défectueux (CTRL + D)"));
                _SuppListDetvte.Click += delegate
                {
                    SuppressionDetVte();
                };
                _SuppClient1.Click += delegate { ActionKey(Keys.C | Keys.Control); };
                _ModificationOptionCarte.Click += delegate { ActionKey(Keys.P | Keys.Control); };
                _ModificationDefectueux.Click += delegate { ActionKey(Keys.D | Keys.Control); };
                _FenetreVente.ListDetvte.MBrowse.MenuItems.AddRange(new VMenuItem[] { li, _SuppListDetvte, _SuppClient1, _ModificationOptionCarte, _ModificationDefectueux });
                _FenetreVente.ListDetvte.MBrowse.Popup += new EventHandler(MBrowse_PopupListDetvte);
                // In-place editors of the detail list: quantity, percentage, price, seller,
                // status, card default and seller search.
                _FenetreVente.ListDetvte.ControlSaisies.Add(_EditBoxQte);
                _FenetreVente.ListDetvte.ControlSaisies.Add(new EditBoxP100());
                _FenetreVente.ListDetvte.ControlSaisies.Add(new EditBoxPrix());
                _FenetreVente.ListDetvte.ControlSaisies.Add(new EditBoxVendeur());
                _FenetreVente.ListDetvte.ControlSaisies.Add(new AvRControlComboBoxEnum(typeof(DalvaFen.StatutVte)));
                _FenetreVente.ListDetvte.ControlSaisies.Add(new AvRControlComboBoxEnum(typeof(DalvaFen.CarteDefaut)));

                AvRechFile r = new AvRechFile();
                r.TableToUse = AvRechFile.table.Vendeurs;
                r.AvValidated += delegate { };
                _FenetreVente.ListDetvte.ControlSaisies.Add(new AvRControlSaisie(r));
                // Every editor must be a Control for this cast. Each one reports focus loss to
                // ListDetvte_LostFocus, just as the list itself does.
                foreach (object o in _FenetreVente.ListDetvte.ControlSaisies)
                {
                    ((Control)o).LostFocus += new EventHandler(ListDetvte_LostFocus);
                }
                // The payment list has the same edit handlers, plus a line-by-line check. Its
                // popup enables items by the same rules as the detail list's popup.
                _FenetreVente.ListReglement.SelectEdit += new BListView.PEdit(ListReglement_SelectEdit);
                _FenetreVente.ListReglement.ValideEdit += new BListView.PEdit(ListReglement_ValideEdit);
                _FenetreVente.ListReglement.CanEditLine += new BListView.PEdit(ListReglement_CanEditLine);
                _FenetreVente.ListReglement.ControleLigneParLigne += ListReglement_ControleLigneParLigne;
                _FenetreVente.ListReglement.ApresConstructionListe += ListReglement_ApresConstructionListe;
                _FenetreVente.ListReglement.ControlSaisies.Add(new EditBoxReg());
                _FenetreVente.ListReglement.ControlSaisies.Add(new EditBoxDonneeReg());
                VMenuItem l = new VMenuItem("-");
                _SuppListReglement = new VMenuItem(LoadPack.Translate("Suppression du mode de règlement sélectionné (CTRL + N)"));
                _SuppClient2 = new VMenuItem(LoadPack.Translate("Suppression du client du débit (CTRL + C)"));
                _SuppListReglement.Click += delegate
                {
                    SuppressionReglement();
                };
                _SuppClient2.Click += delegate { ActionKey(Keys.C | Keys.Control); };
                _FenetreVente.ListReglement.MBrowse.MenuItems.AddRange(new VMenuItem[] { l, _SuppListReglement, _SuppClient2 });

                _FenetreVente.ListReglement.MBrowse.Popup += delegate
                {
                    if (_FenetreVente.ListReglement.SelectValide() && _PhaseDeVente == PhaseDeVente.Vente)
                    {
                        _SuppListReglement.Enabled = true;
                    }
                    else
                    {
                        _SuppListReglement.Enabled = false;
                    }
                    if (_MetierDebit == null || !_MetierDebit.IsCarte() || _PhaseDeVente != PhaseDeVente.Vente)
                    {
                        _SuppClient2.Enabled = false;
                    }
                    else
                    {
                        _SuppClient2.Enabled = true;
                    }
                };
                _FenetreVente.GetForm().ControlFermeture += delegate(object sender, FormClosingEventArgs e)
                {
                    // Closing during an active sale first cancels the debit. If the cancellation
                    // fails, closing is aborted. If it succeeds, the phase goes back to EnAttente,
                    // so a later close attempt does not cancel again.
                    if (_PhaseDeVente != PhaseDeVente.EnAttente && e.Cancel != true)
                    {
                        if (!AnnulationDebit(true))
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            _PhaseDeVente = PhaseDeVente.EnAttente;
                        }
                    }
                };
                // Leaves sales mode on the display and closes the touch keyboard process if it is
                // still running. It also removes the ChangementDeClavier handler so it no longer
                // targets this window. Any error is logged as a warning and not rethrown.
                _FenetreVente.GetForm().FormClosed += delegate(object sender, FormClosedEventArgs e)
                {
                    try
                    {
                        ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.ModeVente = false;
                        if ((_ProcessClaviers != null) && !(_ProcessClaviers.HasExited))
                        {
                            _ProcessClaviers.CloseMainWindow();
                        }
                        ParamVente.ChangementDeClavier -= ParamVente_ChangementDeClavier;
                    }
                    catch (Exception exc)
                    {
                        logger.ULog.AppLog.Warning(new logger.FENBEZO_Exception(exc, 16777264));
                    }
                };
                _FenetreVente.EventProcessCmdKey += delegate(object sender, EventArgProcessCmdKey e)
                {
                    // Traiter receives the result of ActionKey, which reports whether the key was
                    // handled.
                    e.Traiter = ActionKey(e.Keys);
                };
                _FenetreVente.ControlNote.DataChanged += delegate
                {
                    // Each note change is copied into the current debit's label; with no debit,
                    // the text stays in the field only.
                    if (_MetierDebit != null)
                        _MetierDebit.SetLigVteLibelle(_FenetreVente.Note);
                };
                _FenetreVente.ControlNote.PressTabKey += delegate
                {
                    _FenetreVente.ControlRecherche.Focus();
                };
                if (ParamVente.OptionVente.OpenClavier)
                    OpenClavierTactile();
                ParamVente.ChangementDeClavier += ParamVente_ChangementDeClavier;
                // The keyboard settings are applied and the first debit is started only once the
                // window is shown. The requested line, clone flag, label and list are passed on to
                // InitNewDebit.
                f.Shown += delegate
                {
                    ParamVente_ChangementDeClavier(f, EventArgs.Empty);
                    InitNewDebit(null, No_LigVte, Clone, Libelle, Liste);
                };
                f.ApresParentReactive += delegate
                {
                    // When the parent is reactivated, a calling list is regenerated; with no list,
                    // the window's owner is closed.
                    if (Liste != null)
                    {
                        Liste.GeneListe();
                    }
                    else
                    {
                        if (f.Owner != null)
                        {
                            f.Owner.Close();
                        }
                    }
                };
                // The window is shown owned by the calling form, which is the owner closed in the
                // handler above.
                f.ShowOwned(Form);

            }, null);
        }

	   
    }
}
