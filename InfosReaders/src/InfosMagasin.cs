using System.Collections.Generic;
using System.Data.Common;
using Filters;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace InfosReaders
{
	/// <summary>
	/// Un magasin (table magasin) avec sa monnaie ; Visible dit si le filtre du profil le laisse voir.
	/// </summary>
	public class InfosMagasin : InfosReader
	{
		public string NoMagasin { get; private set; }
		public string CodeMagasin { get; private set; }
		public string Libelle { get; private set; }
		public InfosMonnaie Monnaie { get; private set; }
		public bool Visible { get; private set; }

		protected override string No { get { return NoMagasin; } }

		public InfosMagasin(string NoMagasin, string CodeMagasin, string Libelle, InfosMonnaie Monnaie, bool Visible)
		{
			this.NoMagasin = (NoMagasin ?? "").Trim();
			this.CodeMagasin = CodeMagasin ?? "";
			this.Libelle = Libelle ?? "";
			this.Monnaie = Monnaie;
			this.Visible = Visible;
		}

		public static InfosMagasins CreateFromBase(ProgressTraitment Traitment, ISqlConnectionsPool Pool)
		{
			return CreateFromBase(Traitment, Pool, null);
		}

		/// <summary>
		/// Tous les magasins ; ceux que le filtre (les filtres imposés au profil compris) écarte ne sont pas visibles.
		/// </summary>
		public static InfosMagasins CreateFromBase(ProgressTraitment Traitment, ISqlConnectionsPool Pool, FilterComponent Filter)
		{
			const string from = " FROM magasin AS m LEFT JOIN monnaies AS mon ON (mon.no_monnaies = m.no_monnaies)";
			string visible = "";
			if (Filter != null)
			{
				Filter.FilterQuery("SELECT m.no_magasin" + from);
				visible = Filter.SQLFilter;
			}
			Dictionary<string, InfosMonnaie> monnaies = new Dictionary<string, InfosMonnaie>();
			return new InfosMagasins(Lire(Traitment, Pool, (DbDataReader r) =>
			{
				string noMonnaie = Lit(r, 3).Trim();
				InfosMonnaie monnaie;
				if (!monnaies.TryGetValue(noMonnaie, out monnaie))
					monnaies.Add(noMonnaie, monnaie = new InfosMonnaie(noMonnaie, Lit(r, 4), Lit(r, 5)));
				return new InfosMagasin(Lit(r, 0), Lit(r, 1), Lit(r, 2), monnaie, r.GetBoolean(6));
			}, "SELECT m.no_magasin, m.code_magasin, m.nom, m.no_monnaies, mon.nom, mon.symbole, "
				+ (visible == "" ? "true" : "COALESCE(" + visible + ", false)") + from + " ORDER BY m.nom, m.no_magasin"));
		}

		public override string ToString()
		{
			return Libelle.Trim();
		}

		public string ToString(IParamsValues Params)
		{
			return ToString();
		}
	}

	/// <summary>
	/// Les magasins de la base ; Empty tant qu'ils ne sont pas lus (avant la connexion).
	/// </summary>
	public class InfosMagasins : InfosReaderCollection<InfosMagasin>
	{
		public static readonly InfosMagasins Empty = new InfosMagasins(new InfosMagasin[0]);

		public InfosMagasins(IEnumerable<InfosMagasin> Magasins) : base(Magasins) { }

		public static InfosMagasins CreateFrom(List<InfosMagasin> Magasins)
		{
			return new InfosMagasins(Magasins);
		}

		/// <summary>
		/// Les magasins que le profil voit.
		/// </summary>
		public static InfosMagasins CreateFromProfilVisibleOnly(InfosMagasins Magasins)
		{
			return new InfosMagasins(Visibles(Magasins));
		}

		/// <summary>
		/// Les magasins où se trouvent les documents du profil : ceux qu'il voit.
		/// </summary>
		public static InfosMagasins CreateFromProfilEmetteurOnly(InfosMagasins Magasins)
		{
			return new InfosMagasins(Visibles(Magasins));
		}

		/// <summary>
		/// Les magasins à qui le profil peut envoyer : tous.
		/// </summary>
		public static InfosMagasins CreateFromProfilRecepteurOnly(InfosMagasins Magasins)
		{
			return new InfosMagasins(Magasins);
		}

		static IEnumerable<InfosMagasin> Visibles(InfosMagasins Magasins)
		{
			foreach (InfosMagasin magasin in Magasins)
				if (magasin.Visible)
					yield return magasin;
		}

		/// <summary>
		/// Le magasin du numéro, ou un magasin sans code ni nom quand le numéro est inconnu.
		/// </summary>
		public InfosMagasin GetByNoSafe(string No)
		{
			return GetByNo(No) ?? new InfosMagasin(No, "", "", null, false);
		}

		static bool Retenu(FilterComponent Filter, InfosMagasin Magasin)
		{
			Filters.Extractor.Filter choix = Filter.GetRawFilter("Magasin");
			if (choix == null)
				return true;
			Filters.Extractor.Filter.FilterMode mode;
			if (!choix.Datas.TryGetValue(Magasin.NoMagasin, out mode))
				mode = choix.DefaultMode;
			return mode == Filters.Extractor.Filter.FilterMode.include;
		}

		/// <summary>
		/// Les monnaies des magasins visibles que le choix « Magasin » du filtre retient, sans doublon.
		/// </summary>
		public InfosMonnaie[] GetSelectedMonnaies(FilterComponent Filter)
		{
			List<InfosMonnaie> list = new List<InfosMonnaie>();
			foreach (InfosMagasin magasin in this)
				if (magasin.Visible && magasin.Monnaie != null && Retenu(Filter, magasin) && !list.Contains(magasin.Monnaie))
					list.Add(magasin.Monnaie);
			return list.ToArray();
		}

		/// <summary>
		/// Exclut du filtre les magasins d'une autre monnaie.
		/// </summary>
		public void RestrictToMoney(FilterComponent Filter, InfosMonnaie Monnaie)
		{
			foreach (InfosMagasin magasin in this)
				if (!Monnaie.IsSameEntity(magasin.Monnaie))
					Filter.Exclude("Magasin", magasin.NoMagasin);
		}
	}
}
