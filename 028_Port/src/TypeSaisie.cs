namespace Port
{
	/// <summary>
	/// Kind of barcode entry printed by PrintSaisieBarre and ImpressionTransfert.
	/// </summary>
	public enum TypeSaisie
	{
		Inventaire,
		Reception,
		RetourFournisseur,
		Transfert,
		ChangementdePrix,
		MajTransfert,
		saisie_renouvellement = MajTransfert
	}
}
