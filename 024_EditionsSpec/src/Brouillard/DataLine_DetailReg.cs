/*
 * One payment row of a debit, written as a Detail line whose first columns line up with the
 * article lines and whose article amount columns are zero. These are followed by the discount,
 * cash-movement and amount columns, derived from the payment's behaviour flags.
 */
using System;
using System.Collections.Generic;
using RepGestionBase.Serveur;
using RepGestionBase.Serveur.Metier;
using VReport.Configuration;
using VReport.ReportDatas;
using DalvaFen;

namespace EditionsSpec.Brouillard
{
	class DataLine_DetailReg
	{
		public string Regl = "";
		public string Code;
		public ComportementReglement Flags;
		public decimal Montant;
		/// <summary>
		/// Rounding payments, and discount-mode payments when RbRemise is true, count as a discount
		/// of the opposite sign, so an amount of 0.02 yields -0.02. Any other payment yields zero.
		/// </summary>
		public decimal GetRemise(bool RbRemise)
		{
			if ((Flags & ComportementReglement.Arrondi) == ComportementReglement.Arrondi
			|| ((Flags & ComportementReglement.ModeDePaiements) == ComportementReglement.Remise && RbRemise))
				return -Montant;
			return decimal.Zero;
		}
		/// <summary>
		/// Only cash-deposit payments move cash, and their amount is returned unchanged.
		/// </summary>
		public decimal MouvementCaisse
		{
			get
			{
				if ((Flags & ComportementReglement.ModeDePaiements) == ComportementReglement.DepotEspece)
					return Montant;
				return decimal.Zero;
			}
		}

		public void Linearize(DataSet Set, DateMagCaisseIndex Key, List<DataSetLine> Lines, bool RbRemise)
		{
			DataSetLine Line = new DataSetLine(Set, null, 0, 0, Key, 14);
			int i = 0;
			Line.ColumnsDatas[i++] = (int)TypeLigneBrouillard.Detail;
			Line.ColumnsDatas[i++] = "";
			Line.ColumnsDatas[i++] = "";
			// A null code is printed blank; any other code is upper-cased.
			if (Code != null)
				Line.ColumnsDatas[i++] = Code.ToUpper();
			else
				Line.ColumnsDatas[i++] = "";
			Line.ColumnsDatas[i++] = Regl;
			Line.ColumnsDatas[i++] = "";
			// These five zeros fill the quantity, gross, markdown, discount and net columns that
			// article lines use.
			Line.ColumnsDatas[i++] = decimal.Zero;
			Line.ColumnsDatas[i++] = decimal.Zero;
			Line.ColumnsDatas[i++] = decimal.Zero;
			Line.ColumnsDatas[i++] = decimal.Zero;
			Line.ColumnsDatas[i++] = decimal.Zero;
			Line.ColumnsDatas[i++] = GetRemise(RbRemise);
			Line.ColumnsDatas[i++] = MouvementCaisse;
			Line.ColumnsDatas[i++] = Montant;
			Lines.Add(Line);
		}


	}
};
