/*
 * Runs the sale screen's actions on the current debit held in _MetierDebit: article and sub-family
 * lines, payments, vouchers, prepaid-card top-ups, internal cards, gifts, sellers and customer
 * cards. Most public methods first return when no debit exists. They then run their data step
 * through LienSGBDM.SGBDM.Action, whose first delegate receives a context c. The second delegate
 * reads the values the first one set, then refreshes _FenetreVente (AfficheDebit, the afficheur
 * calls, focus on ControlRecherche). Payments are routed by their ComportementReglement bits. The
 * detax branch then drives SolPayApi requests, popups and session cancellation through
 * _MetierDebit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using Listes;
using GestionVte;
using torbeZo;
using piu_GestionStock;
using evroBex;
using DalvaFen;
using RepGestionBase;
using TemplateObjet;
using Ventes.GestionVente;
using solsaVex.ExternalApi;

namespace Ventes
{
	public partial class OVentesNF525 : AvSaisie.Lieur.IOVentesNF525
	{
		int TotalQte = 0;
		bool _FocusGeneDetail = false;
		private System.Windows.Forms.Form _Owner;
		IVentesNF525 _FenetreVente;

		/// <summary>
		/// Current debit; when null there is no sale in progress, and every Add method returns
		/// without doing anything.
		/// </summary>
		internal MetierDebit _MetierDebit;
		decimal _TotalReg;
		decimal _TotalDetVte;
		decimal _TotalDebit;
		decimal _RenduMonnaies = 0;

		VegaControl.VMenuItem _SuppListReglement;
		VegaControl.VMenuItem _SuppListDetvte;
		VegaControl.VMenuItem _ModificationOptionCarte;
		VegaControl.VMenuItem _ModificationDefectueux;
		VegaControl.VMenuItem _SuppClient1;
		VegaControl.VMenuItem _SuppClient2;

		/// <summary>
		/// Starts at PasEncore.
		/// </summary>
		internal PhaseDeVente _PhaseDeVente = PhaseDeVente.PasEncore;
		System.Diagnostics.Process _ProcessClaviers;
		GestionVte.Tactile.ToucheTactiles _TactileDeBas;
		int _TailleTactileDeBas;
		GestionVte.Tactile.ToucheTactiles _TactileDeDroite;
		int _TailleTactileDeDroite;

		/// <summary>
		/// Reset to false whenever a payment is refused or a detax flow ends, after which the
		/// search control is unlocked again.
		/// </summary>
		bool _ControlNouveauDebit = false;

		bool _Validation = false;
		bool _VerrouFT = false;
		bool _ModifDetail = false;
		bool _PullsRecherche = false;

		/// <summary>
		/// Its Identif result decides whether an added line ends with an Alt+A keystroke and an
		/// early return.
		/// </summary>
		CartePrePayeeFE _CartePrePayee;
		/// <summary>
		/// Source of payment definitions, looked up by code or number, and of the sale date used to
		/// judge voucher expiry.
		/// </summary>
		MetierJourneeVente _MetierJourneeVente;

		bool reentrancecreationdebit;
		int cptTest;


		/// <summary>
		/// Adds an article line, then selects it and picks the edit column from Action.
		/// Stock-adjust and create variants open RemSolde, SaisirQte opens Qte, and
		/// AjouterSansFocus variants leave the editor unfocused. The same switch decides whether
		/// the afficheur shows the line or only the total.
		/// </summary>
		void AddArticle(long? No_Critmod, long? No_LibTaille, string Code,
		                piu_GestionStock.QueVeuxTu.TAction Action, int Qte,
		                decimal? Pv, int Stock, TypeQuarantaine Quarantaine,
		                decimal? Pvt = null
		               )
		{
			// Callers must have started a sale; without a debit the article is dropped silently.
			if (null == _MetierDebit)
			{
				return;
			}
			evroBex.MetierDebit.DetVte Detvte = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c =>
			{
				// Locking this serialises AddDetail with the other add methods that lock the same
				// instance.
				lock (this)
				{
					Detvte = _MetierDebit.AddDetail(c, No_Critmod, No_LibTaille, Code, Action, Qte, Pv);
					// Pvt overrides the computed line total only when supplied, e.g. Pvt 19.90
					// sets PVT to 19.90 whatever Pv was.
					if (Pvt.HasValue)
					{
						Detvte.PVT = Pvt.Value;
					}
				}
			},
			                  t =>
			{
				// The new line is selected before the switch so that ColSelect applies to it and
				// not to the previous selection.
				_FenetreVente.ListDetvte.SelectReference = Detvte;

				bool Affiche = false;
				_FenetreVente.ListDetvte.ActiveFocus = false;
				// Cases list exact flag combinations, so AjusterStock|Retour matches but any
				// combination not listed falls through with Affiche left false.
				switch (Action)
				{
					case piu_GestionStock.QueVeuxTu.TAction.AjusterStock:
					case piu_GestionStock.QueVeuxTu.TAction.AjusterStockAvecChiffreMagique:
					case piu_GestionStock.QueVeuxTu.TAction.AjusterStock | piu_GestionStock.QueVeuxTu.TAction.Retour:
					case piu_GestionStock.QueVeuxTu.TAction.CreerStockSiInexistant:
					case piu_GestionStock.QueVeuxTu.TAction.CreerStockSiInexistant | piu_GestionStock.QueVeuxTu.TAction.Retour:
					case piu_GestionStock.QueVeuxTu.TAction.CreerLibTailleSiInexistant:
					case piu_GestionStock.QueVeuxTu.TAction.CreerLibTailleSiInexistant | piu_GestionStock.QueVeuxTu.TAction.Retour:
					case piu_GestionStock.QueVeuxTu.TAction.CreerStockSiInexistantAvecChiffreMagique:
					case piu_GestionStock.QueVeuxTu.TAction.CreerLibTailleSiInexistantAvecChiffreMagique:
						_FenetreVente.ListDetvte.ColSelect = _FenetreVente.ListDetvte.RemSolde.PosIndex;
						_FenetreVente.ListDetvte.ActiveFocus = true;
						Affiche = true;
						break;
					case piu_GestionStock.QueVeuxTu.TAction.SaisirQte:
						_FenetreVente.ListDetvte.ColSelect = _FenetreVente.ListDetvte.Qte.PosIndex;
						_FenetreVente.ListDetvte.ActiveFocus = true;
						Affiche = true;
						break;
					case piu_GestionStock.QueVeuxTu.TAction.AjouterSansFocus:
					case piu_GestionStock.QueVeuxTu.TAction.AjouterSansFocusAvecChiffreMagique:
						_FenetreVente.ListDetvte.ActiveFocus = false;
						Affiche = true;
						break;
				}
				// The defect check runs before the zero-price check, so its message can open while
				// the editor moves to PVU.
				AppelDefectueux(Detvte, _FenetreVente.GetForm());
				// A zero entered unit price sends the editor to the PVU column so the price is
				// keyed in, overriding the column chosen in the switch.
				if (Detvte.PVUSaisie == 0)
				{
					_FenetreVente.ControlRecherche.Focus();
					_FenetreVente.ListDetvte.ActiveFocus = true;
					_FenetreVente.ListDetvte.SelectReference = Detvte;
					_FenetreVente.ListDetvte.ColSelect = _FenetreVente.ListDetvte.PVU.PosIndex;
				}
				// Affiche true means the line was opened for editing, so only the total goes to
				// the afficheur; otherwise the line itself is shown.
				AfficheDebit();
				if (Affiche == false)
				{
					_AddAfficheur(Detvte);
				}
				else
				{
					_AddAfficheurTotal();
				}

				// The Identif call gets an empty code and the entered total. A result of 0 sends
				// Alt+A (SendKeys "%a"). The return only leaves the delegate.
				if (_CartePrePayee.Identif(Detvte, _FenetreVente.GetForm(), "", Detvte.PVTSaisie) == 0)
				{
					SendKeys.Send("%a");
					return;
				}
			}, null);
		}

		/// <summary>
		/// Shows MessageDefectueux when the line is marked defective. It also shows it for a
		/// merchandise-return credit with a nonzero article discount when ParamsNoteRemiseA is set.
		/// Pending edits are cancelled and queued keystrokes flushed first, so they do not land in
		/// the list behind the message.
		/// </summary>
		public void AppelDefectueux(MetierDebit.DetVte Detvte, Form Form)
		{
			if (Detvte.Defectueux || (Detvte.Statut == StatutVte.AvoirRetourMarchandise &&
			                          Parametre.CurrentUser.Params.GetBool("ParamsNoteRemiseA") && Detvte.PourcentageDeRemiseArticle != 0))
			{
				_FenetreVente.ListDetvte.AnnuleSaisie();
				System.Windows.Forms.SendKeys.Flush();
				MessageDefectueux MessDef = new MessageDefectueux(Detvte);
				// Alt+A is sent only once the owner window is active again, so the keystroke
				// reaches the sale window rather than the message.
				MessDef.ApresParentReactive += (sender, e) =>
				{
					SendKeys.Send("%a");
					return;
				};
				MessDef.ShowOwned(Form);
			}
		}

		/// <summary>
		/// Adds one unit of the sub-family as a line, then focuses the quantity cell with the
		/// editor active so the quantity can be corrected at once.
		/// </summary>
		public void AddSousFamille(long? No_Sous_Famille)
		{
			if (null == _MetierDebit)
			{
				return;
			}
			evroBex.MetierDebit.DetVte Detvte = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c =>
			{
				lock (this)
				{
					Detvte = _MetierDebit.AddDetail(c, No_Sous_Famille, 1, null);
				}
			},
			                  t =>
			{

				_FenetreVente.ControlRecherche.Focus();
				_FenetreVente.ListDetvte.ActiveFocus = true;
				_FenetreVente.ListDetvte.SelectReference = Detvte;
				_FenetreVente.ListDetvte.ColSelect = _FenetreVente.ListDetvte.Qte.PosIndex;

				AfficheDebit();
			}, null);
		}

		/// <summary>
		/// Same flow as the other overload, but the line comes from a RetourDorrilix and the editor
		/// is left inactive.
		/// </summary>
		public void AddSousFamille(piu_GestionStock.QueVeuxTu.RetourDorrilix rf)
		{
			if (null == _MetierDebit)
			{
				return;
			}
			evroBex.MetierDebit.DetVte Detvte = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c =>
			{
				lock (this)
				{
					Detvte = _MetierDebit.AddDetail(c, rf);
				}
			},
			                  t =>
			{

				_FenetreVente.ControlRecherche.Focus();
				_FenetreVente.ListDetvte.ActiveFocus = false;
				_FenetreVente.ListDetvte.SelectReference = Detvte;
				_FenetreVente.ListDetvte.ColSelect = _FenetreVente.ListDetvte.Qte.PosIndex;

				AfficheDebit();
			}, null);
		}


		/// <summary>
		/// Looks up a payment type by code and processes it; an unknown code is ignored because
		/// GetReglement returns null.
		/// </summary>
		public void AddReglement(string Type_Reg, decimal? Montant = null, decimal? Pourcentage = null)
		{
			if (null == _MetierDebit)
			{
				return;
			}

			// The comparison ignores case, so "EB" or "eb" are both looked up as "eh".
			if (Type_Reg.ToLower() == "eb")
			{
				Type_Reg = "eh";
			}

			evroBex.MetierJourneeVente.Reglement Reglement = _MetierJourneeVente.GetReglement(Type_Reg);
			if (Reglement != null)
			{
				_TraitementReglement(Reglement, Montant, Pourcentage);
			}
		}

		/// <summary>
		/// Same as the code overload, but the payment type is found by its number.
		/// </summary>
		public void AddReglement(long No_Reglement, decimal? Montant = null, decimal? Pourcentage = null)
		{
			if (null == _MetierDebit)
			{
				return;
			}

			evroBex.MetierJourneeVente.Reglement Reglement = _MetierJourneeVente.GetReglement(No_Reglement);
			if (Reglement != null)
			{
				_TraitementReglement(Reglement, Montant, Pourcentage);
			}
		}

		/// <summary>
		/// Wraps a condition and mode into a ConditionMode and applies it through the next
		/// overload.
		/// </summary>
		private void ActionDetaxe(MetierDebit.ModReg modreg,
		                          solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxResult.Condition c,
		                          solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxResult.Mode m)
		{
			var condition = new solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxResult.ConditionMode(c, m);
			ActionDetaxe(modreg, condition);

		}

		/// <summary>
		/// For the "shop" mode, the payment amount becomes the absolute refund. For example, a
		/// RefundAmount of -12.50 gives Rg 12.50, and RefundAmount must then have a value because
		/// .Value is read. Other modes set Rg to 0. The chosen pair is kept in TagDetaxe either
		/// way.
		/// </summary>
		private void ActionDetaxe(MetierDebit.ModReg modreg,
		                          solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxResult.ConditionMode conditionMode)
		{
			if (conditionMode.IdMode.ToLower() == "shop")
			{
				modreg.Rg = Math.Abs(conditionMode.RefundAmount.Value);
			}
			else
			{
				modreg.Rg = 0;
			}
			modreg.TagDetaxe = conditionMode;
		}


		/// <summary>
		/// Finds the condition whose id text equals idContion and, inside it, the mode whose id
		/// equals idMode, then applies it. The break only leaves the mode loop, so later conditions
		/// are still scanned. When nothing matches, modreg is left unchanged.
		/// </summary>
		private void ActionDetaxe(MetierDebit.ModReg modreg,
		                          string idContion,
		                          string idMode,
		                          solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxResult possoftbeginrequestdetaxresult)
		{
			foreach (var conditions in possoftbeginrequestdetaxresult.Conditions)
			{
				if (conditions.Id.ToString() == idContion)
				{
					foreach (var modes in conditions.Modes)
					{
						if (modes.Id == idMode)
						{
							var conditionMode = new solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxResult.ConditionMode(conditions, modes);
							ActionDetaxe(modreg, conditionMode);
							break;
						}
					}
				}
			}

		}

		/// <summary>
		/// Masking with AppelModuleExterne keeps only the external-module bits, so any other
		/// behaviour reaches the default branch, which records the payment on the debit.
		/// </summary>
		void _TraitementReglement(evroBex.MetierJourneeVente.Reglement Reglement, decimal? Montant, decimal? Pourcentage)
		{
			switch (Reglement.ComportementReglement & ComportementReglement.AppelModuleExterne)
			{
				// The postal-code prompt only appears for a customer who is not a member or has an
				// empty member postal code. The Localisation option must also be on, and no cheque
				// payment may be present. Every path ends by clearing and re-enabling the search
				// field, sending Alt+A and calling FinDeDebit.
				case ComportementReglement.AppelRechercheCodePostal:
					if (null != _MetierDebit)
					{
						if (false == _MetierDebit.IsMembre() || _MetierDebit.MetierCarteClient.GetMembreCodePostal() == "")
						{
							if (piu_ChangePrices.ParamVente.OptionVente.Localisation &&
							    null == _MetierDebit.RechercherReg(ComportementReglement.Cheque, null))
							{
								SendKeys.Flush();
								SaisieCodePostal Cp = new SaisieCodePostal();
								if (piu_ChangePrices.ParamVente.OptionVente.ForceSaisieLocalisation)
								{
									Cp.activeSaisieForcee();
								}
								// Runs after the dialog closes whatever its result. Only OK stores
								// the entered code, but the contact localisation is still set and
								// the debit still finished on cancel.
								Cp.ApresParentReactive += (sender, e) =>
								{
									if (Cp.DialogResult == DialogResult.OK) _MetierDebit.SetLigVteCodePostal(Cp.CP);
									string locapostal = _MetierDebit.GetEntVteLocalisationPostal();
									_MetierDebit.SetEntVteContact(null, null, locapostal, locapostal, null, null);
									_FenetreVente.ControlRecherche.Text = "";
									_FenetreVente.ControlRecherche.Enabled = true;
									SendKeys.Send("%a");
									FinDeDebit();
								};
								Cp.ShowOwned(_FenetreVente.GetForm());
							}
							else
							{
								_FenetreVente.ControlRecherche.Text = "";
								_FenetreVente.ControlRecherche.Enabled = true;
								SendKeys.Send("%a");
								FinDeDebit();
							}
						}
						else
						{
							_FenetreVente.ControlRecherche.Text = "";
							_FenetreVente.ControlRecherche.Enabled = true;
							SendKeys.Send("%a");
							FinDeDebit();
						}
					}
					break;
				// Financer and detax behaviours are handed to the F11 and F9 key handlers instead
				// of being recorded here.
				case ComportementReglement.AppelReglementFinanceur:
					ActionKey(Keys.F11);
					break;
				case ComportementReglement.AppelReglementDetaxe:
					ActionKey(Keys.F9);
					break;
				default:
					MetierDebit.ModReg modreg = null;
					List<MetierDebit.DetVte> listd = null;
					// Checked lines are copied and the multi-selection cleared before the data
					// step. The copies are later tied to the new payment, with the last argument
					// true when no amount was given.
					if (_FenetreVente.ListDetvte.GetMultiSelectCheck().Count > 0)
					{
						listd = new List<MetierDebit.DetVte>();
						foreach (BListViewItem item in _FenetreVente.ListDetvte.GetMultiSelectCheck())
						{
							listd.Add((MetierDebit.DetVte)_FenetreVente.ListDetvte.GetChampDeReference(item));
						}
						_FenetreVente.ListDetvte.AnnuleMultiSelect();
					}
					solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxResult possoftbeginrequestdetaxresult = null;
					LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
					                  c =>
					{
						if (null != _MetierDebit)
						{
							// With no amount, null is passed and the amount is left to
							// AddReglement.
							if (Montant.HasValue)
							{
								modreg = _MetierDebit.AddReglement(c, Reglement.No_Reglement, Montant.Value, Pourcentage);
							}
							else
							{
								modreg = _MetierDebit.AddReglement(c, Reglement.No_Reglement, null, Pourcentage);
							}
							if (listd != null)
							{
								_MetierDebit.AffecteRegDetvte((ContexteMetier)c, modreg, listd, Montant == null);
							}

							// A detax request is sent only for a detax payment when the customer
							// card carries a non-empty bank card code. An already initialised
							// detax sends the simple validation, whose result is not kept, so the
							// detax result stays null and the normal refresh path runs. Otherwise
							// the begin request's result drives the UI step below.
							if ((modreg != null) && modreg.IsDetaxe)
							{
								if (_MetierDebit.MetierCarteClient != null &&
								    _MetierDebit.MetierCarteClient.GetCarteBanqueCode() != null &&
								    _MetierDebit.MetierCarteClient.GetCarteBanqueCode() != "")
								{
									if (modreg.DetaxeIsInitialized)
									{

										var param = new solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestValidationSimple(
											null, modreg.CodePays, modreg.Montant
										);
										_MetierDebit.ProcessPOSSoftBeginRequestSimple(c, param);
									}
									else
									{
										var param = new solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetax(
											null, modreg.CodePays, modreg.Montant, _MetierDebit.MetierCarteClient.GetMembreCodePostal()
										);

										possoftbeginrequestdetaxresult = _MetierDebit.ProcessPOSSoftBeginRequestDetax(c, param);

									}
								}
							}
						}
					},
					                  t =>
					{
						// A null payment means it was refused: the new-debit control is released
						// and focus returns to search without a refresh.
						if (modreg == null)
						{
							_ControlNouveauDebit = false;
							_FenetreVente.ControlRecherche.Enabled = true;
							_FenetreVente.ControlRecherche.Focus();
						}
						else
						{
							if (modreg.IsDetaxe && (possoftbeginrequestdetaxresult != null))
							{
								// A non-OK result removes the payment and opens an error popup
								// with the description, the error code ("" when null) and the help
								// link.
								if (possoftbeginrequestdetaxresult.ProcessingResult != solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxResult.Result.OK)
								{
									_MetierDebit.RemoveReglement(modreg);
									modreg = null;
									var param = new solsaVex.ExternalApi.SolPayApi.cls_common.PopupBtwResultParameter(
										possoftbeginrequestdetaxresult.Errors_Description,
										possoftbeginrequestdetaxresult.ErrorCode == null ? "" : possoftbeginrequestdetaxresult.ErrorCode,
										possoftbeginrequestdetaxresult.HelpLink,
										_FenetreVente.GetForm()
									);

									using (var res = new solsaVex.ExternalApi.SolPayApi.PopupBtwResult(param))
									{

									}
									_ControlNouveauDebit = false;
									_FenetreVente.ControlRecherche.Enabled = true;
									_FenetreVente.ControlRecherche.Focus();
								}
								else
								{
									string sessionId = possoftbeginrequestdetaxresult.Session;
									// Action.Value must be present. Codes 7, 11 and 6 select a
									// branch, and any other code goes straight to the conditions
									// check below.
									int action = possoftbeginrequestdetaxresult.Action.Value;

									string idContion = "";
									string idMode = "";
									decimal montant = 0;
									// Keeps the id of the last condition and of the last mode of
									// the first condition; index 0 requires at least one
									// condition.
									if (action == 7)
									{
										foreach (var conditions in possoftbeginrequestdetaxresult.Conditions)
										{
											idContion = conditions.Id.ToString();
										}
										foreach (var modes in possoftbeginrequestdetaxresult.Conditions[0].Modes)
										{
											idMode = modes.Id;
										}
									}
									else if (action == 11)
									{
										// Refund popup parameters: the Action value as text under
										// CancellationToken, plus the session id.
										Dictionary<string, string> p = new Dictionary<string, string>();

										{
											p.Add("CancellationToken", possoftbeginrequestdetaxresult.Action.ToString());
											p.Add("PosSoftSessionId", sessionId);
										}


										// The refund popup is retried once. After a first failure
										// always_annuler is set and the loop runs again, and a
										// second failure ends it. Each failure cancels the session
										// when the payment status is POS_SOFT_CANCELLED and
										// removes the payment if it is still listed.
										bool always_annuler = false;
										bool relance = true;

										while (relance)
										{
											relance = false;

											var refund = new solsaVex.ExternalApi.SolPayApi.PopupRefund();

											var ReturnPopup2 = LienSGBDM.SGBDM.Action(
												_FenetreVente.GetForm(),
												c => refund.Run(c,
												                p,
												                solsaVex.ExternalApi.SolPayApi.PopupRefund.Origin.Detax,
												                always_annuler
												               )
											);
											// Success is accepted as either true or the text
											// "true". AmountRefund is parsed with the invariant
											// culture, so "12.50" reads as 12.50 on any machine
											// culture.
											if ((ReturnPopup2["success"] == true || ReturnPopup2["success"] == "true") &&
											    ReturnPopup2["ConditionId"] != null &&
											    ReturnPopup2["ModalityId"] != null
											   )
											{
												idContion = ReturnPopup2["ConditionId"];
												idMode = ReturnPopup2["ModalityId"];
												montant = decimal.Parse(ReturnPopup2["AmountRefund"], System.Globalization.CultureInfo.InvariantCulture);
											}
											else
											{
												if (_MetierDebit.GetPOSSoftBeginRequestRetourPaiement() ==
												    MetierDebit.RetourDePaiementDetaxe.Pos_Soft_POS_SOFT_CANCELLED)
												{
													solsaVex.ExternalApi.SolPayApi.POSSoftCancelParameter posSoftCancelParameter =
														new solsaVex.ExternalApi.SolPayApi.POSSoftCancelParameter(
															possoftbeginrequestdetaxresult.AdvertiserCode,
															possoftbeginrequestdetaxresult.Session,
															_FenetreVente.ControlRecherche);
													LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
													                  c => { _MetierDebit.ProcessPOSSoftCancel(c, posSoftCancelParameter); },
													                  fin => { }, null);
												}
												var Modreg = _MetierDebit.Reglements;
												if (Modreg.Contains(modreg))
												{
													_MetierDebit.RemoveReglement(modreg);
												}
												{
													if (!always_annuler)
													{
														always_annuler = true;
														relance = true;
													}
												}
											}
										}
										// The refund is validated with success meaning no error
										// code. The payment is set to the negated amount only when
										// validation succeeds and the amount is positive, e.g.
										// AmountRefund "12.50" gives Rg -12.50.
										var param = new solsaVex.ExternalApi.SolPayApi.POSSoftValidateRefundParameter(
											possoftbeginrequestdetaxresult.AdvertiserCode,
											possoftbeginrequestdetaxresult.Session,
											(possoftbeginrequestdetaxresult.ErrorCode == null)
										);
										if (_MetierDebit.ProcessPOSSoftValidateRefund(param) == true && montant > decimal.Zero)
										{
											modreg.Rg = -montant;
										}

									}
									else if (action == 6)
									{
										// Code 6 only sends a simple validation with the
										// advertiser code and session, disposing the object at
										// once.
										var param = new solsaVex.ExternalApi.SolPayApi.POSSoftValidationSimpleParameters(possoftbeginrequestdetaxresult.AdvertiserCode,
										                                                                             sessionId);
										using (var res = new solsaVex.ExternalApi.SolPayApi.POSSoftValidationSimple(param))
										{

										}
									}

									// With no conditions offered, the session is cancelled when
									// the status says so and the payment is removed, so no detax
									// payment remains.
									if (possoftbeginrequestdetaxresult.Conditions.Count == 0)
									{
										if (_MetierDebit.GetPOSSoftBeginRequestRetourPaiement() ==
										    MetierDebit.RetourDePaiementDetaxe.Pos_Soft_POS_SOFT_CANCELLED)
										{
											var posSoftCancelParameter = new solsaVex.ExternalApi.SolPayApi.POSSoftCancelParameter(
												possoftbeginrequestdetaxresult.AdvertiserCode,
												possoftbeginrequestdetaxresult.Session,
												_FenetreVente.ControlRecherche);
											LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
											                  c => { _MetierDebit.ProcessPOSSoftCancel(c, posSoftCancelParameter); },
											                  fin => { }, null);
										}
										var Modreg = _MetierDebit.Reglements;
										if (Modreg.Contains(modreg))
										{
											_MetierDebit.RemoveReglement(modreg);
										}

									}

									else
									{
										// Asks for the detax mean and repeats while the refund
										// validation fails. Success stores "condition;mode" in
										// TagDetaxe, e.g. "4;shop".
										bool recommence = true;

										while (recommence)
										{
											recommence = false;

											var condition = new solsaVex.ExternalApi.SolPayApi.POSSoftBeginRequestDetaxMean(
												"eh"
											);

											var ReturnPopup = LienSGBDM.SGBDM.Action(
												_FenetreVente.GetForm(),
												c => condition.Run(
													c
												)
											);

											if ((ReturnPopup["success"] == true || ReturnPopup["success"] == "true") &&
											    ReturnPopup["ConditionId"] != null &&
											    ReturnPopup["ModalityId"] != null)
											{
												idContion = ReturnPopup["ConditionId"];
												idMode = ReturnPopup["ModalityId"];

												modreg.TagDetaxe = idContion + ";" + idMode;

												// Only "shop" asks for a refund. Unlike the code 11
												// path, cancellation and removal happen only after
												// the second failed attempt. A successful validation
												// stores the refund as a positive amount, and a
												// failed one sets recommence so the mean popup opens
												// again.
												if (idMode == "shop")
												{
													{
														{
															Dictionary<string, string> p = new Dictionary<string, string>();

															{
																p.Add("CancellationToken", possoftbeginrequestdetaxresult.Action.ToString());
																p.Add("PosSoftSessionId", sessionId);
															}


															bool always_annuler = false;
															bool relance = true;

															while (relance)
															{
																relance = false;

																var refund = new solsaVex.ExternalApi.SolPayApi.PopupRefund();

																var ReturnPopup2 = LienSGBDM.SGBDM.Action(
																	_FenetreVente.GetForm(),
																	c => refund.Run(c,
																	                p,
																	                solsaVex.ExternalApi.SolPayApi.PopupRefund.Origin.Detax,
																	                always_annuler
																	               )
																);
																if ((ReturnPopup2["success"] == true || ReturnPopup2["success"] == "true") &&
																    ReturnPopup2["ConditionId"] != null &&
																    ReturnPopup2["ModalityId"] != null)

																{
																	idContion = ReturnPopup2["ConditionId"];
																	idMode = ReturnPopup2["ModalityId"];
																	montant = decimal.Parse(ReturnPopup2["AmountRefund"], System.Globalization.CultureInfo.InvariantCulture);
																	modreg.TagDetaxe = idContion + ";" + idMode;
																}
																else
																{


																	if (!always_annuler)
																	{
																		always_annuler = true;
																		relance = true;
																	}
																	else
																	{
																		if (_MetierDebit.GetPOSSoftBeginRequestRetourPaiement() ==
																		    MetierDebit.RetourDePaiementDetaxe.Pos_Soft_POS_SOFT_CANCELLED)
																		{
																			var posSoftCancelParameter = new solsaVex.ExternalApi.SolPayApi.POSSoftCancelParameter(
																				possoftbeginrequestdetaxresult.AdvertiserCode,
																				possoftbeginrequestdetaxresult.Session,
																				_FenetreVente.ControlRecherche);
																			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
																			                  c => { _MetierDebit.ProcessPOSSoftCancel(c, posSoftCancelParameter); },
																			                  fin => { }, null);
																		}
																		var Modreg = _MetierDebit.Reglements;
																		if (Modreg.Contains(modreg))
																		{
																			_MetierDebit.RemoveReglement(modreg);
																		}

																	}
																}
															}
															// Unlike the code 11 call, the error code text is
															// also passed when one exists.
															var param = new solsaVex.ExternalApi.SolPayApi.POSSoftValidateRefundParameter(
																possoftbeginrequestdetaxresult.AdvertiserCode,
																possoftbeginrequestdetaxresult.Session,
																(possoftbeginrequestdetaxresult.ErrorCode == null),
																(possoftbeginrequestdetaxresult.ErrorCode == null) ? null : possoftbeginrequestdetaxresult.ErrorCode.ToString()
															);
															if (_MetierDebit.ProcessPOSSoftValidateRefund(param) == true)
															{

																modreg.Rg = montant;
															}
															else
															{
																recommence = true;
															}


														}
													}
												}
												else
												{
													// Any mode other than "shop" leaves nothing to
													// refund at the till, so the payment amount is zero.
													modreg.Rg = decimal.Zero;
												}
											}
											else
											{
												// A failed mean popup cancels the session when the
												// payment status is POS_SOFT_CANCELLED and drops the
												// payment if it is still listed.
												if (_MetierDebit.GetPOSSoftBeginRequestRetourPaiement() ==
												    MetierDebit.RetourDePaiementDetaxe.Pos_Soft_POS_SOFT_CANCELLED)
												{
													var posSoftCancelParameter = new solsaVex.ExternalApi.SolPayApi.POSSoftCancelParameter(
														possoftbeginrequestdetaxresult.AdvertiserCode,
														possoftbeginrequestdetaxresult.Session,
														_FenetreVente.ControlRecherche);
													LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
													                  c => { _MetierDebit.ProcessPOSSoftCancel(c, posSoftCancelParameter); },
													                  fin => { }, null);
												}
												var Modreg = _MetierDebit.Reglements;
												if (Modreg.Contains(modreg))
												{
													_MetierDebit.RemoveReglement(modreg);
												}

											}
										}

									}

								}
								// Every detax outcome ends here, releasing the new-debit control;
								// unlike the plain path there is no AfficheDebit or Alt+A.
								_ControlNouveauDebit = false;
								_FenetreVente.ControlRecherche.Enabled = true;
								_FenetreVente.ControlRecherche.Focus();

							}
							else
							{
								// Plain payment accepted: refresh the debit and the afficheur
								// total, then Alt+A.
								AfficheDebit();
								_FenetreVente.ControlRecherche.Enabled = true;
								_AddAfficheurTotal();
								_FenetreVente.ControlRecherche.Focus();
								SendKeys.Send("%a");
							}
						}
					},
					                 null);
					break;
			}
		}


		/// <summary>
		/// Without a debit, choosing a seller starts the sale instead; otherwise the seller is set
		/// and the information panel rebuilt.
		/// </summary>
		public void ChangeVendeur(long No_Vendeur)
		{
			if (null == _MetierDebit)
			{
				DebutDeLaVente(No_Vendeur);
				return;
			}
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c =>
			{
				_MetierDebit.SetVendeur(c, No_Vendeur);
			},
			                  t =>
			{
				InformationHtml();
			}, null);
		}

		/// <summary>
		/// Acts only on a valid selection. It applies the factor to the selected line without a
		/// database context, then refreshes the debit and shows the line.
		/// </summary>
		public void ChangeFactorisation(int facteur)
		{
			var list = _FenetreVente.ListDetvte;
			if (list.SelectValide())
			{
				var DetVte = (MetierDebit.DetVte)list.ChampDeReference;
				DetVte.SetFacteur(facteur);
				AfficheDebit();
				_AddAfficheur(DetVte);
			}
		}

		/// <summary>
		/// Same as ChangeFactorisation, but sets the line's discount factor together with the stock
		/// action.
		/// </summary>
		public void ChangeSolde(int facteur, piu_GestionStock.QueVeuxTu.TAction Action)
		{
			if (_FenetreVente.ListDetvte.SelectValide())
			{
				var DetVte = (MetierDebit.DetVte)_FenetreVente.ListDetvte.ChampDeReference;
				DetVte.SetSolde(facteur, Action);
				AfficheDebit();
				_AddAfficheur(DetVte);
			}
		}

		/// <summary>
		/// Adds a voucher as a payment. A null result means the voucher does not fit the sale
		/// settings and is refused with a message. Otherwise it is validated, which may remove it
		/// again, and the screen refreshes, so the display always reflects the final state.
		/// </summary>
		public void AddBon(long No_Bon)
		{
			MetierDebit.ModReg modreg = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c =>
			{
				lock (this)
				{
					modreg = _MetierDebit.AddBonModReg(c, No_Bon);
				}
			},
			                  t =>
			{
				if (null == modreg)
				{
					MessageBox.Show(_FenetreVente.GetForm(),
					                LoadPack.Translate("Le bon sélectionné est incompatible avec les paramètres de ventes (Une monnaie différente ...). Il est impossible de le sélectionner"),
					                LoadPack.Translate("Bon erroné !"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
				_ControleValiditer(modreg);
				AfficheDebit();
				_FenetreVente.ControlRecherche.Enabled = true;
				_AddAfficheurTotal();
				SendKeys.Send("%a");
				_ControleFT(true);
			}, null);
		}


		/// <summary>
		/// Checks a voucher in a fixed order: already returned, then expired or quarantined, then
		/// reserved. Each problem asks Yes/No with No as default, and No removes the payment and
		/// returns before the client change. Reservation is only checked when the voucher is
		/// neither expired nor quarantined.
		/// </summary>
		void _ControleValiditer(MetierDebit.ModReg ModReg)
		{
			ralrifen_GestionStock.Metier.Vente.MetierBon MetierBon = ModReg.GetMetierRetourBon();

			if (MetierBon.GetBonNRetour() != 0)
			{
				if (MessageBox.Show(_FenetreVente.GetForm(), LoadPack.StringFormat("Le bon [{0}] a déjà été retourné à la date du : {1:d}.\nSouhaitez-vous l'accepter quand même ?", TemplateObjet.API.FormatString.FormatageCodeBarre(MetierBon.GetBonCode()), MetierBon.GetBonDateRetour()), LoadPack.Translate("Bon périmé ou invalide !"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.No)
				{
					ModReg.Remove();
					return;
				}
			}
			else
			{
				// Expiry is compared with the sale date from _MetierJourneeVente; a voucher
				// without a validity date never counts as expired.
				if ((MetierBon.GetBonDateValidite().HasValue && MetierBon.GetBonDateValidite().Value < _MetierJourneeVente.GetEntVteDateVte())
				    || MetierBon.GetBonQuarantaine() == TypeQuarantaine.Quarantaine)
				{
					if (MessageBox.Show(_FenetreVente.GetForm(), LoadPack.StringFormat("Le bon [{0}] était valable jusqu'au {1:d} ou a été supprimé.\nSouhaitez-vous l'accepter quand même ?", TemplateObjet.API.FormatString.FormatageCodeBarre(MetierBon.GetBonCode()), MetierBon.GetBonDateValidite()), LoadPack.Translate("Bon périmé ou invalide !"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.No)
					{
						ModReg.Remove();
						return;
					}
				}
				else if (MetierBon.GetBonReserve() != 0)
				{
					string erreurReserve = "";
					// Reserve value 1 gets the website wording; any other nonzero value gets the
					// generic one.
					if (MetierBon.GetBonReserve() == 1)
					{
						erreurReserve = LoadPack.StringFormat("Le bon [{0}] est en cours d'utilisation sur le site Internet", TemplateObjet.API.FormatString.FormatageCodeBarre(MetierBon.GetBonCode()));
					}
					else
					{
						erreurReserve = LoadPack.StringFormat("Le bon [{0}] est en cours d'utilisation quelque part", TemplateObjet.API.FormatString.FormatageCodeBarre(MetierBon.GetBonCode()));
					}

					if (MessageBox.Show(_FenetreVente.GetForm(), LoadPack.StringFormat("{0}.\nSouhaitez-vous l'accepter quand même ?", erreurReserve), LoadPack.Translate("Bon périmé ou invalide !"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2) == DialogResult.No)
					{
						ModReg.Remove();
						return;
					}
				}
			}
			// An accepted voucher assigns its member as client only when the debit has no card
			// yet; a null member is ignored by ChangeClient.
			if (_MetierDebit.IsCarte() == false)
			{
				ChangeClient(ModReg.GetMetierRetourBon().GetBonNoMembre());
			}
		}

		/// <summary>
		/// Adds a prepaid-card top-up as a payment; a code already on the debit is refused before
		/// any data step.
		/// </summary>
		public void AddReCharge(string Code)
		{
			if (null == _MetierDebit)
			{
				return;
			}
			if (_MetierDebit.IsCPCarteExiste(Code))
			{
				MessageCPDoublons();
				return;
			}
			MetierDebit.ModReg modreg = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c =>
			{
				lock (this)
				{
					modreg = _MetierDebit.AddRechargeCPCarte(c, Code);
				}
			},
			                  t =>
			{
				AfficheDebit();
				_FenetreVente.ListReglement.Focus();
				// Opens the amount cell of the last payment row for editing, which relies on the
				// new top-up being appended at the end.
				_FenetreVente.ListReglement.EditCase(_FenetreVente.ListReglement.Items.Count - 1, _FenetreVente.ListReglement.Montant.PosIndex);
				_AddAfficheurTotal();
			}, null);
		}

		/// <summary>
		/// An unsold card becomes a sale line checked by Identif with the card's code, and a result
		/// of 0 sends Alt+A without showing the line. A sold card goes to password control instead.
		/// </summary>
		public void AddCarteInterne(piu_GestionStock.QueVeuxTu.RetourCarteInterne CarteInterne)
		{
			if (null == _MetierDebit)
			{
				return;
			}

			if (!CarteInterne.Vendue)
			{

				MetierDebit.DetVte Detvte = null;
				LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
				                  c =>
				{
					lock (this)
					{
						Detvte = _MetierDebit.AddCPCarte(c, CarteInterne);
					}
				},
				                  t =>
				{
					if (_CartePrePayee.Identif(Detvte, _FenetreVente.GetForm(), CarteInterne.Code, Detvte.PVTSaisie) == 0)
					{
						SendKeys.Send("%a");
						return;
					}
					_AddAfficheur(Detvte);
				}, null);
			}
			else
			{
				_CartePrePayee.ControlDuMotDePasse(_FenetreVente.GetForm(), CarteInterne, _MetierJourneeVente);
			}

		}

		/// <summary>
		/// The gift line may be null, in which case only the total is shown.
		/// </summary>
		public void AddCadeaux(torbeZo.MetierCarteClient.InfoCadeaux InfoCadeau)
		{
			if (null == _MetierDebit)
			{
				return;
			}
			MetierDebit.DetVte Detvte = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c =>
			{
				Detvte = _MetierDebit.AddCadeaux(c, InfoCadeau);

			},
			                  t =>
			{
				AfficheDebit();
				if (Detvte != null)
				{
					_AddAfficheur(Detvte);
				}
				_AddAfficheurTotal();
			}, null);
		}

		/// <summary>
		/// Loads the cards of a customer family and lets GestCarte choose one.
		/// </summary>
		public void ChangeFamilleClient(long No_FamilleClient)
		{
			List<MetierCarteClient> Cartes = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c =>
			{
				Cartes = _MetierDebit.LoadFromCarteClient(c, No_FamilleClient);
			},
			                  t =>
			{
				GestCarte(Cartes);

			}, null);
		}

		/// <summary>
		/// Loads cards by card number and lets GestCarte choose one.
		/// </summary>
		public void ChangeCarte(long No_Carte)
		{
			List<MetierCarteClient> Cartes = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c => Cartes = _MetierDebit.LoadFromCarteClient(c, null, null, No_Carte),
			                  t =>
			{
				GestCarte(Cartes);

			}, null);
		}

		/// <summary>
		/// A null member does nothing; otherwise the member's cards are loaded and passed to
		/// GestCarte.
		/// </summary>
		public void ChangeClient(long? No_Membre)
		{
			if (No_Membre == null)
			{
				return;
			}
			List<MetierCarteClient> Cartes = null;
			LienSGBDM.SGBDM.Action(_FenetreVente.GetForm(),
			                  c => Cartes = _MetierDebit.LoadFromCarteClient(c, null, No_Membre),
			                  t =>
			{
				GestCarte(Cartes);

			}, null);
		}

		/// <summary>
		/// TriDesCarte splits the cards into incompatible, family and not-added lists, and the
		/// first non-empty list in that order wins. One card is applied directly, while several
		/// open AmbiguiteCarteNF525 and the chosen card is applied on EventSelect. For example, 0
		/// incompatible, 2 family and 1 not-added opens the chooser with the 2 family cards. If all
		/// lists are empty, nothing happens.
		/// </summary>
		void GestCarte(List<MetierCarteClient> Cartes)
		{
			List<MetierCarteClient> CartesFamille = null;
			List<MetierCarteClient> CartesNonAjoutés = null;
			List<MetierCarteClient> CartesIncompatibles = null;
			_MetierDebit.TriDesCarte(new ContexteFrontEnd(new TemplateObjet.ProgressTraitment(null, null, null)), Cartes, out CartesIncompatibles, out CartesFamille, out CartesNonAjoutés);
			if (CartesIncompatibles.Count == 1)
			{
				_NouvelleCarte(CartesIncompatibles[0]);
			}
			else if (CartesIncompatibles.Count > 1)
			{
				AmbiguiteCarteNF525 Ambigüite = new AmbiguiteCarteNF525(CartesIncompatibles, _MetierJourneeVente);
				Ambigüite.EventSelect += (sender, e) =>
				{
					_NouvelleCarte(e.Parametre);
				};
				Ambigüite.ShowOwned(_FenetreVente.GetForm());
			}
			else if (CartesFamille.Count == 1)
			{
				_NouvelleCarte(CartesFamille[0]);
			}
			else if (CartesFamille.Count > 1)
			{
				AmbiguiteCarteNF525 Ambigüite = new AmbiguiteCarteNF525(CartesFamille, _MetierJourneeVente);
				Ambigüite.EventSelect += (sender, e) =>
				{
					_NouvelleCarte(e.Parametre);
				};
				Ambigüite.ShowOwned(_FenetreVente.GetForm());
			}
			else if (CartesNonAjoutés.Count == 1)
			{
				_NouvelleCarte(CartesNonAjoutés[0]);
			}
			else if (CartesNonAjoutés.Count > 1)
			{
				AmbiguiteCarteNF525 Ambigüite = new AmbiguiteCarteNF525(CartesNonAjoutés, _MetierJourneeVente);
				Ambigüite.EventSelect += (sender, e) =>
				{
					_NouvelleCarte(e.Parametre);
				};
				Ambigüite.ShowOwned(_FenetreVente.GetForm());
			}
		}
	}
}
