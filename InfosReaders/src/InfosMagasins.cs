namespace InfosReaders
{
	/// <summary>
	/// Les magasins de la base ; Empty tant qu'ils ne sont pas lus (avant la connexion).
	/// </summary>
	public class InfosMagasins
	{
		public static readonly InfosMagasins Empty = new InfosMagasins();
	}
}
