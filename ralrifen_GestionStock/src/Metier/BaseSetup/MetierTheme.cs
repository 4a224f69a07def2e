namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Thèmes : modèles de l'API WebConnect.
	/// </summary>
	public partial class MetierTheme
	{
		public class WebConnectTheme { }

		public class WebConnectThemeComplete { }
	}
}
