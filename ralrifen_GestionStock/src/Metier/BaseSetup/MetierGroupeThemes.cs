namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Groupes de thèmes : modèles de l'API WebConnect.
	/// </summary>
	public partial class MetierGroupeThemes
	{
		public class WebConnectGroupeThemes { }
	}
}
