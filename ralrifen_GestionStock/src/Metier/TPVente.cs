namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Type d'une vente (ligvte.typevente).
	/// </summary>
	public enum TPVente
	{
		Normal = 0,
		Vente = 1,
		Retour = 2
	}
}
