/*
 * Dialog for one sale (a "debit") that reprints its ticket, creates, modifies, cancels or prints
 * its invoice or invoice slip, prints a customer receipt report, or opens the cash drawer,
 * depending on the action picked in avAction. A sale is loaded by code (vCode_Validated) or from a
 * pick list (vRechercheDebit_Click); both do the database work in a background action, then commit
 * _MetierDebit and _MetierFacture on completion and call ModifDebit to fill the client fields.
 * _MetierFacture, _ModifFact and _MembreOk together decide which fields are editable, through
 * actionAffichage, ChangeMembreUi and the address handlers. On OK, the invoice path validates the
 * address with ForceMembreOk, detects edits with CheckForFactModifs and hands everything to
 * ImpressionFacture.
 */
namespace Ventes.GestionVente
{
	using evroBex;
	using ObnoTor;
	using DesignProgress;
	using LienSGBDM;
	using logger;
	using IOLicence;
	using Listes;
	using norroZo;
	using torbeZo;
	using piu_GestionStock.Metier.Mouvement;
	using ManagedReports.Elements;
	using PlugIns;
	using LoadResources;
	using TemplateObjet;
	using RepGestionBase;
	using DalvaFen;
	using AvControl;
	using ImpressionDirect;
	using System;
	using System.Windows.Forms;
	using VegaControl;
	using CustomReports;
	using LienSGBDM.Impressions;

	public class UtilitaireCaisseNF525 : VForm
	{
		/// <summary>
		/// Context built with no progress tracker; in this form it is only read for the
		/// OptionsTicketMail flag, which switches ticket printing to the AppelImpression dialog.
		/// </summary>
		internal ContexteFrontEnd parametreOnly = new ContexteFrontEnd((ProgressTraitment)null);

		/// <summary>
		/// Sales day used to load sales by code or by line number, to compute the default code on
		/// load, and to supply the sale date and log message.
		/// </summary>
		public MetierJourneeVente _MetierJourneeVente;
		/// <summary>
		/// Currently loaded sale. Every print action requires it to be non-null and to have a line
		/// number; otherwise a hotspot is raised on vCode.
		/// </summary>
		public MetierDebit _MetierDebit;
		/// <summary>
		/// Invoice already attached to the loaded sale, or null when it has none. It is replaced by
		/// the invoice created or modified in ImpressionFacture and set to null when the invoice is
		/// cancelled.
		/// </summary>
		private MetierFacture _MetierFacture;
		/// <summary>
		/// Set only by the modify button and reset to false whenever a sale is loaded. While true,
		/// an existing invoice is handled like a new one: the address is revalidated and the
		/// address picker is enabled.
		/// </summary>
		private bool _ModifFact;
		/// <summary>
		/// True when the loaded sale belongs to a member card; the member search then stays
		/// disabled, and the modify button keeps the text fields read-only.
		/// </summary>
		private bool _MembreOk;

		private readonly object _Mutex = new object();
		/// <summary>
		/// Name and company name captured when a member is validated. They are written back into
		/// the fields when an address is picked, because picking an address refills the whole
		/// block.
		/// </summary>
		private string _NomClient = "";
		private string _NomRaison = "";

		public UtilitaireCaisseNF525()
		{
			InitializeComponent();

			// The enumeration string fills the action list with the ActionF8 values; OK and
			// actionAffichage cast SelectedItem back to that enum.
			avAction.Enumeration = "Ventes.GestionVente.ActionF8, Ventes";
			avRechMembre.SetSqlAddColSelect("no_familleclient, ident, nom, prenom");
		}

		/// <summary>
		/// When a sale is given, its own sales day is used and the MetierJourneeVente argument is
		/// ignored. When the sale is null, the sales day argument must not be null, because its
		/// date is read just below.
		/// </summary>
		public UtilitaireCaisseNF525(MetierJourneeVente MetierJourneeVente, MetierDebit MetierDebit) : this()
		{
			if (MetierDebit != null)
			{
				_MetierDebit = MetierDebit;
				_MetierJourneeVente = MetierDebit.MetierJourneeVente;
			}
			else
				_MetierJourneeVente = MetierJourneeVente;

			// Initial due date; ModifDebit overwrites it once a sale is loaded.
			avDate1.Date = _MetierJourneeVente.GetEntVteDateVte();
		}

		private void vAnnule_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Every field is copied into locals first, so the invoice delegates that run after the
		/// duplicate dialog use the values present at click time.
		/// </summary>
		private void vOk_Click(object sender, EventArgs e)
		{
			string choixNoMembre = avRechMembre.Choix;
			string nomMembre = vTextBoxNomClient.Text;
			string addr1 = vTextBoxAddr1.Text;
			string addr2 = vTextBoxAddr2.Text;
			string addr3 = vTextBoxAddr3.Text;
			string ville = vTextBoxVille.Text;
			string codePostal = vTextBoxCodePostal.Text;
			string pays = avRechFilePays.Text;
			string adresseChoix = avRechercheAddrCli.Choix;
			string raisonsociale = vRaisonSociale.Text;

			string NAF = vTextBoxNAF.Text;
			string siret = vTextBoxSiret.Text;
			string tva_intra = vTextBoxTVA.Text;

			switch ((ActionF8)avAction.SelectedItem)
			{
				case ActionF8.Ticket:
				case ActionF8.SansPVTicket:

					// Ticket actions need a loaded sale with a line number; without one, the
					// hotspot on vCode is the only effect.
					if (_MetierDebit != null && _MetierDebit.GetLigVteNoLigVte() != null)
					{
						var owner = this.Owner;
						var action = (ActionF8)avAction.SelectedItem;
						var metierdebit = _MetierDebit;
						var force = false;
						// Asks whether to print on paper only when the ticket port is virtual, the
						// sale is marked for e-mail and the mail option is off. Only the paths
						// that skip AppelImpression read force.
						if (ParamIDirect.OptionIDirect.PortTicket.IsVirtuel && _MetierDebit.IsPostEMail && !parametreOnly.OptionsTicketMail)
						{
							force = MessageBox.Show(FindForm(), LoadResources.LoadPack.Translate("Voulez-vous imprimer physiquement le ticket?"), LoadResources.LoadPack.Translate("Demande de ré-impression !"),
								MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes;
						}
						// In this branch action is always SansPVTicket, so the flag passed to
						// PrintTicket is true.
						if (action == ActionF8.SansPVTicket)
						{
							if (parametreOnly.OptionsTicketMail)
							{
								AppelImpression FAppelImpression = new AppelImpression(metierdebit);

								if (metierdebit.IsMembre())
								{
									if (metierdebit.MetierCarteClient.IsMail)
										FAppelImpression.Email = metierdebit.MetierCarteClient.GetMembreMail1();
									FAppelImpression.NoMembre = metierdebit.MetierCarteClient.GetCarteClientNoMembre();
								}

								FAppelImpression.OnImpression = true;
								// DialogResult OK prints the customer request copy and Yes sends
								// it by e-mail before the ticket is printed. Any other result just
								// closes the window.
								FAppelImpression.ApresParentReactive += delegate(object sender2, EventArgs e2)
								{
									if (FAppelImpression.DialogResult == DialogResult.OK || FAppelImpression.DialogResult == DialogResult.Yes)
									{
										string motif = FAppelImpression.Motif;
										string email = FAppelImpression.Email;
										SGBDM.Action(owner,
										    delegate(ContexteFrontEnd c2)
										    {
											    if (FAppelImpression.DialogResult == DialogResult.OK)
												    metierdebit.ImpressionDemandeClient(c2, true);
											    else if (FAppelImpression.DialogResult == DialogResult.Yes)
												    metierdebit.ImpressionEmail(c2, true);
											    ParamIDirect.OptionIDirect.PortTicket.PrintTicket(c2, metierdebit, action == ActionF8.SansPVTicket, motif, email, FAppelImpression.DialogResult == DialogResult.Yes);
										    },
										    null,
										    null
										);
										Close();
									}
									else
										Close();
								};

								// The return skips the direct print below; the work continues in
								// the ApresParentReactive handler.
								FAppelImpression.ShowOwned(this.FindForm());
								return;
							}

							// Without the mail option the ticket is printed directly, with an
							// empty reason and e-mail and the force flag, and the window closes
							// when the action ends.
							SGBDM.Action(owner,
							    c2 => { ParamIDirect.OptionIDirect.PortTicket.PrintTicket(c2, metierdebit, action == ActionF8.SansPVTicket, "", "", force); },
							    delegate { Close(); },
							    null
							);
						}
						else
						{
							// Plain ticket reprint. With the mail option it follows the same
							// dialog flow as above but calls PrintTicketAll. Without it, a
							// duplicate reason is asked first.
							if (parametreOnly.OptionsTicketMail)
							{
								AppelImpression FAppelImpression = new AppelImpression(metierdebit);

								if (metierdebit.IsMembre())
								{
									if (metierdebit.MetierCarteClient.IsMail)
										FAppelImpression.Email = metierdebit.MetierCarteClient.GetMembreMail1();
									FAppelImpression.NoMembre = metierdebit.MetierCarteClient.GetCarteClientNoMembre();
								}

								FAppelImpression.ApresParentReactive += delegate(object sender2, EventArgs e2)
								{
									if (FAppelImpression.DialogResult == DialogResult.OK || FAppelImpression.DialogResult == DialogResult.Yes)
									{
										string motif = FAppelImpression.Motif;
										string email = FAppelImpression.Email;
										SGBDM.Action(owner,
										    delegate(ContexteFrontEnd c2)
										    {
											    if (FAppelImpression.DialogResult == DialogResult.OK)
												    metierdebit.ImpressionDemandeClient(c2, true);
											    else if (FAppelImpression.DialogResult == DialogResult.Yes)
												    metierdebit.ImpressionEmail(c2, true);
											    ParamIDirect.OptionIDirect.PortTicket.PrintTicketAll(c2, metierdebit, action == ActionF8.SansPVTicket, motif, email, FAppelImpression.DialogResult == DialogResult.Yes);
										    },
										    null,
										    null
										);
										Close();
									}
									else
										Close();
								};

								FAppelImpression.ShowOwned(this.FindForm());
								return;
							}
							else
							{
								Templates.ModificationDuplicata FAppelImpression = new Templates.ModificationDuplicata();

								// The print happens only on OK. Cancelling the reason dialog
								// leaves this window open with its state unchanged.
								FAppelImpression.ApresParentReactive += delegate(object sender2, EventArgs e2)
								{
									string motif = FAppelImpression.Motif;
									if (FAppelImpression.DialogResult == DialogResult.OK)
									{
										SGBDM.Action(owner,
										    delegate(ContexteFrontEnd c2)
										    {
											    ParamIDirect.OptionIDirect.PortTicket.PrintTicket(c2, metierdebit, action == ActionF8.SansPVTicket, motif, "", force);
										    },
										    delegate(Traitment t) { Close(); },
										    null
										);
									}
								};

								FAppelImpression.ShowOwned(this.FindForm());
							}
						}
					}
					else
						new VCtrlHotSpot(vCode, 150994948);

					break;

				case ActionF8.Facture:
				case ActionF8.Facturette:
					if (_MetierDebit != null && _MetierDebit.GetLigVteNoLigVte() != null)
					{
						// The slip is the same invoice, printed on the invoice station of the ticket printer.
						bool facturette = (ActionF8)avAction.SelectedItem == ActionF8.Facturette;
						// The address is validated only when a new invoice will be created or an
						// existing one is being modified. An existing invoice printed as it stands
						// skips validation.
						if (_MetierFacture == null || (_ModifFact && _MetierFacture != null))
							if (ForceMembreOk() == false) return;

						// Stays false outside modify mode. ImpressionFacture then takes its
						// CreateOrFacture branch with the sale's line number, even when an invoice
						// already exists.
						bool haveToChangeFact = false;
						if (_ModifFact)
							haveToChangeFact = CheckForFactModifs();

						// An existing invoice is printed as a duplicate, so its reason is asked
						// first and printing happens only on OK. A first print passes an empty
						// reason.
						if (_MetierFacture != null)
						{
							Templates.ModificationDuplicata FAppelImpression = new Templates.ModificationDuplicata();

							FAppelImpression.ApresParentReactive += delegate(object sender2, EventArgs e2)
							{
								string Motif = FAppelImpression.Motif;
								if (FAppelImpression.DialogResult == DialogResult.OK)
								{
									ImpressionFacture(Motif, choixNoMembre, haveToChangeFact, nomMembre, addr1, addr2, addr3, ville, codePostal, pays, raisonsociale, NAF, siret, tva_intra, facturette);
								}
							};

							FAppelImpression.ShowOwned(this.FindForm());
						}
						else
							ImpressionFacture("", choixNoMembre, haveToChangeFact, nomMembre, addr1, addr2, addr3, ville, codePostal, pays, raisonsociale, NAF, siret, tva_intra, facturette);
					}
					else
						new VCtrlHotSpot(vCode, 150994948);

					break;

				// Renders the receipt report for the sale's line number and closes the window when
				// done.
				case ActionF8.BonReception:
					if (_MetierDebit != null && _MetierDebit.GetLigVteNoLigVte() != null)
					{
						VReporter.LoadPrintEnvAndLaunch(this,
							delegate(ContexteMetier ctx)
							{
								CustomReport c = new CustomReport(ctx, "BON_RECEPTION_CLIENT");
								return c.BuildAndRender(ctx, null, null, null, false, "BROUILLON", new string[] { _MetierDebit.GetLigVteNoLigVte().ToString() });
							},
							delegate { Close(); },
							null);
					}
					else
						new VCtrlHotSpot(vCode, 150994948);

					break;

				// Needs no loaded sale. Both rights are checked against the sales day's log
				// message, and the drawer is opened and the window closed only when authorisation
				// succeeds.
				case ActionF8.Tiroir:
					VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), CSTRights.Caisse_SansVente, CSTRights.Caisse_SansVente_hors_session, FindForm(), _MetierJourneeVente.GetUMsgLogEntVte(),
						delegate
						{
							var owner = this.Owner;
							SGBDM.Action(owner, c => ParamIDirect.OptionIDirect.PortTiroir.OpenTiroir(c), t => { Close(); }, null);
						},
						null);
					break;
			}
		}

