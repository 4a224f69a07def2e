namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Saisons : modèles de l'API WebConnect.
	/// </summary>
	public partial class MetierSaison
	{
		public class WebConnectSaison { }
	}
}
