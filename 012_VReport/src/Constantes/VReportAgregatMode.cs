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
		Distinct,
		// Names of the special reports (EditionsSpec): no aggregate, sums, means, extremes, lists.
		None = Invariant,
		AGR_NONE = Invariant,
		VRAM_none = Invariant,
		NoTotal = Invariant,
		Default = Invariant,
		Normal = Invariant,
		Groupby = Invariant,
		Total = Sum,
		VRAM_Somme = Sum,
		Pagride = Sum,
		Mean = Average,
		Max = Maximum,
		Min = Minimum,
		LastOf = Minimum,
		Concat = List,
		Visible = List,
		// The element's own value, first choice of the report designer's computations (MReportDesigner).
		VReportAgregatModeHon = Invariant,
	}
}
