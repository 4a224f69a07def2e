/*
 * French day names numbered from Dimanche = 0 to Samedi = 6, which is the same order as
 * System.DayOfWeek.
 */
#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	public enum DaysOfWeeks
	{
		[Description("Dimanche")]
		Dimanche,
		[Description("Lundi")]
		Lundi,
		[Description("Mardi")]
		Mardi,
		[Description("Mercredi")]
		Mercredi,
		[Description("Jeudi")]
		Jeudi,
		[Description("Vendredi")]
		Vendredi,
		[Description("Samedi")]
		Samedi
	}
}
