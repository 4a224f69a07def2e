/*
 * Prints a sale receipt on an Epson ESC/POS ticket printer and builds the store header that other
 * receipts can reuse. Print unpacks its arguments into _Print, which opens the port and then
 * writes the sections in a fixed order: header, sale identifiers, barcode, loyalty card, linked
 * orders, sorted sale lines with group subtotals, totals and payments, VAT breakdown, footer,
 * paper feed and cut. The header comes from one of two CalculBufferEntete overloads, each filling
 * an InfoTicket from the database and turning it into Ligne byte buffers that DebutTicket sends
 * after the printer init commands. _Print sets the _Symbole and _NumberFormatInfo fields before
 * WriteModReg and the price lines read them.
 */
using logger;
using Parametre;
using Port;
using LoadResources;
using piu_EditionsSpec;
using piu_GestionStock.MNomenclature;
using evroBex;
using evroBex.CdeClient;
using DalvaFen;
using DalvaFen.ImportTVA;
using DalvaFen.Monnaies;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using TemplateObjet.API;

namespace ImpressionDirect.Ticket
{
	/// <summary>
	/// Ticket de caisse Epson compatible SEC1/2 TM-T88
	/// </summary>
	public class TicketEpson : TEpson, IEditPort
	{
		#region Constructeurs

		public TicketEpson()
		{
		}

		#endregion

		#region IEditPort Members

		/// <summary>
		/// Expects donnees[0] to be the MetierDebit sale and donnees[1] the boolean "without
		/// prices" flag; a missing element or a value of another type throws before anything is
		/// printed.
		/// </summary>
		public void Print(ContexteMetier ContexteMetier, params object[] donnees)
		{
			// The unboxing cast on donnees[1] throws on null, so callers must always pass an
			// explicit bool.
			_Print(ContexteMetier, (MetierDebit)donnees[0], (bool)donnees[1]);
		}

		/// <summary>
		/// Writes the whole receipt for one sale. With SansPrix set, the price details, group
		/// subtotals, totals, payments and VAT block are skipped, but the item lines, identifiers
		/// and counts are still printed. When the port is not available or the sale is null it
		/// throws; when the port cannot be opened it only logs an audit entry and returns. Any
		/// failure while printing is logged and rethrown, and the port is closed in every case.
		/// </summary>
		private void _Print(ContexteMetier ContexteMetier, MetierDebit MetierDebit, bool SansPrix)
		{
			// Validation happens before the try block, so this exception is neither audited nor
			// followed by Close.
			if (!IsPort() || MetierDebit == null)
				throw new FENBEZO_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

			try
			{

				string impCode = "";

				// Open is inside the try, so the finally block closes the port even after the
				// early return below.
				Open();

				if (!IsOpen())
				{
					// The audit message names the internal sale number and the port type so the
					// missing printout can be traced.
					ContexteMetier.Logs.NF525.Audit150_ImprimanteIndisponible(string.Format("Erreur impression ticket {0} : {1}",
						Signature.FormatNF525DocumentNoInterne(MetierDebit.GetLigVteNoLigVte().Value),
						TypeDePort()), null);
					return;
				}

				#region Entete du ticket, logo, magasin, pays ...
				// The header takes the revision entity and the store number from the sale's day,
				// so it reflects the store data stored with the sale.
				TicketEpson.DebutTicket(ContexteMetier, this, MetierDebit.GetLigVteNoRevEntite(), MetierDebit.MetierJourneeVente.GetEntVteNoMagasin());
				#endregion logo

				if (SansPrix)
				{
					// Clearing the base-class _SSomme string changes how the inherited sum-writing
					// helpers render amounts for this ticket.
					_SSomme = "";
				}

				// Trimmed because WriteModReg uses _Symbole.Length to size the amount columns.
				_Symbole = MetierDebit.MetierJourneeVente.GetSymboleMonnaire().Trim();
				_NumberFormatInfo = MetierDebit.MetierJourneeVente.GetNumberFormatInfo();

				Command(CodePos.FontBNormal);
				SeparateurTiketB();


				#region Caissier, date ...
				impCode = "";
				// impCode ends up as FC for cash-register fees, ANN for cancellations and VTE for
				// every other debit type; only the fee case also prints a title line.
				switch (MetierDebit.GetLigVteTypeDebit())
				{

					case TypeDebit.FraisDeCaisse:
						WriteLn(LoadPack.Translate("Frais de caisse"));
						impCode = "FC";
						break;

					case TypeDebit.Annulation:
						impCode = "ANN";
						break;

					default:
						impCode = "VTE";
						break;

				}

				if (MetierDebit.GetLigVteAnnulation())
				{
					WriteLn(LoadPack.Translate("Ce ticket est annulé"));
				}

				WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "TICKET{0} {1} J{5}M{2}C{3}D{4} I{6}", Signature.FormatNF525DocumentTicket(MetierDebit.GetLigVteNoLigVte().Value),
					impCode,
					MetierDebit.MetierJourneeVente.GetCodeMagasin(),
					MetierDebit.MetierJourneeVente.GetEntVteCaisse(),
					Signature.FormatNF525DocumentNoInterne(MetierDebit.GetLigVteNDebit().Value),
					string.Format("{0:yyyyMMdd}", MetierDebit.MetierJourneeVente.GetEntVteDateVte()),
					MetierDebit.GetLigVteTicket()));

