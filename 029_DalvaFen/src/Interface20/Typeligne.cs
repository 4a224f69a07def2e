namespace DalvaFen.Interface20
{
	/// <summary>
	/// Gravité d'une ligne de compte rendu.
	/// </summary>
	public enum Typeligne
	{
		Statistiques,
		Avertissements,
		Erreurs,
		Critique,
	}
}
