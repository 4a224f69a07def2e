/*
 * Handles prepaid cards during a sale, and handles the end of a barcode search on the sale window.
 * CartePrePayeeFE checks a card sold as a sale line in Identif and a card presented for use in
 * ControlDuMotDePasse. Results are not returned to the caller; they are reported through the
 * EvValidation, EvErreurDInsertion and EvValidationPassWord events. Any dialog opened on the way
 * raises those events from its ApresParentReactive handler. _FinRechercheCodeBarres reads the
 * search result and either adds the item, asks the user to choose, or marks the search control
 * with an error.
 */
namespace Ventes {
	using System;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;
	
	using ObnoTor;
	using AvControl;
	using AvTextBox;
	using WindowsRcl;
	using TemplateObjet.TemplateRecord;
	using Listes;
	using RepGestionBase;
	using RepMetier;
	using RepClient;
	using RepGestionSQL;
	using DalvaFen;
	using Parametre;
	using Browse;
	using VReport;
	using logger;
	using IOLicence;
	using TemplateObjet.API;
	using LienSGBDM;
	using GestionVteBis;
	using AvSaisie.Lieur;
	using AvSaisie;
	using torbeZo;
	using Clients;
	using Templates;
	using ProtConcert;
	using GestionVte;
	using evroBex;
	using ralrifen_GestionStock;
	using solsaVex;
	using DesignProgress;
	using LectureCodeBarres;
	using piu_GestionStock;
	
	public partial class OVentesNF525 : IOVentesNF525 
	{
		
