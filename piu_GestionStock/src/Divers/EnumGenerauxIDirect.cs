namespace piu_GestionStock.MetierService.Vente
{
	/// <summary>
	/// Codes d'erreur de l'impression directe.
	/// </summary>
	public static class EnumGenerauxIDirect
	{
		public enum ID
		{
			ErreurSurPortTicket = 0x900002D
		}
	}
}
