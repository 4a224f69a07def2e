namespace ralrifen_GestionStock.Metier.Vente
{
	/// <summary>
	/// Drapeaux d'un bon (bon.flag) lus par l'impression du bon : le chèque cadeau de fin (de ticket,
	/// d'année) imprimé avec les titre et textes ParamsBonscadeaux*fin.
	/// </summary>
	public enum TypeFlagBon
	{
		FlagBonDeFinAnnee = Bon_Flag.ChAutoFinTicket,
	}
}
