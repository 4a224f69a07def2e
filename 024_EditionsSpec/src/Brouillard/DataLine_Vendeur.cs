/*
 * Holds one seller's counters and amounts for a report page and turns them into one 11-column row.
 * The page's first seller entry works as the running total, and every line measures its share of
 * net amount against it.
 */
using System.Collections.Generic;
using VReport;
using VReport.ReportDatas;



namespace EditionsSpec.Brouillard
{
	class DataLine_Vendeur
	{
		PageResult	_pr;

		public	int		NbTickets;
		public	int		Qte_Vendues;
		public	int		Qte_Retour;
		public	decimal	CATheorique; 
		public	decimal	Soldes;
		public	decimal	Remises;
		public	string 	Vendeur = "";

		public	decimal	PanierMoy
		{
			get
			{
				if (NbTickets == 0)
					return 0;

				return CANet / (decimal)NbTickets;
			}
		}

		public	decimal	CABrut
		{
			get
			{
				return CATheorique;
			}
		}

		public	decimal	CANet
		{
			get
			{
				return CATheorique - Soldes - Remises;		
			}
		}

		/// <summary>
		/// This line's CANet divided by the CANet of the total kept at _pr.DetailsVendeurs[0],
		/// giving 0 when that total is zero. Example: 250 over a total of 1000 gives 0.25.
		/// </summary>
		public decimal CANetPerc
		{
			get
			{
                if (_pr.DetailsVendeurs[0].CANet == 0)
                    return 0;
                return CANet / _pr.DetailsVendeurs[0].CANet;
			}
		}

		public DataLine_Vendeur(PageResult pr)
		{
			_pr = pr;
		}

			

		public void Linearize(DataSet Set, DateMagCaisseIndex Key,List<DataSetLine> Lines)
		{
			DataSetLine	r = new DataSetLine(Set, null, 0, 0, Key, 11);

			int	index = 0;

			// The first column is 0 for seller rows, while rows from PageResult.AddTotalLine put 2
			// there.
			r.ColumnsDatas[index++] = (int)0;
			r.ColumnsDatas[index++] = Vendeur;
			r.ColumnsDatas[index++] = CANetPerc;
			r.ColumnsDatas[index++] = NbTickets;
			r.ColumnsDatas[index++] = PanierMoy;
			r.ColumnsDatas[index++] = Qte_Vendues;
			r.ColumnsDatas[index++] = Qte_Retour;
			r.ColumnsDatas[index++] = CABrut;
			r.ColumnsDatas[index++] = Soldes;
            r.ColumnsDatas[index++] = Remises;
			r.ColumnsDatas[index++] = CANet;

			Lines.Add(r);
		}

	}
}