		/// <summary>
		/// Holds the sale day and exposes events that callers subscribe to before calling Identif
		/// or ControlDuMotDePasse.
		/// </summary>
		public class CartePrePayeeFE 
		{
			#region Instance & IDispose
				/// <summary>
				/// The sale day stored here supplies the sale date passed to the card-info form in
				/// Identif.
				/// </summary>
				public CartePrePayeeFE(MetierJourneeVente MetierJourneeVente)
					{
						_MetierJourneeVente = MetierJourneeVente;
					}					
			#endregion
			#region Properties
				#region DansLeMetier ...
					private MetierJourneeVente _MetierJourneeVente;
				#endregion
			#endregion
			#region Evenements
				#region delegates
				#endregion			
				#region publics
					/// <summary>
					/// Raised when the card-info dialog closes with any result other than OK.
					/// </summary>
					public event System.EventHandler<EventArgsDetVte> EvErreurDInsertion;
					/// <summary>
					/// Raised only when the card in ControlDuMotDePasse passes every check, and
					/// after the password dialog returns OK when a password is set.
					/// </summary>
					public event System.EventHandler<EventArgsCarte> EvValidationPassWord;
					public event System.EventHandler<EventArgsSaisie> EvValidation;
				#endregion
				#region Arguments d'appel
					public class EventArgsDetVte : System.EventArgs
					{
						public readonly MetierDebit.DetVte Detvte;
						public EventArgsDetVte(MetierDebit.DetVte DetVte) {
							this.Detvte = DetVte;
						}
					}
					public class EventArgsSaisie : System.EventArgs
					{
						public readonly MetierDebit.DetVte Detvte;
						public EventArgsSaisie(MetierDebit.DetVte Detvte) 
						{
							this.Detvte = Detvte;
						}
					}
					public class EventArgsCarte : System.EventArgs
					{
						public QueVeuxTu.RetourCarteInterne CarteInterne;
						public EventArgsCarte(QueVeuxTu.RetourCarteInterne CarteInterne) 
						{
							this.CarteInterne = CarteInterne;
						}
					}
				#endregion
			#endregion
			#region Fonctions publiques
				/// <summary>
				/// Returns the value of IsCPCarte unchanged, so callers see 0, 1, -1 or any other
				/// code it yields; only 0 and 1 trigger work here.
				/// </summary>
				public int Identif(MetierDebit.DetVte Detvte, Form Form, string Code, decimal Montant)
				{
					int Retour = Detvte.IsCPCarte();
					switch(Retour)
					{
						case 0: //quit
							// Code 0 shows a store error and raises no event.
							System.Windows.Forms.MessageBox.Show(Form,LoadResources.LoadPack.Translate("Cette carte ne peut pas être vendue dans ce magasin!"),
								LoadResources.LoadPack.Translate("Erreur de saisie"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
							return 0;
						case 1: //OK
							MetierCPCarte MetierCPCarte = Detvte.GetCPCarte();
							// The entered amount and code are written into the card before any
							// dialog, so the info form sees them.
							MetierCPCarte.SetCPCarteValeur(Montant);
							MetierCPCarte.SetCodeCode(Code);
							
							// When the card parameters ask for user details, validation waits for
							// the form; otherwise it is raised at once.
							if(MetierCPCarte.MetierCPParam.IsDonnerUtilisateur)
							{
								SendKeys.Flush();
								VForm Form1 = new GestionVteBis.Cartepaiement.AddInfoCarteNF525(MetierCPCarte, Detvte.MetierDebit,_MetierJourneeVente.GetEntVteDateVte());
								// The outcome is read in this handler, not after ShowOwned, so
								// Identif has already returned 1 when it runs and the caller
								// learns the result only through EvValidation or
								// EvErreurDInsertion.
								Form1.ApresParentReactive += delegate(object sender, EventArgs e) 
								{
									if(((GestionVteBis.Cartepaiement.AddInfoCarteNF525)sender).DialogResult == System.Windows.Forms.DialogResult.OK)
									{
										if(EvValidation != null) EvValidation(this, new EventArgsSaisie(Detvte));
									}
									else 
									{
										if(EvErreurDInsertion != null) EvErreurDInsertion(this, new EventArgsDetVte(Detvte));
									}
								};
								Form1.ShowOwned(Form);
							}
							else
							{
								if(EvValidation != null) EvValidation(this, new EventArgsSaisie(Detvte));
							}
							return 1;
						case -1:
							break;
					}
					return Retour;
				}


				/// <summary>
				/// Uses the MetierJourneeVente argument for store and date, not the stored field.
				/// Checks run in a fixed order and the first failure shows its message and raises
				/// nothing; for example a card with Valeur 0 that is also locked reports only
				/// "vide".
				/// </summary>
				public void ControlDuMotDePasse(Form Form, QueVeuxTu.RetourCarteInterne CarteInterne,MetierJourneeVente MetierJourneeVente)
				{
					string No_MagasinActuel = MetierJourneeVente.GetEntVteNoMagasin().ToString();
					DateTime Date = MetierJourneeVente.GetEntVteDateVte();
					// Starts as rejected and is cleared only when the current store number matches
					// an entry, so an empty No_Magasins list rejects the card.
					bool flag_magasin = true;
					// ce magasin est il présent dans la liste des obligations magasins
					foreach(string No_Magasin in CarteInterne.No_Magasins)
					{
						// Store numbers are compared as strings, so the list entries must use the
						// same text form as ToString of the store number.
						if(No_MagasinActuel == No_Magasin)
						{						
							flag_magasin = false;
							break;
						}
					}
					if(flag_magasin)
					{
						System.Windows.Forms.MessageBox.Show(Form,
							LoadResources.LoadPack.StringFormat("La carte pré-payée n'est pas valable dans ce magasin",new object[] {}),
							LoadResources.LoadPack.Translate("Carte pré-payée ignorée"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					else if(Date<CarteInterne.Date_Depart)
					{
						System.Windows.Forms.MessageBox.Show(Form,
							LoadResources.LoadPack.StringFormat("La carte pré-payée ne sera active qu'à partir du {0:d}", new object[] {CarteInterne.Date_Depart}),
							LoadResources.LoadPack.Translate("Carte pré-payée ignorée"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					else if(Date>CarteInterne.Date_Validite && CarteInterne.Date_Validite != DateTime.MinValue)
					{
						System.Windows.Forms.MessageBox.Show(Form,
							LoadResources.LoadPack.StringFormat("La carte pré-payée n'est plus active depuis le {0:d}", new object[] {CarteInterne.Date_Validite}),
							LoadResources.LoadPack.Translate("Carte pré-payée ignorée"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					else if(CarteInterne.Valeur<=0)
					{
						System.Windows.Forms.MessageBox.Show(Form,
							LoadResources.LoadPack.Translate("La carte pré-payée est vide"),
							LoadResources.LoadPack.Translate("Carte pré-payée ignorée"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					else if(CarteInterne.Verrou)
					{
						System.Windows.Forms.MessageBox.Show(Form,
							LoadResources.LoadPack.Translate("La carte ne peut plus être utilisée"),
							LoadResources.LoadPack.Translate("Carte pré-payée ignorée"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
					else if(CarteInterne.PW != "")
					{
						SendKeys.Flush();
						VForm Form1 = new GestionVteBis.Cartepaiement.EntrePass(CarteInterne.PW);
						Form1.ApresParentReactive += delegate(object sender, EventArgs e) 
						{
							if(((VForm)sender).DialogResult == System.Windows.Forms.DialogResult.OK)
							{
								if(EvValidationPassWord != null) EvValidationPassWord(this, new EventArgsCarte(CarteInterne));
							}
						};
						Form1.ShowOwned(Form);
					}
					else 
					{
						if(EvValidationPassWord != null) EvValidationPassWord(this, new EventArgsCarte(CarteInterne));
					}
				}

				/// <summary>
				/// Lets outside code raise EvValidation for a sale line without going through
				/// Identif.
				/// </summary>
				public void OnEvValidation(MetierDebit.DetVte Detvte) 
				{
					if(EvValidation != null) EvValidation(this, new EventArgsSaisie(Detvte));
				}
			#endregion
		}

		/// <summary>
		/// Runs when the barcode search finishes; on error nothing here runs, and the search
		/// control is left as it was.
		/// </summary>
		private void _FinRechercheCodeBarres(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null)
				{
					QueVeuxTuTA QueVeuxTu2 = (QueVeuxTuTA)Source.ContextReturnData;
					// Several matches open a chooser whose selection is added with the same P100
					// value. The progress window is closed first, and the search text is cleared.
					if (QueVeuxTu2.Informations.Count > 1)
					{
						Ambiguite ambiguite = new Ambiguite(QueVeuxTu2.Informations);
						ambiguite.EventSelect += delegate(object sender, EventArgsSelect e)
							{
								Add(e.Parametre, QueVeuxTu2.P100);
							};
						Source.CloseProgressWindow();
						ambiguite.ShowOwned(_FenetreVente.GetForm());
						_FenetreVente.ValeurRecherche = "";
						return;
					}
					else if (QueVeuxTu2.Informations.Count == 1)
					{
						// A single match is added directly. This path and the previous one return
						// before the search control is re-enabled.
						Add(QueVeuxTu2.Informations[0], QueVeuxTu2.P100);
						return;
					}
					else if (((QueVeuxTu.TAction.QUEVEUTUSELECT | QueVeuxTu.TAction.QUEVEUTUINFO | QueVeuxTu.TAction.QUEVEUTUSUPEXACTE | QueVeuxTu.TAction.QUEVEUTUCREEREF) & QueVeuxTu2.Action) != 0 || QueVeuxTu2.Action == QueVeuxTu.TAction.DEFAUT)
					{
						// With VerifeAlpha off, only a numeric code whose check key is valid
						// reaches _CodeBarresInexistant; other text gets error 150994963.
						if (!Parametre.CurrentUser.Params.LocalComportement.ParamCodeBarres.VerifeAlpha)
						{
							if (FormatString.IsNumeric(QueVeuxTu2.ChampRecherche))
							{
								if (!Ean13.VerificationKey(QueVeuxTu2.ChampRecherche))
								{
									// The key is computed from every character except the last and
									// shown as the expected check digit.
									new VCtrlHotSpot(QueVeuxTu2._Control, new FENBEZO_Error(150994960, Ean13.CalCulKey(QueVeuxTu2.ChampRecherche.Substring(0, QueVeuxTu2.ChampRecherche.Length - 1)).ToString()));
								}
								else
								{
									_CodeBarresInexistant(QueVeuxTu2);
								}
							}
							else
							{
								new VCtrlHotSpot(QueVeuxTu2._Control, new FENBEZO_Error(150994963, QueVeuxTu2.ChampRecherche.ToUpper()));
							}
						}
						else if (FormatString.IsNumeric(QueVeuxTu2.ChampRecherche))
						{
							if (!Ean13.VerificationKey(QueVeuxTu2.ChampRecherche))
							{
								new VCtrlHotSpot(QueVeuxTu2._Control, new FENBEZO_Error(150994960, Ean13.CalCulKey(QueVeuxTu2.ChampRecherche.Substring(0, QueVeuxTu2.ChampRecherche.Length - 1)).ToString()));
							}
							else
							{
								_CodeBarresInexistant(QueVeuxTu2);
							}
						}
						else
						{
							_CodeBarresInexistant(QueVeuxTu2);
						}
					}
					else if (FormatString.IsNumeric(QueVeuxTu2.ChampRecherche))
					{
						if (!Ean13.VerificationKey(QueVeuxTu2.ChampRecherche))
						{
							new VCtrlHotSpot(QueVeuxTu2._Control, new FENBEZO_Error(150994960, Ean13.CalCulKey(QueVeuxTu2.ChampRecherche.Substring(0, QueVeuxTu2.ChampRecherche.Length - 1)).ToString()));
						}
						else
						{
							new VCtrlHotSpot(QueVeuxTu2._Control, new FENBEZO_Error(150994963, QueVeuxTu2.ChampRecherche.ToUpper()));
						}
					}
					else
					{
						new VCtrlHotSpot(QueVeuxTu2._Control, new FENBEZO_Error(150994963, QueVeuxTu2.ChampRecherche.ToUpper()));
					}
					// Gives control back to the search field after any no-match outcome.
					_FenetreVente.ControlRecherche.Enabled = true;
					_FenetreVente.ControlRecherche.Focus();
				}
			}
	}
}