		/// <summary>
		/// Runs inside LoadPrintEnvAndLaunch. The delegate returns a formatter to preview, or null
		/// when there is nothing to show, and the window closes when it completes. Errors go to the
		/// handler at the end of the call.
		/// </summary>
		private void ImpressionFacture(string Motif, string choixNoMembre, bool haveToChangeFact, string nomMembre, string addr1, string addr2, string addr3, string ville, string codePostal, string pays, string raisonsociale, string NAF, string siret, string tva_intra, bool facturette = false)
		{
			VReporter.LoadPrintEnvAndLaunch(this,
				delegate(ContexteMetier ctx)
				{
					// "0" counts as no member. ModifDebit sets that value through FixeValeur when
					// the existing invoice has no member.
					if (choixNoMembre != null && choixNoMembre != "" && choixNoMembre != "0")
					{
						if (haveToChangeFact)
						{
							// The invoice is reopened for editing by its number, then every
							// address field is overwritten and saved. Convert.ToInt64 requires the
							// member choice to be numeric.
							_MetierFacture = MetierFacture.ModifyFromNoFacture(ctx, _MetierFacture.GetFactureNoFacture().ToString());
							_MetierFacture.SetFactureNoMembre(Convert.ToInt64(choixNoMembre));
							_MetierFacture.SetFactureAcNom(nomMembre);
							_MetierFacture.SetFactureAcAddr1(addr1);
							_MetierFacture.SetFactureAcAddr2(addr2);
							_MetierFacture.SetFactureAcAddr3(addr3);
							_MetierFacture.SetFactureAcVille(ville);
							_MetierFacture.SetFactureAcCodePoste(codePostal);
							_MetierFacture.SetFactureAcPays(pays);
							_MetierFacture.SetFactureAcRaisonSociale(raisonsociale);
							_MetierFacture.SetFactureAcCodeNaf(NAF);
							_MetierFacture.SetFactureAcSiret(siret);
							_MetierFacture.SetFactureAcTvaintra(tva_intra);
							_MetierFacture.Sauvegarde(ctx, true);
						}
						else
						{
							// Creation with a member passes the sale's line number as a string, or
							// null when it has none, together with the due date and all address
							// fields.
							_MetierFacture = MetierFacture.CreateOrFacture(ctx, _MetierDebit.GetLigVteNoLigVte().HasValue ? _MetierDebit.GetLigVteNoLigVte().GetValueOrDefault().ToString() : null, true, avDate1.Date, choixNoMembre, nomMembre,
								addr1, addr2, addr3, ville, codePostal, pays,
								raisonsociale, NAF, siret, tva_intra);
						}
					}
					else
					{
						// Same overwrite without a member number; this branch also writes the due
						// date from avDate1.
						if (haveToChangeFact)
						{
							_MetierFacture = MetierFacture.ModifyFromNoFacture(ctx, _MetierFacture.GetFactureNoFacture().ToString());
							_MetierFacture.SetFactureAcNom(nomMembre);
							_MetierFacture.SetFactureAcAddr1(addr1);
							_MetierFacture.SetFactureAcAddr2(addr2);
							_MetierFacture.SetFactureAcAddr3(addr3);
							_MetierFacture.SetFactureAcVille(ville);
							_MetierFacture.SetFactureAcCodePoste(codePostal);
							_MetierFacture.SetFactureAcPays(pays);
							_MetierFacture.SetFactureAcRaisonSociale(raisonsociale);
							_MetierFacture.SetFactureAcCodeNaf(NAF);
							_MetierFacture.SetFactureAcSiret(siret);
							_MetierFacture.SetFactureAcTvaintra(tva_intra);
							_MetierFacture.SetFactureDateExigibilite(avDate1.Date);
							_MetierFacture.Sauvegarde(ctx, true);
						}
						else
						{
							// Overload without a member: the due date comes right after the line
							// number, and the boolean flag is passed last.
							_MetierFacture = MetierFacture.CreateOrFacture(ctx, _MetierDebit.GetLigVteNoLigVte().HasValue ? _MetierDebit.GetLigVteNoLigVte().GetValueOrDefault().ToString() : null, avDate1.Date, nomMembre, addr1, addr2, addr3, ville, codePostal, pays, raisonsociale, NAF,
								siret, tva_intra, true);
						}
					}

					// A null invoice raises the error id that the handler below turns into a user
					// message.
					if (_MetierFacture != null)
					{
						if (facturette)
						{
							// Nothing to preview: the slip is printed and the window stays open.
							ParamIDirect.OptionIDirect.PortFacturette.PrintFacturette(ctx, _MetierDebit, _MetierFacture);
							return null;
						}
						// GetFacturesReports sets unpaid through ref. An unpaid invoice, isolated
						// mode or school mode marks every page with the "SPECIMEN" watermark.
						bool unpaid = false;
						var FCustRep = MetierFacture.GetFacturesReports(ctx, new string[] {_MetierFacture.GetFactureNoFacture().ToString()}, ref unpaid, Motif);

						if (FCustRep != null && FCustRep.Length > 0)
						{
							CustomReportFormater formater = new CustomReportFormater(ctx.IsolatedMode || ctx.ModeEcoleCaisse || unpaid, "SPECIMEN");
							foreach (CustomReport report in FCustRep)
								report.RenderInto(ctx, formater);
							return formater;
						}
					}
					else
						throw new FENBEZO_Exception(16777378);

					// Reached when no report was produced; null means nothing is previewed.
					return null;
				},
				() => { Close(); },
				e2 =>
				{
					// Returning true marks only that id as handled after showing the message; any
					// other error returns false and is not handled here.
					FENBEZO_Exception ue = e2 as FENBEZO_Exception;
					if (ue != null && ue.UError.IdErr == 16777378)
					{
						MessageBox.Show(this, LoadPack.Translate("Impossible de générer une facture pour une vente sans article, sans adresse complétée, ou annulée !"), LoadPack.Translate("Erreur"));
						return true;
					}
					return false;
				}
			);
		}

