namespace DalvaFen.OutputClass
{
	/// <summary>
	/// Codes d'erreur (FENBEZO_Exception) des opérations de vente.
	/// </summary>
	public static class Message
	{
		/// <summary>
		/// Aucun type de carte prépayée pour l'article de la carte.
		/// </summary>
		public const int CarteProgressifNoMetierParamTrouve = 16777398;
	}
}
