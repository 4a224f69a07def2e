namespace DynamicCodes
{
	/// <summary>
	/// Codes d'erreur FENBEZO des éditions.
	/// </summary>
	public enum VRptErrorCode : uint
	{
		/// <summary>
		/// Valeur impossible à cumuler : {0} valeur, {1} mode de cumul, {2} colonne.
		/// </summary>
		UnableToMergeValue = 0x0C000001,
	}
}
