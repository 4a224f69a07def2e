/*
 * Collects the cash-register draft data per date, store and register key and flattens it into
 * report lines. Callers fill the lookup dictionaries and the pages, and AddDetailsVendeur creates
 * a page on demand. OnLinearize then walks the pages in key order and asks each PageResult to emit
 * its lines. When both the single-closing and per-register options are set, it also inserts
 * per-register accounting blocks after each date and store group. The flat lines are kept in
 * BrouillardLines, which InitBiggestValues then scans to size the report columns by line type.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Serveur;
using RepGestionBase.Serveur.Metier;
using static ManagedReports.Cron.CronArgsBrouillard;
using VReport.Configuration;
using VReport.ReportDatas;
using DalvaFen;
using System.Globalization;
using LoadResources;
using InfosReaders;
using Filters;
using TemplateObjet;

namespace EditionsSpec.Brouillard
{
	class BrouillardDataSet : DataSet
	{
		/// <summary>
		/// Iterated in the key's sort order. OnLinearize only merges pages of the same date and
		/// store when they are adjacent in that order.
		/// </summary>
		internal SortedList<DateMagCaisseIndex, PageResult> BrouillardDatas = new SortedList<DateMagCaisseIndex, PageResult>();
		/// <summary>
		/// Filled by OnLinearize instead of being returned, then read by InitBiggestValues.
		/// </summary>
		internal List<DataSetLine> BrouillardLines = new List<DataSetLine>();
		public ZCaisse Z;

		/// <summary>
		/// Number-to-label lookups, read through GetRef and filled through StoreRef. Clients,
		/// Modeles and RFS are read when detail lines are linearized.
		/// </summary>
		public Dictionary<string, string> Magasins = new Dictionary<string, string>();
		public Dictionary<string, string> Vendeurs = new Dictionary<string, string>();
		public Dictionary<DateMagCaisseIndex, string> LibelleJournees = new Dictionary<DateMagCaisseIndex, string>();
		public Dictionary<string, string> Clients = new Dictionary<string, string>();
		public Dictionary<string, string> Modeles = new Dictionary<string, string>();
		public Dictionary<string, string> RFS = new Dictionary<string, string>();
		public string[] MaxsDetail;

		public BrouillardDataSet(RepGestionBase.ContexteMetier ctx, VReport.VReport ParentReport, CultureInfo CultureProvider)
			: base(ctx, ParentReport, CultureProvider)
		{
		}

		/// <summary>
		/// Returns "-" both for a null number and for a number absent from the dictionary, so a
		/// missing reference prints as a dash instead of throwing.
		/// </summary>
		public string GetRef(Dictionary<string, string> dico, string no)
		{
			if (no == null) return "-";
			if (dico.ContainsKey(no))
				return dico[no];
			return "-";
		}

		/// <summary>
		/// Inserts or overwrites, so storing the same number twice keeps the last label. A null
		/// number throws from ContainsKey.
		/// </summary>
		public void StoreRef(Dictionary<string, string> dico, string no, string libelle)
		{
			if (dico.ContainsKey(no))
				dico[no] = libelle;
			else
				dico.Add(no, libelle);
		}

		public void AddDetailsVendeur(CultureInfo Culture, DateMagCaisseIndex Index, string Vendeur, int NbTickets, int QteVte, int QteRet, decimal CATheo, decimal Soldes, decimal Remises)
		{
			// Creates the page for this index on first use, so vendor rows can arrive before any
			// other data for that date, store and register.
			if (!BrouillardDatas.ContainsKey(Index))
				BrouillardDatas.Add(Index, new PageResult(Culture, Index));
			PageResult PRResult = BrouillardDatas[Index];
			DataLine_Vendeur Detail = new DataLine_Vendeur(PRResult);
			Detail.Vendeur = Vendeur;
			Detail.NbTickets = NbTickets;
			Detail.Qte_Vendues = QteVte;
			Detail.Qte_Retour = QteRet;
			Detail.CATheorique = CATheo;
			Detail.Soldes = Soldes;
			Detail.Remises = Remises;
			PRResult.AddDetailsVendeur(Detail);
		}

		/// <summary>
		/// Emits, for one date and store group, a Pim header line carrying each register number,
		/// followed by that register's accounting lines. When more than one register contributed,
		/// it adds a combined block under the header "-1". For registers 2 and 5 the headers read
		/// "2", "5", "-1", the last followed by the summed totals. Does nothing unless the
		/// PimsCaisse option bit is set.
		/// </summary>
		protected void LinearizeDetailComptable(PageResult pr, List<DataSetLine> List, List<KeyValuePair<int, DetailsComptables>> Details)
		{
			if ((((BrouillardCaisse)Report).BrouillardOptions & BrouillardOptions.PimsCaisse) == BrouillardOptions.PimsCaisse)
			{
				DetailsComptables Total = new DetailsComptables();
				DataSetLine Lines = new DataSetLine(this, null, 0, 0, pr.Key, 11);
				int i = 0;
				int j = 0;
				foreach (KeyValuePair<int, DetailsComptables> kv in Details)
				{
					++j;
					Lines = new DataSetLine(this, null, 0, 0, pr.Key, 11);
					i = 0;
					Lines.ColumnsDatas[i++] = (int)TypeLigneBrouillard.Pim;
					Lines.ColumnsDatas[i++] = Convert.ToString(kv.Key);
					List.Add(Lines);
					pr.LinearizeDetailComptable(this, List, kv.Value);
					// Total merges entries per payment key, so the "-1" block shows one line per
					// payment mode summed over the registers.
					Total.Add(kv.Value);
				}
				if (j > 1)
				{
					Lines = new DataSetLine(this, null, 0, 0, pr.Key, 11);
					i = 0;
					Lines.ColumnsDatas[i++] = (int)TypeLigneBrouillard.Pim;
					Lines.ColumnsDatas[i++] = "-1";
					List.Add(Lines);
					// The total block is attached to the page passed in, which OnLinearize gives
					// as the last page of the group.
					pr.LinearizeDetailComptable(this, List, Total);
				}
			}
		}

		protected override List<DataSetLine> OnLinearize(ProgressTraitment Traitment)
		{
			List<DataSetLine> Lines = new List<DataSetLine>();
			// Impression par prise de caisse
			bool PimsCaisse = (((BrouillardCaisse)Report).BrouillardOptions & BrouillardOptions.ClotureUnique) == BrouillardOptions.ClotureUnique
				&& (((BrouillardCaisse)Report).BrouillardOptions & BrouillardOptions.PimsCaisse) == BrouillardOptions.PimsCaisse;
			List<KeyValuePair<int, DetailsComptables>> DetailsCompta = new List<KeyValuePair<int, DetailsComptables>>();
			PageResult PreviousPage = null;
			foreach (PageResult PR in BrouillardDatas.Values)
			{
				// Détails comptables, que l'on sort ici car on tient compte de toutes les caisses
				if (PimsCaisse)
				{
					// A new date or store closes the previous group. Its accounting block is
					// emitted before the current page's own lines, so each group's block follows
					// all of its pages.
					if (PreviousPage==null || PR.Key.date != PreviousPage.Key.date || PR.Key.no_magasin!=PreviousPage.Key.no_magasin)
					{
						if (PreviousPage != null)
						{
							LinearizeDetailComptable(PreviousPage, Lines, DetailsCompta);
							DetailsCompta.Clear();
						}
					}
					PreviousPage = PR;
					// Records the register number and its accounting document for the group being
					// built.
					DetailsCompta.Add(new KeyValuePair<int, DetailsComptables>(PR.Key.caisse, PR.DocumentComptable));
				}

				// Détails comptables liés au ticket
				PR.Linearize(this, Lines, Report.UserParams.LocalComportement.RbRemise && Report.UserParams.LocalComportement.DateDActivation.Date<=PR.Key.date.Date, !PimsCaisse);
			}
			// Flushes the final group, which no later date or store change would close.
			if (PimsCaisse && DetailsCompta.Count>0)
			{
				LinearizeDetailComptable(PreviousPage, Lines, DetailsCompta);
				DetailsCompta.Clear();
			}

			// The lines are kept on the dataset, and an empty list is returned to the base class.
			BrouillardLines = Lines;

			return new List<DataSetLine>();
		}

		#region Cache

		/// <summary>
		/// Resets each column's maximum tracker, then feeds every stored line only to the column
		/// range of its type: Vendeur lines to columns 0–9, Detail to 10–22, Journée to 23–27 and
		/// Pim to 28–35. The value for each column comes from the line slot named by its
		/// DataStockIndex.
		/// </summary>
		public override void InitBiggestValues()
		{
			foreach (ColumnParameter cp in Report.ColumnsDesc)
				cp.BiggestValue = new BiggestValueInfo();
			foreach (DataSetLine line in BrouillardLines)
			{
				int c = 0;
				int iCount;
				switch ((int)line.ColumnsDatas[0])
				{
					case (int)TypeLigneBrouillard.Vendeur: c = 0; iCount = 10; break;
					case (int)TypeLigneBrouillard.Detail: c = 10; iCount = 13; break;
					case (int)TypeLigneBrouillard.Journée: c = 23; iCount = 5; break;
					case (int)TypeLigneBrouillard.Pim: c = 28; iCount = 8; break;
					// Unknown types get a negative count, so the loop below does not run for them.
					default: iCount = -1; break;
				}
				for (int i = c; i < c + iCount; i++)
					Report.ColumnsDesc[i].BiggestValue.Add(Report.ColumnsDesc[i], line.ColumnsDatas[Report.ColumnsDesc[i].DataStockIndex]);
			}
		}

		#endregion
	};
}