		/// <summary>
		/// Returns true at once when postal code, city, country (ChoixNo &gt; 0) and name are all
		/// filled. Otherwise it raises a hotspot on the first missing field. For example, with no
		/// member, a company name and an empty VAT field, the hotspot lands on vTextBoxTVA.
		/// </summary>
		private bool ForceMembreOk()
		{
			// With a member chosen, an incomplete address gets one generic message on the member
			// search instead of per-field hotspots.
			if (avRechMembre.Choix != null && avRechMembre.Choix != "")
			{
				if (vTextBoxCodePostal.Text != "" && vTextBoxVille.Text != "" && avRechFilePays.ChoixNo > 0 && vTextBoxNomClient.Text != "")
					return true;
				else
				{
					new VCtrlHotSpot(avRechMembre, LoadPack.Translate("Informations manquantes"), LoadPack.Translate("Adresse du client incomplète, veuillez compléter l'adresse du client avant de continuer !"),
						AvForm.HotSpot.VCtrlHotSpotMode.OK);
					return false;
				}
			}
			else
			{
				if (vTextBoxCodePostal.Text != "" && vTextBoxVille.Text != "" && avRechFilePays.ChoixNo > 0 && vTextBoxNomClient.Text != "")
					return true;
				else
				{
					if (avRechMembre.Choix == null || avRechMembre.Choix == "")
					{
						// Without a member, either a name or a company name is required.
						if (vTextBoxNomClient.Text.Trim() == "" && vRaisonSociale.Text.Trim() == "")
						{
							new VCtrlHotSpot(vTextBoxNomClient, 150994945);
							return false;
						}
						// A company name makes the VAT number and the first address line
						// mandatory, checked before the postal fields.
						if (vRaisonSociale.Text.Trim() != "")
						{
							if (vTextBoxTVA.Text == "")
							{
								new VCtrlHotSpot(vTextBoxTVA, 150995098);
								return false;
							}
							if (vTextBoxAddr1.Text == "")
							{
								new VCtrlHotSpot(vTextBoxAddr1, 150995098);
								return false;
							}
						}
						if (vTextBoxCodePostal.Text == "")
						{
							new VCtrlHotSpot(vTextBoxCodePostal, 150994945);
							return false;
						}
						if (vTextBoxVille.Text == "")
						{
							new VCtrlHotSpot(vTextBoxVille, 150994945);
							return false;
						}
						if (avRechFilePays.ChoixNo <= 0)
						{
							new VCtrlHotSpot(avRechFilePays, 150994945);
							return false;
						}
					}
					else
					{
						new VCtrlHotSpot(avRechMembre, LoadPack.Translate("Informations manquantes"), LoadPack.Translate("Adresse du client incomplète, veuillez compléter l'adresse du client avant de continuer !"),
							AvForm.HotSpot.VCtrlHotSpotMode.OK);
						return false;
					}
				}
			}

			// Reached, for example, with a company name, an empty client name and all other
			// required fields filled, since the empty name fails the first full check.
			return true;
		}

		/// <summary>
		/// Needs _MetierFacture to be non-null and returns true at the first difference between the
		/// form and the saved invoice. Plain string inequality is used, so a null value from a
		/// getter against an empty text box also counts as a change.
		/// </summary>
		private bool CheckForFactModifs()
		{
			if (avRechMembre.Choix != null && avRechMembre.Choix != "")
			{
				// The member is compared only when the search holds a text choice. An invoice with
				// no member changes when a member is picked; one with a member changes when the
				// choice is cleared or differs.
				if (_MetierFacture.GetFactureNoMembre() == null)
				{
					if (avRechMembre.ChoixNo > 0)
						return true;
				}
				else
				{
					if (avRechMembre.ChoixNo <= 0)
						return true;
					else if (avRechMembre.Choix != _MetierFacture.GetFactureNoMembre().ToString())
						return true;
				}
			}
			if (vTextBoxAddr1.Text != _MetierFacture.GetFactureAcAddr1())
				return true;
			if (vTextBoxAddr2.Text != _MetierFacture.GetFactureAcAddr2())
				return true;
			if (vTextBoxAddr3.Text != _MetierFacture.GetFactureAcAddr3())
				return true;
			if (vTextBoxCodePostal.Text != _MetierFacture.GetFactureAcCodePoste())
				return true;
			if (vTextBoxVille.Text != _MetierFacture.GetFactureAcVille())
				return true;
			if (avRechFilePays.Choix != _MetierFacture.GetFactureAcPays())
				return true;
			if (vTextBoxNomClient.Text != _MetierFacture.GetFactureAcNom())
				return true;
			if (vRaisonSociale.Text != _MetierFacture.GetFactureAcRaisonSociale())
				return true;
			if (vTextBoxNAF.Text != _MetierFacture.GetFactureAcCodeNaf())
				return true;
			if (vTextBoxSiret.Text != _MetierFacture.GetFactureAcSiret())
				return true;
			if (vTextBoxTVA.Text != _MetierFacture.GetFactureAcTvaintra())
				return true;

			return false;
		}

		/// <summary>
		/// Puts the client block back to a no-member state: the address search is filtered on
		/// member 0, all text fields are emptied and the country returns to the user's default.
		/// </summary>
		private void ClearMembre()
		{
			_MembreOk = false;
			avRechMembre.ResetObject();
			avRechercheAddrCli.ResetObject();
			FixedAdresse(0);

			vTextBoxNomClient.Text = "";

			vTextBoxAddr1.Text = "";
			vTextBoxAddr2.Text = "";
			vTextBoxAddr3.Text = "";

			vTextBoxCodePostal.Text = "";
			vTextBoxVille.Text = "";

			vRaisonSociale.Text = "";
			vTextBoxNAF.Text = "";
			vTextBoxSiret.Text = "";
			vTextBoxTVA.Text = "";

			avRechFilePays.Choix = Parametre.CurrentUser.Params.LocalComportement.PaysDefaut;
		}

		/// <summary>
		/// The country default is set before actionAffichage. With a sale passed in, its number
		/// becomes the code and both the code box and the search button are locked.
		/// </summary>
		private void UtilitaireCaisse_Load(object sender, EventArgs e)
		{
			avRechFilePays.Choix = Parametre.CurrentUser.Params.LocalComportement.PaysDefaut;
			actionAffichage();

			Int64 code = 0;

			if (_MetierDebit != null)
			{
				code = _MetierDebit.GetLigVteNDebit().Value;
				vCode.Enabled = vRechercheDebit.Enabled = false;
			}

			var owner = this.FindForm();
			SGBDM.Action(owner, c =>
			{
				if (code == 0)
					code = _MetierJourneeVente.CalculMaxDebit(c) - 16384;
			}, t =>
			{
				// Validated is not raised by setting Value, so the handler is called directly. It
				// reloads only when the code differs from the loaded sale.
				vCode.Value = code;
				vCode_Validated(vCode, EventArgs.Empty);
			}, null);
		}

		private void avAction_SelectedIndexChanged(object sender, EventArgs e)
		{
			actionAffichage();
		}

