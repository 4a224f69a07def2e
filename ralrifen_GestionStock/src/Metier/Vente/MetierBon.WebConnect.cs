/*
 * Adds two empty nested classes, with no members, to MetierBon.
 */
namespace ralrifen_GestionStock.Metier.Vente
{
	public partial class MetierBon
	{
		public class WebConnectBonClient { }

		public class WebConnectBonClientUpdateable { }
	}
}
