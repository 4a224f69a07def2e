using System.Collections.Generic;
using RepGestionBase;
using DalvaFen;

namespace evroBex
{
	/// <summary>
	/// Members of the sale under the names the point of sale (031) calls them by.
	/// </summary>
	public partial class MetierDebit
	{
		/// <summary>
		/// A sale made from another one (CloneNew keeps the source line in autoannule_no_ligvte).
		/// </summary>
		public bool IsClone { get { return IsCorrection(); } }

		public ModReg AddReglement(ContexteMetier ContexteMetier, long No_Reglement, decimal? Montant, decimal? Pourcentage)
		{
			return AddModReg(No_Reglement, Montant, Pourcentage);
		}

		/// <summary>
		/// Ties the payment to the chosen lines; without a typed amount it is computed again on them.
		/// </summary>
		public void AffecteRegDetvte(ContexteMetier ContexteMetier, ModReg ModReg, List<DetVte> DetVtes, bool Recalcul)
		{
			if (ModReg == null)
				return;
			ModReg.DetVtes = DetVtes;
			if (Recalcul)
			{
				Calcule_Remise_Article();
				AddFidelite();
				GetTotalReg(ModReg);
				ModReg.SetMontant();
				ModReg.TagValide = ModReg.Rg != 0;
			}
		}

		public List<ModReg> Reglements { get { return GetModRegs(); } }

		public void RemoveReglement(ModReg ModReg)
		{
			Remove(ModReg);
		}

		public partial class ModReg
		{
			public bool IsDetaxe { get { return IsReg(ComportementReglement.Detaxe); } }

			public bool DetaxeIsInitialized { get { return TagDetaxe != null; } }

			public decimal Montant { get { return Rg; } }

			/// <summary>
			/// Country of the customer's address, empty without a customer.
			/// </summary>
			public string CodePays { get { return _MetierDebit.MetierCarteClient == null ? "" : _MetierDebit.MetierCarteClient.GetMembrePays(); } }
		}
	}
}
