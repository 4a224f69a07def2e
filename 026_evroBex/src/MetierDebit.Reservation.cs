using System.Collections.Generic;
using RepGestionBase;
using evroBex.CdeClient;
using static piu_GestionStock.QueVeuxTu;

namespace evroBex
{
	/// <summary>
	/// A window of the till from which a sale takes back what was set aside for it.
	/// </summary>
	public interface IGestionVenteTemplate
	{
	}

	public static class ListeDebit
	{
		/// <summary>
		/// A reservation chosen in a list (its number), carried into the sale.
		/// </summary>
		public class TravelDebit
		{
			public readonly long No_Si_EntCdeCli;

			public TravelDebit(long No_Si_EntCdeCli)
			{
				this.No_Si_EntCdeCli = No_Si_EntCdeCli;
			}

			public static explicit operator TravelDebit(long No_Si_EntCdeCli)
			{
				return new TravelDebit(No_Si_EntCdeCli);
			}

			/// <summary>The key of the reservation list's row (its number as text).</summary>
			public static explicit operator TravelDebit(string No_Si_EntCdeCli)
			{
				return new TravelDebit(System.Convert.ToInt64(No_Si_EntCdeCli));
			}
		}
	}

	public partial class MetierDebit
	{
		/// <summary>
		/// The articles still reserved for the customer come into the sale, each with its remaining
		/// quantity; the reservation is tied to the sale.
		/// </summary>
		public void RepriseArticleReservation(ContexteMetier ContexteMetier, IGestionVenteTemplate Fenetre, ListeDebit.TravelDebit Reservation, Dictionary<string, string> Codes)
		{
			foreach (MetierCdeClient cde in MetierCdeClient.LoadFromCdeClients(ContexteMetier, new List<string> { Reservation.No_Si_EntCdeCli.ToString() }))
			{
				AddCdeClis(Reservation.No_Si_EntCdeCli);
				foreach (var ligne in cde.GetSiLigCdeClis())
					foreach (MetierCdeClient.SiDetCdeCli det in ligne.GetSiDetCdeClis(false))
						if (det.QteRestante > 0)
							AddDetail(ContexteMetier, ligne.NoCritmod, det.NoLibTaille, null, TAction.VendreReservation, det.QteRestante);
			}
		}
	}
}
