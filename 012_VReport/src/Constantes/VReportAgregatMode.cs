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
		// Names that the special reports (EditionsSpec) and the report designer (MReportDesigner) use. Each is a
		// value of its own: the formulas of the analyses write a mode by its name (ToString).
		None,
		AGR_NONE,
		VRAM_none,
		NoTotal,
		Default,
		Normal,
		Groupby,
		Total,
		VRAM_Somme,
		Pagride,
		Mean,
		Max,
		Min,
		LastOf,
		Concat,
		Visible,
		VReportAgregatModeHon,
		NoAggregat,
	}
}
