/*
 * Declares two empty nested classes, the second deriving from the first.
 */
namespace ralrifen_GestionStock.Metier.BaseSetup
{
	public partial class MetierMagasin
	{
		public class WebConnectMagasin { }

		public class WebConnectMagasinComplet : WebConnectMagasin { }
	}
}
