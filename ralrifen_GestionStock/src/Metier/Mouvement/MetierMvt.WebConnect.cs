/*
 * Adds six empty nested classes to MetierMvt; none has fields or members, so an instance carries
 * no data.
 */
namespace ralrifen_GestionStock.Metier.Mouvement
{
	public partial class MetierMvt
	{
		public class WebConnectTransfert { }

		public class WebConnectTransfertCreation { }

		public class WebConnectConfirmationTransfertCreation { }

		public class WebConnectConfirmationTransfertCreationReponse { }

		public class WebConnectVenteEnGros { }

		public class WebConnectVenteEnGrosCreation { }
	}
}
