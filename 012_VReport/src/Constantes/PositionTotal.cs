#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Position du sous-total (accompagnant la ligne) dans le calcul.
	/// </summary>
	public enum PositionTotal
	{
		/// <summary>
		/// Haut is 0, the value a LevelParameter gets when PositionTotal is left unset.
		/// </summary>
		[Description("En haut")]
		Haut,
		[Description("En bas")]
		Bas,
		[Description("En haut et en bas")]
		LesDeux,
		BOTTOM = Bas,
	}
}
