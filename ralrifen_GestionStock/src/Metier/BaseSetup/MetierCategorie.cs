namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Catégories (categorie1 à categorie4) : modèles de l'API WebConnect.
	/// </summary>
	public partial class MetierCategorie
	{
		public class WebConnectCategorie { }

		public class WebConnectCategorieComplete { }
	}
}
