/*
 * French month names with Description labels; Janvier = 1 makes each value equal its month number,
 * so Aout is 8, as DateTime.Month gives.
 */
#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	public enum Months
	{
		[Description("Janvier")]
		Janvier = 1,
		[Description("Février")]
		Fevrier,
		[Description("Mars")]
		Mars,
		[Description("Avril")]
		Avril,
		[Description("Mai")]
		Mai,
		[Description("Juin")]
		Juin,
		[Description("Juillet")]
		Juillet,
		[Description("Août")]
		Aout,
		[Description("Septembre")]
		Septembre,
		[Description("Octobre")]
		Octobre,
		[Description("Novembre")]
		Novembre,
		[Description("Décembre")]
		Decembre,
	}
}
