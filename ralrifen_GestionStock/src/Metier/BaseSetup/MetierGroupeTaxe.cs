/*
 * Loads a tax group and the tax rates of one country up to a given date, then applies a rate to a
 * base. The rates are read once into _Tvas at load; each Calcul method picks the latest one not
 * after its own date and multiplies the base by one plus the chosen percentage, rounded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase;
using RepMetier;
using ralrifen_GestionStock.Parametres;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Groupe de taxe (groupe_taxe) et ses taux par pays et date d'application (taxe) : taxe 1,
	/// taxe 2 (provinciale) et taxe fédérale, en pourcentage.
	/// </summary>
	public class MetierGroupeTaxe : CMetier
	{
		/// <summary>
		/// Holds only the rates of the country, and up to the date, given to LoadFromGroupeTaxe.
		/// </summary>
		readonly List<Tva> _Tvas = new List<Tva>();

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable("groupe_taxe"), ContexteCMetier) };
		}

		/// <summary>
		/// Groupe de taxe avec ses taux du pays applicables à la date.
		/// </summary>
		public static MetierGroupeTaxe LoadFromGroupeTaxe(ContexteMetier ContexteMetier, long No_Groupe_Taxe, long No_Pays, DateTime Date)
		{
			MetierGroupeTaxe m = new MetierGroupeTaxe();
			m.Load(ContexteMetier, new ChampWhere("groupe_taxe", string.Format("groupe_taxe.no_groupe_taxe = {0}", No_Groupe_Taxe)));
			// Rates dated after the day of Date are left out; a null rate column is read as 0.
			ContexteMetier.SqlForEach("SELECT no_pays, date_application, t_taxe1, t_taxe2, t_federale FROM taxe WHERE no_groupe_taxe = {0} AND no_pays = {1} AND date_application <= {2} ORDER BY date_application DESC",
				d => m._Tvas.Add(new Tva
				{
					No_Groupe_Taxe = No_Groupe_Taxe,
					No_Pays = Convert.ToInt64(d.GetValue(0)),
					Date_Application = d.GetDateTime(1),
					T_Taxe1 = d.IsDBNull(2) ? 0 : d.GetDecimal(2),
					T_Taxe2 = d.IsDBNull(3) ? 0 : d.GetDecimal(3),
					T_Federale = d.IsDBNull(4) ? 0 : d.GetDecimal(4)
				}), No_Groupe_Taxe, No_Pays, Date.Date);
			return m;
		}

		public int GetGroupeTaxeCodeTVA()
		{
			// A null code_tva gives 0.
			return (int?)ClassTables[0]["code_tva"] ?? 0;
		}

		Tva _Taux(long No_Pays, DateTime Date)
		{
			// With no matching rate, for another country or a date before every loaded rate, the
			// result is null and the callers apply 0 %.
			return _Tvas.Where(t => t.No_Pays == No_Pays && t.Date_Application <= Date).OrderByDescending(t => t.Date_Application).FirstOrDefault();
		}
		static decimal _Coef(decimal Base, decimal Taux, int Decimales)
		{
			// Base 100, rate 5.5 and 2 decimals give 105.50; midpoint values round away from zero.
			return Math.Round(Base * (1 + Taux / 100m), Decimales, MidpointRounding.AwayFromZero);
		}
		/// <summary>
		/// Base multipliée par 1 + taxe 1 (ex. base 1 et 20 % donnent 1,2).
		/// </summary>
		public decimal CalculTTC(long No_Pays, DateTime Date, int Base, int Decimales)
		{
			return _Coef(Base, _Taux(No_Pays, Date)?.T_Taxe1 ?? 0, Decimales);
		}
		public decimal CalculTTC2(long No_Pays, DateTime Date, int Base, int Decimales)
		{
			return _Coef(Base, _Taux(No_Pays, Date)?.T_Taxe2 ?? 0, Decimales);
		}
		public decimal CalculFederale(long No_Pays, DateTime Date, int Base, int Decimales)
		{
			return _Coef(Base, _Taux(No_Pays, Date)?.T_Federale ?? 0, Decimales);
		}
	}
}
