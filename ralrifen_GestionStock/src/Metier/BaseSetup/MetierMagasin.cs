/*
 * Loads one store row by its number and, at load time, looks up its country's ISO 3166 alpha-2
 * code. IsCanada then answers from that cached code without another query.
 */
using System;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Fiche d'un magasin (table magasin) avec son pays.
	/// </summary>
	public partial class MetierMagasin : CMetier
	{
		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable("magasin"), ContexteCMetier) };
		}

		string _Iso = "";

		public static MetierMagasin LoadFromMagasin(ContexteMetier ContexteMetier, long No_Magasin)
		{
			MetierMagasin m = new MetierMagasin();
			m.Load(ContexteMetier, new ChampWhere("magasin", string.Format("magasin.no_magasin = {0}", No_Magasin)));
			// A store without no_pays keeps _Iso empty, so IsCanada returns false for it.
			if (m.ClassTables[0]["no_pays"] != null)
				m._Iso = ContexteMetier.SqlQueryScalar<string>("SELECT iso_3166a2 FROM pays WHERE no_pays = {0}", m.ClassTables[0]["no_pays"]) ?? "";
			return m;
		}

		public long GetMagasinNoMagasin()
		{
			return Convert.ToInt64(ClassTables[0]["no_magasin"]);
		}
		/// <summary>
		/// Le magasin vend en prix hors taxe (taxes ajoutées au ticket).
		/// </summary>
		public bool GetMagasinEnPvht()
		{
			// A null or non-boolean enpvht value counts as false.
			return ClassTables[0]["enpvht"] is bool b && b;
		}
		public bool IsCanada()
		{
			return string.Equals(_Iso, "CA", StringComparison.OrdinalIgnoreCase);
		}
	}
}
