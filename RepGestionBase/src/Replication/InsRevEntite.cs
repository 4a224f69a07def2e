/*
 * Creates a new rev_entite row for each store selected by store or company number. The row copies
 * the store's identity, with company and country fallbacks. The store is then pointed at that row
 * and the new number is recorded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Nouvelle révision de l'entité fiscale d'un magasin (Entite = no_magasin) ou de tous les
	/// magasins d'une société (Entite = no_societe) : une ligne de rev_entite reprend l'identité du
	/// magasin (nom, adresse, pays, société) et le magasin pointe dessus (magasin.no_rev_entite).
	/// </summary>
	[Serializable]
	public class InsRevEntite : Instruction
	{
		public Field Entite;

		public InsRevEntite() { }
		public InsRevEntite(Field Entite) : base("rev_entite")
		{
			this.Entite = Entite;
		}

		protected override void Execute(ContexteExecution Contexte)
		{
			string colonne;
			// Only these two columns may select stores; any other field name throws.
			if (Entite.Name == "no_magasin" || Entite.Name == "no_societe")
				colonne = Entite.Name;
			else
				throw new RepException(LoadResources.LoadPack.StringFormat("Entité '{0}' inconnue pour une révision", Entite.Name));
			// string_agg returns NULL when no store matches, in which case nothing is written.
			object magasins = Contexte.Scalaire(string.Format("SELECT string_agg(no_magasin::text, ',') FROM magasin WHERE {0} = @p0", colonne),
				new object[] { Convert.ToInt64(Contexte.Valeur(Entite, null)) });
			if (magasins == null)
				return;
			foreach (string m in ((string)magasins).Split(','))
			{
				long no = Contexte.NouveauNumero(Table);
				long noMagasin = Convert.ToInt64(m, CultureInfo.InvariantCulture);
				// The SIRET is the store's unless empty, then the company's, then empty; the
				// country comes from the store's no_pays, or the company's when the store has
				// none.
				Contexte.Executer("INSERT INTO rev_entite (no_rev_entite, no_magasin, no_societe, code_entite, nom, adresse1, adresse2, adresse3, code_postal, ville, tel1, fax, mail1, pays, raisonsociale, siret, code_naf) "
					+ "SELECT @p0, m.no_magasin, m.no_societe, m.code_magasin, m.nom, m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, m.tel1, m.fax, m.mail1, "
					+ "COALESCE(p.pays, ''), COALESCE(s.nom, ''), COALESCE(NULLIF(m.siret, ''), s.siret, ''), COALESCE(s.code_naf, '') "
					+ "FROM magasin AS m LEFT JOIN societe AS s ON s.no_societe = m.no_societe LEFT JOIN pays AS p ON p.no_pays = COALESCE(m.no_pays, s.no_pays) "
					+ "WHERE m.no_magasin = @p1", new object[] { no, noMagasin });
				// The store is repointed after each insert, so each store gets its own revision
				// number.
				Contexte.Executer("UPDATE magasin SET no_rev_entite = @p0 WHERE no_magasin = @p1", new object[] { no, noMagasin });
				Contexte.Enregistrer(Table, no, null);
			}
		}
	}
}
