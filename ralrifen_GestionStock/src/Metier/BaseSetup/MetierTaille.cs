namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Tailles : modèles de l'API WebConnect.
	/// </summary>
	public partial class MetierTaille
	{
		public class WebConnectTaille { }
	}
}
