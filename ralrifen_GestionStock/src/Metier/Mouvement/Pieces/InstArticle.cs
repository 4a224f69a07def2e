using System;
using System.Globalization;
using RepGestionBase;
using ralrifen_GestionStock.Metier.BaseSetup;

namespace ralrifen_GestionStock.Metier.Mouvement.Pieces
{
	/// <summary>
	/// Article d'un magasin (table article) et ses prix : prix catalogue fournisseur (pa_hc), prix
	/// d'achat (pa), prix de vente (pva).
	/// </summary>
	public class InstArticle
	{
		/// <summary>
		/// Prix d'un article à créer, pris sur un article du même modèle : de la même taille (ou de
		/// toute taille si le modèle n'a pas de prix par taille), d'abord du même magasin, d'abord
		/// dans la même monnaie, sinon converti par les parités du jour.
		/// </summary>
		public class GuessPrice
		{
			public decimal PCF;
			public decimal PA;
			public decimal PVA;
			public bool Trouve;

			public void FindPrice(ContexteMetier ContexteMetier, bool PrixParTaille, string No_CritMod, string No_Magasin, string No_LibTaille, string No_Monnaies, string MonnaieDefaut, int Decimales)
			{
				long critmod = Convert.ToInt64(No_CritMod), magasin = Convert.ToInt64(No_Magasin), libtaille = Convert.ToInt64(No_LibTaille);
				long? monnaies = string.IsNullOrEmpty(No_Monnaies) ? (long?)null : Convert.ToInt64(No_Monnaies);
				long? monnaieDefaut = long.TryParse(MonnaieDefaut, NumberStyles.Integer, CultureInfo.InvariantCulture, out long md) ? md : (long?)null;
				long? source = null;
				Trouve = false;
				ContexteMetier.SqlForEach("SELECT a.pa_hc, a.pa, a.pva, m.no_monnaies FROM article AS a LEFT JOIN magasin AS m USING(no_magasin) "
					+ "WHERE a.no_critmod = {0} AND (a.no_libtaille = {1} OR NOT {2}) "
					+ "ORDER BY (m.no_monnaies = {3}) DESC NULLS LAST, (a.no_libtaille = {1}) DESC, (a.no_magasin = {4}) DESC LIMIT 1", d =>
				{
					PCF = d.IsDBNull(0) ? 0 : d.GetDecimal(0);
					PA = d.IsDBNull(1) ? 0 : d.GetDecimal(1);
					PVA = d.IsDBNull(2) ? 0 : d.GetDecimal(2);
					source = d.IsDBNull(3) ? monnaieDefaut : Convert.ToInt64(d.GetValue(3));
					Trouve = true;
				}, critmod, libtaille, PrixParTaille, monnaies ?? -1, magasin);
				if (!Trouve || source == null || monnaies == null || source == monnaies) return;
				MetierMonnaiesParites de = MetierMonnaiesParites.LoadFromParite(ContexteMetier, source.Value, DateTime.Today);
				MetierMonnaiesParites vers = MetierMonnaiesParites.LoadFromParite(ContexteMetier, monnaies.Value, DateTime.Today);
				PCF = de.ToConvert(PCF, vers, Decimales);
				PA = de.ToConvert(PA, vers, Decimales);
				PVA = de.ToConvert(PVA, vers, Decimales);
			}
		}
	}
}
