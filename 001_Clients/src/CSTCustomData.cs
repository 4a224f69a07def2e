namespace Clients
{
	/// <summary>
	/// Index of the customer list's extra columns (ListeClients.browse1.SqlAddColSelect "m.no_familleclient, m.memo").
	/// </summary>
	public static class CSTCustomData
	{
		public const int NoFamilleClient = 0;
		public const int CurrentMemo = 1;
	}
}
