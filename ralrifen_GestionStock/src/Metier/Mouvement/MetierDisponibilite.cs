using System;
using System.Linq;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Disponibilité chez le fournisseur des tailles d'un critère (dispotaille) : en vrac et en pack,
	/// avec leurs dates, le stock du fournisseur et la date de mise en place.
	/// </summary>
	public class MetierDisponibilite : CMetier
	{
		/// <summary>
		/// Type de disponibilité ; (TypeDispo)(-1) : non donné, la valeur en place est gardée.
		/// </summary>
		public enum TypeDispo
		{
			EnuptureReap = 0,
		}

		TClassTables _Tailles { get { return (TClassTables)ClassTables[0]; } }
		long _No_CritMod;

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new TClassTable[] { new TClassTables(new TRefTable("dispotaille"), ContexteCMetier) };
		}

		public static MetierDisponibilite LoadFromCritmod(ContexteMetier ContexteMetier, long No_CritMod, bool Creation = false)
		{
			MetierDisponibilite m = new MetierDisponibilite { _No_CritMod = No_CritMod };
			m.Load(ContexteMetier, new ChampWhere("dispotaille", string.Format("dispotaille.no_critmod = {0}", No_CritMod)));
			return m;
		}

		/// <summary>
		/// Disponibilité d'une taille (la ligne de la taille est reprise).
		/// </summary>
		public void AddDispo(long No_LibTaille, TypeDispo Dispo, DateTime? DateDispo, int StockFourn, TypeDispo DispoPack, DateTime? DateDispoPack, DateTime? DateMEP, bool Vrac)
		{
			TClassTable t = _Tailles.FirstOrDefault(l => Convert.ToInt64(l["no_libtaille"] ?? 0L) == No_LibTaille);
			if (t == null)
			{
				t = _Tailles.AddNewClassTable();
				t["no_critmod"] = _No_CritMod;
				t["no_libtaille"] = No_LibTaille;
			}
			if ((int)Dispo != -1) t["dispo"] = (int)Dispo;
			if ((int)DispoPack != -1) t["dispopack"] = (int)DispoPack;
			t["datedispo"] = DateDispo;
			t["datedispopack"] = DateDispoPack;
			t["datemep"] = DateMEP;
			t["stockfourn"] = StockFourn;
			t["vrac"] = Vrac;
		}
		public void SetDisponibiliteTypeDispoVracAll(TypeDispo Dispo)
		{
			foreach (TClassTable t in _Tailles) t["dispo"] = (int)Dispo;
		}
		public void SetDisponibiliteTypeDispoPackAll(TypeDispo Dispo)
		{
			foreach (TClassTable t in _Tailles) t["dispopack"] = (int)Dispo;
		}
	}
}
