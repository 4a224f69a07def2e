#region Using directives
using System;
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Différents styles de bordures d'une cellule.
	/// </summary>
	public enum ElementBorderStyle
	{
		/// <summary>
		/// None is 0, so a border left unset has no border.
		/// </summary>
		[Description("Aucune")]
		None,
		[Description("Légère")]
		Fine,
		[Description("Marquée")]
		Fat,
		[Description("Double")]
		Double,
	}
}
