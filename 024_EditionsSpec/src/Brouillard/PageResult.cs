/*
 * Builds the rows of one report page, identified by a DateMagCaisseIndex that sorts by date, then
 * no_magasin, then caisse. A PageResult gathers seller lines with a running total kept at index 0,
 * detail lines keyed by string, and accounting details. Linearize then appends rows to the
 * caller's list in a fixed order: sorted detail lines, a summary block read from the data set's Z
 * for this key, seller rows, and optionally the accounting section. Summary rows are built by
 * AddTotalLine as six-column rows starting with 2, while seller rows start with 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DalvaFen;
using TemplateObjet.API;
using VReport;
using VReport.ReportDatas;



namespace EditionsSpec.Brouillard
{
	/// <summary>
	/// CompareTo orders by date first, then by no_magasin using string comparison, then by caisse
	/// numerically. Two keys compare equal only when all three fields match.
	/// </summary>
	public struct DateMagCaisseIndex : IComparable<DateMagCaisseIndex>
	{
		public string	no_magasin;
		public int		caisse;
		public DateTime	date;

		public int CompareTo(DateMagCaisseIndex other)
		{
			if (this.date < other.date)
				return -1;
			else if (this.date > other.date)
				return 1;

			// no_magasin must not be null here, since CompareTo is called on it directly.
			int res = this.no_magasin.CompareTo(other.no_magasin);
			if (res != 0)
				return res;

			if (this.caisse < other.caisse)
				return -1;
			else if (this.caisse > other.caisse)
				return 1;

			return 0;
		}

		override public string ToString()
		{
			// Gives the short date in the current culture, no_magasin and caisse joined by dashes.
			// For example, a key with caisse 3 ends in "-3".
			return date.ToShortDateString() + "-" + no_magasin.ToString() + "-" + caisse.ToString();
		}
	}

	class PageResult
	{
		public readonly DateMagCaisseIndex Key;
		/// <summary>
		/// Index 0 holds the total line added by the constructor. AddDetailsVendeur appends sellers
		/// after it and adds their figures into it.
		/// </summary>
		public List< DataLine_Vendeur> DetailsVendeurs = new List<DataLine_Vendeur>();

		/// <summary>
		/// Linearize copies the values out and re-sorts them with DataLine_Detail.Compare, so the
		/// key order does not decide the output order.
		/// </summary>
		public SortedList<string,DataLine_Detail> DetailsBrouillard = new SortedList<string,DataLine_Detail>();
		public DetailsComptables DocumentComptable = new DetailsComptables();

		/// <summary>
		/// The total line is created first and labelled with "TOTAL" translated into the given
		/// culture, so it sits at index 0 before any seller is added.
		/// </summary>
		public PageResult(CultureInfo Culture,DateMagCaisseIndex Index)
		{
			Key = Index;
			DetailsVendeurs.Add(new DataLine_Vendeur(this));
			DetailsVendeurs[0].Vendeur = LoadResources.LoadPack.Translate(Culture, "TOTAL");
		}

		/// <summary>
		/// Only the stored counters and amounts are summed into the total. CANet, PanierMoy and
		/// CANetPerc are computed on read, so they follow without extra work. Example: sellers with
		/// 3 and 5 tickets leave the total at 8. Adding the same line twice counts it twice.
		/// </summary>
		public void AddDetailsVendeur(DataLine_Vendeur vendeur_line)
		{
			DetailsVendeurs.Add(vendeur_line);

			DataLine_Vendeur total = DetailsVendeurs[0];
			total.NbTickets	+= vendeur_line.NbTickets;
			total.Qte_Retour += vendeur_line.Qte_Retour;
			total.Qte_Vendues += vendeur_line.Qte_Vendues;
			total.Remises += vendeur_line.Remises;
			total.Soldes += vendeur_line.Soldes;
			total.CATheorique += vendeur_line.CATheorique;
		}

		/// <summary>
		/// Builds a row without adding it; callers pass the result to Lines.Add. Columns are 2,
		/// title, C, D, symbol, amount, so the symbol is written after C and D even though it is
		/// passed before them.
		/// </summary>
		private DataSetLine AddTotalLine(DataSet Set,DateMagCaisseIndex Key,string Titre,string Symb,decimal C,decimal D,decimal Montant)
		{
			DataSetLine r = new DataSetLine(Set, null, 0, 0, Key, 6);
			int index = 0;
			r.ColumnsDatas[index++] = (int)2;
			r.ColumnsDatas[index++] = Titre;
			r.ColumnsDatas[index++] = C;
			r.ColumnsDatas[index++] = D;
			r.ColumnsDatas[index++] = Symb;
			r.ColumnsDatas[index++] = Montant;
			return r;
		}

		/// <summary>
		/// Builds a numbered deposit line. Devise 0 means there is no currency part, and
		/// DateTime.MinValue means there is no date. Example: Cpt 2 with neither gives the title
		/// "2". With both, the format "{0} {2} {1}" puts the date before the currency amount.
		/// </summary>
		private DataSetLine WriteCarte(DataSet Set, DateMagCaisseIndex Key, int Cpt, DateTime DataARemettre, decimal Devise, string Symbole, decimal Montant, int CurrencyDecimalDigits)
		{
			if (Devise == 0)
			{
				if (DataARemettre != DateTime.MinValue)
					return AddTotalLine(Set, Key, Cpt.ToString() + (string.Format(" {0:d}", DataARemettre)), "", 0, 0, Montant);
				return AddTotalLine(Set, Key, Cpt.ToString(), "", 0, 0, Montant);
			}

			// NumberFormatInfo.Clone returns a writable copy, so the symbol, separator and digit
			// changes stay local and the shared culture format is left unchanged. Example: 1500
			// with 2 digits prints without a group separator, and the culture's currency pattern
			// places the trimmed symbol.
			NumberFormatInfo info = (NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
			info.CurrencySymbol = Symbole.Trim();
			info.CurrencyGroupSeparator = "";
			info.CurrencyDecimalDigits = CurrencyDecimalDigits;
			if (DataARemettre != DateTime.MinValue)
				return AddTotalLine(Set, Key, String.Format("{0} {2} {1}", Cpt, String.Format(info, "{0:c}", Devise), String.Format("{0:d}", DataARemettre)), "", 0, 0, Montant);

			return AddTotalLine(Set, Key, string.Format("{0} {1}", Cpt.ToString(), String.Format(info, "{0:c}", Devise)), "", 0, 0, Montant);
		}

		public void LinearizeDetailComptable(DataSet Set, List<DataSetLine> Lines, DetailsComptables Details)
		{
			// Entries with CAPourRepartition set and a positive In+Out go to totalCA, and the
			// other such entries go to totalRFEDEV. totalLine sums In+Out over every entry.
			// Example: 100, 50 and -20 give totalCA 150, totalRFEDEV -20, totalService 170 and
			// totalLine 130.
			decimal totalCA = 0, totalRFEDEV = 0, totalLine = 0;
			List<Detail_Comptable>	l = new List<Detail_Comptable>();
			foreach ( Detail_Comptable detail in Details )
			{
				l.Add(detail);

				if (detail.CAPourRepartition)
				{
					decimal Vente_plus_Remise = detail.In + detail.Out;
					
					if (Vente_plus_Remise > 0)
						totalCA += Vente_plus_Remise;
					else
						totalRFEDEV += Vente_plus_Remise;
				}

				totalLine += detail.In + detail.Out;
			}

			decimal totalService = Math.Abs(totalRFEDEV) + totalCA;
			// The entries are sorted first, so the grouping below depends on
			// Detail_Comptable.Compare placing CAPourRepartition entries ahead of the first entry
			// without it.
			l.Sort(Detail_Comptable.Compare);

			// group collects CAPourRepartition entries until the first entry without that flag. At
			// that point it is written with totalService and set to null, so it is written once.
			// byPass receives every entry.
			Detail_Comptable group = new Detail_Comptable("-2", true, ComportementReglement.Ticket_Suspendu);
			Detail_Comptable byPass = new Detail_Comptable("-3", true, ComportementReglement.Ticket_Suspendu);
			foreach ( Detail_Comptable a in l )
			{
				if (!a.CAPourRepartition)
				{
					if (group != null)
					{
						group.Linearize(Set, this.Key, Lines, totalService);
						group = null;
					}
				}
				else
					group.Add(a);

				byPass.Add(a);

				// Entries with Qte 0 still feed group and byPass but get no line of their own.
				if (a.Qte != 0)
					a.Linearize(Set, this.Key, Lines, totalService);
			}

			// If group is still set, no entry lacked CAPourRepartition (this includes an empty
			// list), so group is written here and byPass is not. Otherwise byPass is written,
			// using totalLine as its base.
			if (group != null)
				group.Linearize(Set, this.Key, Lines, totalService);
			else
				byPass.Linearize(Set, this.Key, Lines, totalLine);
		}



		public void Linearize(DataSet Set,List<DataSetLine> Lines, bool RbRemise, bool addComptable)
		{
			List<DataLine_Detail> lst_Detail = new List<DataLine_Detail>();
			lst_Detail.AddRange(DetailsBrouillard.Values);
			// The details are sorted on a copy of the values, leaving DetailsBrouillard itself
			// unchanged.
			lst_Detail.Sort(DataLine_Detail.Compare);

			foreach (DataLine_Detail detail in lst_Detail)
				detail.Linearize(Set, Key, Lines, RbRemise);

			// Set must be a BrouillardDataSet, otherwise the "as" cast yields null and reading Z
			// throws.
			ZCaisse z = (Set as BrouillardDataSet).Z;
			if (z != null)
			{
				ZCaisse.PageResult details = null;
				// Without an entry for this key in z.Details, the whole summary block is skipped
				// and only seller and accounting rows may follow.
				if (z.Details.ContainsKey(Key))
				{
					details = z.Details[Key];

					// The two status lines exclude each other. The error line needs a non-empty
					// Controle and FinDeJournee false, while the finished line needs FinDeJournee
					// true.
					if (details.Controle != "" && !details.FinDeJournee)
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Erreur sur la journée de ventes"), "", 0, 0, 0));

					if (details.FinDeJournee)
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Journée terminée"), "", 0, 0, 0));

					Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture,"VENTES Article/Acces"),"",0,0,details.TotalVtes));

					foreach (ZCaisse.PageResult.Defectueux defectueux in details.ListDefectueux)
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Retour défectueux"), defectueux.Code, -defectueux.Nombre, 0, defectueux.Amount));

					Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Totaux des retours"),"",0,0,details.TotalRetours));
					Lines.Add(AddTotalLine(Set, Key,"-","",0,0,0));
					// Sums sales and returns as given. Example: 1000 and -150 give 850.
					Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"TOTAL C.A. T.T.C"),"=",0,0,details.TotalVtes + details.TotalRetours));
					Lines.Add(AddTotalLine(Set, Key,"--","",0,0,0));
					
					decimal	    total = 0;
					List<ZCaisse.InfoReglement>	l = new List<ZCaisse.InfoReglement>();
					l.AddRange(details.Reglements.Values);
					// Sorting by Libelle makes both payment passes below list entries in the same
					// order.
					l.Sort(delegate(ZCaisse.InfoReglement x, ZCaisse.InfoReglement y)
							{
								return x.Libelle.CompareTo(y.Libelle);
							});

					// The first pass lists only payments carrying neither horsCaisse nor horsCA
					// and sums them into total for "TOTAL Caisse".
					foreach ( ZCaisse.InfoReglement i in l )
						if ((i.Flag & (ZCaisse.InfoReglement.ReglementFlag.horsCaisse|ZCaisse.InfoReglement.ReglementFlag.horsCA)) == 0)
						{
							// Libelle is used as a format string, with NomMonnaie2 filling its {0}
							// placeholder.
							Lines.Add(AddTotalLine(Set, Key,string.Format(FormatString.Style(i.Libelle),i.NomMonnaie2),"",i.EnPlus,i.EnMoins,i.Montant));
							total += i.Montant;
						}

					Lines.Add(AddTotalLine(Set, Key,"-","",0,0,0));
					Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"TOTAL Caisse"),"=",0,0,total));


					// The flagged payments are added onto the same running total, so the second
					// total covers both passes. Example: 800 unflagged plus 50 flagged prints 800,
					// then 850.
					foreach ( ZCaisse.InfoReglement i in l )
						if ((i.Flag & (ZCaisse.InfoReglement.ReglementFlag.horsCaisse|ZCaisse.InfoReglement.ReglementFlag.horsCA)) != 0)
						{
							Lines.Add(AddTotalLine(Set, Key,string.Format(FormatString.Style(i.Libelle),i.NomMonnaie2),"",i.EnPlus,i.EnMoins,i.Montant));
							total += i.Montant;
						}

					Lines.Add(AddTotalLine(Set, Key,"-","",0,0,0));
					Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"TOTAL C.A. T.T.C"),"=",0,0,total));

					// The cash section appears only when exactly one entry is present in Magasins.
					// Example: fund 200, expenses 20 and cash 500 give 680, and a bank deposit of
					// 600 leaves a new fund of 80.
					if (details.Magasins.Count == 1)
					{
						Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Fonds de caisse"), "", 0, 0, details.fontCaisse));
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Frais de caisse"), "-", 0, 0, details.totalFraisDeCaisse));
                        Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "C.A. Especes"), "+", 0, 0, details.totalEspece));
						Lines.Add(AddTotalLine(Set, Key, "-", "", 0, 0, 0));
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Total Espèces"), "", 0, 0, details.fontCaisse - details.totalFraisDeCaisse + details.totalEspece));
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Remise en Banque(ES)"), "-", 0, 0, details.remiseBanque));
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Nouveau Fonds"), "", 0, 0, details.fontCaisse - details.totalFraisDeCaisse + details.totalEspece - details.remiseBanque));

						// The single store value is copied into a one-element array so it can be
						// read by index. This fits because the count was checked to be 1.
						ZCaisse.InfoMagasin [] magasin = new ZCaisse.InfoMagasin[1];
						details.Magasins.Values.CopyTo(magasin, 0);
						// The other-currency blocks are written only when ListeGestionCaisse holds
						// more than one entry.
						if (details.ListeGestionCaisse.Count > 1)
						{
							Dictionary< string , decimal>	dicDevises = new Dictionary<string,decimal>();
							foreach ( ZCaisse.InfoReglement reg in l )
							{
								// Because && binds tighter than ||, a payment counts either when
								// it has the devise flag in the store's No_Double_Monnaie, or when
								// it has achat without devise. Devise amounts are summed per
								// No_Monnaies.
								if ((reg.Flag & ZCaisse.InfoReglement.ReglementFlag.devise) != 0 && reg.No_Monnaies == magasin[0].No_Double_Monnaie ||
									((reg.Flag & (ZCaisse.InfoReglement.ReglementFlag.devise | ZCaisse.InfoReglement.ReglementFlag.achat)) == ZCaisse.InfoReglement.ReglementFlag.achat))
								{
									if (!dicDevises.ContainsKey(reg.No_Monnaies))
										dicDevises.Add(reg.No_Monnaies, reg.Devise);
                                    else
                                    {
                                        dicDevises[reg.No_Monnaies] += reg.Devise;
                                    }

                                }
							}

							foreach ( ZCaisse.InfoGestionCaisse gestionCaisse in details.ListeGestionCaisse.Values)
							{
								// The store's own No_Monnaies is skipped, since it was covered by
								// the cash section above.
								if (gestionCaisse.No_Monnaies != magasin[0].No_Monnaies)
								{
									Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
									decimal	totalCaisse = 0;
									if (dicDevises.ContainsKey(gestionCaisse.No_Monnaies))
										totalCaisse += dicDevises[gestionCaisse.No_Monnaies];

									Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.StringLangFormat(z.RenderCulture, "Autres Monnaies : {0}", FormatString.Style(gestionCaisse.Monnaies)), "", 0, 0, 0));
									Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Fonds de caisse"), "", 0, 0, gestionCaisse.FondCaisse));
									Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "C.A."), "+", 0, 0, totalCaisse));
									Lines.Add(AddTotalLine(Set, Key, "-", "", 0, 0, 0));
									Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.StringLangFormat(z.RenderCulture, "Total {0}", FormatString.Style(gestionCaisse.Monnaies)), "", 0, 0, totalCaisse + gestionCaisse.FondCaisse));
									Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Remise en Banque"), "-", 0, 0, gestionCaisse.RemiseBanque));
									// The new fund is floored at zero. Example: revenue 100 plus
									// fund 50 minus a deposit of 200 prints 0, not -100.
									Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Nouveau Fonds"), "", 0, 0, Math.Max(totalCaisse + gestionCaisse.FondCaisse - gestionCaisse.RemiseBanque, 0)));
								}
							}
						}
					}

					// This separator line carries the running total as its amount.
					Lines.Add(AddTotalLine(Set, Key,"--","",0,0,total));
					Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Total remises caisses"), "", 0, 0, details.totalRemiseCaisse));
					Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture,"Total soldes articles"),"",0,0,details.TotalSoldes));
					Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture,"Total promotions articles"),"",0,0,details.TotalPromo));
					// The rate is (soldes + promo + remise) * 100 over those plus sales and
					// returns, and it is printed only when that sum is positive, which avoids a
					// zero divisor. Example: 50 of discounts and 450 of sales give 50 * 100 / 500
					// = 10.
					if (details.TotalSoldes + details.TotalPromo + details.totalRemiseCaisse + details.TotalVtes + details.TotalRetours > 0)
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture,"Taux de remise en %"),"%",0,0,(details.TotalSoldes + details.TotalPromo + details.totalRemiseCaisse)*100/(details.TotalSoldes + details.TotalPromo + details.totalRemiseCaisse + details.TotalVtes + details.TotalRetours)));
					Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Nombre de Tickets"), "", 0, 0, details.NbDebits));
					Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Nombre de débits total"),"",0,0, details.NbDebitsTotal));
					Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Nombre de pièces vendues"),"",0,0,details.QteVte));
					// Returned and defective counts are shown negated and are left out when zero.
					if (details.QteRet != 0)
						Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Nombre de pièces retournées"),"",0,0,-details.QteRet));
					if (details.NombreDefectueux != 0)
					{
						Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Nombre de défectueux"),"",0,0,-details.NombreDefectueux));

						foreach ( ZCaisse.PageResult.Defectueux defectueux in details.ListDefectueux)
							Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,FormatString.FormatageCodeBarre(defectueux.Code)),"",0,0 ,-defectueux.Nombre));
					}
					Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Total visites"),"",0,0, Convert.ToInt32(details.totalPassages)));
					// With no passages, the rate is printed as 0 rather than dividing.
					if (details.totalPassages == 0)
						Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Taux de transformation"),"%",0,0,0));
					else
						Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Taux de transformation"),"%",0,0, details.NbDebits/details.totalPassages*100));

					if (details.listeMonnaie.Count > 0)
					{
						// Each currency name gets a block of devise-flagged payments whose
						// NomMonnaie2 matches it. total is reset after the opening "--" line, so
						// that line still shows the previous total.
						foreach ( string nomMonnaie in details.listeMonnaie)
						{
							//Totaux par monnaie
							Lines.Add(AddTotalLine(Set, Key,"--","",0,0,total));
							Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.StringLangFormat(z.RenderCulture, "Règlement en {0}", nomMonnaie),"",0,0,0));
							total = 0;
							foreach ( ZCaisse.InfoReglement i in l )
							{
								if ((i.Flag & ZCaisse.InfoReglement.ReglementFlag.devise) != 0 && i.NomMonnaie2 == nomMonnaie)
								{
									Lines.Add(AddTotalLine(Set, Key,string.Format(FormatString.Style(i.Libelle),i.NomMonnaie2),"",i.EnPlus,i.EnMoins,i.Devise));
									// Lines show the foreign amount (Devise) and the total adds
									// it too, in the currency named in the header.
									total += i.Devise;
								}
							}
							Lines.Add(AddTotalLine(Set, Key,"-","",0,0,0));
							Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate (z.RenderCulture,"TOTAL Caisse"),"",0,0,total));									
						}
					}

					//Si Achat en devise present Donc Detail
					bool flag = false;
					// flag makes the "Règlement en devise" header appear once, and only if at
					// least one payment has achat without devise.
					foreach ( ZCaisse.InfoReglement i in l )
					{
						if ((i.Flag & (ZCaisse.InfoReglement.ReglementFlag.devise|ZCaisse.InfoReglement.ReglementFlag.achat)) == ZCaisse.InfoReglement.ReglementFlag.achat)
						{
							if (!flag)
							{
								flag = true;
								Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
								Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Règlement en devise"), "", 0, 0, 0));
							}
							Lines.Add(AddTotalLine(Set, Key,string.Format(FormatString.Style(i.Libelle),i.NomMonnaie2),"",i.EnPlus,i.EnMoins,i.Devise));
						}
					}

					// Blind deposits are listed only for a single store, with each Libelle
					// formatted using that store's NomMonnaies2.
					if (details.Magasins.Count == 1 && details.ListeRemiseAveugle.Count > 0)
					{
						ZCaisse.InfoMagasin [] magasin = new ZCaisse.InfoMagasin[1];
						details.Magasins.Values.CopyTo(magasin, 0);
						Lines.Add(AddTotalLine(Set, Key,"--","",0,0,0));
						Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Remise en banque en aveugle"),"",0,0,0));

						foreach ( ZCaisse.InfoRemiseAveugle remiseAveugle in details.ListeRemiseAveugle.Values)
						{
							Lines.Add(AddTotalLine(Set, Key, string.Format(FormatString.Style(remiseAveugle.Libelle), magasin[0].NomMonnaies2), "", 0, 0, remiseAveugle.Montant));
						}
					}

					// z.Bons controls the avoir, acompte and arrhes lists. Each list is numbered
					// from 1 with its date, and Code goes in the symbol column.
					if (z.Bons)
						if ((details.ListAvoir.Count > 0) || (details.ListAcompte.Count > 0) || (details.ListArrhes.Count > 0))
						{
							Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
							if (details.ListAvoir.Count > 0)
							{
								Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Avoir émis"), "", 0, 0, 0));
								int cpt = 0;
								foreach (ZCaisse.PageResult.Emission avoir in details.ListAvoir)
								{
									cpt++;
									Lines.Add(AddTotalLine(Set, Key, cpt.ToString() + ( string.Format(" {0:d}", avoir.Date)), avoir.Code, 0, 0, avoir.Montant));
								}
							}
							if (details.ListAcompte.Count > 0)
							{
								Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Acompte émis"), "", 0, 0, 0));
								int cpt = 0;
								foreach (ZCaisse.PageResult.Emission avoir in details.ListAcompte)
								{
									cpt++;
									Lines.Add(AddTotalLine(Set, Key, cpt.ToString() + ( string.Format(" {0:d}", avoir.Date)), avoir.Code, 0, 0, avoir.Montant));
								}
							}
							if (details.ListArrhes.Count > 0)
							{
								Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Arrhes émis"), "", 0, 0, 0));
								int cpt = 0;
								foreach (ZCaisse.PageResult.Emission avoir in details.ListArrhes)
								{
									cpt++;
									Lines.Add(AddTotalLine(Set, Key, cpt.ToString() + ( string.Format(" {0:d}", avoir.Date)), avoir.Code, 0, 0, avoir.Montant));
								}
							}
						}


					// z.RemiseBanque controls the card, cheque and cash deposit lists, and cash
					// also needs z.RemiseEs. Decimals come from the user parameters'
					// TailleDecimal.
					if (z.RemiseBanque)
					{
						if (details.listeCarte.Count > 0)
						{
							Lines.Add(AddTotalLine(Set, Key,"--","",0,0,0));
							Lines.Add(AddTotalLine(Set, Key,LoadResources.LoadPack.Translate(z.RenderCulture,"Remise de carte de crédit"),"",0,0,0));
							int	cpt = 0;

							foreach ( ZCaisse.InfoRemiseBanque r in details.listeCarte)
							{
								cpt++;
								Lines.Add(WriteCarte(Set, Key, cpt, r.DateRemise, r.Devise, r.Symbole2, r.Montant, Set.Report.UserParams.LocalComportement.TailleDecimal));
							}
						}

						if (details.listeCheque.Count > 0)
						{
							Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
							Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Remise de chèques"), "", 0, 0, 0));
							int	cpt = 0;
							foreach ( ZCaisse.InfoRemiseBanque r in details.listeCheque)
							{
								cpt++;
								Lines.Add(WriteCarte(Set, Key,cpt, r.DateRemise,r.Devise,r.Symbole2,r.Montant, Set.Report.UserParams.LocalComportement.TailleDecimal));
							}
						}

                        if (details.listeEs.Count > 0 && z.RemiseEs)
                        {
                            Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
                            Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Remise des espèces"), "", 0, 0, 0));
                            int cpt = 0;
                            foreach (ZCaisse.InfoRemiseBanque r in details.listeEs)
                            {
                                cpt++;
                                Lines.Add(WriteCarte(Set, Key, cpt, r.DateRemise, r.Devise, r.Symbole2, r.Montant, Set.Report.UserParams.LocalComportement.TailleDecimal));
                            }
                        }
					}

					// Deferred cheques are listed whether or not z.RemiseBanque is set.
					if (details.ListeRGDIF.Count > 0)
					{
						Lines.Add(AddTotalLine(Set, Key, "--", "", 0, 0, 0));
						Lines.Add(AddTotalLine(Set, Key, LoadResources.LoadPack.Translate(z.RenderCulture, "Chèque différé à remettre en banque"), "", 0, 0, 0));
						int	cpt = 0;
						foreach ( ZCaisse.InfoRemiseBanque r in details.ListeRGDIF)
						{
							cpt++;
							Lines.Add(WriteCarte(Set, Key,cpt, r.DateRemise,r.Devise,r.Symbole2,r.Montant, Set.Report.UserParams.LocalComportement.TailleDecimal));
						}
					}
				}
			}


			// Seller rows appear only when at least one seller exists besides the total. The total
			// row comes first because it sits at index 0.
			if (DetailsVendeurs.Count > 1)
				foreach ( DataLine_Vendeur vendeur in DetailsVendeurs)
					vendeur.Linearize(Set, Key, Lines);

			// The accounting section needs both the addComptable argument and the AddComptable bit
			// in the report's options. Set.Report must be a BrouillardCaisse, or the cast throws.
			if (addComptable && ((((BrouillardCaisse)Set.Report).BrouillardOptions) & BrouillardCaisse.OPTIONS.AddComptable) == BrouillardCaisse.OPTIONS.AddComptable)
				LinearizeDetailComptable(Set, Lines, DocumentComptable);
		}
	}
}
