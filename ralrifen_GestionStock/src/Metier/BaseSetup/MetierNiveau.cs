namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Niveaux (niveau1 à niveau4) : modèles de l'API WebConnect.
	/// </summary>
	public partial class MetierNiveau
	{
		public class WebConnectNiveau { }

		public class WebConnectNiveauComplete { }
	}
}
