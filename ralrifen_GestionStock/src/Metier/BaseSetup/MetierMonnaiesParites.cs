using System;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Parité d'une monnaie à une date (table parites) : taux = valeur d'une unité de la monnaie
	/// dans la monnaie de référence. Sans parité connue, le taux vaut 1.
	/// </summary>
	public class MetierMonnaiesParites : CMetier
	{
		TClassTable _Parites;

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Parites = new TClassTable(Parent, new TRefTable("parites"), ContexteCMetier);
			return new[] { _Parites };
		}

		/// <summary>
		/// Dernière parité de la monnaie à la date.
		/// </summary>
		public static MetierMonnaiesParites LoadFromParite(ContexteMetier ContexteMetier, long No_Monnaies, DateTime Date)
		{
			MetierMonnaiesParites m = new MetierMonnaiesParites();
			m.Load(ContexteMetier, new ChampWhere("parites", string.Format("parites.no_monnaies = {0} AND parites.date_parite <= '{1}'", No_Monnaies, DalvaFen.StringSQL.FormatSQLDate(Date)), "parites.date_parite DESC", ""));
			if (m.IsCreation())
			{
				m.ClassTables[0]["no_monnaies"] = No_Monnaies;
				m.ClassTables[0]["date_parite"] = Date.Date;
				m.ClassTables[0]["taux"] = 1m;
			}
			return m;
		}

		public long GetPariteNoMonnaies()
		{
			return Convert.ToInt64(ClassTables[0]["no_monnaies"]);
		}
		public decimal GetPariteTaux()
		{
			object t = ClassTables[0]["taux"];
			return t == null || Convert.ToDecimal(t) == 0 ? 1m : Convert.ToDecimal(t);
		}

		/// <summary>
		/// Montant exprimé dans cette monnaie, converti dans la monnaie Vers, arrondi à Decimales.
		/// </summary>
		public decimal ToConvert(decimal Montant, MetierMonnaiesParites Vers, int Decimales)
		{
			if (Vers == null || Vers.GetPariteNoMonnaies() == GetPariteNoMonnaies())
				return Math.Round(Montant, Decimales, MidpointRounding.AwayFromZero);
			return Math.Round(Montant * GetPariteTaux() / Vers.GetPariteTaux(), Decimales, MidpointRounding.AwayFromZero);
		}
	}
}
