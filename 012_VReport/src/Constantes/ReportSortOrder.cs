/*
 * Sort directions. Asc, asc, ReportSortAsc and Descendant alias Ascending (1) or Descending (2),
 * and DONT_ORDER aliases NotSorted (0) along with its label.
 */
#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	public enum ReportSortOrder
	{
		[Description("Pas de tri")]
		NotSorted,
		[Description("Ordre croissant")]
		Ascending,
		[Description("Ordre décroissant")]
		Descending,
		Asc = Ascending,
		asc = Ascending,
		ReportSortAsc = Ascending,
		Descendant = Descending,
		[Description("Pas de tri")]
		DONT_ORDER = NotSorted,
	}
}
