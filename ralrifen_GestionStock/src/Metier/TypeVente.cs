namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Vente particulière (ligvte.typevente) : l'avoir fait d'une annulation.
	/// </summary>
	public enum TypeVente
	{
		Avoir = 3,
	}
}
