#region Using directives

using DynamicCodes;

using RepGestion.Document.Reports;

using TemplateObjet;
using TemplateObjet.ParamsControl;

using DalvaFen;
#endregion

namespace VReport.AutoFormat
{
	/// <summary>
	/// Créateur de requêtes SQL
	/// </summary>
	public static class VReportAutoFormat
	{
		/// <summary>
		/// Renvoi la requête pour obtenir la liste des magasins
		/// </summary>
		public static string Magasin(IParamsValues UserParams)
		{
			return @"{PMagasin, SELECT m.no_magasin, m.code_magasin, " +
				ProcedureFormatage.ChampSqlMagasin("m") +
				" FROM magasin AS m}";
		}

		/// <summary>
		/// Renvoi la requête pour obtenir la liste des vendeurs
		/// </summary>
		public static string Vendeur(IParamsValues UserParams)
		{
			// The "{PVendeur, ...}" wrapper pairs a name with the query; the same shape is used by
			// Modele.
			return @"{PVendeur, SELECT v.no_vendeur, v.code_vendeur, " +
				ProcedureFormatage.ChampSqlVendeur("v") +
				" FROM vendeur AS v}";
		}

		/// <summary>
		/// Renvoi la requête pour obtenir la liste des modeles
		/// </summary>
		public static string Modele(IParamsValues UserParams)
		{
			// The empty '' column stands where the other lists put a code, so every list still
			// yields number, code and label.
			return @"{PModele, SELECT c.no_critmod, '', " +
				ProcedureFormatage.ChampModele("m", "c", "n1", "n2", "n3", "n4") +
				" FROM critmod AS c" +
				" LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)" +
				" LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1)" +
				" LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2)" +
				" LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3)" +
				" LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)}";
		}

	}
}