				// E after the vendor code is "E" when the sale is flagged exterior and "N"
				// otherwise, followed by the sale time as short date and short time.
				WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "V{0}E{2} {1:d} {1:t}", MetierDebit.GetCaissier().Code_Vendeur, MetierDebit.GetLigVteHeure(), MetierDebit.GetLigVteExterieur() ? "E" : "N"));
				#endregion

				Command(CodePos.SautLigne);

				#region Code barre

				// The same ticket number is printed twice, once as readable grouped text and once
				// as a barcode, so a return can be keyed in or scanned.
				WriteLn(LoadPack.StringFormat("Code de retour : {0}", TemplateObjet.API.FormatString.FormatageCodeBarre(Signature.FormatNF525DocumentTicket(MetierDebit.GetLigVteNoLigVte().Value))));
				PrintCodeBarreX(Signature.FormatNF525DocumentTicket(MetierDebit.GetLigVteNoLigVte().Value));

				#endregion

				#region Carte
				if (MetierDebit.IsCarte())
				{
					if (MetierDebit.IsMembre())
					{
						// The member identifier is upper-cased and followed by the name formatted
						// by the user parameters; the whole line is trimmed in case either part is
						// empty.
						string tmpmess = MetierDebit.MetierCarteClient.GetMembreIdent().ToUpper() + " " + ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, null,
								MetierDebit.MetierCarteClient.GetMembreNom(), MetierDebit.MetierCarteClient.GetMembrePrenom());

						WriteLn(tmpmess.Trim());
					}

					if (MetierDebit.GetLigVteCompteCarte().HasValue)
					{
						WriteLn(Signature.FormatNF525DocumentNoInterne((int)MetierDebit.GetLigVteCompteCarte().Value));
					}

					// messages carte
					if (!SansPrix && MetierDebit.IsCarteValide())
					{
						// Loyalty text is one string with '\n' separators; each part is written as
						// its own printer line.
						var messageArray = MetierDebit.GetTextTicketFidelite(_NumberFormatInfo).Split(new char[] { '\n' });

						foreach (var mess in messageArray)
						{
							WriteLn(mess);
						}
					}
				}
				#endregion

				#region CdeCli
				// Both queries return the same column for the same sale and add to one list; the
				// second one skips NULLs itself and adds only the orders not already listed.
				List<long> listno_si_entcdecli = ContexteMetier.SqlList<long>("SELECT l.no_si_entcdecli FROM modreg AS l LEFT JOIN bon USING(no_bon)  WHERE l.no_si_entcdecli is not null and l.no_ligvte IN (" + MetierDebit.GetLigVteNoLigVte().ToString() + ")");
				ContexteMetier.SQLReader(
					 "SELECT l.no_si_entcdecli FROM modreg AS l  WHERE l.no_si_entcdecli is not null and  l.no_ligvte IN (" + MetierDebit.GetLigVteNoLigVte().ToString() + ")", (SQLReaderResult data) =>
					 {
						 if (!data.DataReader.IsDBNull(0) && !listno_si_entcdecli.Contains(data.DataReader.GetInt64(0)))
						 {
							 listno_si_entcdecli.Add(data.DataReader.GetInt64(0));
						 }
					 }
				 );

				// Each linked order is loaded again from the database to read its type and
				// formatted code.
				foreach (var no_si_entcdecli in listno_si_entcdecli)
				{
					MetierCdeClient entcdecli = MetierCdeClient.LoadFromCdeClient(ContexteMetier, no_si_entcdecli);
					string message = "";
					// Order types outside these four leave message empty, and string.Format with
					// an empty format yields "", so a blank line is printed for them.
					switch (entcdecli.TypeCommande)
					{
						case MetierCdeClient.TypeCdeClient.Reservation:
							message = LoadPack.Translate("Code de réservation : {0}");
							break;
						case MetierCdeClient.TypeCdeClient.Negoce:
						case MetierCdeClient.TypeCdeClient.Internet:
							message = LoadPack.Translate("Code de commande : {0}");
							break;
						case MetierCdeClient.TypeCdeClient.Devis:
							message = LoadPack.Translate("Code de devis : {0}");
							break;
					}

					WriteLn(string.Format(message, entcdecli.CodeCdeFormated));

				}
				#endregion

				Command(CodePos.SautLigne);

				decimal totHT;
				decimal totTTC;
				int nbArt;
				totHT = 0;
				nbArt = 0;

				// The detail list is sorted in place; when grouping is enabled the comparer orders
				// lines so that one brand or RFS group is contiguous, which the header and
				// subtotal logic below depends on.
				List<MetierDebit.DetVte> DetVtesBase = MetierDebit.GetDetVtes();

				// creation d'une liste triee par marque/RFS
				if ((TypeRegroupementTicket)ParamIDirect.OptionIDirect.TypeRegroupement != TypeRegroupementTicket.Aucun)
				{
					TDetVteComparerNF525 myDetVteTri = new TDetVteComparerNF525((TypeRegroupementTicket)ParamIDirect.OptionIDirect.TypeRegroupement);
					DetVtesBase.Sort(myDetVteTri);
				}
				else
				{
					DetVtesBase.Sort(new TDetVteEditNF525());
				}



				#region boucle detail vente
				// mrfsprec holds the previous line's group label, mrfs its GroupeEdit number and
				// tmpTotalGroupe the running total of the current group.
				string mrfsprec = "";

				int mrfs = 0;
				decimal tmpTotalGroupe = 0;
				MetierDebit.RechercherRemise(ComportementReglement.Res_Esp | ComportementReglement.Res_Carte0 | ComportementReglement.Res_Carte1);

				foreach (MetierDebit.DetVte detvte in DetVtesBase)
				{
					// Entete Groupe RFS
					if (!SansPrix)
					{
						// mrfs starts at 0, so a subtotal bar is printed before any line whose
						// group number differs from the one before it, showing the amount
						// accumulated for the group just finished.
						if (mrfs != detvte.GroupeEdit)
						{
							BarTotalisationTiketB();
							Command(CodePos.FontAGras);
							// sous TOTAL
							WriteSommeTiketA(LoadPack.StringLangFormat(LoadPack.CurrentCulture,
								"sous TOTAL"), tmpTotalGroupe);
							Command(CodePos.FontBNormal);

							BarTotalisationTiketB();

							tmpTotalGroupe = 0;
						}

						mrfs = detvte.GroupeEdit;
					}

					// Nombre d'articles total 
					if (detvte.QT_Vte > 0)
					{
						// Lines sold by a measure other than quantity (length, weight…) count as
						// one article; others add their quantity. Example: 3 shirts plus 2.5 m of
						// fabric gives nbArt = 4. Lines with zero or negative quantity are not
						// counted.
						if (detvte.IsCritMod)
						{
							if (detvte.SystemeMetrique != SystemeMetrique.Quantite)
							{
								nbArt++;
							}
							else
							{
								nbArt += detvte.QT_Vte;
							}
						}
						else
						{
							nbArt += detvte.QT_Vte;
						}
					}

					string tmprfs = "";

					// on affiche les entetes RFS ou marque uniquement si un regroupement est demandé
					if ((TypeRegroupementTicket)ParamIDirect.OptionIDirect.TypeRegroupement != TypeRegroupementTicket.Aucun)
					{
						// With brand grouping, RFS sales show their RFS label instead of a brand;
						// with RFS grouping every line shows its RFS label.
						if (ParamIDirect.OptionIDirect.TypeRegroupement == TypeRegroupementTicket.Marque)
						{
							if (!detvte.IsVteRFS)
							{
								tmprfs = detvte.LibMarque;
							}
							else
							{
								tmprfs = detvte.LibelleRFS;
							}
						}
						else if (ParamIDirect.OptionIDirect.TypeRegroupement == TypeRegroupementTicket.RFS)
						{
							tmprfs = detvte.LibelleRFS;
						}

						// STYLE : mise en forme pour présentation correcte
						tmprfs = TemplateObjet.API.FormatString.Style(tmprfs);

						// The bold group title is printed only when the label changes, so
						// consecutive lines of one group share a single header.
						if (mrfsprec == "" || mrfsprec != tmprfs)
						{
							// Entete Groupe
							Command(CodePos.FontBGras);
							WriteLn(tmprfs);
							Command(CodePos.FontBNormal);
						}
					}

					mrfsprec = tmprfs;

					string tmptot = "";
					int lsep = 1;

					// Item line text is "(VAT code)quantity x description", e.g. "(1)2 x T-SHIRT",
					// with the line total PVT right-aligned by WriteSommeTiketB.
					tmptot = string.Format("({1}){2} x {0}", detvte.FormatDescriptif(), detvte.CodeTva, detvte.QT_Vte);
					WriteSommeTiketB(tmptot, detvte.PVT);

					// totHT sums PVT, the same line totals printed above; global discounts are
					// subtracted later before TOTAL.
					totHT += detvte.PVT;

					tmpTotalGroupe += detvte.PVT;

					SystemeMetrique tmpconvm = detvte.SystemeMetrique;
					int tmptail = detvte.TailleEnVente;

					#region Détail des prix
					if (!SansPrix)
					{
						// Formatting with "n" rounds to the configured decimals; if parsing that
						// back differs from PV, the price has more precision than shown and four
						// currency decimals are used. Example: PV 1.2345 with 2 decimals reads
						// back 1.23, so it prints 1.2345.
						if (Convert.ToDecimal(detvte.PV.ToString("n", _NumberFormatInfo), _NumberFormatInfo) != detvte.PV)
						{
							_NumberFormatInfo.CurrencyDecimalDigits = 4;
						}
						else
						{
							_NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
						}

						// pourcPromo is the share off the unit price: 1 - |PVT / PV / quantity|.
						// Example: PV 10, quantity 2, PVT 16 gives 1 - 0.8 = 0.2, printed as 20 %
						// by the "p" format. It stays 1 when price or quantity is zero, avoiding a
						// division by zero.
						decimal pourcPromo = 1;
						if (detvte.PV != 0 && detvte.QT_Vte != 0)
						{
							pourcPromo = 1 - Math.Abs(detvte.PVT / detvte.PV / (decimal)detvte.QT_Vte);
						}

						if (detvte.Statut == StatutVte.Promotion)
						{
							WriteLn(string.Format(_NumberFormatInfo, "".PadRight(lsep + 1) +
								"{0:c} x {1} Promo {3:c} de {2:p}", detvte.PV, ConvertionMetrique.AfficheQte(tmpconvm, detvte.QT_Vte, tmptail), pourcPromo, -detvte.RemiseArtTTC));
						}
						else if (detvte.Statut == StatutVte.Solde)
						{
							WriteLn(string.Format(_NumberFormatInfo, "".PadRight(lsep + 1) +
								"{0:c} x {1} Solde {3:c} de {2:p}", detvte.PV, ConvertionMetrique.AfficheQte(tmpconvm, detvte.QT_Vte, tmptail), pourcPromo, -detvte.RemiseArtTTC));
						}
						else if (detvte.Statut == StatutVte.Remise)
						{
							WriteLn(string.Format(_NumberFormatInfo, "".PadRight(lsep + 1) +
								"{0:c} x {1} Remise {3:c} de {2:p}", detvte.PV, ConvertionMetrique.AfficheQte(tmpconvm, detvte.QT_Vte, tmptail), pourcPromo, -detvte.RemiseArtTTC));
						}
						else if (Math.Abs(detvte.QT_Vte) > 1)
						{
							WriteLn(string.Format(_NumberFormatInfo, "".PadRight(lsep + 1) +
								"{0:c} x {1}", detvte.PV, ConvertionMetrique.AfficheQte(tmpconvm, detvte.QT_Vte, tmptail)));
						}

						if (detvte.RemiseTTC != 0)
						{
							WriteLn(string.Format(_NumberFormatInfo, "".PadRight(lsep + 1) +
								"Remise caisse sur l'article {0:c}", -detvte.RemiseTTC));
						}

						// Restores the configured decimals after the possible 4-digit switch,
						// because _NumberFormatInfo is reused for every later line and for the
						// totals.
						_NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;

						if (detvte.EcoTaxeTTC != 0)
						{
							WriteLn(string.Format(_NumberFormatInfo, "".PadRight(lsep + 1) + "Dont une Eco-participation de {0:c}", detvte.EcoTaxeTTC));
						}
					}
					else if (detvte.IsCritMod && detvte.SystemeMetrique != SystemeMetrique.Quantite)
					{
						// Without prices, lines sold by measure still show the measured quantity,
						// indented by the length of the article code plus one.
						WriteLn(string.Format(_NumberFormatInfo, "".PadRight(detvte.Code.Trim().Length + 1) + "x {0}",
							ConvertionMetrique.AfficheQte(tmpconvm, detvte.QT_Vte, tmptail)));
					}
					#endregion

				}
				#endregion

				#region Total
				// The warning banner marks tickets from isolated mode, register training mode or a
				// sale flagged as training, so they cannot pass for a valid receipt.
				if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse || MetierDebit.GetModeEcole().Value)
				{
					EtoileTiketB();
					WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("TEST DE TICKET"), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
					WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
					EtoileTiketB();
				}

				// Sous Total du dernier etage
				if (!SansPrix)
				{
					// The loop only prints a subtotal when the group changes, so the last group's
					// subtotal is written here; mrfs is still 0 when no line carried a group
					// number.
					if (mrfs != 0)
					{
						BarTotalisationTiketB();
						Command(CodePos.FontAGras);
						// sous TOTAL
						WriteSommeTiketA(LoadPack.StringLangFormat(LoadPack.CurrentCulture,
							"sous TOTAL"), tmpTotalGroupe);
						Command(CodePos.FontBNormal);
						tmpTotalGroupe = 0;
					}

					// Payment entries of discount type are listed as negative amounts and reduce
					// the total. Example: lines totalling 50 and a 5 discount print TOTAL 45.
					foreach (MetierDebit.ModReg modreg in MetierDebit.GetRemises())
					{
						totHT -= modreg.Rg;
						WriteSommeTiketB(TemplateObjet.API.FormatString.Style(modreg.LibelleCourtReg), -modreg.Rg);
					}

					BarTotalisationTiketB();
					Command(CodePos.FontBGrasX2);
					// TOTAL
					WriteSommeTiketBX2(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "TOTAL"), totHT);
					Command(CodePos.FontBNormal);

					List<MetierCPCarte> cpCarteRestant = new List<MetierCPCarte>();

					// The label is used as a format string whose {0} becomes the secondary
					// currency name; the symbol is the secondary one when the payment carries the
					// SDMonnaies flag, otherwise the symbol of that payment's currency.
					foreach (MetierDebit.ModReg modreg in MetierDebit.GetNotRemises())
					{
						// gestion du nom de la monnaie secondaire
						WriteModReg(string.Format(TemplateObjet.API.FormatString.Style(modreg.LibelleCourtReg),
							MetierDebit.MetierJourneeVente.GetSecondeNomMonnaire()),
							modreg.Date_Dif, modreg.ValeurDevise,
							((modreg.ComportementReglement & ComportementReglement.SDMonnaies) == ComportementReglement.SDMonnaies) ?
							MetierDebit.MetierJourneeVente.GetSecondeSymboleMonnaire() : MetierDebit.MetierJourneeVente.GetSymboleMonnaire(modreg.No_Monnaies), modreg.Rg, modreg.Taux, modreg.LibelleDevise);

						// Only payments flagged EspeceMonnaie add the sale label as an indented
						// line under the payment.
						if ((modreg.ComportementReglement & ComportementReglement.EspeceMonnaie) == ComportementReglement.EspeceMonnaie)
						{
							WriteDecaleTiketB(MetierDebit.GetLigVteLibelle());
						}

						if (modreg.No_CP_Carte.HasValue)
						{
							// Prepaid cards used for payment are reloaded now and their balances
							// printed after the global discount line.
							cpCarteRestant.Add(MetierCPCarte.LoadFromCPCarte(ContexteMetier, modreg.No_CP_Carte.Value));
						}
					}

					decimal tmpPourcentRemise = MetierDebit.PourcentageRemiseTotal();

					// The global discount percentage is printed only when it is non-zero and the
					// option to print it is enabled.
					if (tmpPourcentRemise != 0 && ParamIDirect.OptionIDirect.EditeRemiseTotal)
					{
						Command(CodePos.FontBGras);
						_CoteACote(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Remise globale de"),
							LoadPack.StringLangFormat(LoadPack.CurrentCulture, "{0:n2} %", tmpPourcentRemise));

						Command(CodePos.FontBNormal);
					}

					foreach (MetierCPCarte cpCarte in cpCarteRestant)
					{
						_CoteACote(LoadPack.StringFormat(_NumberFormatInfo, "Le solde sur la carte pré-payée [{0}]", cpCarte.GetCodeCode()),
							LoadPack.StringFormat(_NumberFormatInfo, " est de {0:c} ", cpCarte.GetCPCarteValeur()));
					}
				}

				// nombre d'articles & lignes.
				_CoteACote(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Nb Articles : {0}", nbArt), LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Nb Lignes : {0}", MetierDebit.GetLigVteNLigne()));
				// The print counter is 1 for the first print; higher values mark a duplicate,
				// numbered count - 1 and stamped with the current time. Example: a count of 3
				// prints "Duplicata Nb : 2".
				if (MetierDebit.GetLigVteTicket() > 1)
				{
					WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Duplicata Nb : {1} du {0:d} {0:t}", DateTime.Now, MetierDebit.GetLigVteTicket() - 1));
				}

				if (!SansPrix)
				{
					SeparateurTiketB();
					Command(CodePos.FontBGras);

					decimal sTotTVARem = 0;
					decimal sTotRemTTC = 0;
					int nbTva = 0;

					foreach (MetierDebit.TVAVte tvave in MetierDebit.GetTVAVtes())
					{
						// Taxe is stored as a multiplier, so Taxe - 1 with the "p" format gives
						// the rate. Example: 1.20 becomes 0.20 and prints as 20 %.
						_CoteACote(LoadPack.StringFormat(_NumberFormatInfo, "TVA  {1}     : {2:c} à {0:p}", tvave.Taxe - 1, tvave.CodeTVA, tvave.TVA), "");
						_CoteACote(LoadPack.StringFormat(_NumberFormatInfo, "  HT       : {0:c}", tvave.PvtHT), LoadPack.StringFormat("Rem HT  : {0:c}", tvave.RemiseArtHT + tvave.RemiseHT));
						// Item discounts and register discounts are added together per rate for
						// both the printed line and the running totals.
						sTotTVARem = sTotTVARem + tvave.RemiseArtHT + tvave.RemiseHT;
						if (tvave.EcotaxeHT != 0)
						{
							_CoteACote(LoadPack.StringFormat(_NumberFormatInfo, "  Eco-P HT : {0:c}", tvave.EcotaxeHT), "");
						}
						_CoteACote(LoadPack.StringFormat(_NumberFormatInfo, "  TTC      : {0:c}", tvave.PvtTTC), LoadPack.StringFormat("Rem TTC : {0:c}", tvave.RemiseArtTTC + tvave.RemiseTTC));
						sTotRemTTC = sTotRemTTC + tvave.RemiseArtTTC + tvave.RemiseTTC;
						nbTva++;
					}
					//Total remise
					if (nbTva > 1 && sTotTVARem > 0)
					{
						SeparateurTiketB();
						_CoteACote(LoadPack.StringFormat(_NumberFormatInfo, "Total Rem HT  : {0:c}", sTotTVARem), LoadPack.StringFormat("Total Rem TTC : {0:c}", sTotRemTTC));
					}
					Command(CodePos.FontBNormal);

					SeparateurTiketB();
					Command(CodePos.FontBGras);
					_CoteACote(LoadPack.StringFormat(_NumberFormatInfo, "Total HT   : {0:c}", MetierDebit.GetLigVtePVTHT()), LoadPack.StringFormat(_NumberFormatInfo, "Total TTC : {0:c}", MetierDebit.GetLigVtePVTTTC()));
					Command(CodePos.FontBNormal);
				}
				#endregion

				#region remarque,commercial, logiciel
				SeparateurTiketB();
				// The NF525 line carries the sale's signature key, the software name and the
				// program version.
				WriteLn(string.Format("(NF525) {0} <{1}> V {2}", MetierDebit.GetCodeCleDebit(), MetierDebit.GetNomLogiciel(),
					MetierDebit.GetVersionProgramme().ToString()));

				string mEditionEntete = ProcedureFormatage.PVendeur(Parametre.CurrentUser.Params, null, MetierDebit.GetCaissier().Code_Vendeur, MetierDebit.GetCaissier().Nom, MetierDebit.GetCaissier().Prenom);

				string tmptot2 = LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Vous avez été servi par  : ");
				_CoteACote(tmptot2, mEditionEntete);
				if (MetierDebit.GetLigVteMessage() != null)
				{
					WriteLn(MetierDebit.GetLigVteMessage());
				}

				#endregion

				// The end message is printed line by line, centred, by _printMessageB.
				if (ParamIDirect.OptionIDirect.MessageDeFinDeTicket != "")
				{
					_printMessageB(ParamIDirect.OptionIDirect.MessageDeFinDeTicket);
				}
				Command(CodePos.SautLigne);
				// FinTicket feeds blank lines so the printed text clears the cutter before
				// CutTicket.
				TicketEpson.FinTicket(ContexteMetier, this);

				CutTicket();

			}
			catch
			{
				// The failure is logged with the same audit entry as an unavailable printer, then
				// the original exception is rethrown unchanged.
				ContexteMetier.Logs.NF525.Audit150_ImprimanteIndisponible(string.Format("Erreur impression ticket {0} : {1}",
							Signature.FormatNF525DocumentNoInterne(MetierDebit.GetLigVteNoLigVte().Value),
							TypeDePort()), null);
				throw;
			}
			finally
			{
				Close();
			}
		}
		#endregion

		/// <summary>
		/// Prints a label and a value on one line of font B width, the value right-aligned; when
		/// they don't fit, the label goes on one line and the value right-aligned on the next.
		/// Example with width 42: "Nb Articles : 3" (15) and "Nb Lignes : 2" (13) fit, so the label
		/// is padded to 29 columns and the value fills the last 13.
		/// </summary>
		private void _CoteACote(string tmpt, string tmpv)
		{
			if (tmpv.Length + tmpt.Length <= ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB)
			{
				WriteLn(TemplateObjet.API.FormatString.PadRight(tmpt, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - tmpv.Length) + tmpv);
			}
			else
			{
				WriteLn(tmpt);
				WriteLn(TemplateObjet.API.FormatString.PadLeft(tmpv, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
			}
		}

		/// <summary>
		/// Same layout rule as _CoteACote, but returns the one or two strings so they can be added
		/// to a header Ligne buffer instead of being written to the port.
		/// </summary>
		private static List<string> CoteACote(string tmpt, string tmpv)
		{
			List<string> result = new List<string>();

			if (tmpv.Length + tmpt.Length <= ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB)
			{
				result.Add(TemplateObjet.API.FormatString.PadRight(tmpt, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - tmpv.Length) + tmpv);
			}
			else
			{
				result.Add(tmpt);
				result.Add(TemplateObjet.API.FormatString.PadLeft(tmpv, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
			}

			return result;

		}

		/// <summary>
		/// Shortens five labels by about nb characters, one character per label per step. Each pass
		/// first trims the longer of cat4 and the longest of cat1 to cat3, then the two remaining
		/// categories, then libMarqueRFS; the pass stops cutting as soon as the budget reaches zero
		/// and the loop repeats while budget remains.
		/// </summary>
		private void TronqueLibelles(int nb, ref string libMarqueRFS, ref string cat1, ref string cat2, ref string cat3, ref string cat4)
		{
			int tmprestant = nb;

			while (tmprestant > 0)
			{
				if (cat1.Length > cat2.Length)
				{
					if (cat1.Length > cat3.Length)
					{
						if (cat1.Length > cat4.Length)
						{
							tmprestant -= tronque(ref cat1, tmprestant);
							tmprestant -= tronque(ref cat4, tmprestant);
						}
						else
						{
							tmprestant -= tronque(ref cat4, tmprestant);
							tmprestant -= tronque(ref cat1, tmprestant);
						}
						tmprestant -= tronque(ref cat2, tmprestant);
						tmprestant -= tronque(ref cat3, tmprestant);
					}
					else
					{
						if (cat3.Length > cat4.Length)
						{
							tmprestant -= tronque(ref cat3, tmprestant);
							tmprestant -= tronque(ref cat4, tmprestant);
						}
						else
						{
							tmprestant -= tronque(ref cat4, tmprestant);
							tmprestant -= tronque(ref cat3, tmprestant);
						}
						tmprestant -= tronque(ref cat1, tmprestant);
						tmprestant -= tronque(ref cat2, tmprestant);
					}
				}
				else
				{
					if (cat2.Length > cat3.Length)
					{
						if (cat2.Length > cat4.Length)
						{
							tmprestant -= tronque(ref cat2, tmprestant);
							tmprestant -= tronque(ref cat4, tmprestant);
						}
						else
						{
							tmprestant -= tronque(ref cat4, tmprestant);
							tmprestant -= tronque(ref cat2, tmprestant);
						}
						tmprestant -= tronque(ref cat1, tmprestant);
						tmprestant -= tronque(ref cat3, tmprestant);
					}
					else
					{
						if (cat3.Length > cat4.Length)
						{
							tmprestant -= tronque(ref cat3, tmprestant);
							tmprestant -= tronque(ref cat4, tmprestant);
						}
						else
						{
							tmprestant -= tronque(ref cat4, tmprestant);
							tmprestant -= tronque(ref cat3, tmprestant);
						}
						tmprestant -= tronque(ref cat1, tmprestant);
						tmprestant -= tronque(ref cat2, tmprestant);
					}
				}

				tmprestant -= tronque(ref libMarqueRFS, tmprestant);
			}
		}

		/// <summary>
		/// Cuts only while the budget is positive, and always asks tronqueLib for one character,
		/// returning the number of characters it reports removed.
		/// </summary>
		private int tronque(ref string chaine, int restant)
		{
			if (restant > 0)
			{
				return tronqueLib(ref chaine, 1);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// For a label longer than longueur + 2, it drops longueur + 1 characters and appends ".",
		/// a net cut of longueur. Example with 1: "Chemise" (7) becomes "Chemi." (6) and returns 1.
		/// Shorter labels of two or more characters become their first two characters plus "." and
		/// return the old length minus 3, e.g. 0 for "ABC" becoming "AB.". Labels of zero or one
		/// character are left as they are.
		/// </summary>
		private int tronqueLib(ref string lib, int longueur)
		{
			if (longueur > 0)
			{
				if (longueur + 2 < lib.Length)
				{
					lib = lib.Substring(0, lib.Length - longueur - 1);
					lib = lib + ".";
					return longueur;
				}
				else if (lib.Length > 1)
				{
					int taillelib = lib.Length;

					lib = lib.Substring(0, 2);
					lib = lib + ".";

					return taillelib - 3;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Affiche le message de fin du ticket
		/// </summary>
		/// <param name="message"></param> 
		private void _printMessageB(string message)
		{
			// Lines are split on '\n' and each is preceded by the centre command, so every line of
			// the message is centred.
			string[] mess = message.Split(new char[] { '\n' });

			foreach (string line in mess)
			{
				Command(CodePos.Centrer);
				WriteLn(line);
			}
		}

		/// <summary>
		/// The whole header is built first, including database reads and logo computation, and only
		/// then are the init, code page and ticket-selection commands sent, followed by each line's
		/// bytes in order. This overload looks up the header by revision entity.
		/// </summary>
		public static void DebutTicket(ContexteMetier ContexteMetier, CodePos CodePos, long No_Rev_Entite, long No_Magasin)
		{
			var buffer = CalculBufferEntete(ContexteMetier, CodePos, No_Rev_Entite, No_Magasin);

			CodePos.Command(CodePos.InitPrint);
			CodePos.CommandCodePage();
			CodePos.Command(CodePos.SelectTicket);
			foreach (var item in buffer)
			{
				CodePos.Write(item.Donnee);
			}
		}

		/// <summary>
		/// Same sending sequence as the other overload, but the header is looked up by store number
		/// and uses the shared static _InfoTicket.
		/// </summary>
		public static void DebutTicket(ContexteMetier ContexteMetier, CodePos CodePos, string no_magasin)
		{
			var buffer = CalculBufferEntete(ContexteMetier, CodePos, no_magasin);

			CodePos.Command(CodePos.InitPrint);
			CodePos.CommandCodePage();
			CodePos.Command(CodePos.SelectTicket);
			foreach (var item in buffer)
			{
				CodePos.Write(item.Donnee);
			}
		}

		/// <summary>
		/// Writes SautFin empty lines; with SautFin at 0 or less nothing is fed.
		/// </summary>
		public static void FinTicket(ContexteMetier ContexteMetier, CodePos CodePos)
		{
			for (int cpt = 0; cpt < ParamIDirect.OptionIDirect.InformationEpson.SautFin; cpt++)
			{
				CodePos.WriteLn("");
			}
		}

		/// <summary>
		/// Header data for one store: name, address lines, contact details, country and province,
		/// company identifiers, and the logo object. Lecture and No_Magasin are the fields the
		/// store-number overload compares before reading again.
		/// </summary>
		internal class InfoTicket
		{
			public bool Lecture = false;
			public ImpressionDirect.PrintImage.LogoEpson LogoEpson;
			public string No_Magasin = "";
			public string Nom = "";
			public string Adresss1 = "";
			public string Adresss2 = "";
			public string Adresss3 = "";
			public string Code_Postal = "";
			public string Ville = "";
			public string Tel = "";
			public string Fax = "";
			public string Mail = "";
			public string Web = "";
			public string Pays = "";
			public string Province = "";
			public string SocieteNom = "";
			public string Siret = "";
			public string NAF = "";
			public string Intra_TVA = "";
		}

		/// <summary>
		/// Shared by every call of the store-number CalculBufferEntete, so values read for one
		/// store stay visible to later calls; the revision-entity overload uses its own local
		/// instance instead.
		/// </summary>
		internal static InfoTicket _InfoTicket = new InfoTicket();

		/// <summary>
		/// One header line as raw bytes to send to the printer, mixing command bytes and converted
		/// text; Taille records the line height in printer units.
		/// </summary>
		class Ligne
		{
			public List<byte> Donnee = new List<byte>();
			public int Taille = 0;

			public Ligne() { }

			public Ligne(int taille)
			{
				Taille = taille;
			}

			/// <summary>
			/// A text line defaults to the normal line height from the Epson settings.
			/// </summary>
			public Ligne(string donnee)
			{
				Taille = ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal;
				this.Add(donnee);
			}

			public Ligne(int taille, string donnee)
			{
				Taille = taille;
				this.Add(donnee);
			}

			public void Add(Byte Byte)
			{
				Donnee.Add(Byte);
			}

			public void Add(Byte[] Byte)
			{
				foreach (Byte b in Byte)
				{
					Donnee.Add(b);
				}
			}

			/// <summary>
			/// Strings are converted character by character; any other element must convert to a
			/// byte between 0 and 255, otherwise the conversion error is wrapped in an exception
			/// naming the value.
			/// </summary>
			public void Add(object[] Byte)
			{
				foreach (object o in Byte)
				{
					if (o is string)
					{
						this.Add(o as string);
					}
					else
					{
						try
						{
							Donnee.Add(Convert.ToByte(o));
						}
						catch (Exception rEx)
						{
							throw new Exception("caractére invalide " + o.ToString(), rEx);
						}
					}
				}
			}

			/// <summary>
			/// Each character goes through CodePos.ConvertChar, which can yield several codes per
			/// character, and every code must fit in one byte or an exception naming it is thrown.
			/// </summary>
			public void Add(string donnees)
			{
				foreach (var item in donnees)
				{
					var code = CodePos.ConvertChar(item);
					//si le caractère n'est pas géré, on met rien....
					foreach (var cod in code)
					{
						try
						{
							Donnee.Add(Convert.ToByte(cod));
						}
						catch (Exception rEx)
						{
							throw new Exception("caractére invalide " + cod.ToString(), rEx);
						}
					}
				}
			}

			/// <summary>
			/// Concatenates all strings of the list into the same buffer, with no separator added
			/// between them.
			/// </summary>
			public void Add(List<string> donnees)
			{
				foreach (var dat in donnees)
				{
					foreach (var item in dat)
					{
						var code = CodePos.ConvertChar(item);
						//si le caractère n'est pas géré, on met rien....
						foreach (var cod in code)
						{
							try
							{
								Donnee.Add(Convert.ToByte(cod));
							}
							catch (Exception rEx)
							{
								throw new Exception("caractére invalide " + cod.ToString(), rEx);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the header for a store number: name, address, postcode and city, country,
		/// optional phone and fax, mail and web, then SIRET and NAF. Address lines use font B; mail
		/// and web use font A.
		/// </summary>
		private static List<Ligne> CalculBufferEntete(ContexteMetier ContexteMetier, CodePos CodePos, string no_magasin)
		{
			// optimisation de l'envoi au port
			if (!_InfoTicket.Lecture || _InfoTicket.No_Magasin != no_magasin)
			{
				// Quotes are doubled because the store number is inlined into the SQL text. Every
				// other column is read with GetString, so a NULL there (address, fax) throws; a
				// missing country or province reads as empty; a store with no row keeps the
				// previous values in the static cache.
				ContexteMetier.SQLReader(string.Format(
					"SELECT m.no_magasin, m.nom, m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, "
					+ "m.tel1, m.fax, m.Mail1, m.web1, p.pays, p.province, so.nom, COALESCE(NULLIF(m.siret, ''), so.siret), so.code_naf "
					+ "FROM magasin AS m "
					+ "LEFT JOIN pays AS p ON(p.no_pays = m.no_pays) "
					+ "LEFT JOIN societe as so USING(no_societe) "
					+ "WHERE m.no_magasin = '{0}'", (no_magasin ?? "").Replace("'", "''")), (SQLReaderResult data) =>
					{
						// Column 0 (the store number) is selected but not read; the reader starts
						// at column 1.
						_InfoTicket.Nom = data.DataReader.GetString(1);
						_InfoTicket.Adresss1 = data.DataReader.GetString(2);
						_InfoTicket.Adresss2 = data.DataReader.GetString(3);
						_InfoTicket.Adresss3 = data.DataReader.GetString(4);
						_InfoTicket.Code_Postal = data.DataReader.GetString(5);
						_InfoTicket.Ville = data.DataReader.GetString(6);
						_InfoTicket.Tel = data.DataReader.GetString(7);
						_InfoTicket.Fax = data.DataReader.GetString(8);
						_InfoTicket.Mail = data.DataReader.GetString(9);
						_InfoTicket.Web = data.DataReader.GetString(10);
						_InfoTicket.Pays = data.DataReader.IsDBNull(11) ? "" : data.DataReader.GetString(11);
						_InfoTicket.Province = data.DataReader.IsDBNull(12) ? "" : data.DataReader.GetString(12);
						_InfoTicket.SocieteNom = data.DataReader.GetString(13);
						_InfoTicket.Siret = data.DataReader.GetString(14);
						_InfoTicket.NAF = data.DataReader.GetString(15);
					});
			}

			List<Ligne> tmpcmd = null;

			// optimisation de l'envoi au port
			if (!_InfoTicket.Lecture || _InfoTicket.No_Magasin != no_magasin)
			{
				// CalculBuffeur runs before BufferLogo reads the static LogoEpson.LogoTicket,
				// under the same condition as the database read.
				_InfoTicket.LogoEpson = new ImpressionDirect.PrintImage.LogoEpson();
				_InfoTicket.LogoEpson.CalculBuffeur(ContexteMetier, no_magasin, CodePos);
			}

			// With the logo option off, the header starts directly with the store name.
			if (ParamIDirect.OptionIDirect.EditeLogo)
			{
				tmpcmd = BufferLogo(ImpressionDirect.PrintImage.LogoEpson.LogoTicket);
			}
			else
			{
				tmpcmd = new List<Ligne>();
			}
			Ligne def = null;

			// The name length is compared with each line width to pick the largest font that
			// still fits. Example with PoliceA = 42: a name of up to 20 characters gives 20 <
			// 21, so double-size font A on a 21-column line is used.
			int tmpbuflib = _InfoTicket.Nom.Length;

			// The name line is given the normal height plus the logo line height.
			def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal + ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);

			if (tmpbuflib < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA / 2)
			{
				def.Add(CodePos.FontAGrasX2Y2);
				def.Add(TemplateObjet.API.FormatString.Centre(_InfoTicket.Nom.ToUpper(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA / 2));
			}
			else if (tmpbuflib < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB / 2)
			{
				def.Add(CodePos.FontBGrasX2Y2);
				def.Add(TemplateObjet.API.FormatString.Centre(_InfoTicket.Nom.ToUpper(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB / 2));
			}
			else if (tmpbuflib < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA)
			{
				def.Add(CodePos.FontAGras);
				def.Add(TemplateObjet.API.FormatString.Centre(_InfoTicket.Nom, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
			}
			else
			{
				def.Add(CodePos.FontBGras);
				def.Add(TemplateObjet.API.FormatString.Centre(_InfoTicket.Nom, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
			}

			def.Add(CodePos.SautLigne);
			tmpcmd.Add(def);

			// adresse du magasin
			def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
			def.Add(CodePos.FontBNormal);
			def.Add(TemplateObjet.API.FormatString.Centre(TemplateObjet.API.FormatString.Style(_InfoTicket.Adresss1), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
			def.Add(CodePos.SautLigne);
			tmpcmd.Add(def);

			// adresse du magasin
			if (_InfoTicket.Adresss2 != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontBNormal);
				def.Add(TemplateObjet.API.FormatString.Centre(TemplateObjet.API.FormatString.Style(_InfoTicket.Adresss2), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}

			// adresse du magasin
			if (_InfoTicket.Adresss3 != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontBNormal);
				def.Add(TemplateObjet.API.FormatString.Centre(TemplateObjet.API.FormatString.Style(_InfoTicket.Adresss3), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}

			def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
			def.Add(CodePos.FontBNormal);
			// mise en majuscule du code postal
			def.Add(TemplateObjet.API.FormatString.Centre(_InfoTicket.Code_Postal.ToUpper() + " " + TemplateObjet.API.FormatString.Style(_InfoTicket.Ville), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
			def.Add(CodePos.SautLigne);
			tmpcmd.Add(def);

			string tmppaysb = "";
			if (_InfoTicket.Province != "")
			{
				// Prints "Country, Province" when a province exists, the country alone otherwise,
				// and no line when both are empty.
				tmppaysb = TemplateObjet.API.FormatString.Style(_InfoTicket.Pays) + ", " + TemplateObjet.API.FormatString.Style(_InfoTicket.Province);
			}
			else
			{
				tmppaysb = TemplateObjet.API.FormatString.Style(_InfoTicket.Pays);
			}

			if (tmppaysb != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontBNormal);
				def.Add(TemplateObjet.API.FormatString.Centre(tmppaysb, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}

			#region Telephone, fax
			if (ParamIDirect.OptionIDirect.EditeTTelFaxMag)
			{
				string tmpTel = "";
				// Tel and fax are concatenated, then trimmed so that a fax without a phone doesn't
				// start with a space. Example: empty Tel and fax "0102" give "Fax: 0102".
				if (_InfoTicket.Tel != "") tmpTel += LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Tel: " + _InfoTicket.Tel);
				if (_InfoTicket.Fax != "") tmpTel += LoadPack.StringLangFormat(LoadPack.CurrentCulture, " Fax: " + _InfoTicket.Fax);

				tmpTel = tmpTel.Trim();

				if (tmpTel != "")
				{
					def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
					def.Add(CodePos.FontBNormal);
					def.Add(TemplateObjet.API.FormatString.Centre(tmpTel, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
					def.Add(CodePos.SautLigne);
					tmpcmd.Add(def);
				}
			}
			#endregion

			#region Mail et Web

			if (ParamIDirect.OptionIDirect.EditeTMailMag && _InfoTicket.Mail != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontANormal);
				// Mail and web are lower-cased and centred on the font A width.
				def.Add(TemplateObjet.API.FormatString.Centre(_InfoTicket.Mail.ToLower(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}

			// The web line depends on a user parameter read from the context, unlike the other
			// lines, which use ParamIDirect options.
			if (ContexteMetier.UserParams.GetBool("ParamsEditeWebMag") && _InfoTicket.Web != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontANormal);
				def.Add(TemplateObjet.API.FormatString.Centre(_InfoTicket.Web.ToLower(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}
			#endregion

			//SIRET et code NAF
			def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
			def.Add(CodePos.FontBNormal);
			// The SIRET and NAF line is always printed, even when both values are empty.
			def.Add(TemplateObjet.API.FormatString.Centre(string.Format("Siret : {0} Code NAF : {1}", _InfoTicket.Siret, _InfoTicket.NAF), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
			def.Add(CodePos.SautLigne);
			tmpcmd.Add(def);
			return tmpcmd;
		}

		/// <summary>
		/// Builds the header for a revision entity: name, address lines in font A, postcode and
		/// city, country, mail, web, phone and fax side by side, then the company name with SIRET
		/// and NAF with intra-community VAT. A new InfoTicket is filled on every call, so nothing
		/// is kept between tickets.
		/// </summary>
		private static List<Ligne> CalculBufferEntete(ContexteMetier ContexteMetier, CodePos CodePos, long No_Rev_Entite, long no_magasin)
		{

			InfoTicket Info = new InfoTicket();
			// The web address falls back from the store to the company, then to an empty string,
			// so that column never reads as NULL; every other column is read with GetString and
			// throws on NULL.
			ContexteMetier.SQLReader(string.Format(
				"SELECT m.nom, m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, m.tel1, "
				+ "m.fax, m.Mail1, m.pays, m.raisonsociale, m.siret, m.code_naf, m.tva_intra, COALESCE(magasin.web1, COALESCE(societe.web1, '')) "
				+ "FROM rev_entite AS m "
				+ "LEFT JOIN societe USING(no_societe) "
				+ "LEFT JOIN magasin USING(no_magasin) "
				+ "WHERE m.no_rev_entite = '{0}'", No_Rev_Entite), (SQLReaderResult data) =>
					{
						Info.Nom = data.DataReader.GetString(0);
						Info.Adresss1 = data.DataReader.GetString(1);
						Info.Adresss2 = data.DataReader.GetString(2);
						Info.Adresss3 = data.DataReader.GetString(3);
						Info.Code_Postal = data.DataReader.GetString(4);
						Info.Ville = data.DataReader.GetString(5);
						Info.Tel = data.DataReader.GetString(6);
						Info.Fax = data.DataReader.GetString(7);
						Info.Mail = data.DataReader.GetString(8);
						Info.Pays = data.DataReader.GetString(9);
						Info.SocieteNom = data.DataReader.GetString(10);
						Info.Siret = data.DataReader.GetString(11);
						Info.NAF = data.DataReader.GetString(12);
						Info.Intra_TVA = data.DataReader.GetString(13);
						Info.Web = data.DataReader.GetString(14);
					});

			List<Ligne> tmpcmd = null;
			Info.LogoEpson = new ImpressionDirect.PrintImage.LogoEpson();
			// The logo is always recalculated here, using the store number converted to text.
			Info.LogoEpson.CalculBuffeur(ContexteMetier, no_magasin.ToString(), CodePos);

			if (ParamIDirect.OptionIDirect.EditeLogo)
			{
				tmpcmd = BufferLogo(ImpressionDirect.PrintImage.LogoEpson.LogoTicket);
			}
			else
			{
				tmpcmd = new List<Ligne>();
			}
			Ligne def = null;

			int tmpbuflib = Info.Nom.Length;

			def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal + ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);

			if (tmpbuflib < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA / 2)
			{
				def.Add(CodePos.FontAGrasX2Y2);
				def.Add(TemplateObjet.API.FormatString.Centre(Info.Nom.ToUpper(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA / 2));
			}
			else if (tmpbuflib < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB / 2)
			{
				def.Add(CodePos.FontBGrasX2Y2);
				def.Add(TemplateObjet.API.FormatString.Centre(Info.Nom.ToUpper(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB / 2));
			}
			else if (tmpbuflib < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA)
			{
				def.Add(CodePos.FontAGras);
				def.Add(TemplateObjet.API.FormatString.Centre(Info.Nom, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
			}
			else
			{
				def.Add(CodePos.FontBGras);
				def.Add(TemplateObjet.API.FormatString.Centre(Info.Nom, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
			}

			// Two line feeds leave an extra blank line under the name in this layout.
			def.Add(CodePos.SautLigne);
			def.Add(CodePos.SautLigne);
			tmpcmd.Add(def);

			// adresse du magasin.
			def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
			def.Add(CodePos.FontANormal);
			def.Add(TemplateObjet.API.FormatString.Centre(TemplateObjet.API.FormatString.Style(Info.Adresss1), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
			def.Add(CodePos.SautLigne);
			tmpcmd.Add(def);

			// adresse du magasin
			if (Info.Adresss2 != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontANormal);
				def.Add(TemplateObjet.API.FormatString.Centre(TemplateObjet.API.FormatString.Style(Info.Adresss2), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}

			// adresse du magasin
			if (Info.Adresss3 != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontANormal);
				def.Add(TemplateObjet.API.FormatString.Centre(TemplateObjet.API.FormatString.Style(Info.Adresss3), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}

			def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
			def.Add(CodePos.FontANormal);
			// mise en majuscule du code postal
			def.Add(TemplateObjet.API.FormatString.Centre(Info.Code_Postal.ToUpper() + " " + TemplateObjet.API.FormatString.Style(Info.Ville), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
			def.Add(CodePos.SautLigne);
			tmpcmd.Add(def);

			string tmppaysb = TemplateObjet.API.FormatString.Style(Info.Pays);

			if (tmppaysb != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontANormal);
				def.Add(TemplateObjet.API.FormatString.Centre(tmppaysb, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}

			#region Mail
			if (ParamIDirect.OptionIDirect.EditeTMailMag && Info.Mail != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontANormal);
				def.Add(TemplateObjet.API.FormatString.Centre(Info.Mail.ToLower(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}
			#endregion
			#region Web

			if (ContexteMetier.UserParams.GetBool("ParamsEditeWebMag") && Info.Web != "")
			{
				def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
				def.Add(CodePos.FontANormal);
				def.Add(TemplateObjet.API.FormatString.Centre(Info.Web.ToLower(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
				def.Add(CodePos.SautLigne);
				tmpcmd.Add(def);
			}
			#endregion

			#region Telephone, fax
			if (ParamIDirect.OptionIDirect.EditeTTelFaxMag)
			{
				string tmpTel = "";
				string tmpFax = "";

				if (Info.Tel != "") tmpTel += LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Tel: " + Info.Tel);
				if (Info.Fax != "") tmpFax += LoadPack.StringLangFormat(LoadPack.CurrentCulture, " Fax: " + Info.Fax);

				// Phone and fax are laid out by CoteACote with the phone left and the fax right;
				// the strings are added without a trailing line feed.
				if (tmpTel != "" || tmpFax != "")
				{
					def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
					def.Add(CodePos.FontBNormal);
					def.Add(CoteACote(tmpTel, tmpFax));
					tmpcmd.Add(def);
				}
			}
			#endregion

			//SIRET et TVA INTRACOMMUNAUTAIRE
			def = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
			def.Add(CodePos.FontBNormal);
			// Each CoteACote call yields one line when both parts fit in the font B width,
			// otherwise two.
			def.Add(CoteACote(Info.SocieteNom, string.Format("Siret : {0}", Info.Siret)));
			def.Add(CoteACote(string.Format("Code NAF : {0}", Info.NAF), string.Format("TVA Intra : {0}", Info.Intra_TVA)));
			def.Add(CodePos.SautLigne);
			tmpcmd.Add(def);
			return tmpcmd;
		}

		/// <summary>
		/// Converts a logo bitmap, one array row per raster line, into printer commands. A null
		/// logo gives an empty list; otherwise a final normal-height line feed follows the rows.
		/// </summary>
		private static List<Ligne> BufferLogo(byte[,] LogoTicket)
		{
			List<Ligne> tmpLigne = new List<Ligne>();
			if (LogoTicket == null)
			{
				return tmpLigne;
			}
			// The column count of the array is the number of data bytes sent per raster line.
			int tmpcol = LogoTicket.GetLength(1);

			for (int i = 0; i < LogoTicket.GetLength(0); i++)
			{
				Ligne def = new Ligne((Byte)ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);
				// Each row sets the line spacing to the logo line height, so successive rows
				// touch, and restores the default spacing after its line feed.
				def.Add(CodePos.EspaceLigne);
				def.Add((Byte)ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);
				def.Add(CodePos.PrintLigneLogoNormal);
				// The byte count follows the command as a low byte then a high byte. Example: 384
				// columns give 384 & 255 = 128 and 384 >> 8 = 1.
				def.Add((Byte)(tmpcol & 255));
				def.Add((Byte)(tmpcol >> 8 & 255));
				for (int j = 0; j < tmpcol; j++)
				{
					def.Add(LogoTicket[i, j]);
				}
				def.Add(CodePos.SautLigne);
				def.Add(CodePos.EspaceDefautLigne);
				tmpLigne.Add(def);
			}
			Ligne def2 = new Ligne((Byte)ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
			def2.Add(CodePos.SautLigne);
			tmpLigne.Add(def2);
			return tmpLigne;
		}

		#region Modreg

		/// <summary>
		/// Writes one payment line whose fields add up to exactly the font B width. It relies on
		/// _Symbole and _NumberFormatInfo, set by _Print, for the amount in the sale currency, and
		/// on Symbole for the foreign currency.
		/// </summary>
		public void WriteModReg(string libelle, DateTime? DataARemettre, decimal? Devise, string Symbole, decimal Montant, decimal? taux, string libelledevise)
		{
			// A missing symbol or the "%nil%" marker is printed as "?".
			if (Symbole == null || Symbole == "" || Symbole == "%nil%")
			{
				Symbole = "?";
			}
			Symbole = Symbole.Trim();

			// A null or zero foreign amount means the payment was in the sale currency, so no
			// currency columns are printed.
			if (Devise == 0 || !Devise.HasValue)
			{
				if (DataARemettre != null && DataARemettre != DateTime.MinValue)
				{
					// Layout is label, date (10) and amount (10 plus symbol length). Example:
					// width 56 and symbol "€" give a 33-column label, then 1 + 10 + 1 + 11 = 56.
					WriteLn(string.Format("{0} {2} {1}",
						TemplateObjet.API.FormatString.PadRight(libelle.ToString(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 12 - _Symbole.Length), //Libelle
						TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length), //Montant
						TemplateObjet.API.FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10) //DataARemettre
						));
				}
				else
				{
					WriteLn(string.Format("{0} {1}",
						TemplateObjet.API.FormatString.PadRight(libelle.ToString(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 1 - _Symbole.Length), //Libelle
						TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length) //Montant
						));
				}
			}
			else
			{
				// A copy of the format is used so that changing the currency symbol doesn't alter
				// the shared _NumberFormatInfo.
				NumberFormatInfo tmpNmbr = (NumberFormatInfo)_NumberFormatInfo.Clone();
				tmpNmbr.CurrencySymbol = Symbole.Trim();

				string tmpliblf = libelle;

				// The currency name is appended in parentheses only when the label doesn't already
				// contain it, compared case-insensitively.
				if (libelle.ToLower().IndexOf(libelledevise.ToLower()) < 0)
				{
					tmpliblf = string.Format("{0} ({1})", libelle, libelledevise);
				}

				if (DataARemettre != null && DataARemettre != DateTime.MinValue)
				{
					// Placeholders print label, date, rate, foreign amount and sale-currency
					// amount in that order. The label width is the font B width minus 44 and both
					// symbol lengths, so the four separators and the 40 fixed columns fill the
					// rest of the line exactly.
					WriteLn(string.Format("{0} {3} {4} {2} {1}",
						TemplateObjet.API.FormatString.PadRight(tmpliblf, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 30 - 14 - Symbole.Length - _Symbole.Length), //Libelle
						TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length), //Montant
						TemplateObjet.API.FormatString.PadLeft(string.Format(tmpNmbr, "{0:c}", Devise), 10 + Symbole.Length), //Devise
						TemplateObjet.API.FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10), //DataARemettre
						TemplateObjet.API.FormatString.PadLeft(string.Format(tmpNmbr, "{0}", taux), 10)
						));
				}
				else
				{
					// Without a date, the label width is the font B width minus 33 and both symbol
					// lengths, leaving room for three separators plus rate, foreign amount and
					// sale-currency amount.
					WriteLn(string.Format("{0} {3} {2} {1}",
						TemplateObjet.API.FormatString.PadRight(tmpliblf, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 30 - 3 - Symbole.Length - _Symbole.Length), //Libelle
						TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length), //Montant
						TemplateObjet.API.FormatString.PadLeft(string.Format(tmpNmbr, "{0:c}", Devise), 10 + Symbole.Length), //Devise
						TemplateObjet.API.FormatString.PadLeft(string.Format(tmpNmbr, "{0}", taux), 10)
						));
				}
			}
		}

		#endregion
	}
}
