/*
 * Prints an invoice on an Epson receipt printer between Open and Close. The header comes from the
 * invoice's entity row, read with an SQL query. The body covers the customer block, the invoice
 * identity, the sorted sale lines with promotion and discount details, the discount payments, the
 * total, the other payments, the counts, the VAT breakdown, the totals, the signature and the
 * seller. _Print sets the shared _NumberFormatInfo and _Symbole before any amount is written, and
 * every Write helper formats with them. The helpers fit their text to the configured PoliceB
 * column count, so each layout's widths add up to a full line.
 */
using ImpressionDirect.Ticket;
using static ImpressionDirect.Ticket.TicketEpson;
using LoadResources;
using logger;
using Port;
using static ImpressionDirect.ParamIDirect;
using piu_GestionStock.Metier.Mouvement;
using evroBex;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace ImpressionDirect.Facturette
{
	public class FacturetteEpson : CodePos, IEditPort
    {
		
		/// <summary>
		/// Set per print from the sales day. Its CurrencyDecimalDigits is switched per sale line,
		/// so helpers called before _Print sets it have no format to use.
		/// </summary>
		protected NumberFormatInfo _NumberFormatInfo;
		internal InfoTicket _InfoTicket = new InfoTicket();
		/// <summary>
		/// Trimmed local currency symbol; its length widens the local amount columns in
		/// WriteModReg.
		/// </summary>
		protected string _Symbole = "";

		public FacturetteEpson()
        {
        }

		/// <summary>
		/// donnees[0] must be a MetierDebit and donnees[1] a MetierFacture, or the casts throw.
		/// </summary>
		public void Print(ContexteMetier ContexteMetier, params object[] donnees)
		{
			_Print(ContexteMetier, (MetierDebit)donnees[0], (MetierFacture)donnees[1]);
		}

		protected virtual void _Print(ContexteMetier ContexteMetier, MetierDebit MetierDebit, MetierFacture MetierFacture)
		{
			if (!IsPort())
			{

				throw new FENBEZO_Exception(0x900002D, new object[] { LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible") });
			}
			try
			{
				Open();
				InfoTicket infoTicket = new InfoTicket();
				// Single quotes in the entity number are doubled so the value stays inside the SQL
				// string literal.
				string commandSql = string.Format("SELECT m.nom, m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, m.tel1, m.fax, m.Mail1, m.pays, m.raisonsociale, m.siret, m.code_naf, m.tva_intra FROM rev_entite AS m WHERE m.no_rev_entite = '{0}'", Convert.ToString((object)MetierFacture.GetFactureNoRevEntite()).Replace("'", "''"));
				
				// Columns are read by position, so this order must match the SELECT list exactly.
				ContexteMetier.SQLReader(commandSql, delegate(SQLReaderResult data)
				{
					infoTicket.Nom = data.DataReader.GetString(0);
					infoTicket.Adresss1 = data.DataReader.GetString(1);
					infoTicket.Adresss2 = data.DataReader.GetString(2);
					infoTicket.Adresss3 = data.DataReader.GetString(3);
					infoTicket.Code_Postal = data.DataReader.GetString(4);
					infoTicket.Ville = data.DataReader.GetString(5);
					infoTicket.Tel = data.DataReader.GetString(6);
					infoTicket.Fax = data.DataReader.GetString(7);
					infoTicket.Mail = data.DataReader.GetString(8);
					infoTicket.Pays = data.DataReader.GetString(9);
					infoTicket.SocieteNom = data.DataReader.GetString(10);
					infoTicket.Siret = data.DataReader.GetString(11);
					infoTicket.NAF = data.DataReader.GetString(12);
					infoTicket.Intra_TVA = data.DataReader.GetString(13);
				});
				// The title is centred on half the PoliceA width because the double-size font
				// prints half as many characters per line; for example, 42 columns gives 21.
				Command(InitPrint);
				CommandCodePage();
				Command(SelectFacturette);
				Command(FontAGrasX2Y2);
				WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("Facture"), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA / 2));
				Command(FontAGras);
				// Optional header lines are skipped when blank, while the first address line and
				// the postcode/town line are always written.
				if (infoTicket.Nom != "")
				{

					this.WriteLn(infoTicket.Nom.ToUpper());
				}
				if (infoTicket.SocieteNom != "")
				{
					this.WriteLn(infoTicket.SocieteNom.ToUpper());
				}
				Command(FontANormal);

				WriteLn(infoTicket.Adresss1);

				if (infoTicket.Adresss2 != "")
				{
					this.WriteLn(infoTicket.Adresss2);
				}
				if (infoTicket.Adresss3 != "")
				{
					this.WriteLn(infoTicket.Adresss3);
				}

				this.WriteLn(infoTicket.Code_Postal.ToUpper() + " " + TemplateObjet.API.FormatString.Style(infoTicket.Ville));
				string _pays = TemplateObjet.API.FormatString.Style(infoTicket.Pays);
				if (_pays != "")
				{
					this.WriteLn(_pays);
				}
				if (ParamIDirect.OptionIDirect.EditeTMailMag && infoTicket.Mail != "")
				{
					this.WriteLn(TemplateObjet.API.FormatString.Style(infoTicket.Mail));
				}
				
				if (ContexteMetier.UserParams.GetBool("ParamsEditeWebMag") && infoTicket.Web != "")
				{
					this.WriteLn(TemplateObjet.API.FormatString.Style(infoTicket.Web));
				}
				
				if (ParamIDirect.OptionIDirect.EditeTTelFaxMag)
				{
					
					if (infoTicket.Tel != "")
					{
						this.WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Tel: " + infoTicket.Tel, Array.Empty<object>()));
					}
					if (infoTicket.Fax != "")
					{
						
						this.WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, " Fax: " + infoTicket.Fax, Array.Empty<object>()));
					}
				}
				// The company identifiers are written even when their values are empty.
				WriteLn(infoTicket.SocieteNom.Trim() + " " + String.Format("Siret : {0}", infoTicket.Siret));
				WriteLn(String.Format("Code NAF : {0}", infoTicket.NAF) + " " + String.Format("TVA Intra : {0}", infoTicket.Intra_TVA));
				Command(SautLigne);

				// The customer block is pushed to the right by padding each line on the left to
				// the full PoliceA width.
				if (MetierFacture.GetFactureAcRaisonSociale() != "")
				{
					this.WriteLn(TemplateObjet.API.FormatString.PadLeft(MetierFacture.GetFactureAcRaisonSociale(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA));
					
				}

				if (MetierFacture.GetFactureAcNom() != "")
				{
					this.WriteLn(TemplateObjet.API.FormatString.PadLeft(MetierFacture.GetFactureAcNom(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA));
				}

				if (MetierFacture.GetFactureAcAddr1() != "")
				{
					this.WriteLn(TemplateObjet.API.FormatString.PadLeft(MetierFacture.GetFactureAcAddr1(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA));

				}
				if (MetierFacture.GetFactureAcAddr2() != "")
				{
					this.WriteLn(TemplateObjet.API.FormatString.PadLeft(MetierFacture.GetFactureAcAddr2(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA));

				}
				if (MetierFacture.GetFactureAcAddr3() != "")
				{
					this.WriteLn(TemplateObjet.API.FormatString.PadLeft(MetierFacture.GetFactureAcAddr3(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA));

				}
				this.WriteLn(TemplateObjet.API.FormatString.PadLeft(MetierFacture.GetFactureAcCodePoste() + " " + MetierFacture.GetFactureAcVille(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA));

				if (MetierFacture.GetFactureAcPays() != "")
				{
					
					this.WriteLn(TemplateObjet.API.FormatString.PadLeft(MetierFacture.GetFactureAcPays(), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceA));
				}
				// The currency symbol and number format must be set here, before the first amount
				// is written by any helper.
				_Symbole = MetierDebit.MetierJourneeVente.GetSymboleMonnaire().Trim();
				_NumberFormatInfo = MetierDebit.MetierJourneeVente.GetNumberFormatInfo(new long?());


				Command(FontBNormal);

				SeparateurFacturetteB();
				if (MetierFacture.GetFactureAnnulation())
				{
					this.WriteLn(LoadPack.Translate("Cette Facture est annulée"));
				}

				this.WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Facture : {0}", new object[]
				{
					MetierFacture.GetFactureNumero()
				}));
				this.WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "D{0}", new object[]
				{
                    RepGestionBase.Signature.FormatNF525DocumentTicket(MetierDebit.GetLigVteNoLigVte().Value)
				}));
				this.WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "V{0}E{2} {1:d} {1:t}", new object[]
				{
					MetierDebit.GetCaissier().Code_Vendeur,
					MetierDebit.GetLigVteHeure(),
					MetierDebit.GetLigVteExterieur() ? "O" : "N"
				}));
				base.Command(SautLigne);
				
				decimal Total = default(decimal);
				int nbArticle = 0;
				List<MetierDebit.DetVte> detvtes = MetierDebit.GetDetVtes();
				// With a grouping type set, lines are sorted by that grouping so the category
				// headings below come out together; otherwise the TDetVteEditNF525 order is used.
				if (ParamIDirect.OptionIDirect.TypeRegroupement != TypeRegroupementTicket.Auto)
				{
					
					detvtes.Sort(new TDetVteComparerNF525(ParamIDirect.OptionIDirect.TypeRegroupement));
				}
				else
				{
					detvtes.Sort(new TDetVteEditNF525());
				}
				string categorie = "";
				
				// Called with the promotion and article-discount behaviours before any sale line
				// is printed.
				MetierDebit.RechercherRemise(ComportementReglement.PromoArt | ComportementReglement.Promo | ComportementReglement.RemiseArt);
				foreach (MetierDebit.DetVte detvte in detvtes)
				{
					
					// Only positive quantities are counted. A critère-modifié line with a metric
					// system counts as one article (a 2.5 kg line adds 1), while other lines add
					// their quantity (3 units add 3).
					if (detvte.QT_Vte > 0)
					{
						if (detvte.IsCritMod)
						{
							if (detvte.SystemeMetrique != SystemeMetrique.Nil)
							{
								nbArticle++;
							}
							else
							{
								nbArticle += detvte.QT_Vte;
							}
						}
						else
						{
							nbArticle += detvte.QT_Vte;
						}
					}
					string _cat = "";
					// A bold heading is written when the category changes. Marque grouping uses
					// the brand, except for RFS sales, which use the RFS label.
					if (ParamIDirect.OptionIDirect.TypeRegroupement != TypeRegroupementTicket.Auto)
					{
						if (ParamIDirect.OptionIDirect.TypeRegroupement == TypeRegroupementTicket.Marque)
						{
							if (!detvte.IsVteRFS)
							{
								 _cat = detvte.LibMarque;
							}
							else
							{
								 _cat = detvte.LibelleRFS;
							}
						}
						else if (ParamIDirect.OptionIDirect.TypeRegroupement == TypeRegroupementTicket.RFS)
						{
							_cat = detvte.LibelleRFS;
						}
						_cat = TemplateObjet.API.FormatString.Style(_cat);
						if (categorie == "" || categorie != _cat)
						{
							
							Command(FontBGras);
							WriteLn(_cat);
							Command(FontBNormal);
						}
					}
					categorie = _cat;
					string left = "";
					int decalage = 1;
					// The line shows "CodeTva-descriptif" with the real HT amount, while the
					// running Total adds PVT.
					left = string.Format("{1}-{0}", detvte.FormatDescriptif(), detvte.CodeTva);
					this.WriteSommeFacturetteB(left, detvte.PVTHT_Reel);
					Total += detvte.PVT;
					
					SystemeMetrique metrique = detvte.SystemeMetrique;
					int decimale = detvte.TailleEnVente;
					// If formatting the price with the "n" format and parsing it back changes the
					// value, the price carries more decimals than the current setting allows, so
					// this line's detail uses 4 digits. For example, 1.2345 shown as "1.23"
					// switches to 4 digits.
					if (Convert.ToDecimal(detvte.PV.ToString("n", _NumberFormatInfo), _NumberFormatInfo) != detvte.PV)
					{
						_NumberFormatInfo.CurrencyDecimalDigits = 4;
					}
					else
					{
						_NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
					}


					// The reduction rate is 1 − |PVT / PV / quantity|. For example, PV 10,
					// quantity 2 and PVT 16 give 0.2, printed as a percentage by {2:p}. It stays 1
					// when PV or quantity is zero, which avoids dividing by zero.
					decimal valeur = 1;
					if (detvte.PV != 0 && detvte.QT_Vte != 0)
					{
						valeur = 1 - Math.Abs(detvte.PVT / detvte.PV / detvte.QT_Vte);

					}
					var infoPromo = " de {2:p}";
					
					// Promo, Solde and Remise lines share one layout: the unit HT price, the
					// quantity, the label, the negated article discount as {3:c}, and the rate
					// appended through infoPromo.
					if (detvte.Statut == StatutVte.Promo)
					{
						WriteLn(string.Format(_NumberFormatInfo, "".PadRight(decalage + 1) + "{0:c} x {1} Promo {3:c}" + infoPromo, new object[]
						{
						detvte.PvUHT,
						DalvaFen.ConvertionMetrique.AfficheQte(metrique, (decimal)detvte.QT_Vte, decimale),
						valeur,
							-detvte.RemiseArtHT
						}));
						
					}
					else if (detvte.Statut == StatutVte.PromoSolde)
					{
						WriteLn(string.Format(_NumberFormatInfo, "".PadRight(decalage + 1) + "{0:c} x {1} Solde {3:c}" + infoPromo, new object[]
						{
						detvte.PvUHT,
						DalvaFen.ConvertionMetrique.AfficheQte(metrique, (decimal)detvte.QT_Vte, decimale),
						valeur,
							-detvte.RemiseArtHT
						}));
						
					}
					else if (detvte.Statut == StatutVte.RemiseTarif)
					{
						WriteLn(string.Format(_NumberFormatInfo, "".PadRight(decalage + 1) + "{0:c} x {1} Remise {3:c}" + infoPromo, new object[]
						{
						detvte.PvUHT,
						DalvaFen.ConvertionMetrique.AfficheQte(metrique, (decimal)detvte.QT_Vte, decimale),
						valeur,
							-detvte.RemiseArtHT
					}));
						
					}
					else
					{
						// Other statuses print only quantity and price, as formatted by
						// AfficheQtePV.
						WriteLn(string.Format(_NumberFormatInfo, "".PadRight(decalage + 1) + "{0}", DalvaFen.ConvertionMetrique.AfficheQtePV(_NumberFormatInfo, metrique, (decimal)detvte.QT_Vte, decimale, detvte.PvUHT)));
					}
					if (detvte.RemiseHT != 0m)
					{

						WriteLn(string.Format(_NumberFormatInfo, "".PadRight(decalage + 1) + "Remise caisse sur l'article {0:c}", -detvte.RemiseHT));
						
					}
					// The decimals are restored before the eco-participation line, so only the
					// price detail above can use 4 digits.
					_NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
					if (detvte.EcoTaxeHT != 0m)
					{
						
						WriteLn(string.Format(_NumberFormatInfo, "".PadRight(decalage + 1) + "Dont une éco-participation de {0:c}", detvte.EcoTaxeHT));
						
					}
					
				}
				// In isolated or school modes, a starred banner marks the invoice as a test.
				if (ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse || MetierDebit.GetModeEcole() == true)
				{
					EtoileFactureB();
					WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("TEST DE FACTURE"), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB));
					WriteLn(TemplateObjet.API.FormatString.Centre(LoadPack.Translate("NON VALABLE POUR ENCAISSEMENT"), ParamIDirect.OptionIDirect.InformationEpson.LargeurFacturette.PoliceB));
					EtoileFactureB();
				}
				// Discount-type payments are subtracted from Total and printed as negative
				// amounts.
				foreach (MetierDebit.ModReg modReg in MetierDebit.GetRemises())
				{
					Total -= modReg.Rg;

					
					WriteSommeFacturetteB(TemplateObjet.API.FormatString.Style(modReg.LibelleCourtReg), -modReg.Rg);
					
				}
				BarTotalisationFacturetteB();
				Command(FontBGrasX2);
				// The label width is halved in WriteSommeFacturetteBX2 because this line uses the
				// double-width font.
				WriteSommeFacturetteBX2(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "TOTAL", Array.Empty<object>()), Total);
				Command(FontBNormal);
				foreach (MetierDebit.ModReg modReg2 in MetierDebit.GetNotRemises())
				{
					

					// Payments flagged ModeDevise show the second currency symbol; the others show
					// the symbol of their own currency.
					WriteModReg(string.Format(TemplateObjet.API.FormatString.Style(modReg2.LibelleCourtReg), MetierDebit.MetierJourneeVente.GetSecondeNomMonnaire()), modReg2.Date_Dif, modReg2.ValeurDevise, (modReg2.ComportementReglement & ComportementReglement.ModeDevise) != ComportementReglement.Nil ? MetierDebit.MetierJourneeVente.GetSecondeSymboleMonnaire() : MetierDebit.MetierJourneeVente.GetSymboleMonnaire(modReg2.No_Monnaies), modReg2.Rg, modReg2.Taux, modReg2.LibelleDevise);
					
					// The sale label is printed only when AListe is set and neither stamp-payment
					// flag is set.
					if ((modReg2.ComportementReglement & (ComportementReglement.PayementTimbre | ComportementReglement.PayementTimbreParallele | ComportementReglement.AListe)) == ComportementReglement.AListe)
					{
						WriteDecaleFacturette(MetierDebit.GetLigVteLibelle());
					}
				}
				_CoteACote(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Nb Articles : {0}", new object[]
				{
					nbArticle
				}), LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Nb Lignes : {0}", new object[]
				{
					MetierFacture.GetFactureNLigne()
				}));
				
				
					// A ticket count above 1 marks a duplicate numbered count − 1 and stamped with
					// the current time; for example, 3 prints "Duplicata Nb : 2".
					if (MetierFacture.GetFactureTicket() > 1)
				{
					base.WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Duplicata Nb : {1} du {0:d} {0:t}", new object[]
					{
				DateTime.Now,
				MetierFacture.GetFactureTicket() - 1
					}));
				}
				SeparateurFacturetteB();
			
				base.Command(FontBGras);
				foreach (MetierFacture.TVAFacture tvafacture in MetierFacture.GetTVAFactures())
				{
					// Taxe − 1 is shown as a percentage, so Taxe 1.2 prints as 20 %.
					_CoteACote(LoadPack.StringFormat(this._NumberFormatInfo, "TVA  {1}  : {2:c} à {0:p}", new object[]
					{
						tvafacture.Taxe - 1,
						tvafacture.CodeTVA,
						tvafacture.TVA
					}), "");
					_CoteACote(LoadPack.StringFormat(this._NumberFormatInfo, "    HT  : {0:c}", new object[]
					{
						tvafacture.PvtHT
					}), LoadPack.StringFormat("Rem HT  : {0:c}", new object[]
					{
					tvafacture.RemiseArtHT + tvafacture.RemiseHT
					}));
					_CoteACote(LoadPack.StringFormat(this._NumberFormatInfo, "    TTC : {0:c}", new object[]
					{
						tvafacture.PvtTTC
					}), LoadPack.StringFormat("Rem TTC : {0:c}", new object[]
					{
						tvafacture.RemiseArtTTC + tvafacture.RemiseTTC
					}));
				}
				base.Command(FontBNormal);
				SeparateurFacturetteB();

				Command(FontBGras);
				_CoteACote(LoadPack.StringFormat(_NumberFormatInfo, "Total HT : {0:c}", new object[]
				{
					MetierFacture.GetFacturePVHT()
				}), LoadPack.StringFormat(_NumberFormatInfo, "Total TTC : {0:c}", new object[]
				{
					MetierFacture.GetFacturePVTTC()
				}));
				Command(FontBNormal);
				SeparateurFacturetteB();
				// The version goes on the left, and the signature goes on the right with O/N for
				// the first-invoice flag.
				_CoteACote(LoadPack.StringFormat("Ver : {0}", new object[]
				{
					MetierFacture.GetVersionProgramme().ToString()
				}), LoadPack.StringFormat("Signature : {1} {0}", new object[]
				{
					MetierFacture.GetCodeCleFacture(),
					MetierFacture.GetCodeCleFirstFacture() ? "O" : "N"
				}));

				string _pvendeur = DalvaFen.ProcedureFormatage.PVendeur(Parametre.CurrentUser.Params, null, new object[]
				{
				MetierDebit.GetCaissier().Code_Vendeur,
				MetierDebit.GetCaissier().Nom,
				MetierDebit.GetCaissier().Prenom,
			});
				string _tservi = LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Vous avez été servi par  : ", Array.Empty<object>());
				_CoteACote(_tservi, _pvendeur);
				// Switches back to the ticket station and feeds one line.
				base.Command(SelectTicket);
				base.Command(SautLigne);
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Writes PoliceB − 13 spaces, a space and 12 dashes, so the bar lies under the
		/// 12-character amount column of WriteSommeFacturetteB; with 56 columns that is 43 + 1 +
		/// 12.
		/// </summary>
		public void BarTotalisationFacturetteB()
		{
			WriteLn(string.Format("{0} {1}", "".PadRight(OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 3), "".PadLeft(12, '-')));

		}

		public void EtoileFactureB()
		{
			WriteLn("".PadRight(OptionIDirect.InformationEpson.LargeurFacturette.PoliceB, '*'));
		}

		/// <summary>
		/// When both parts fit, the label is padded to the width minus the value length and the
		/// value ends at the right edge. For example, with 56 columns, a 19-character value takes a
		/// 37-character label. Otherwise the label gets its own line and the value is right-aligned
		/// on the next.
		/// </summary>
		private void _CoteACote(string tmpt, string tmpv)
		{
			if (tmpv.Length + tmpt.Length <= OptionIDirect.InformationEpson.LargeurFacturette.PoliceB)
			{
				WriteLn(TemplateObjet.API.FormatString.PadRight(tmpt, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - tmpv.Length) + tmpv);
				return;
			}
			WriteLn(tmpt);
			WriteLn(TemplateObjet.API.FormatString.PadLeft(tmpv, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB));
		}


		/// <summary>
		/// Same layout as _CoteACote, but it returns the one or two lines instead of writing them.
		/// </summary>
		private static List<string> CoteACote(string tmpt, string tmpv)
		{
			List<string> retour = new List<string> { };
			if (tmpv.Length + tmpt.Length <= OptionIDirect.InformationEpson.LargeurFacturette.PoliceB)
			{
				retour.Add (TemplateObjet.API.FormatString.PadRight(tmpt, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - tmpv.Length) + tmpv);
			}
			else
			{
				retour.Add( tmpt);
				retour.Add( TemplateObjet.API.FormatString.PadLeft(tmpv, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB));
			}
			return retour;
		}

		/// <summary>
		/// The label takes PoliceB − 13 characters, then a space, then the amount right-aligned in
		/// 12 characters, which fills exactly one line.
		/// </summary>
		public void WriteSommeFacturetteB(string libelle, decimal Montant)
		{

			WriteLn(string.Concat(new string[]
			{
				TemplateObjet.API.FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 3)," ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", new object[]
				{
					Montant
				}), 12)
			}));
		}

		public void WriteSommeFacturetteBX2(string libelle, decimal Montant)
		{

			WriteLn(string.Concat(new string[]
			{
				TemplateObjet.API.FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB / 2 - 10 - 3)," ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", new object[]
				{
					Montant
				}), 12)
			}));
		}

		/// <summary>
		/// In percentage mode the label takes PoliceB − 11 characters and the value 10, plus a
		/// space, filling one line. The percentage is formatted without _NumberFormatInfo.
		/// </summary>
		public void WriteSommeFacturetteB(string libelle, decimal Montant, bool EnPourCentage)
		{
			
			if (EnPourCentage)
			{
				WriteLn(string.Concat(new string[]
				{
					TemplateObjet.API.FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 1)," ",
					TemplateObjet.API.FormatString.PadLeft(string.Format("{0:p}", Montant), 10)
				}));
				return;
			}


			WriteLn(string.Concat(new string[]
			{
				TemplateObjet.API.FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 3)," ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", new object[]
				{
					Montant
				}), 12)
			}));
		}

		/// <summary>
		/// Indents the text by 4 spaces and pads it to the rest of the line.
		/// </summary>
		public void WriteDecaleFacturette(string libelle)
		{
			WriteLn(string.Concat(new string[]
			{
				"".PadRight(4),
				TemplateObjet.API.FormatString.PadRight(libelle, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 4)
			}));
		}

		public void SeparateurFacturetteB()
		{
			WriteLn("".PadRight(OptionIDirect.InformationEpson.LargeurFacturette.PoliceB, '-'));
		}

		/// <summary>
		/// A null, empty or "%nil%" symbol prints as "?". A Devise of exactly zero uses the local
		/// layout; a null or non-zero Devise uses the currency layout with rate and foreign amount.
		/// A date column is added when the date is set and is not DateTime's default value.
		/// </summary>
		public void WriteModReg(string libelle, DateTime? DataARemettre, decimal? Devise, string Symbole, decimal Montant, decimal? taux = default(decimal?), string libelledevise = "")
		{
			if (Symbole == null || Symbole == "" || Symbole == "%nil%")
			{
				Symbole = "?";
			}
			Symbole = Symbole.Trim();
			decimal? num = Devise;
			decimal valueOrDefault = default(decimal);
			DateTime? dataARemettre;
			DateTime value;

			if (num.GetValueOrDefault() == valueOrDefault & num != null) // pas de devise
			{
				dataARemettre = DataARemettre;
				value = default(DateTime);
				if (dataARemettre != null && dataARemettre.GetValueOrDefault() != value)
				{
					// Widths add up to a full line: (PoliceB − 22 − len) + 1 + 10 + 1 + (10 +
					// len), where len is the length of _Symbole.
					WriteLn(string.Concat(new string[]
					{
					TemplateObjet.API.FormatString.PadRight(libelle.ToString(), OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 12 - _Symbole.Length),
					" ",
					TemplateObjet.API.FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10),
					" ",
					TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", new object[]
					{
					Montant
					}), 10 + _Symbole.Length)
					}));
					return;
				}
				WriteLn(string.Concat(new string[]
				{
				TemplateObjet.API.FormatString.PadRight(libelle.ToString(), OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 10 - 1 - _Symbole.Length),
				" ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", new object[]
				{
				Montant
				}), 10 + _Symbole.Length)
				}));
				return;
			}
			// Cloned so the foreign symbol does not change the shared _NumberFormatInfo used for
			// the local amount.
			NumberFormatInfo numberFormatInfo = (NumberFormatInfo)_NumberFormatInfo.Clone();
			numberFormatInfo.CurrencySymbol = Symbole.Trim();
			string devise =libelle;
			// The currency label is appended in parentheses unless the payment label already
			// contains it, compared case-insensitively.
			if(libelle.ToLower().IndexOf(libelledevise.ToLower()) < 0)
			{
				devise = string.Format("{0} ({1})", libelle, libelledevise);
			}
			
			dataARemettre = DataARemettre;
			value = default(DateTime);
			if (dataARemettre != null && dataARemettre.GetValueOrDefault() != value)
			{
				
				WriteLn(string.Concat(new string[]
				{
				TemplateObjet.API.FormatString.PadRight(devise, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 30 - 13 - Symbole.Length - _Symbole.Length),
				" ",
				TemplateObjet.API.FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10),
				" ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(numberFormatInfo, "{0}", new object[]
				{
				taux
				}), 10),
				" ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(numberFormatInfo, "{0:c}", new object[]
				{
				Devise
				}), 10 + Symbole.Length),
				" ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", new object[]
				{
				Montant
				}), 10 + _Symbole.Length)
				}));
				
				return;
			}
			WriteLn(string.Concat(new string[]
			{
				TemplateObjet.API.FormatString.PadRight(devise, OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 30-3-Symbole.Length-_Symbole.Length),
				" ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(numberFormatInfo, "{0}", new object[]
				{
				taux
				}), 10),
				" ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(numberFormatInfo, "{0:c}", new object[]
				{
				Devise
				}), 10 + Symbole.Length),
				" ",
				TemplateObjet.API.FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", new object[]
				{
				Montant
				}), 10 + _Symbole.Length)
			}));
		}
	}
}
