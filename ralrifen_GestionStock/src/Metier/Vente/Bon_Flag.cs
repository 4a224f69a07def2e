namespace ralrifen_GestionStock.Metier.Vente
{
	/// <summary>
	/// Drapeaux d'un bon (bon.flag) posés par la vente ; BFTypeDorrilix (0x01) est dans
	/// Metier.Gestion.BonFlag.
	/// </summary>
	public static class Bon_Flag
	{
		/// <summary>
		/// Chèque cadeau créé automatiquement en fin de ticket.
		/// </summary>
		public const int ChAutoFinTicket = 0x02;
	}
}
