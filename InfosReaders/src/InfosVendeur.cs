/*
 * Loads the sales staff that a filter lets through, sorted by code then name, into an
 * InfosVendeurs collection. That collection can also give a copy without the vendors in
 * quarantine.
 */
using System.Collections.Generic;
using System.Data.Common;
using Filters;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace InfosReaders
{
	/// <summary>
	/// Un vendeur (table vendeur).
	/// </summary>
	public class InfosVendeur : InfosReader
	{
		public string NoVendeur { get; private set; }
		public string CodeVendeur { get; private set; }
		public string Nom { get; private set; }
		public bool Quarantaine { get; private set; }

		protected override string No { get { return NoVendeur; } }

		public InfosVendeur(string NoVendeur, string CodeVendeur, string Nom, bool Quarantaine)
		{
			this.NoVendeur = (NoVendeur ?? "").Trim();
			this.CodeVendeur = CodeVendeur ?? "";
			this.Nom = Nom ?? "";
			this.Quarantaine = Quarantaine;
		}

		/// <summary>
		/// Les vendeurs que le filtre (les filtres imposés au profil compris) laisse voir, triés par code.
		/// </summary>
		public static InfosVendeurs CreateFromBaseForProfil(ProgressTraitment Traitment, ISqlConnectionsPool Pool, InfosMagasins Magasins, FilterComponent Filter)
		{
			// COALESCE turns a null quarantine into 0, so the boolean column is never null when
			// GetBoolean(3) reads it.
			string query = "SELECT v.no_vendeur, v.code_vendeur, v.nom, COALESCE(v.quarantaine, 0) <> 0 FROM vendeur AS v";
			Filter.FilterQuery(query);
			// The filter's SQL condition is added after WHERE only when it is not empty. With an
			// empty condition, every vendor is read.
			string where = Filter.SQLFilter;
			return new InfosVendeurs(Lire(Traitment, Pool,
				(DbDataReader r) => new InfosVendeur(Lit(r, 0), Lit(r, 1), Lit(r, 2), r.GetBoolean(3)),
				query + (where == "" ? "" : " WHERE " + where) + " ORDER BY v.code_vendeur, v.nom"));
		}

		public override string ToString()
		{
			return Nom.Trim();
		}

		/// <summary>
		/// Returns the same trimmed name as ToString(); the parameters are not used.
		/// </summary>
		public string ToString(IParamsValues Params)
		{
			return ToString();
		}
	}

	public class InfosVendeurs : InfosReaderCollection<InfosVendeur>
	{
		public InfosVendeurs() { }

		public InfosVendeurs(IEnumerable<InfosVendeur> Vendeurs) : base(Vendeurs) { }

		/// <summary>
		/// Builds a new collection of the vendors whose Quarantaine is false, in their current
		/// order, and leaves this collection unchanged.
		/// </summary>
		public InfosVendeurs GetWithoutQuarantaine()
		{
			List<InfosVendeur> list = new List<InfosVendeur>();
			foreach (InfosVendeur vendeur in this)
				if (!vendeur.Quarantaine)
					list.Add(vendeur);
			return new InfosVendeurs(list);
		}
	}
}
