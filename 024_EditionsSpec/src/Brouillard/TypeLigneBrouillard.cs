namespace EditionsSpec.Brouillard
{
	/// <summary>
	/// Type d'une ligne du brouillard (première donnée de la ligne) : il choisit ses colonnes et,
	/// au rendu, le schéma de même rang.
	/// </summary>
	public enum TypeLigneBrouillard
	{
		Vendeur,
		Detail,
		Journée,
		Pim
	}
}
