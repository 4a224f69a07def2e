using CustomReports;
using CustomReports.Description;
using RepGestionBase;

namespace EditionsSpec.Cron
{
	/// <summary>
	/// Les factures (piu_GestionStock) vues de l'édition des factures, avec la présentation
	/// (CustomReport) de chacune : piu_GestionStock ne voit pas les CustomReports.
	/// </summary>
	public class MetierFacture : piu_GestionStock.Metier.Mouvement.MetierFacture
	{
		/// <summary>
		/// La présentation choisie dans les réglages pour une facture de vente au détail,
		/// internationale quand le pays de l'adresse n'est pas celui du magasin.
		/// </summary>
		public static CustomReportDesc GetCustomReportDescFromFactureInfo(ContexteReplicateur ctx, InfosFacture Infos)
		{
			bool international = false;
			ctx.SqlForEach("SELECT f.ac_pays, COALESCE(p.pays, '') FROM facture AS f LEFT JOIN magasin AS m ON (m.no_magasin = f.no_magasin) LEFT JOIN pays AS p ON (p.no_pays = m.no_pays) WHERE f.no_facture = {0}",
				d => international = d.GetString(0).Trim() != "" && d.GetString(0).Trim().ToLower() != d.GetString(1).Trim().ToLower(), Infos.NoFacture);
			return CustomReport.GetConfigurationFor(ctx, international ? "FACTURE_DETAIL_B_INT_1" : "FACTURE_DETAIL_B_1", true);
		}
	}
}
