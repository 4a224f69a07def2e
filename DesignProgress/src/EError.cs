namespace DesignProgress
{
	/// <summary>
	/// Check-data error codes (CheckDataEventArgs.Erreur) the blind bank deposit (031 RBAvengleNF525)
	/// points at: code 1 of MetierRBAvengle (amounts wrong, tries left), and the day's code for a
	/// blind deposit not fully entered.
	/// </summary>
	public static class EError
	{
		public const int RBAvengle_TexteReste = 1;
		public const int RBAvengleIncomplet = 8;
	}
}
