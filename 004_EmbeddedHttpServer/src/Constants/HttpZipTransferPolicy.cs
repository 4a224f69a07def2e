namespace EmbeddedHttpServer.Constants
{
	/// <summary>
	/// Politique de compression du corps d'une réponse
	/// </summary>
	public enum HttpZipTransferPolicy
	{
		/// <summary>
		/// Jamais compressé
		/// </summary>
		None = 0,
		Never = None,
		NEVER = None,
		/// <summary>
		/// Compressé si le type MIME s'y prête et que le client l'accepte
		/// </summary>
		Auto = 1,
		Optimize = Auto,
		/// <summary>
		/// Compressé quel que soit le type MIME si le client l'accepte
		/// </summary>
		Always = 2
	}
}
