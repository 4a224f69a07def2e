namespace GestionVteBis.Cartepaiement
{
	/// <summary>
	/// Error codes of MetierCPCarte.ListCheckData, as the card record reports them.
	/// </summary>
	public static class DLFrontCheckData
	{
		public static class emEC_CPMetier_List
		{
			public const int ecCPNoCPCarte = 1;
			public const int ecCPNoCPCarteMontant = 2;
			public const int ecCPDateDepart = 3;
		}
	}
}
