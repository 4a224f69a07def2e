namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Marques : modèles de l'API WebConnect.
	/// </summary>
	public partial class MetierMarque
	{
		public class WebConnectMarque { }

		public class WebConnectMarqueComplete { }
	}
}
