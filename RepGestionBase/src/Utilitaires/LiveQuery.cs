/*
 * Builds one of two fixed SQL texts around a list of cards, runs it through the business context's
 * reader and returns every row as an array of strings. Execute picks the text from TypeRequete,
 * puts Args[0] inside the IN list, then turns each column value into text as it is read, so
 * callers only ever see strings at the positions the SELECT lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace RepGestionBase.Utilitaires
{
	/// <summary>
	/// A named query run live for a list held in memory (customer purchases and account movements on replicas that
	/// hold only their shop's rows): Args[0] is the SQL list of the cards (no_carte) wanted. Each row comes back as
	/// strings at fixed positions: NULL as "", dates as yyyy-MM-dd HH:mm:ss, numbers in the current culture.
	/// </summary>
	public class LiveQuery
	{
		/// <summary>
		/// Achats and AchatsClient run the same purchase text, ComptesFamille and ComptesClient the
		/// same account text; the value chooses only which text runs, and the card list alone
		/// decides which rows.
		/// </summary>
		public enum Queries { Achats, AchatsClient, ComptesFamille, ComptesClient }

		public Queries TypeRequete;
		public string[] Args = new string[0];

		/// <summary>
		/// Gives 37 columns in a fixed order; the literal NULL columns (positions 31 to 34 and 36,
		/// counting from 1) always come back as "", and the LEFT JOINs keep a sale line whose shop,
		/// seller, article or model is missing, giving "" in those columns, while COALESCE makes a
		/// missing n_debit read "0" instead of "".
		/// </summary>
		const string _Achats = @"SELECT e.date_vte, dv.qt_vte, dv.pv, mon.symbole, dv.pvt, mon.symbole, lp.libelle,
 sf.code_rfs, sf.libelle, v.code_vendeur, v.prenom, v.nom, m.code_magasin, m.nom, m.ville, so.nom, lt.libelle,
 mo.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, mo.libelle, co.libelle, mar.nom, e.caisse, COALESCE(l.n_debit, 0),
 dv.code, mo.coderef, co.coderef, NULL, NULL, NULL, NULL, dv.no_detvte, NULL, dv.no_critmod
 FROM detvte AS dv JOIN ligvte AS l USING(no_ligvte) JOIN entvte AS e USING(no_entvte) LEFT JOIN magasin AS m USING(no_magasin)
 LEFT JOIN societe AS so ON (so.no_societe = m.no_societe) LEFT JOIN monnaies AS mon ON (mon.no_monnaies = m.no_monnaies)
 LEFT JOIN vendeur AS v ON (v.no_vendeur = dv.no_vendeur) LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = dv.no_sous_famille)
 LEFT JOIN libelleproduit AS lp ON (lp.no_libelleproduit = dv.no_libelleproduit) LEFT JOIN article AS a ON (a.no_article = dv.no_article)
 LEFT JOIN libtaille AS lt ON (lt.no_libtaille = a.no_libtaille) LEFT JOIN critmod AS co ON (co.no_critmod = dv.no_critmod)
 LEFT JOIN modele AS mo ON (mo.no_modele = co.no_modele) LEFT JOIN marque AS mar ON (mar.no_marque = mo.no_marque)
 LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = co.no_niveau1) LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = co.no_niveau2)
 LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = co.no_niveau3) LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = co.no_niveau4)
 WHERE l.no_carte IN ({0}) ORDER BY e.date_vte DESC";

		/// <summary>
		/// Gives 14 columns; the CASE yields '' for a payment with no voucher, and a NULL date_dif
		/// comes back as "".
		/// </summary>
		const string _Comptes = @"SELECT e.date_vte, r.type_reg, r.libelle, mod.rg, mon.symbole, m.code_magasin, m.nom, m.ville, so.nom,
 CASE WHEN mod.no_bon IS NULL THEN '' ELSE (SELECT cod.code FROM bon AS b LEFT JOIN code AS cod ON (b.no_code = cod.no_code) WHERE b.no_bon = mod.no_bon) END,
 mod.date_dif, e.caisse, COALESCE(l.n_debit, 0), mod.no_modreg
 FROM modreg AS mod JOIN reglement AS r USING(no_reglement) JOIN ligvte AS l USING(no_ligvte) JOIN entvte AS e USING(no_entvte)
 LEFT JOIN magasin AS m USING(no_magasin) LEFT JOIN societe AS so ON (so.no_societe = m.no_societe) LEFT JOIN monnaies AS mon ON (mon.no_monnaies = m.no_monnaies)
 WHERE l.no_carte IN ({0}) ORDER BY e.date_vte DESC";

		/// <summary>The query's rows, read through the context's database.</summary>
		public List<string[]> Execute(ContexteMetier ContexteMetier)
		{
			// With no argument or an empty Args[0] the text becomes "IN (NULL)", which is still
			// valid SQL but matches no row, so the result is an empty list.
			string sql = string.Format(TypeRequete == Queries.Achats || TypeRequete == Queries.AchatsClient ? _Achats : _Comptes,
				Args.Length > 0 && !string.IsNullOrEmpty(Args[0]) ? Args[0] : "NULL");
			List<string[]> lignes = new List<string[]>();
			ContexteMetier.SQLReader(sql, rd =>
			{
				// Sized by the reader's FieldCount, so 37 entries for the purchase text and 14 for
				// the account text.
				string[] ligne = new string[rd.DataReader.FieldCount];
				for (int i = 0; i < ligne.Length; i++)
				{
					object v = rd.DataReader.GetValue(i);
					// Dates use a fixed invariant pattern, so they read the same under any
					// culture, while other values follow the current culture: a decimal 12.5
					// becomes "12,5" under a French culture.
					ligne[i] = v == null || v is DBNull ? "" : v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : Convert.ToString(v);
				}
				lignes.Add(ligne);
			});
			// Rows keep the SQL order, most recent date_vte first.
			return lignes;
		}
	}
}
