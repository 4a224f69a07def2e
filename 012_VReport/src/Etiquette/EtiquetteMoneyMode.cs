#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Etiquette
{
	/// <summary>
	/// Différentes modes d'affichage de la monnaie
	/// </summary>
	public enum EtiquetteMoneyMode
	{
		/// <summary>
		/// None is 0, so an unset money mode shows no symbol.
		/// </summary>
		[Description("Pas de symbole")]
		None,
		[Description("Symb. Monnaie principale")]
		Principal,
		[Description("Symb. Monnaie secondaire")]
		Secondaire,
		// Marks of a price and of its struck-through former price (label sheets).
		Strike,
		NoStrike,
	}
}
