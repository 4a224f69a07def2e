namespace VReport.Formaters
{
	/// <summary>
	/// Codes d'erreur FENBEZO des anomalies de mise en page des éditions.
	/// </summary>
	public static class eVRAnomalyType
	{
		/// <summary>
		/// Le contenu ne tient pas dans la page, même réduit au centième.
		/// </summary>
		public const int evrControlin = 0x0C000002;
	}
}
