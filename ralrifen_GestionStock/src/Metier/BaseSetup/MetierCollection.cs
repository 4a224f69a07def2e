using System;
using System.Globalization;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Collection (collection) : libellé et période (date_debut, date_fin).
	/// </summary>
	public partial class MetierCollection : CMetier
	{
		TClassTable _T { get { return ClassTables[0]; } }

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable("collection"), ContexteCMetier) };
		}

		/// <summary>
		/// Collection dont la période contient la date ; sans elle, avec Creer, la collection de
		/// l'année est créée (0 sans collection).
		/// </summary>
		public static long AutoCollection(ContexteMetier ContexteMetier, DateTime Date, bool Creer)
		{
			long? no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_collection FROM collection WHERE date_debut <= {0} AND date_fin >= {0} AND quarantaine = 0 ORDER BY date_debut DESC LIMIT 1", Date.Date);
			if (no != null || !Creer)
				return no ?? 0;
			MetierCollection m = new MetierCollection();
			m._T["libelle"] = Date.Year.ToString(CultureInfo.InvariantCulture);
			m._T["date_debut"] = new DateTime(Date.Year, 1, 1);
			m._T["date_fin"] = new DateTime(Date.Year, 12, 31);
			m._T["quarantaine"] = 0;
			m.Sauvegarde(ContexteMetier);
			return Convert.ToInt64(m._T["no_collection"]);
		}
		/// <summary>
		/// Collection du code lu (à sauvegarder) : libellé ConstructionLibelle ({0} code), début
		/// ConstructionDateDebut ({0} code) s'il se lit comme une date.
		/// </summary>
		public static MetierCollection AutoCreateMetierCollection(ContexteMetier ContexteMetier, string ConstructionLibelle, string Code, string ConstructionDateDebut)
		{
			MetierCollection m = new MetierCollection();
			m._T["libelle"] = ContexteMetier.ALaBonneTaille(string.Format(string.IsNullOrEmpty(ConstructionLibelle) ? "{0}" : ConstructionLibelle, Code), "collection", "libelle");
			if (!string.IsNullOrEmpty(ConstructionDateDebut) && DateTime.TryParse(string.Format(ConstructionDateDebut, Code), out DateTime debut))
				m._T["date_debut"] = debut;
			m._T["quarantaine"] = 0;
			return m;
		}
	}
}
