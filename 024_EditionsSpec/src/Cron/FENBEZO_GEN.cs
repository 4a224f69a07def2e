namespace EditionsSpec.Cron
{
	/// <summary>
	/// Codes d'erreur FENBEZO de l'exportation de données (leurs textes sont dans le catalogue d'erreurs).
	/// </summary>
	public enum FENBEZO_GEN
	{
		/// <summary>
		/// Un bloc de requête qui suit le premier n'a pas d'opération d'ensemble.
		/// </summary>
		SQL_ARGU_OPE = 0x020000C2
	}
}
