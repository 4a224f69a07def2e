/*
 * Maps keyboard shortcuts on the sales window to sale actions, and holds the helpers those
 * shortcuts call: deleting a selected sale line or payment, cancelling, parking or resuming a
 * debit, and preparing the end of transaction. ActionKey checks the current `_PhaseDeVente` before
 * acting, so most keys work only during an active sale. A few keys work only at connection. The
 * code reads and replaces the shared `_MetierDebit`, `_MetierJourneeVente` and `_FenetreVente`
 * state. Dialogs are opened with ShowOwned, and their results are applied in ApresParentReactive
 * handlers. Actions that need rights, such as cancelling, parking or closing the day with an open
 * debit, go through VBVerrouNext.Autorisation and run the real work in its first delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IOLicence;
using AvControl;
using ObnoTor;
using AvSaisie.Lieur;
using Clients;
using DesignProgress;
using GestionVente.Statistiques;
using ImpressionDirect;
using LienSGBDM;
using Listes;
using LoadResources;
using LsMetier;
using TemplateObjet;
using piu_ChangePrices;
using evroBex;
using evroBex.Utilitaires;
using DalvaFen.Synchronisation;
using RepGestionBase;
using RepGestionBase.Code;
using RepMetier;
using RepMetier.MouchardTPE;
using SqlPhotosCollection;
using TPEBanque;
using TPEBanque.Ingenico.BridgeClientServeur;
using TPEBanque.Ingenico.BridgeClientServeur.ClientEnCours;
using TPEBanque.Ingenico.BridgeClientServeur.Parametrage;
using TPEBanque.Ingenico.BridgeClientServeur.Transaction;
using ventes;
using Ventes.GestionVente;
using Ventes.Statistiques;
using logger;

namespace Ventes
{
	public partial class OVentesNF525 : IOVentesNF525
	{
		/// <summary>
		/// Returns true when the key was handled and false otherwise, so the caller can fall back
		/// to default handling. Each shortcut also has a Shift variant so it still works with Shift
		/// held. Most cases fall to break, and then to return false, when the phase does not match.
		/// F5 and Ctrl+F8 have no phase check.
		/// </summary>
		public bool ActionKey(Keys Key)
		{
			// Keys are matched as combined flags, so Alt+Shift+A arrives as Keys.A | Keys.Shift |
			// Keys.Alt and hits the second label of the first case.
			switch (Key) {
				case Keys.Alt | Keys.A:
				case Keys.Alt | Keys.Shift | Keys.A:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						_FenetreVente.ControlRecherche.Focus();
						return true;
					}
					break;
				case Keys.Control | Keys.C:
				case Keys.Control | Keys.Shift | Keys.C:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						// Adds a new card, then refreshes the HTML information panel so it
						// reflects the change.
						_NouvelleCarte();
                        InformationHtml();
        				return true;
					}
					break;
				case Keys.Control | Keys.D:
				case Keys.Control | Keys.Shift | Keys.D:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
                        // The key is consumed even when no valid line is selected. In that case
                        // nothing happens, but true is still returned.
                        if (_FenetreVente.ListDetvte.SelectValide())
                        {
                            MetierDebit.DetVte Detvte = (MetierDebit.DetVte)_FenetreVente.ListDetvte.GetChampDeReference(_FenetreVente.ListDetvte.Selected);
							//L'appel et l'avoir sont intrimement liés !!!
							this.AppelDefectueux(Detvte, _FenetreVente.GetForm());
                        }
						return true;
					}
					break;
				case Keys.Alt | Keys.M:
				case Keys.Alt | Keys.Shift | Keys.M:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						_FenetreVente.ListDetvte.Focus();
						return true;
					}
					break;
				case Keys.Control | Keys.N:
				case Keys.Control | Keys.Shift | Keys.N:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						SuppressionReglement();
						return true;
					}
					break;
                case Keys.Control | Keys.P:
                case Keys.Control | Keys.Shift | Keys.P:
                    if (_PhaseDeVente == PhaseDeVente.Vente)
                    {
                        if (_FenetreVente.ListDetvte.SelectValide())
                        {
                            MetierDebit.DetVte detvte = (MetierDebit.DetVte)_FenetreVente.ListDetvte.GetChampDeReference(_FenetreVente.ListDetvte.Selected);

                            // Only lines that carry prepaid card data open the card information
                            // form. Other lines do nothing.
                            if (detvte.DonneeCartePrePayer!=null)
                            {
                                // Processes pending messages, including queued keystrokes, before
                                // the dialog is created.
                                SendKeys.Flush();
                                var form = new GestionVteBis.Cartepaiement.AddInfoCarteNF525(detvte.DonneeCartePrePayer.MetierCPCarte, detvte.MetierDebit, _MetierJourneeVente.GetEntVteDateVte());
                                // Runs when the parent window becomes active again. The line is
                                // validated only if the form closed with OK.
                                form.ApresParentReactive += delegate {
                                    if (form.DialogResult == DialogResult.OK)
                                    {
                                        _CartePrePayee.OnEvValidation(detvte);
                                    }
                                };
                                form.ShowOwned(_FenetreVente.GetForm());

                            }
                        }
                        return true;
                    }
                    break;
				case Keys.Alt | Keys.R:
				case Keys.Alt | Keys.Shift | Keys.R:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						_FenetreVente.ListReglement.Focus();
						return true;
					}
					break;
				case Keys.Control | Keys.S:
				case Keys.Control | Keys.Shift | Keys.S:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						SuppressionDetVte();
						return true;
					}
					break;
				case Keys.Alt | Keys.V:
				case Keys.Alt | Keys.Shift | Keys.V:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						// If no line is selected but the list has rows, row 0 is selected first.
						// On an empty list the case falls to break and the key is not handled.
						if (_FenetreVente.ListDetvte.SelectValide()) {
							_SelectVendeur();
							return true;
						}
						else if (_FenetreVente.ListDetvte.Items.Count > 0) {
							_FenetreVente.ListDetvte.Selected = 0;
							_SelectVendeur();
							return true;
						}
					}
					break;
				// Exécuter la recherche du règlement
				case Keys.F2:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						SendKeys.Flush();
						var form = new AideReglement();
						form.ApresParentReactive += delegate {
							// The phase is checked again when the callback runs, because it is
							// read at that moment rather than when the dialog opened. The trimmed
							// result replaces the search text. F7 appends to it instead.
							if (form.DialogResult == DialogResult.OK && _PhaseDeVente == PhaseDeVente.Vente) {
								_FenetreVente.ValeurRecherche = form.Ret.Trim();
								_FenetreVente.SelectAllRecherche();
							}
						};
						form.ShowOwned(_FenetreVente.GetForm());
						return true;
					}
					break;
				// Création d'un membre
				case Keys.F3:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						IBrowseRecordFormTemplate brrt = null;
						// When the current client is a member, the user chooses between a new
						// member of the same family (Yes) and a new client (No). Otherwise a new
						// client is always created.
						if (_MetierDebit.IsMembre()) {
							if (MessageBox.Show(_FenetreVente.GetForm(), LoadPack.Translate("Voulez-vous créer un nouveau membre au client déjà sélectionné [Oui] ou créer un nouveau client [Non]?"), LoadPack.Translate("Que voulez-vous créer?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
								brrt = new MembreModif();
								// The family card number is passed as browse context. The
								// null-conditional passes null when there is no family card.
								brrt.SetBrowseContext(_MetierDebit.MetierCarteClient.GetCarteClientFamilleClient()?.ToString());
							}
							else
								brrt = new ClientsModif();
						}
						else
							brrt = new ClientsModif();
						SendKeys.Flush();
						var form = brrt.CreateRecordWindow(_FenetreVente.GetForm());
						form.Owner = _FenetreVente.GetForm();
						// The handler is attached before LoadData so it is in place before the
						// record window is filled. The client changes only if the record was
						// validated.
						form.ApresParentReactive += delegate(object sender, EventArgs e) {
							IBrowseRecordFormTemplate li = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
							if (li.GetIfRecordValidated()) {
								ChangeClient(Convert.ToInt64(li.GetActiveReference()));
							}
						};
						brrt.LoadData("", false, "");
						return true;
					}
					break;
				// Modification du client en cours au détriment d'un membre
				case Keys.F4:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						// Acts only when the current client is a member. The client record is
						// opened from the member number.
						if (_MetierDebit.IsMembre()) {
							IBrowseRecordFormTemplate brrt;
							brrt = new ClientsModif();
							var form = brrt.CreateRecordWindow(_FenetreVente.GetForm());
							form.Owner = _FenetreVente.GetForm();
							// Unlike F3, this handler calls ChangeClient with the active reference
							// without checking GetIfRecordValidated.
							form.ApresParentReactive += delegate(object sender, EventArgs e) {
								IBrowseRecordFormTemplate li = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
								ChangeClient(Convert.ToInt64(li.GetActiveReference()));
							};
							brrt.LoadData(_MetierDebit.MetierCarteClient.GetCarteClientNoMembre()?.ToString(), false, "");
							return true;
						}
					}
					break;
				// Sélection de réservations
				case Keys.F5:
					{
						// Runs in any phase and always returns true. The braces scope the local
						// names to this case.
						SendKeys.Flush();
						string NoMembre = "";
						// For non-members NoMembre stays empty when it is passed to the
						// reservation list.
						if (_MetierDebit.IsMembre()) {
							NoMembre = _MetierDebit.MetierCarteClient.GetCarteClientNoMembre().ToString();
						}
						var Liste = new GestionVteBis.Reservation.ListeReservation(_MetierJourneeVente.GetEntVteNoMagasin().ToString(), NoMembre, _MetierJourneeVente.GetEntVteDateVte());
						Liste.ApresParentReactive += delegate {
							if (Liste.DialogResult == DialogResult.OK) {
								// Without a loyalty card, the client is selected from the
								// reservation line number.
								if (Liste.CarteClient == null)
									//Pour les clients n'ayant pas de carte fidélité, on récupère le n°client
									SelectClientReservation(Liste.No_LigVte.ToInt64());
								else
									//Pour les clients ayant une carte fidélité, on récupère le n°de carte
									ChangeClient(Convert.ToInt64(Liste.CarteClient.SiCliComptant != 1 ? (Int64?)Convert.ToInt64(Liste.CarteClient.SiCliMembre ? Liste.CarteClient.NoCarteClientFamille : Liste.CarteClient.NoCarteClientNoMembre) : Liste.No_LigVte));
							}
						};
						//sélection de la réservation
						Liste.OnSelect += delegate(object source, BrowseEventDataArgs e) {
							// An empty dictionary is handed to RepriseArticleReservation for it to
							// use during the reprise.
							Dictionary<string, string> dic = new Dictionary<string, string>();
                            // The reprise runs through a Traitment. TraitmentProc does the work,
                            // and TraitmentComplete refreshes the debit after it ends. That
                            // handler does not look at Erreur, so the refresh happens whether or
                            // not the reprise failed.
                            Traitment t = new Traitment();
                            t.TraitmentProc += delegate(Traitment TargetProc, ProgressStats ParamsProc)
                            {
                                _MetierDebit.RepriseArticleReservation(new ContexteFrontEnd(TargetProc), source as IGestionVenteTemplate, (ListeDebit.TravelDebit)e.Reference, dic);
                            };
                            t.TraitmentComplete += delegate(Traitment TargetProc, Exception Erreur, ref bool ExceptionHandled)
                            {
                                RafraichirDebit();
                            };
                            t.BeginExecute(_FenetreVente.GetForm());
						};
						Liste.ShowOwned(_FenetreVente.GetForm());
						return true;
					}
				// Exécuter la recherche client
				case Keys.F6:
					// Help can open at connection or during a sale. The chosen client is applied
					// only if Ret is non-empty and the phase is Vente when the dialog closes.
					if (_PhaseDeVente == PhaseDeVente.Connexion || _PhaseDeVente == PhaseDeVente.Vente) {
						SendKeys.Flush();
                        AideClientNF525 Aide = new Ventes.GestionVente.AideClientNF525(_MetierDebit, _MetierJourneeVente, _PhaseDeVente);
						Aide.ApresParentReactive += delegate {
							if (Aide.DialogResult == DialogResult.OK && Aide.Ret != "" && _PhaseDeVente == PhaseDeVente.Vente) {
								_FenetreVente.ControlRecherche.Focus();
								// Ret is converted with Convert.ToInt64, so it must hold a numeric
								// client reference.
								ChangeClient(Convert.ToInt64(Aide.Ret));
							}
						};
						Aide.ShowOwned(_FenetreVente.GetForm());
						return true;
					}
					break;
					//Exécuter la recherche d'article
				case Keys.F7:
					if (_PhaseDeVente == PhaseDeVente.Connexion || _PhaseDeVente == PhaseDeVente.Vente) {
						SendKeys.Flush();

						// A user parameter chooses between the plain article help and the photo
						// article help. Both take the same sales options, date, currency and
						// store.
						if (!Parametre.CurrentUser.Params.GetBool("ParamsRechercheArticlePhoto")) {
							bool ListeMagasin = ParamVente.OptionVente.ListeDesMagasin;
							bool com = ParamVente.OptionVente.LigneCommande;
							bool datecom = ParamVente.OptionVente.LigneDateCommande;
							bool vent = ParamVente.OptionVente.LigneVente;
							var aa = new GestionVteBis.AideArticle(ListeMagasin, com, datecom, vent, _MetierJourneeVente.GetEntVteDateVte(), _MetierJourneeVente.GetNoMonnaies()?.ToString(), _MetierJourneeVente.GetEntVteNoMagasin().ToString());
							aa.ApresParentReactive += delegate {
								if (aa.DialogResult == DialogResult.OK && _PhaseDeVente == PhaseDeVente.Vente) {
									// The result is appended to the existing search text, so "12"
									// followed by "345" gives "12345". The whole text is then
									// selected.
									_FenetreVente.ValeurRecherche += aa.Ret.Trim();
									_FenetreVente.SelectAllRecherche();
								}
							};
							aa.ShowOwned(_FenetreVente.GetForm());
						}
						else { //code barre
							bool ListeMagasin = ParamVente.OptionVente.ListeDesMagasin;
							bool com = ParamVente.OptionVente.LigneCommande;
							bool datecom = ParamVente.OptionVente.LigneDateCommande;
							bool vent = ParamVente.OptionVente.LigneVente;
							// Read from the user's parameters and passed to the photo help
							// constructor together with the sales options.
							var art = Parametre.CurrentUser.Params.GetBool("ParamsArticlePhotoVide");
							var aa = new GestionVteBis.AideArticlePhoto(ListeMagasin, com, datecom, vent, art, _MetierJourneeVente.GetEntVteDateVte(), _MetierJourneeVente.GetNoMonnaies()?.ToString(), _MetierJourneeVente.GetEntVteNoMagasin().ToString());
							aa.ApresParentReactive += delegate {
								if (aa.DialogResult == DialogResult.OK && _PhaseDeVente == PhaseDeVente.Vente) {
									_FenetreVente.ValeurRecherche += aa.Ret.Trim();
									_FenetreVente.SelectAllRecherche();
								}
							};
							aa.ShowOwned(_FenetreVente.GetForm());
						}
						return true;
					}
					break;
				// Utilitaires de caisse
				case Keys.F8:
					// Register utilities are available only in the connection phase.
					if (_PhaseDeVente == PhaseDeVente.Connexion) {
                        var a = new UtilitaireCaisseNF525(_MetierJourneeVente, _MetierDebit);
                        a.ShowOwned(_FenetreVente.GetForm());
						return true;
					}
					break;
				case Keys.F8 | Keys.Control:
					{
						// Opens the statistics utilities for the current day's date, store and
						// register, with no phase check.
						var rae = new Statistiques.UtilitairesNF525();
						rae.DataContextChange(_MetierJourneeVente.GetEntVteDateVte(), _MetierJourneeVente.GetEntVteNoMagasin().ToString(), _MetierJourneeVente.GetEntVteCaisse());
						rae.ShowOwned(this._FenetreVente.GetForm());
						return true;
					}
				// Debit en attente
				case Keys.F9:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						DebitEnAttente();
						return true;
					}
					break;
				case Keys.Control | Keys.F9:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						// Adds an edit group to the current debit.
						_MetierDebit.AddGroupeEdit();
						return true;
					}
					break;
				// Effacer le débit en cours
				case Keys.F11:
					if (_PhaseDeVente == PhaseDeVente.Vente) {
						// Passing false means that after cancelling, a new debit starts instead of
						// the window closing.
						AnnulationDebit(false);
						return true;
					}
					break;
				// Fin de journée
				case Keys.F12:
					if (_PhaseDeVente == PhaseDeVente.Connexion) {
						// A debit that is not null and not empty needs authorization before the
						// day can close. Otherwise the end-of-day form runs directly.
						if (_MetierDebit != null && !_MetierDebit.IsVide()) {
							VBVerrouNext.Autorisation(new ContexteFrontEnd(new DesignProgress.Traitment()), CSTRights.Autorisation1, CSTRights.Autorisation1_Annulee, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), delegate {
								SendKeys.Flush();
								var frm = new GestionVente.FinJourneeNF525();
								frm.Run(_FenetreVente.GetForm(), _MetierJourneeVente);
							});
						}
						else {
							SendKeys.Flush();
							var frm = new GestionVente.FinJourneeNF525();
							frm.Run(_FenetreVente.GetForm(), _MetierJourneeVente);
						}
						return true;
					}
					break;
				case Keys.F12 | Keys.Control:
					if (_PhaseDeVente == PhaseDeVente.Connexion) {
						SendKeys.Flush();
						// Runs the bank deposit step of FinJourneeNF525 instead of the full end of
						// day.
						var frm = new GestionVente.FinJourneeNF525();
						frm.RemiseEnBanque(_FenetreVente.GetForm(), _MetierJourneeVente);
						return true;
					}
					break;
			}
			return false;
		}

		private void _SelectVendeur()
		{
			// Focuses the sale lines, then opens the salesperson column of the selected row for
			// editing.
			_FenetreVente.ListDetvte.Focus();
			_FenetreVente.ListDetvte.EditCase(_FenetreVente.ListDetvte.Selected, _FenetreVente.ListDetvte.Vendeur.PosIndex);
		}

		//annulation de la saisie du débit en cours avec confirmation
		private bool AnnulationDebit(bool Sortie)
		{
			// Returns true when there is nothing to cancel: the debit is null or empty. An empty
			// debit is replaced by a new one only when not exiting. Otherwise it returns false,
			// even after confirmation, because the cancellation itself runs later in the
			// authorization delegate.
			if (_MetierDebit == null)
				return true;
			if (_MetierDebit.IsVide()) {
				if (!Sortie)
					InitNewDebit();
				return true;
			}
			// The confirmation defaults to No (Button2), so pressing Enter does not cancel the
			// sale.
			if (MessageBox.Show(_FenetreVente.GetForm(), LoadPack.Translate("Voulez-vous réellement annuler la saisie?"), LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
				// Payments already validated by a card terminal are not reversed here. The user is
				// told to cancel them on the device, and the cancellation then continues.
				if (_MetierDebit.IsVerrouTPE()) {
					MessageBox.Show(_FenetreVente.GetForm(), LoadPack.Translate("Vous avez des modes de règlement qui ont été validé par un TPE. Vous devez les annuler manuellement sur l'appareil."), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				VBVerrouNext.Autorisation(new ContexteFrontEnd(new DesignProgress.Traitment()), CSTRights.Autorisation1, CSTRights.Autorisation1_Annulee, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), delegate {

                    // Both audit entries read InfoVente before `_MetierDebit` may be set to null
                    // below, so this order is required.
                    logger.ULog.AppLog.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.AB_Abandonvente, _MetierDebit.InfoVente().ToString());
                    logger.ULog.AppLog.NF525.Audit320_Abandonvente(_MetierDebit.InfoVente().ToString());


					if (Sortie) {
						_MetierDebit = null;
						// When exiting, pending customer display messages are cleared before the
						// form closes.
						if (ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Count > 0)
							ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Clear();
						_FenetreVente.GetForm().Close();
					}
					else {
						InitNewDebit();
					}
				}, delegate {
					// The second delegate given to Autorisation puts the phase back to Vente.
					_PhaseDeVente = PhaseDeVente.Vente;
				});
			}
			return false;
		}

		public void SuppressionReglement()
		{
			// Locks the payment list so that editing stops, the row is removed and the selection
			// is fixed as one step.
			lock (_FenetreVente.ListReglement) {
				if (_FenetreVente.ListReglement.SelectValide()) {
					_FenetreVente.ListReglement.AnnuleSaisie(); // Pour arréter l'édition en cours
					_FenetreVente.ListReglement.CaseEditActivate = false; // Idem dans le Focus, risque de vérification impossible
					MetierDebit.ModReg modreg = (MetierDebit.ModReg)_FenetreVente.ListReglement.ChampDeReference;
					// The row is removed first. The terminal warning is shown afterwards if the
					// payment had been validated by a terminal.
					modreg.Remove();
					if (modreg.IsVerrouTPE) {
						MessageBox.Show(_FenetreVente.GetForm(), LoadPack.Translate("Ce mode de règlement à été validé par le TPE. Vous devez l'annuler manuellement sur l'appareil."), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					// When the removed row was the last one, Selected equals Items.Count and is
					// moved back by one. For example, deleting row 2 of 3 leaves Count 2, so
					// Selected becomes 1. If the list is now empty, Selected drops to -1 and no
					// reference is reselected.
					if (_FenetreVente.ListReglement.Selected == _FenetreVente.ListReglement.Items.Count) {
						--_FenetreVente.ListReglement.Selected;
					}
					if (_FenetreVente.ListReglement.Selected >= 0) {
						_FenetreVente.ListReglement.SelectReference = _FenetreVente.ListReglement.ChampDeReference;
					}
					_FenetreVente.ControlRecherche.Focus();
					_FenetreVente.ListReglement.ActiveFocus = false;
					// Redraws the debit and sends the new total to the customer display.
					AfficheDebit();
					_AddAfficheurTotal();
				}
			}
		}

		public void SuppressionDetVte()
		{
			lock (_FenetreVente.ListDetvte) {
				if (_FenetreVente.ListDetvte.SelectValide()) { // Sélecteur est bien sur une ligne
					_FenetreVente.ListDetvte.AnnuleSaisie(); // Pour arrêter l'édition en cours
					_FenetreVente.ListDetvte.CaseEditActivate = false; // Idem dans le Focus, risque de vérification impossible
					_FenetreVente.ListDetvte.GeneListeNonThread(); // Pour éviter les plantages lors de l'annulation de l'édition
					// If several rows are selected, each one is removed. Otherwise only the
					// current row is removed.
					if (_FenetreVente.ListDetvte.GetMultiSelect().Count > 0) {
						foreach (BListViewItem li in _FenetreVente.ListDetvte.GetMultiSelect()) {
							MetierDebit.DetVte detvte = (MetierDebit.DetVte)_FenetreVente.ListDetvte.GetChampDeReference(li);
							detvte.Remove();
						}
					}
					else {
						MetierDebit.DetVte detvte = (MetierDebit.DetVte)_FenetreVente.ListDetvte.ChampDeReference;
						detvte.Remove();
					}
					// Same selection correction as for payments: if the last row was removed, the
					// selector moves back one, and an empty list gives -1.
					if (_FenetreVente.ListDetvte.Selected == _FenetreVente.ListDetvte.Items.Count) {
						--_FenetreVente.ListDetvte.Selected;
					}
					if (_FenetreVente.ListDetvte.Selected >= 0) {
						_FenetreVente.ListDetvte.SelectReference = _FenetreVente.ListDetvte.ChampDeReference;
					}
					_FenetreVente.ControlRecherche.Focus();
					_FenetreVente.ListDetvte.ActiveFocus = false;
					AfficheDebit();
					// Line totals are computed again before payment totals, and then the display
					// total is sent.
					_ReCalculTotalDetvte();
					_ReCalculTotalReg(true);
					_AddAfficheurTotal();
				}
			}
		}

        //Mettre un débit en attente
        public void DebitEnAttente()
        {
            // Parking a debit needs its own right. If it is refused, the second delegate does
            // nothing.
            VBVerrouNext.Autorisation(new ContexteFrontEnd(new DesignProgress.Traitment()), CSTRights.AutorisationMetierDebitAttente, CSTRights.AutorisationMetierDebitAttenteAnnulee, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), delegate
            {
                _DebitEnAttente();
            }, delegate
            {
            });
        }

        private void _DebitEnAttente()
        {
            // A null debit is skipped, but a new debit is started in every case.
            if (_MetierDebit != null)
                _MetierDebit.Pause();
            InitNewDebit();
        }


		// Pour afficher la liste des débits en attente
		public void RechercherDebit()
		{
			// The debit number field is set as the focus target before the list of parked debits
			// opens.
			_FenetreVente.GetForm().FocusControl = _FenetreVente.ControlNDebit;
			SendKeys.Flush();
            bool QueryWithJourneeVente = true;
			var ListeDebitAttente = new GestionVente.ListeDebitAttenteNF525(_MetierJourneeVente, QueryWithJourneeVente);
			ListeDebitAttente.ApresParentReactive += delegate(object sender, EventArgs e) {
				// Acts only if the list returned a line number, a debit object, or both.
				if (ListeDebitAttente.No_LigVte != null || ListeDebitAttente.MetierDebit != null) {
					MetierDebit metierdebit = ListeDebitAttente.MetierDebit;
					// The first lambda loads the debit by its line number through the database
					// connection. The second lambda then applies the result to the window.
					SGBDM.Action(_FenetreVente.GetForm(), c => {
						if (ListeDebitAttente.No_LigVte != null) {
							metierdebit = _MetierJourneeVente.LoadDebit(c, ListeDebitAttente.No_LigVte.Value);
						}
					}, t => {
						if (sender is Control) {
							(sender as Control).Focus();
						}
						_MetierDebit = metierdebit;
						// A debit object returned by the list goes through `_RepriseDebit`.
						// Otherwise the loaded debit is shown, the display queue is cleared, and
						// the debit number field is set to `_MaxNDebit`.
						if (ListeDebitAttente.MetierDebit != null) {
							_RepriseDebit(ListeDebitAttente.MetierDebit);
						}
						else {
							if (ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Count > 0)
								ImpressionDirect.Afficheur.GestionAfficheur.AfficheurEnCours.QueueVente.Clear();
							AfficheDebit();
							_FenetreVente.ValeurNDebit=_MaxNDebit;
							_FenetreVente.ControlNDebit.Focus();
						}
					});
				}
			};
			ListeDebitAttente.ShowOwned(_FenetreVente.GetForm());
		}

        //Méthode "à risque" pour piloter les fins de transactions, peut passer sur une seule ligne.
		private void _ControleFT(bool Force = false)
		{
			if (_MetierDebit == null)
				return;

            // In C#, | binds tighter than &&, so Force only replaces the focus requirement. The
            // lock must still be off, the search field empty, and the debit balanced.
            if (_VerrouFT == false && _FenetreVente.ValeurRecherche.Trim().Length == 0 && _MetierDebit.IsEquilibrer() && _FenetreVente.ControlRecherche.Focused | Force)
			{
				// Puts the end-of-transaction code in the search field and selects it, so it is
				// ready to be confirmed or overwritten.
				_FenetreVente.ValeurRecherche = this.FinTransaction;
				_FenetreVente.ControlRecherche.Focus();
				_FenetreVente.ControlRecherche.SelectAll();

                //Lance la fin de transaction automatiquement si en avoir sans modes de règlements
				if (ParamVente.OptionVente.AutoFT && _MetierDebit.GetTotalReg() != 0 && !_MetierDebit.IsCorrection())
				{
					// With AutoFT on, a non-zero payment total and no correction in progress, a
					// Tab is sent to trigger the end of transaction automatically.
					SendKeys.SendWait("{Tab}");                
				}
			}
		}

        
		/// <summary>
		/// Evaluated once at type initialization as the first two characters of the translated
		/// text. Substring(0, 2) throws if the translation is shorter than two characters.
		/// </summary>
		public static readonly string Abandon = LoadPack.Translate(
			"AB Abandon de la saisie en cours").Substring(
			0, 2);




        #region méthode pour carte pre-payée
        /// <summary>
        /// Each of these three handlers passes the event's Parametre to `_NouvelleCarte`, so they
        /// all behave the same way.
        /// </summary>
        private void ge(object sender, AmbiguiteCarteNF525.EventArgsCarte e)
        {
            _NouvelleCarte(e.Parametre);
        }

        private void gf(object sender, AmbiguiteCarteNF525.EventArgsCarte e)
        {
            _NouvelleCarte(e.Parametre);
        }

        private void gg(object sender, AmbiguiteCarteNF525.EventArgsCarte e)
        {
            _NouvelleCarte(e.Parametre);
        }
        #endregion


    }
}
