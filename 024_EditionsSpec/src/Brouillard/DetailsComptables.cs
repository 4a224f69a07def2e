/*
 * Accumulates per-payment-mode accounting counters for a register or a group of registers and
 * writes them as Pim lines. DetailsComptables maps a payment key to one Detail_Comptable, creates
 * it on first request, and can merge another set key by key. Detail_Comptable keeps the count, in,
 * out and banked amounts, and derives the blind-remittance difference after each update. Its
 * Linearize turns one entry into a line with its share of the revenue total.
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
	public class DetailsComptables:IEnumerable<Detail_Comptable>
	{
		/// <summary>
		/// Keyed by the payment number as an object, so lookups follow the boxed type's equality:
		/// an int and a long of equal value are different keys.
		/// </summary>
		private Dictionary<object, Detail_Comptable> _Details = new Dictionary<object, Detail_Comptable>();
		public Detail_Comptable GetOrNull(object Reglement)
		{
			if (_Details.ContainsKey(Reglement))
				return _Details[Reglement];
			return null;
		}
		/// <summary>
		/// The flags are used only when the entry is created. A later call with different flags
		/// returns the existing entry unchanged.
		/// </summary>
		public Detail_Comptable GetDetail(object Reglement, bool RemiseAveugle, ComportementReglement Comportement)
		{
			if (!_Details.ContainsKey(Reglement))
			{
				_Details.Add(Reglement, new Detail_Comptable(Reglement, RemiseAveugle, Comportement));
			}
			return _Details[Reglement];
		}

		/// <summary>
		/// Merges another set into this one, creating missing entries with the other set's flags
		/// and summing counters into existing ones.
		/// </summary>
		public void Add(DetailsComptables AutresDetails)
		{
			foreach (KeyValuePair<object, Detail_Comptable> Detail in AutresDetails._Details)
				GetDetail(Detail.Key, Detail.Value.RemiseEnAveugle, Detail.Value.Comportement).Add(Detail.Value);
		}



		#region IEnumerable<Detail_Comptable>
		IEnumerator<Detail_Comptable> IEnumerable<Detail_Comptable>.GetEnumerator()
		{
			return _Details.Values.GetEnumerator();
		}
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _Details.Values.GetEnumerator();
		}
		#endregion
	}

	public class Detail_Comptable
	{
		private object _NoReglement;
		public readonly ComportementReglement Comportement;

		public readonly bool RemiseEnAveugle;
		private int _Qte = 0;
		private decimal _In = decimal.Zero;
		private decimal _Out = decimal.Zero;
		private decimal _RemiseBq = decimal.Zero;
		private decimal _Diff = decimal.Zero;

		public int Qte { get { return _Qte; } }
		public decimal In { get { return _In; } }
		public decimal Out { get { return _Out; } }
		public decimal RemiseBq { get { return _RemiseBq; } }
		/// <summary>
		/// True unless the mode has the no-counter bit set or is a cash deposit; such entries get
		/// no revenue share.
		/// </summary>
		public bool CAPourRepartition { get { return (this.Comportement & ComportementReglement.SansAucunCompteur) != ComportementReglement.SansAucunCompteur && (this.Comportement & ComportementReglement.ModeDePaiements) != ComportementReglement.DepotEspece; } }

		/// <summary>
		/// Sorts revenue-sharing entries first, then blind-remittance entries, then by payment
		/// number converted to Int64.
		/// </summary>
		public static int Compare(Detail_Comptable A, Detail_Comptable B)
		{
			if (A.CAPourRepartition && !B.CAPourRepartition)
				return -1;
			if (!A.CAPourRepartition && B.CAPourRepartition)
				return 1;
			if (A.RemiseEnAveugle && !B.RemiseEnAveugle)
				return -1;
			if (!A.RemiseEnAveugle && B.RemiseEnAveugle)
				return 1;
			return Convert.ToInt64(A._NoReglement).CompareTo(Convert.ToInt64(B._NoReglement));
		}

		public Detail_Comptable(object NoReglement, bool RemiseAveugle, ComportementReglement Comportement)
		{
			this._NoReglement = NoReglement;
			this.RemiseEnAveugle = RemiseAveugle;
			this.Comportement = Comportement;
		}

		/// <summary>
		/// Sums all counters, including the difference, so a merged total's difference is the sum
		/// of its parts and is not recomputed.
		/// </summary>
		public void Add(Detail_Comptable Ajout)
		{
			this._In += Ajout._In;
			this._Out += Ajout._Out;
			this._Qte += Ajout._Qte;
			this._RemiseBq += Ajout._RemiseBq;
			this._Diff += Ajout._Diff;
		}

		/// <summary>
		/// For blind remittance the difference is recomputed as banked minus in minus out;
		/// otherwise it stays zero. For example, banked 500, in 450 and out 30 give 20.
		/// </summary>
		public void AddRemiseBq(decimal RemiseBq)
		{
			_RemiseBq += RemiseBq;
			if (RemiseEnAveugle)
				_Diff = _RemiseBq - _In - _Out;
			else
				_Diff = decimal.Zero;
		}
		/// <summary>
		/// Uses the same difference rule as AddRemiseBq, applied after the new quantities and
		/// amounts are added.
		/// </summary>
		public void AddInOut(int Qte, decimal In, decimal Out)
		{
			_Qte += Qte;
			_In += In;
			_Out += Out;
			if (RemiseEnAveugle)
				_Diff = _RemiseBq - _In - _Out;
			else
				_Diff = decimal.Zero;
		}

		/// <summary>
		/// Writes the payment number, revenue share, quantity, in, negated out, in plus out, and
		/// the banked amount and difference, which are zeros when not blind. The share is |in +
		/// out| / TotalCA, so 300 / 1200 gives 0.25. It is left null when TotalCA is zero or the
		/// entry is not revenue-sharing.
		/// </summary>
		public void Linearize(DataSet Set, DateMagCaisseIndex Key, List<DataSetLine> Lines, decimal TotalCA)
		{
			DataSetLine Line = new DataSetLine(Set, null, 0, 0, Key, 11);
			int i = 0;
			Line.ColumnsDatas[i++] = (int)TypeLigneBrouillard.Pim;
			Line.ColumnsDatas[i++] = _NoReglement;
			if (TotalCA == decimal.Zero || !CAPourRepartition)
				Line.ColumnsDatas[i++] = null;
			else
				Line.ColumnsDatas[i++] = Math.Abs(_Out + _In) / TotalCA;
			Line.ColumnsDatas[i++] = _Qte;
			Line.ColumnsDatas[i++] = _In;
			Line.ColumnsDatas[i++] = -_Out;
			Line.ColumnsDatas[i++] = _Out + _In;
			if (RemiseEnAveugle)
			{
				Line.ColumnsDatas[i++] = _RemiseBq;
				Line.ColumnsDatas[i++] = _Diff;
			}
			else
			{
				Line.ColumnsDatas[i++] = decimal.Zero;
				Line.ColumnsDatas[i++] = decimal.Zero;
			}
			Lines.Add(Line);
		}
	}
};
