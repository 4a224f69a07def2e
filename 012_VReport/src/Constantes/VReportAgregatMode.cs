#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Différents types d'agrégats possibles
	/// </summary>
	public enum VReportAgregatMode
	{
		/// <summary>
		/// Invariant is 0, but ColumnComposanteParameter starts from Sum through its field
		/// initializer.
		/// </summary>
		[Description("Donnée invariante")]
		Invariant,
		[Description("Somme")]
		Sum,
		[Description("Maximum")]
		Maximum,
		[Description("Minimum")]
		Minimum,
		[Description("Moyenne arithmétique")]
		Average,
		[Description("Mise en liste")]
		List,
		[Description("Nombre")]
		Count,
		[Description("Nombre distinct")]
		Distinct
	}
}
