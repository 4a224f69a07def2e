using System;
using LienSGBDM;

namespace GestionVteBis.Reservation
{
	/// <summary>
	/// The customer of the reservation chosen, as the till (031) takes him into the sale.
	/// </summary>
	public partial class ListeReservation
	{
		/// <summary>The customer's number.</summary>
		public string No_LigVte => _No_MembreRet;

		/// <summary>The customer's loyalty card, null when he has none.</summary>
		public CarteReservation CarteClient => CarteReservation.Charger(_No_MembreRet);
	}

	/// <summary>
	/// The loyalty card of a reservation's customer: the member it belongs to (a card of a household member or of
	/// a cash customer is not told apart here).
	/// </summary>
	public class CarteReservation
	{
		public int SiCliComptant;
		public bool SiCliMembre;
		public long? NoCarteClientFamille;
		public long? NoCarteClientNoMembre;

		internal static CarteReservation Charger(string No_Membre)
		{
			if (string.IsNullOrEmpty(No_Membre))
				return null;
			using (ContexteFrontEnd c = new ContexteFrontEnd(new TemplateObjet.ProgressTraitment()))
				return c.SqlQueryScalar<long?>("SELECT no_membre FROM carte WHERE no_membre = {0} LIMIT 1", Convert.ToInt64(No_Membre)) is long membre
					? new CarteReservation { NoCarteClientNoMembre = membre } : null;
		}
	}
}
