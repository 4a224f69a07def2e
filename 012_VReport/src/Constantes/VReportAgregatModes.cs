/*
 * Folds the many aggregate mode names into the few modes the engine computes, through the Base
 * extension method. Callers then compare or switch on its result rather than on the name itself.
 */
namespace VReport.Constantes
{
	/// <summary>
	/// Le mode de base (celui que le moteur calcule) des noms d'agrégats des autres parties.
	/// </summary>
	public static class VReportAgregatModes
	{
		public static VReportAgregatMode Base(this VReportAgregatMode Mode)
		{
			switch (Mode)
			{
				case VReportAgregatMode.None:
				case VReportAgregatMode.AGR_NONE:
				case VReportAgregatMode.VRAM_none:
				case VReportAgregatMode.NoTotal:
				case VReportAgregatMode.Default:
				case VReportAgregatMode.Normal:
				case VReportAgregatMode.Groupby:
				case VReportAgregatMode.NoAggregat:
					return VReportAgregatMode.Invariant;
				case VReportAgregatMode.Total:
				case VReportAgregatMode.VRAM_Somme:
				case VReportAgregatMode.Pagride:
					return VReportAgregatMode.Sum;
				case VReportAgregatMode.Mean:
					return VReportAgregatMode.Average;
				case VReportAgregatMode.Max:
					return VReportAgregatMode.Maximum;
				case VReportAgregatMode.Min:
				case VReportAgregatMode.LastOf:
					return VReportAgregatMode.Minimum;
				case VReportAgregatMode.Concat:
				case VReportAgregatMode.Visible:
					return VReportAgregatMode.List;
				// Any mode not listed, including the base modes such as Sum or Invariant, comes
				// back unchanged, so calling Base twice gives the same result.
				default:
					return Mode;
			}
		}
	}
}