		/// <summary>
		/// The cancel button is hidden first and shown again only for the Facture action with an
		/// existing invoice not under modification, and only when the user holds the cancel right.
		/// The member search is enabled only for Facture while no member is attached and an invoice
		/// is new or being modified; every other action, Facturette included, disables it.
		/// </summary>
		private void actionAffichage()
		{
			vButtonCancelFact.Visible = false;

			switch ((ActionF8)avAction.SelectedItem)
			{
				case ActionF8.Ticket:
					avRechMembre.Enabled = false;
					break;

				case ActionF8.Facture:
					if (_MetierFacture == null || (_ModifFact && _MetierFacture != null))
					{
						if (_MembreOk == false)
						{
							avRechMembre.Enabled = true;
						}
						else
						{
							avRechMembre.Enabled = false;
						}
					}
					else
					{
						avRechMembre.Enabled = false;

						if (SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Droit_Annule_Facture))
						{
							vButtonCancelFact.Visible = true;
						}
					}
					break;

				case ActionF8.BonReception:
					avRechMembre.Enabled = false;
					break;

				default:
					avRechMembre.Enabled = false;
					break;
			}
			avRechMembreLabel.Enabled = avRechMembre.Enabled;
		}

		/// <summary>
		/// The sale is loaded by code and its invoice number is looked up from its line number,
		/// where an empty string means no invoice. The fields are committed on completion only when
		/// a sale was found, so an unknown code keeps the previous sale and invoice.
		/// </summary>
		private void vCode_Validated(object sender, EventArgs e)
		{
			if (_MetierDebit == null || _MetierDebit.GetLigVteNDebit() != vCode.Value)
			{
				Int64 code = vCode.Value;
				MetierDebit temp_metierdebit = null;
				MetierFacture temp_metierfacture = null;
				var owner = this.FindForm();
				SGBDM.Action(owner, c =>
					{
						temp_metierdebit = _MetierJourneeVente.LoadNDebit(c, code);
						if (temp_metierdebit != null)
						{
							string NoFacture = piu_GestionStock.Metier.Mouvement.MetierFacture.GetNoFactureFromLigVte(c, temp_metierdebit.GetLigVteNoLigVte().HasValue ? temp_metierdebit.GetLigVteNoLigVte().GetValueOrDefault().ToString() : null, true);
							if (NoFacture != "")
								temp_metierfacture = MetierFacture.LoadFromNoFacture(c, NoFacture);
							else
								temp_metierfacture = null;
						}
					},
					t =>
					{
						if (temp_metierdebit != null)
						{
							_ModifFact = false;
							_MetierDebit = temp_metierdebit;
							_MetierFacture = temp_metierfacture;
							// A cancelled sale keeps its invoice visible but disables the cancel
							// button.
							if (_MetierDebit.GetLigVteAnnulation())
								vButtonCancelFact.Enabled = false;
							else
								vButtonCancelFact.Enabled = true;
							ModifDebit();
						}
					},
					null);
			}
		}

		/// <summary>
		/// Fills the client block from the loaded sale: member data first, then the invoice's saved
		/// address, which replaces the member values. With no sale, the block is cleared.
		/// </summary>
		private void ModifDebit()
		{
			vButtonCancelFact.Visible = false;

			if (_MetierDebit != null)
			{
				if (_MetierDebit.IsCreation() == false)
					vCode.Value = System.Convert.ToInt64(_MetierDebit.GetLigVteNDebit());

				//Mise a jour de la partie client
				if (_MetierDebit.IsMembre())
				{
					_MembreOk = true;
					avRechMembre.NextGenChoix = _MetierDebit.MetierCarteClient.GetCarteClientNoMembre();
					// Builds "NAME Firstname": the surname in upper case and the first name
					// through UcFirst.
					vTextBoxNomClient.Text = _MetierDebit.MetierCarteClient.GetMembreNom().ToUpper() + " " + TemplateObjet.API.FormatString.UcFirst(_MetierDebit.MetierCarteClient.GetMembrePrenom());
					vRaisonSociale.Text = _MetierDebit.MetierCarteClient.GetMembreRaisonSocial();
					long noMembre = _MetierDebit.MetierCarteClient.GetCarteClientNoMembre().Value;
					FixedAdresse(noMembre);
				}
				else
					ClearMembre();

				//Recherche du client de type Facture...
				if (_MetierFacture != null)
				{
					// The cancel right also enables the address picker for a member sale.
					// ChangeMembreUi(false) below does not disable it, because it only ever
					// enables the picker.
					if ((ActionF8)avAction.SelectedItem == ActionF8.Facture || (ActionF8)avAction.SelectedItem == ActionF8.Facturette)
					{
						if (SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Droit_Annule_Facture))
						{
							vButtonCancelFact.Visible = true;

							if (_MembreOk == true)
								avRechercheAddrCli.Enabled = true;
						}
					}

					avRechMembre.Enabled = false;
					vTextBoxAddr1.Text = _MetierFacture.GetFactureAcAddr1();
					vTextBoxAddr2.Text = _MetierFacture.GetFactureAcAddr2();
					vTextBoxAddr3.Text = _MetierFacture.GetFactureAcAddr3();
					vRaisonSociale.Text = _MetierFacture.GetFactureAcRaisonSociale();
					vTextBoxNAF.Text = _MetierFacture.GetFactureAcCodeNaf();
					vTextBoxSiret.Text = _MetierFacture.GetFactureAcSiret();
					vTextBoxTVA.Text = _MetierFacture.GetFactureAcTvaintra();
					vTextBoxCodePostal.Text = _MetierFacture.GetFactureAcCodePoste();
					vTextBoxVille.Text = _MetierFacture.GetFactureAcVille();
					vTextBoxNomClient.Text = _MetierFacture.GetFactureAcNom();
					// The country is fixed under id "0" with the saved text, since the invoice
					// stores the country as text.
					avRechFilePays.FixeValeur("0", _MetierFacture.GetFactureAcPays());
					avRechFilePays.InitText(_MetierFacture.GetFactureAcPays());

					var no_membre = _MetierFacture.GetFactureNoMembre();
					if (no_membre != null)
					{
						avRechMembre.FixeValeur(((long)no_membre).ToString(), _MetierFacture.GetFactureAcNom());
						FixedAdresse((long)no_membre);
					}
					else
					{
						FixedAdresse(0);
						avRechMembre.FixeValeur("0", _MetierFacture.GetFactureAcNom());
					}

					try
					{
						// A due date that cannot be read falls back to DateTime.MinValue; the date
						// stays locked for an existing invoice.
						avDate1.Date = _MetierFacture.GetFactureDateExigibilite();
					}
					catch
					{
						avDate1.Date = DateTime.MinValue;
					}
					avDate1.Enabled = false;

					ChangeMembreUi(false);
				}
				else //Recherche du client de type Ventes...
				{
					// The due date is the sale date plus the FactDebitDelay setting in days. For
					// example, a delay of 30 on day D gives D+30. When RechercherReg("ec") finds
					// nothing, the date is today and locked.
					DateTime NextDate = _MetierJourneeVente.GetEntVteDateVte().AddDays(Parametre.CurrentUser.Params.GetInt32("FactDebitDelay"));
					if (_MetierDebit.RechercherReg("ec") == null)
					{
						NextDate = DateTime.Now;
						avDate1.Enabled = false;
					}
					else
						avDate1.Enabled = true;

					avDate1.Date = NextDate;

					// A non-member sale gets free entry and the member search; a member sale keeps
					// its member data read-only.
					if (!_MetierDebit.IsMembre())
					{
						avRechMembre.Enabled = true;
						ChangeMembreUi(true);
					}
					else
					{
						avRechMembre.Enabled = false;
						ChangeMembreUi(false);
					}
				}
			}
			else
				ClearMembre();
		}

		/// <summary>
		/// SendKeys.Flush processes pending keystrokes before the list opens. The pick loads the
		/// sale by line number rather than by code, and the state is assigned even when the load
		/// returns null, in which case ModifDebit clears the client block.
		/// </summary>
		private void vRechercheDebit_Click(object sender, System.EventArgs e)
		{
			SendKeys.Flush();
			ListeDebitAttenteNF525 ListeDebitAttente = new ListeDebitAttenteNF525(_MetierJourneeVente, false);
			ListeDebitAttente.ApresParentReactive += delegate(object s, EventArgs arg)
			{
				if (ListeDebitAttente.No_LigVte != null)
				{
					ClearMembre();
					Int64 code = vCode.Value;
					MetierDebit temp_metierdebit = null;
					MetierFacture temp_metierfacture = null;
					SGBDM.Action(this.FindForm(), c =>
						{
							temp_metierdebit = _MetierJourneeVente.LoadDebit(c, Convert.ToInt64(ListeDebitAttente.No_LigVte));
							if (temp_metierdebit != null)
							{
								string NoFacture = piu_GestionStock.Metier.Mouvement.MetierFacture.GetNoFactureFromLigVte(c, temp_metierdebit.GetLigVteNoLigVte().HasValue ? temp_metierdebit.GetLigVteNoLigVte().GetValueOrDefault().ToString() : null, true);
								if (NoFacture != "")
									temp_metierfacture = MetierFacture.LoadFromNoFacture(c, NoFacture);
								else
									temp_metierfacture = null;
							}
						},
						t =>
						{
							_ModifFact = false;
							_MetierDebit = temp_metierdebit;
							_MetierFacture = temp_metierfacture;
							ModifDebit();
		                },
						null
					);
				}
			};

			ListeDebitAttente.ShowOwned(this.FindForm());
		}

		/// <summary>
		/// Manual mode enables every text field and disables the address picker. Locked mode
		/// disables the fields and enables the picker only when an invoice will be created or is
		/// being modified.
		/// </summary>
		private void ChangeMembreUi(bool Manual)
		{
			if (Manual)
			{
				avRechercheAddrCli.Enabled = false;

				vTextBoxNomClient.Enabled = true;
				vTextBoxAddr1.Enabled = true;
				vTextBoxAddr2.Enabled = true;
				vTextBoxAddr3.Enabled = true;
				vTextBoxCodePostal.Enabled = true;
				vTextBoxVille.Enabled = true;
				vRaisonSociale.Enabled = true;
				vTextBoxNAF.Enabled = true;
				vTextBoxSiret.Enabled = true;
				vTextBoxTVA.Enabled = true;
				avRechFilePays.Enabled = true;
			}
			else
			{
				if (_MetierFacture == null || (_ModifFact && _MetierFacture != null))
					avRechercheAddrCli.Enabled = true;

				vTextBoxNomClient.Enabled = false;
				vTextBoxAddr1.Enabled = false;
				vTextBoxAddr2.Enabled = false;
				vTextBoxAddr3.Enabled = false;
				vTextBoxCodePostal.Enabled = false;
				vTextBoxVille.Enabled = false;
				vRaisonSociale.Enabled = false;
				avRechFilePays.Enabled = false;
				vTextBoxNAF.Enabled = false;
				vTextBoxSiret.Enabled = false;
				vTextBoxTVA.Enabled = false;
			}
		}

		/// <summary>
		/// Restricts the address search to the member's own addresses and to its family's address.
		/// 0 is used when there is no member. The value is a long, so only digits are formatted
		/// into the SQL.
		/// </summary>
		private void FixedAdresse(long no_membre)
		{
			avRechercheAddrCli.Filtre = no_membre;
			avRechercheAddrCli.SqlAddTable = "adresses LEFT JOIN pays USING(no_pays)";
			avRechercheAddrCli.SqlAddWhere = string.Format("(adresses.no_membre = {0}) OR adresses.no_adresses in (SELECT no_adresses FROM familleclient LEFT JOIN membre USING(no_familleclient) WHERE no_membre = {0})", no_membre);
			avRechercheAddrCli.SQLAddCondition = string.Format("AND ((adresses.no_membre = {0}) OR adresses.no_adresses in (SELECT no_adresses FROM familleclient LEFT JOIN membre USING(no_familleclient) WHERE no_membre = {0}))", no_membre);
		}

		/// <summary>
		/// A nonzero ChoixNo locks the fields and fetches, on the worker side, the family address
		/// number and the client record. The completion then preselects that address and fills NAF,
		/// SIRET, VAT and company name. Zero clears the cached names and switches to manual entry.
		/// </summary>
		private void avRechMembre_DataValidated(object sender, EventArgs e)
		{
			if (avRechMembre.ChoixNo != 0)
			{
				ChangeMembreUi(false);
				long no_membre = avRechMembre.ChoixNo;
				string nomclient = avRechMembre.vSaisieText.Text;
				_NomClient = nomclient;
				vTextBoxNomClient.Text = nomclient;
				FixedAdresse(no_membre);

				long no_adrresse = 0;
				MetierClient tmdt = null;

				SGBDM.Action(this.FindForm(), c =>
					{
						no_adrresse = (Int64)c.SQLReader(string.Format("SELECT no_adresses FROM familleclient LEFT JOIN membre USING(no_familleclient) WHERE no_membre = {0}", no_membre));
						tmdt = MetierClient.LoadFromClient(c, no_membre);
					},
					t =>
					{
						avRechercheAddrCli.ResetObject();
						avRechercheAddrCli.ChoixNo = no_adrresse;

						vTextBoxNAF.Text = tmdt.GetMembreNAF();
						vTextBoxSiret.Text = tmdt.GetMembreSIRET();
						vTextBoxTVA.Text = tmdt.GetMembreTVAIntra();
						vRaisonSociale.Text = tmdt.GetMembreRaisonSocial();
						_NomRaison = tmdt.GetMembreRaisonSocial();
					},
					null);
			}
			else
			{
				_NomClient = "";
				_NomRaison = "";
				ChangeMembreUi(true);
			}
		}

		/// <summary>
		/// Ignored for an existing invoice that is not being modified. The address is loaded in the
		/// background and, only when no error occurs, copied into the fields; name and company name
		/// are restored from the cached values.
		/// </summary>
		private void avRechercheAddrCli_DataValidated(object sender, EventArgs e)
		{
			if (avRechercheAddrCli.ChoixNo != 0)
			{
				if (_MetierFacture == null || (_ModifFact && _MetierFacture != null))
				{
					MetierAdresses MetierTemp = null;
					string noAddr = avRechercheAddrCli.Choix;
					new Traitment()
						.OnDo(delegate(Traitment source, ProgressStats stats)
						{
							ContexteFrontEnd ctx = new ContexteFrontEnd(source);
							MetierTemp = MetierAdresses.LoadFromAdresses(ctx, Convert.ToInt64(noAddr));
						})
						.OnEnd(delegate(Traitment Source, Exception Error, ref bool Handled)
						{
							if (Error == null)
							{
								vTextBoxNomClient.Text = _NomClient;
								vRaisonSociale.Text = _NomRaison;
								vTextBoxAddr1.Text = MetierTemp.GetAdressesAdresse1();
								vTextBoxAddr2.Text = MetierTemp.GetAdressesAdresse2();
								vTextBoxAddr3.Text = MetierTemp.GetAdressesAdresse3();
								vTextBoxCodePostal.Text = MetierTemp.GetAdressesCodePostal();
								vTextBoxVille.Text = MetierTemp.GetAdressesVille();
								avRechFilePays.ChoixNo = (long)MetierTemp.GetAdressesNoPays();
							}
						}).BeginExecute(this.FindForm());
				}
			}
		}

		/// <summary>
		/// A selected member locks the fields. Clearing the member reopens manual entry only when
		/// the sale has no invoice.
		/// </summary>
		private void avRechMembre_DataChanged(object sender, EventArgs e)
		{
			if (avRechMembre.IsSelect())
			{
				ChangeMembreUi(false);
			}
			else
			{
				if (_MetierFacture == null)
				{
					ChangeMembreUi(true);
				}
			}
		}

		/// <summary>
		/// Enters modification mode. The text fields become editable only when the sale has no
		/// member; otherwise they stay locked and only the address picker opens.
		/// </summary>
		private void vButtonTemplateModifyFact_Click(object sender, EventArgs e)
		{
			_ModifFact = true;
			actionAffichage();
			ChangeMembreUi(!_MembreOk);
		}

		/// <summary>
		/// The invoice is reopened for editing, cancelled and its number kept, and _MetierFacture
		/// is cleared on the worker side. On success, the cancelled invoice's reports are printed
		/// and the display is refreshed, which reopens the member search for a new invoice.
		/// </summary>
		private void vButtonCancelFact_Click(object sender, EventArgs e)
		{
			string noCancelFact = "";
			new Traitment()
				.OnDo(delegate(Traitment source, ProgressStats stats)
				{
					ContexteFrontEnd ctx = new ContexteFrontEnd(source);
					MetierFacture FMetierTemp = piu_GestionStock.Metier.Mouvement.MetierFacture.ModifyFromNoFacture(ctx, _MetierFacture.GetFactureNoFacture().ToString());
					FMetierTemp.AnnulationFacture(ctx, true);
					noCancelFact = FMetierTemp.GetFactureNoFacture().ToString();
					_MetierFacture = null;
				})
				.OnEnd(delegate(Traitment source, System.Exception error, ref bool errorHandled)
				{
					if (error == null)
					{
						if (noCancelFact != "")
						{
							VReporter.LoadPrintEnvAndLaunch(this,
								delegate(ContexteMetier ctx)
								{
									bool unpaid = false;
									var FCustRep = MetierFacture.GetFacturesReports(ctx, new string[] { noCancelFact }, ref unpaid, "");

									if (FCustRep != null && FCustRep.Length > 0)
									{
										CustomReportFormater formater = new CustomReportFormater(ctx.IsolatedMode || ctx.ModeEcoleCaisse || unpaid, "SPECIMEN");
										foreach (CustomReport report in FCustRep)
											report.RenderInto(ctx, formater);
										return formater;
									}
									return null;
								},
								null,
								null
							);
							actionAffichage();
						}
					}
				})
				.BeginExecute(this.FindForm());
		}

		/// <summary>
		/// Disposes the designer container before the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. OK is the accept button and also the double-click action of avAction;
		/// Cancel is the cancel button; the address picker starts disabled until a member or modify
		/// mode enables it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vLabel1 = new VegaControl.VLabel();
			this.vLabel2 = new VegaControl.VLabel();
			this.vAnnule = new VegaControl.Templates.VButtonTemplate();
			this.vOk = new VegaControl.Templates.VButtonTemplate();
			this.vGroupBox1 = new VegaControl.VGroupBox();
			this.label7 = new System.Windows.Forms.Label();
			this.vTextBoxTVA = new VegaControl.VTextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.vTextBoxSiret = new VegaControl.VTextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.vTextBoxNAF = new VegaControl.VTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.vRaisonSociale = new VegaControl.VTextBox();
			this.labelVille = new System.Windows.Forms.Label();
			this.labelCodePostal = new System.Windows.Forms.Label();
			this.vTextBoxVille = new VegaControl.VTextBox();
			this.vTextBoxCodePostal = new VegaControl.VTextBox();
			this.labelAddrCli = new System.Windows.Forms.Label();
			this.avRechercheAddrCli = new AvTextBox.AvRecherche();
			this.browseColumnHeaderLibAddr = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderAddr1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderAddr2 = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderAddr3 = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderCodePostal = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderVille = new Browse.BrowseColumnHeader();
			this.browseColumnHeaderPays = new Browse.BrowseColumnHeader();
			this.labelPays = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.labelCli = new System.Windows.Forms.Label();
			this.avRechFilePays = new AvTextBox.AvRechFile();
			this.vTextBoxNomClient = new VegaControl.VTextBox();
			this.vTextBoxAddr3 = new VegaControl.VTextBox();
			this.vTextBoxAddr2 = new VegaControl.VTextBox();
			this.avRechMembre = new AvTextBox.AvRechFile();
			this.avRechMembreLabel = new System.Windows.Forms.Label();
			this.vRechercheDebit = new VegaControl.VButton();
			this.vCode = new AvControl.ControlCode();
			this.avAction = new AvTextBox.AvListEnum();
			this.vTextBoxAddr1 = new VegaControl.VTextBox();
			this.fAdresses = new LienSGBDM.UIs.FileSchema(this.components);
			this.vMembre = new LienSGBDM.UIs.FileSchema(this.components);
			this.vFamilleClient = new LienSGBDM.UIs.FileSchema(this.components);
			this.vButtonCancelFact = new VegaControl.VButton();
			this.label8 = new System.Windows.Forms.Label();
			this.avDate1 = new ObnoTor.AvDate();
			this.vGroupBox1.SuspendLayout();
			this.SuspendLayout();
			//
			// vLabel1
			//
			this.vLabel1.AutoSize = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(10, 42);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(34, 13);
			this.vLabel1.TabIndex = 3;
			this.vLabel1.Text = "É&diter";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			//
			// vLabel2
			//
			this.vLabel2.AutoSize = true;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(10, 16);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(73, 13);
			this.vLabel2.TabIndex = 0;
			this.vLabel2.Text = "C&ode du débit";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			//
			// vAnnule
			//
			this.vAnnule.ButtonTemplate = ((VegaControl.Templates.VButtonTemplateType)(4));
			this.vAnnule.Location = new System.Drawing.Point(392, 665);
			this.vAnnule.Name = "vAnnule";
			this.vAnnule.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vAnnule, "Ferme la fenêtre");
			this.vAnnule.UseVisualStyleBackColor = true;
			this.vAnnule.Click += new System.EventHandler(this.vAnnule_Click);
			//
			// vOk
			//
			this.vOk.ButtonTemplate = ((VegaControl.Templates.VButtonTemplateType)(0));
			this.vOk.Location = new System.Drawing.Point(311, 665);
			this.vOk.Name = "vOk";
			this.vOk.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
			this.vOk.UseVisualStyleBackColor = true;
			this.vOk.Click += new System.EventHandler(this.vOk_Click);
			//
			// vGroupBox1
			//
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.avDate1);
			this.vGroupBox1.Controls.Add(this.label8);
			this.vGroupBox1.Controls.Add(this.label7);
			this.vGroupBox1.Controls.Add(this.vTextBoxTVA);
			this.vGroupBox1.Controls.Add(this.label6);
			this.vGroupBox1.Controls.Add(this.vTextBoxSiret);
			this.vGroupBox1.Controls.Add(this.label5);
			this.vGroupBox1.Controls.Add(this.vTextBoxNAF);
			this.vGroupBox1.Controls.Add(this.label1);
			this.vGroupBox1.Controls.Add(this.vRaisonSociale);
			this.vGroupBox1.Controls.Add(this.labelVille);
			this.vGroupBox1.Controls.Add(this.labelCodePostal);
			this.vGroupBox1.Controls.Add(this.vTextBoxVille);
			this.vGroupBox1.Controls.Add(this.vTextBoxCodePostal);
			this.vGroupBox1.Controls.Add(this.labelAddrCli);
			this.vGroupBox1.Controls.Add(this.avRechercheAddrCli);
			this.vGroupBox1.Controls.Add(this.labelPays);
			this.vGroupBox1.Controls.Add(this.label4);
			this.vGroupBox1.Controls.Add(this.label3);
			this.vGroupBox1.Controls.Add(this.label2);
			this.vGroupBox1.Controls.Add(this.labelCli);
			this.vGroupBox1.Controls.Add(this.avRechFilePays);
			this.vGroupBox1.Controls.Add(this.vTextBoxNomClient);
			this.vGroupBox1.Controls.Add(this.vTextBoxAddr3);
			this.vGroupBox1.Controls.Add(this.vTextBoxAddr2);
			this.vGroupBox1.Controls.Add(this.avRechMembre);
			this.vGroupBox1.Controls.Add(this.avRechMembreLabel);
			this.vGroupBox1.Controls.Add(this.vRechercheDebit);
			this.vGroupBox1.Controls.Add(this.vCode);
			this.vGroupBox1.Controls.Add(this.vLabel1);
			this.vGroupBox1.Controls.Add(this.avAction);
			this.vGroupBox1.Controls.Add(this.vLabel2);
			this.vGroupBox1.Controls.Add(this.vTextBoxAddr1);
			this.vGroupBox1.Location = new System.Drawing.Point(12, 12);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(455, 647);
			this.vGroupBox1.TabIndex = 0;
			this.vGroupBox1.TabStop = false;
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			//
			// label7
			//
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(10, 543);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(58, 13);
			this.label7.TabIndex = 29;
			this.label7.Text = "TVA Intra :";
			this.vToolTip.SetToolTip(this.label7, "");
			//
			// vTextBoxTVA
			//
			this.vTextBoxTVA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxTVA.ForceColor = false;
			this.vTextBoxTVA.Location = new System.Drawing.Point(114, 540);
			this.vTextBoxTVA.Name = "vTextBoxTVA";
			this.vTextBoxTVA.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxTVA.SupportTransparency = false;
			this.vTextBoxTVA.TabIndex = 30;
			this.vTextBoxTVA.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBoxTVA, "Numéro TVA Intracommunautaire");
			//
			// label6
			//
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(10, 516);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(39, 13);
			this.label6.TabIndex = 27;
			this.label6.Text = "SIRET";
			this.vToolTip.SetToolTip(this.label6, "");
			//
			// vTextBoxSiret
			//
			this.vTextBoxSiret.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxSiret.ForceColor = false;
			this.vTextBoxSiret.Location = new System.Drawing.Point(114, 513);
			this.vTextBoxSiret.Name = "vTextBoxSiret";
			this.vTextBoxSiret.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxSiret.SupportTransparency = false;
			this.vTextBoxSiret.TabIndex = 28;
			this.vTextBoxSiret.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBoxSiret, "");
			//
			// label5
			//
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(10, 487);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(89, 13);
			this.label5.TabIndex = 25;
			this.label5.Text = "Code &NAF (APE):";
			this.vToolTip.SetToolTip(this.label5, "");
			//
			// vTextBoxNAF
			//
			this.vTextBoxNAF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxNAF.ForceColor = false;
			this.vTextBoxNAF.Location = new System.Drawing.Point(114, 484);
			this.vTextBoxNAF.Name = "vTextBoxNAF";
			this.vTextBoxNAF.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxNAF.SupportTransparency = false;
			this.vTextBoxNAF.TabIndex = 26;
			this.vTextBoxNAF.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBoxNAF, "");
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 302);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(78, 13);
			this.label1.TabIndex = 11;
			this.label1.Text = "Raison Sociale";
			this.vToolTip.SetToolTip(this.label1, "");
			//
			// vRaisonSociale
			//
			this.vRaisonSociale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vRaisonSociale.ForceColor = false;
			this.vRaisonSociale.Location = new System.Drawing.Point(114, 299);
			this.vRaisonSociale.Name = "vRaisonSociale";
			this.vRaisonSociale.Size = new System.Drawing.Size(326, 20);
			this.vRaisonSociale.SupportTransparency = false;
			this.vRaisonSociale.TabIndex = 12;
			this.vRaisonSociale.TextInterieur = "Société";
			this.vToolTip.SetToolTip(this.vRaisonSociale, "");
			//
			// labelVille
			//
			this.labelVille.AutoSize = true;
			this.labelVille.Location = new System.Drawing.Point(10, 432);
			this.labelVille.Name = "labelVille";
			this.labelVille.Size = new System.Drawing.Size(26, 13);
			this.labelVille.TabIndex = 21;
			this.labelVille.Text = "Ville";
			this.vToolTip.SetToolTip(this.labelVille, "");
			//
			// labelCodePostal
			//
			this.labelCodePostal.AutoSize = true;
			this.labelCodePostal.Location = new System.Drawing.Point(10, 406);
			this.labelCodePostal.Name = "labelCodePostal";
			this.labelCodePostal.Size = new System.Drawing.Size(63, 13);
			this.labelCodePostal.TabIndex = 19;
			this.labelCodePostal.Text = "Code postal";
			this.vToolTip.SetToolTip(this.labelCodePostal, "");
			//
			// vTextBoxVille
			//
			this.vTextBoxVille.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxVille.ForceColor = false;
			this.vTextBoxVille.Location = new System.Drawing.Point(114, 429);
			this.vTextBoxVille.Name = "vTextBoxVille";
			this.vTextBoxVille.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxVille.SupportTransparency = false;
			this.vTextBoxVille.TabIndex = 22;
			this.vTextBoxVille.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBoxVille, "");
			//
			// vTextBoxCodePostal
			//
			this.vTextBoxCodePostal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxCodePostal.ForceColor = false;
			this.vTextBoxCodePostal.Location = new System.Drawing.Point(114, 403);
			this.vTextBoxCodePostal.Name = "vTextBoxCodePostal";
			this.vTextBoxCodePostal.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxCodePostal.SupportTransparency = false;
			this.vTextBoxCodePostal.TabIndex = 20;
			this.vTextBoxCodePostal.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBoxCodePostal, "");
			//
			// labelAddrCli
			//
			this.labelAddrCli.AutoSize = true;
			this.labelAddrCli.Location = new System.Drawing.Point(10, 250);
			this.labelAddrCli.Name = "labelAddrCli";
			this.labelAddrCli.Size = new System.Drawing.Size(88, 13);
			this.labelAddrCli.TabIndex = 7;
			this.labelAddrCli.Text = "Adresse du client";
			this.vToolTip.SetToolTip(this.labelAddrCli, "");
			//
			// avRechercheAddrCli
			//
			this.avRechercheAddrCli.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avRechercheAddrCli.BackColor = System.Drawing.SystemColors.Control;
			this.avRechercheAddrCli.BaseModifier = "Clients.ManageAdresses, Clients";
			this.avRechercheAddrCli.Champ = "libelle";
			this.avRechercheAddrCli.Champs = "libelle";
			this.avRechercheAddrCli.Columns.AddRange(new Listes.BColumnHeader[] {
				this.browseColumnHeaderLibAddr,
				this.browseColumnHeaderAddr1,
				this.browseColumnHeaderAddr2,
				this.browseColumnHeaderAddr3,
				this.browseColumnHeaderCodePostal,
				this.browseColumnHeaderVille,
				this.browseColumnHeaderPays});
			this.avRechercheAddrCli.Distinct = true;
			this.avRechercheAddrCli.Enabled = false;
			this.avRechercheAddrCli.FormSize = new System.Drawing.Size(0, 0);
			this.avRechercheAddrCli.GuidBrowse = "{4CF55685-5BDC-45FA-B134-DA50D2DA3C04}";
			this.avRechercheAddrCli.IgnoreRef = "";
			this.avRechercheAddrCli.Location = new System.Drawing.Point(114, 246);
			this.avRechercheAddrCli.MaxLength = 0;
			this.avRechercheAddrCli.Name = "avRechercheAddrCli";
			this.avRechercheAddrCli.PreActiveRechereche = false;
			this.avRechercheAddrCli.RefInterne = "no_adresses";
			this.avRechercheAddrCli.Size = new System.Drawing.Size(330, 20);
			this.avRechercheAddrCli.SqlChampDeReference = "no_adresses";
			this.avRechercheAddrCli.TabIndex = 8;
			this.avRechercheAddrCli.Table = "adresses";
			this.avRechercheAddrCli.Titre = "";
			this.vToolTip.SetToolTip(this.avRechercheAddrCli, "");
			this.avRechercheAddrCli.DataValidated += new System.EventHandler(this.avRechercheAddrCli_DataValidated);
			//
			// browseColumnHeaderLibAddr
			//
			this.browseColumnHeaderLibAddr.AutoGt = true;
			this.browseColumnHeaderLibAddr.ChampSQL = "libelle";
			this.browseColumnHeaderLibAddr.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderLibAddr.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderLibAddr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderLibAddr.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderLibAddr.FormatChamp = ((DalvaFen.ColumnCasing)(1));
			this.browseColumnHeaderLibAddr.IconPackImg = null;
			this.browseColumnHeaderLibAddr.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderLibAddr.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderLibAddr.Text = "Libellé";
			this.browseColumnHeaderLibAddr.Width = 90;
			//
			// browseColumnHeaderAddr1
			//
			this.browseColumnHeaderAddr1.AutoGt = true;
			this.browseColumnHeaderAddr1.ChampSQL = "adresse1";
			this.browseColumnHeaderAddr1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr1.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderAddr1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderAddr1.FormatChamp = ((DalvaFen.ColumnCasing)(1));
			this.browseColumnHeaderAddr1.IconPackImg = null;
			this.browseColumnHeaderAddr1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderAddr1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr1.Text = "Adresse 1";
			this.browseColumnHeaderAddr1.Width = 80;
			//
			// browseColumnHeaderAddr2
			//
			this.browseColumnHeaderAddr2.AutoGt = true;
			this.browseColumnHeaderAddr2.ChampSQL = "adresse2";
			this.browseColumnHeaderAddr2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr2.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderAddr2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderAddr2.FormatChamp = ((DalvaFen.ColumnCasing)(1));
			this.browseColumnHeaderAddr2.IconPackImg = null;
			this.browseColumnHeaderAddr2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderAddr2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr2.Text = "Adresse 2";
			this.browseColumnHeaderAddr2.Width = 80;
			//
			// browseColumnHeaderAddr3
			//
			this.browseColumnHeaderAddr3.AutoGt = true;
			this.browseColumnHeaderAddr3.ChampSQL = "adresse3";
			this.browseColumnHeaderAddr3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr3.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderAddr3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderAddr3.FormatChamp = ((DalvaFen.ColumnCasing)(1));
			this.browseColumnHeaderAddr3.IconPackImg = null;
			this.browseColumnHeaderAddr3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderAddr3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderAddr3.Text = "Adresse 3";
			this.browseColumnHeaderAddr3.Width = 80;
			//
			// browseColumnHeaderCodePostal
			//
			this.browseColumnHeaderCodePostal.AutoGt = true;
			this.browseColumnHeaderCodePostal.ChampSQL = "code_postal";
			this.browseColumnHeaderCodePostal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderCodePostal.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderCodePostal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderCodePostal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderCodePostal.FormatChamp = ((DalvaFen.ColumnCasing)(1));
			this.browseColumnHeaderCodePostal.IconPackImg = null;
			this.browseColumnHeaderCodePostal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderCodePostal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderCodePostal.Text = "Code postal";
			this.browseColumnHeaderCodePostal.Width = 50;
			//
			// browseColumnHeaderVille
			//
			this.browseColumnHeaderVille.AutoGt = true;
			this.browseColumnHeaderVille.ChampSQL = "Ville";
			this.browseColumnHeaderVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderVille.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderVille.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderVille.FormatChamp = ((DalvaFen.ColumnCasing)(1));
			this.browseColumnHeaderVille.IconPackImg = null;
			this.browseColumnHeaderVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderVille.Text = "Ville";
			this.browseColumnHeaderVille.Width = 70;
			//
			// browseColumnHeaderPays
			//
			this.browseColumnHeaderPays.AutoGt = true;
			this.browseColumnHeaderPays.ChampSQL = "pays";
			this.browseColumnHeaderPays.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderPays.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeaderPays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderPays.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeaderPays.FormatChamp = ((DalvaFen.ColumnCasing)(2));
			this.browseColumnHeaderPays.IconPackImg = null;
			this.browseColumnHeaderPays.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeaderPays.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeaderPays.Text = "Pays";
			this.browseColumnHeaderPays.Width = 50;
			//
			// labelPays
			//
			this.labelPays.Location = new System.Drawing.Point(10, 455);
			this.labelPays.Name = "labelPays";
			this.labelPays.Size = new System.Drawing.Size(51, 21);
			this.labelPays.TabIndex = 23;
			this.labelPays.Text = "Pays";
			this.labelPays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.labelPays, "");
			//
			// label4
			//
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 380);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 13);
			this.label4.TabIndex = 17;
			this.label4.Text = "Adresse 3";
			this.vToolTip.SetToolTip(this.label4, "");
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(10, 354);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 13);
			this.label3.TabIndex = 15;
			this.label3.Text = "Adresse 2";
			this.vToolTip.SetToolTip(this.label3, "");
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 328);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 13);
			this.label2.TabIndex = 13;
			this.label2.Text = "Adresse 1";
			this.vToolTip.SetToolTip(this.label2, "");
			//
			// labelCli
			//
			this.labelCli.AutoSize = true;
			this.labelCli.Location = new System.Drawing.Point(10, 276);
			this.labelCli.Name = "labelCli";
			this.labelCli.Size = new System.Drawing.Size(33, 13);
			this.labelCli.TabIndex = 9;
			this.labelCli.Text = "Client";
			this.vToolTip.SetToolTip(this.labelCli, "");
			//
			// avRechFilePays
			//
			this.avRechFilePays.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avRechFilePays.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFilePays.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFilePays.IgnoreRef = "";
			this.avRechFilePays.Location = new System.Drawing.Point(114, 455);
			this.avRechFilePays.MaxLength = 0;
			this.avRechFilePays.Name = "avRechFilePays";
			this.avRechFilePays.Size = new System.Drawing.Size(326, 20);
			this.avRechFilePays.TabIndex = 24;
			this.avRechFilePays.TableToUse = ((AvTextBox.AvRechFile.table)(22));
			this.vToolTip.SetToolTip(this.avRechFilePays, "");
			//
			// vTextBoxNomClient
			//
			this.vTextBoxNomClient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxNomClient.ForceColor = false;
			this.vTextBoxNomClient.Location = new System.Drawing.Point(114, 273);
			this.vTextBoxNomClient.Name = "vTextBoxNomClient";
			this.vTextBoxNomClient.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxNomClient.SupportTransparency = false;
			this.vTextBoxNomClient.TabIndex = 10;
			this.vTextBoxNomClient.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vTextBoxNomClient, "");
			//
			// vTextBoxAddr3
			//
			this.vTextBoxAddr3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxAddr3.ForceColor = false;
			this.vTextBoxAddr3.Location = new System.Drawing.Point(114, 377);
			this.vTextBoxAddr3.Name = "vTextBoxAddr3";
			this.vTextBoxAddr3.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxAddr3.SupportTransparency = false;
			this.vTextBoxAddr3.TabIndex = 18;
			this.vTextBoxAddr3.TextInterieur = "Complément d’adresse";
			this.vToolTip.SetToolTip(this.vTextBoxAddr3, "");
			//
			// vTextBoxAddr2
			//
			this.vTextBoxAddr2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxAddr2.ForceColor = false;
			this.vTextBoxAddr2.Location = new System.Drawing.Point(114, 351);
			this.vTextBoxAddr2.Name = "vTextBoxAddr2";
			this.vTextBoxAddr2.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxAddr2.SupportTransparency = false;
			this.vTextBoxAddr2.TabIndex = 16;
			this.vTextBoxAddr2.TextInterieur = "Complément d’adresse";
			this.vToolTip.SetToolTip(this.vTextBoxAddr2, "");
			//
			// avRechMembre
			//
			this.avRechMembre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avRechMembre.BackColor = System.Drawing.SystemColors.Control;
			this.avRechMembre.FormSize = new System.Drawing.Size(0, 0);
			this.avRechMembre.IgnoreRef = "";
			this.avRechMembre.Location = new System.Drawing.Point(114, 219);
			this.avRechMembre.MaxLength = 0;
			this.avRechMembre.Name = "avRechMembre";
			this.avRechMembre.Size = new System.Drawing.Size(330, 20);
			this.avRechMembre.TabIndex = 6;
			this.avRechMembre.TableToUse = ((AvTextBox.AvRechFile.table)(15));
			this.vToolTip.SetToolTip(this.avRechMembre, "");
			this.avRechMembre.DataChanged += new System.EventHandler(this.avRechMembre_DataChanged);
			this.avRechMembre.DataValidated += new System.EventHandler(this.avRechMembre_DataValidated);
			//
			// avRechMembreLabel
			//
			this.avRechMembreLabel.AutoSize = true;
			this.avRechMembreLabel.Location = new System.Drawing.Point(10, 222);
			this.avRechMembreLabel.Name = "avRechMembreLabel";
			this.avRechMembreLabel.Size = new System.Drawing.Size(99, 13);
			this.avRechMembreLabel.TabIndex = 5;
			this.avRechMembreLabel.Text = "Facture au nom de ";
			this.vToolTip.SetToolTip(this.avRechMembreLabel, "");
			//
			// vRechercheDebit
			//
			this.vRechercheDebit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.vRechercheDebit.IconSize = 32;
			this.vRechercheDebit.ImageFromIconPack = null;
			this.vRechercheDebit.Location = new System.Drawing.Point(225, 12);
			this.vRechercheDebit.MultiLineLabel = true;
			this.vRechercheDebit.Name = "vRechercheDebit";
			this.vRechercheDebit.Size = new System.Drawing.Size(20, 20);
			this.vRechercheDebit.TabIndex = 2;
			this.vRechercheDebit.TabStop = false;
			this.vRechercheDebit.Text = "?";
			this.vToolTip.SetToolTip(this.vRechercheDebit, "");
			this.vRechercheDebit.UseVisualStyleBackColor = true;
			this.vRechercheDebit.Click += new System.EventHandler(this.vRechercheDebit_Click);
			//
			// vCode
			//
			this.vCode.ForceColor = false;
			this.vCode.Location = new System.Drawing.Point(114, 13);
			this.vCode.Name = "vCode";
			this.vCode.Size = new System.Drawing.Size(109, 20);
			this.vCode.SupportTransparency = false;
			this.vCode.TabIndex = 1;
			this.vCode.TextInterieur = "";
			this.vToolTip.SetToolTip(this.vCode, "");
			this.vCode.Value = ((long)(0));
			this.vCode.Validated += new System.EventHandler(this.vCode_Validated);
			//
			// avAction
			//
			this.avAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avAction.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.avAction.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.avAction.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.avAction.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.avAction.ColorGrille = System.Drawing.Color.LightGray;
			this.avAction.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
			this.avAction.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.avAction.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
			this.avAction.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.avAction.ColumnMove = false;
			this.avAction.DoubleClic = this.vOk;
			this.avAction.Enumeration = "";
			this.avAction.FenetrePop = false;
			this.avAction.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.avAction.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.avAction.GrillVertical = false;
			this.avAction.HeaderCliquable = false;
			this.avAction.HeaderVisible = false;
			this.avAction.Location = new System.Drawing.Point(114, 39);
			this.avAction.MenuSauve = false;
			this.avAction.Metro = false;
			this.avAction.Name = "avAction";
			this.avAction.SauveColList = false;
			this.avAction.SelectedItem = null;
			this.avAction.Size = new System.Drawing.Size(330, 174);
			this.avAction.TabIndex = 4;
			this.avAction.TailleHeader = 20;
			this.avAction.Tailleligne = 18;
			this.avAction.TailleSupHeader = 22;
			this.vToolTip.SetToolTip(this.avAction, "");
			this.avAction.TreeColumn = null;
			this.avAction.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.avAction_SelectedIndexChanged);
			//
			// vTextBoxAddr1
			//
			this.vTextBoxAddr1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxAddr1.ForceColor = false;
			this.vTextBoxAddr1.Location = new System.Drawing.Point(114, 325);
			this.vTextBoxAddr1.Name = "vTextBoxAddr1";
			this.vTextBoxAddr1.Size = new System.Drawing.Size(326, 20);
			this.vTextBoxAddr1.SupportTransparency = false;
			this.vTextBoxAddr1.TabIndex = 14;
			this.vTextBoxAddr1.TextInterieur = "N° et rue";
			this.vToolTip.SetToolTip(this.vTextBoxAddr1, "");
			//
			// fAdresses
			//
			this.fAdresses.Table = "adresses";
			//
			// vMembre
			//
			this.vMembre.Table = "membre";
			//
			// vFamilleClient
			//
			this.vFamilleClient.Table = "familleclient";
			//
			// vButtonCancelFact
			//
			this.vButtonCancelFact.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonCancelFact.IconSize = 32;
			this.vButtonCancelFact.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonCancelFact.ImageFromIconPack = "Annuler";
			this.vButtonCancelFact.Location = new System.Drawing.Point(12, 665);
			this.vButtonCancelFact.MultiLineLabel = true;
			this.vButtonCancelFact.Name = "vButtonCancelFact";
			this.vButtonCancelFact.Size = new System.Drawing.Size(75, 23);
			this.vButtonCancelFact.TabIndex = 4;
			this.vButtonCancelFact.Text = "Annuler";
			this.vToolTip.SetToolTip(this.vButtonCancelFact, "");
			this.vButtonCancelFact.UseVisualStyleBackColor = true;
			this.vButtonCancelFact.Click += new System.EventHandler(this.vButtonCancelFact_Click);
			//
			// label8
			//
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(10, 578);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(210, 13);
			this.label8.TabIndex = 31;
			this.label8.Text = "Date d'exigence de paiement de la facture";
			this.vToolTip.SetToolTip(this.label8, "");
			//
			// avDate1
			//
			this.avDate1.BackColor = System.Drawing.SystemColors.Control;
			this.avDate1.DateMin = null;
			this.avDate1.Location = new System.Drawing.Point(114, 599);
			this.avDate1.Name = "avDate1";
			this.avDate1.Size = new System.Drawing.Size(326, 21);
			this.avDate1.TabIndex = 32;
			this.vToolTip.SetToolTip(this.avDate1, "");
			//
			// UtilitaireCaisseNF525
			//
			this.AcceptButton = this.vOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vAnnule;
			this.ClientSize = new System.Drawing.Size(479, 700);
			this.Controls.Add(this.vButtonCancelFact);
			this.Controls.Add(this.vGroupBox1);
			this.Controls.Add(this.vOk);
			this.Controls.Add(this.vAnnule);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(368, 570);
			this.Name = "UtilitaireCaisseNF525";
			this.Text = "Utilitaire de caisse";
			this.vToolTip.SetToolTip(this, "");
			this.Load += new System.EventHandler(this.UtilitaireCaisse_Load);
			this.vGroupBox1.ResumeLayout(false);
			this.vGroupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;
		private AvTextBox.AvListEnum avAction;
		private VegaControl.VLabel vLabel1;
		private VegaControl.VLabel vLabel2;
		private VegaControl.Templates.VButtonTemplate vAnnule;
		private VegaControl.Templates.VButtonTemplate vOk;
		private VegaControl.VGroupBox vGroupBox1;
		/// <summary>
		/// Sale code entry; its Validated event loads the matching sale.
		/// </summary>
		private AvControl.ControlCode vCode;
		private LienSGBDM.UIs.FileSchema vFamilleClient;
		private LienSGBDM.UIs.FileSchema vMembre;
		private LienSGBDM.UIs.FileSchema fAdresses;
		private VegaControl.VButton vRechercheDebit;
		private System.Windows.Forms.Label avRechMembreLabel;
		private AvTextBox.AvRechFile avRechMembre;
		private VegaControl.VTextBox vTextBoxAddr3;
		private VegaControl.VTextBox vTextBoxAddr2;
		private VegaControl.VTextBox vTextBoxAddr1;
		private AvTextBox.AvRechFile avRechFilePays;
		private VegaControl.VTextBox vTextBoxNomClient;
		private System.Windows.Forms.Label labelPays;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label labelCli;
		private System.Windows.Forms.Label labelAddrCli;
		/// <summary>
		/// Address picker whose query filter is set by FixedAdresse.
		/// </summary>
		private AvTextBox.AvRecherche avRechercheAddrCli;
		private System.Windows.Forms.Label labelVille;
		private System.Windows.Forms.Label labelCodePostal;
		private VegaControl.VTextBox vTextBoxVille;
		private VegaControl.VTextBox vTextBoxCodePostal;
		private Browse.BrowseColumnHeader browseColumnHeaderLibAddr;
		private Browse.BrowseColumnHeader browseColumnHeaderAddr1;
		private Browse.BrowseColumnHeader browseColumnHeaderAddr2;
		private Browse.BrowseColumnHeader browseColumnHeaderAddr3;
		private Browse.BrowseColumnHeader browseColumnHeaderCodePostal;
		private Browse.BrowseColumnHeader browseColumnHeaderVille;
		private Browse.BrowseColumnHeader browseColumnHeaderPays;
		private VegaControl.VButton vButtonCancelFact;
		private System.Windows.Forms.Label label1;
		private VegaControl.VTextBox vRaisonSociale;
		private System.Windows.Forms.Label label7;
		private VegaControl.VTextBox vTextBoxTVA;
		private System.Windows.Forms.Label label6;
		private VegaControl.VTextBox vTextBoxSiret;
		private System.Windows.Forms.Label label5;
		private VegaControl.VTextBox vTextBoxNAF;
		/// <summary>
		/// Invoice payment due date, locked for an existing invoice.
		/// </summary>
		private ObnoTor.AvDate avDate1;
		private System.Windows.Forms.Label label8;
	}
}
