using System;
using RepGestionBase;

namespace piu_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Collection (ralrifen_GestionStock) proposed to a new entry: the one whose period holds today (0 without one).
	/// </summary>
	public class MetierCollection : ralrifen_GestionStock.Metier.BaseSetup.MetierCollection
	{
		public static long AutoCollection(ContexteMetier ContexteMetier)
		{
			return AutoCollection(ContexteMetier, DateTime.Today, false);
		}
	}
}
