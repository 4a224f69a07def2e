namespace Listes
{
	/// <summary>
	/// Values of a cell's Apparence that the lists test: an index in the list's StyleCase.
	/// </summary>
	public static class CSTApparenceItem
	{
		public const int IMPORTANT_2 = 1;
	}
}
