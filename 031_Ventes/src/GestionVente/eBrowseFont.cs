namespace Ventes.GestionVente
{
	/// <summary>
	/// Indexes of the styles a Browse puts first in its StyleCase (ListeAvecBouton): 0 normal, 1 struck out.
	/// </summary>
	public static class eBrowseFont
	{
		public const int StrikeOut = 1;
	}
}
