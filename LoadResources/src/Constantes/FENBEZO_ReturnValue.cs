namespace LoadResources.Constantes
{
	/// <summary>
	/// Codes d'erreur FENBEZO nommés par le programme.
	/// </summary>
	public static class FENBEZO_ReturnValue
	{
		/// <summary>
		/// La copie d'écran n'a pas pu être faite.
		/// </summary>
		public const uint ERR_IMAGE = 33554688;
	}
}
