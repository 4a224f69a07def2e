/*
 * Holds one currency row (number, name and symbol) and loads all currencies, ordered by name,
 * through the base class reader. Null columns become empty strings, and the number is trimmed.
 */
using System.Data.Common;
using RepGestionSQL;
using TemplateObjet;

namespace InfosReaders
{
	/// <summary>
	/// Une monnaie (table monnaies).
	/// </summary>
	public class InfosMonnaie : InfosReader
	{
		public string NoMonnaie { get; private set; }
		public string Nom { get; private set; }
		public string Symbole { get; private set; }

		protected override string No { get { return NoMonnaie; } }

		public InfosMonnaie(string NoMonnaie, string Nom, string Symbole)
		{
			this.NoMonnaie = (NoMonnaie ?? "").Trim();
			this.Nom = Nom ?? "";
			this.Symbole = Symbole ?? "";
		}

		public static InfosReaderCollection<InfosMonnaie> CreateFromBase(ProgressTraitment Traitment, ISqlConnectionsPool Pool)
		{
			return new InfosReaderCollection<InfosMonnaie>(Lire(Traitment, Pool,
				(DbDataReader r) => new InfosMonnaie(Lit(r, 0), Lit(r, 1), Lit(r, 2)),
				"SELECT no_monnaies, nom, symbole FROM monnaies ORDER BY nom"));
		}

		public override string ToString()
		{
			// The display text is the name without its surrounding spaces.
			return Nom.Trim();
		}
	}
}
