/*
 * Label formats: short, long or complete text, followed by layout names that have no Description.
 */
#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	public enum ReportLibFormat
	{
		[Description("Utiliser un format court, si existant")]
		Shortest,
		[Description("Utiliser un format long, si existant")]
		Longest,
		[Description("Libellé complet au lieu de oui/non")]
		Complete,
		// Label layouts of the report designer (MReportDesigner).
		NoWrap,
		BarCode,
		FlatText,
		Column,
		InLine,
		/// <summary>
		/// Default equals Shortest (0) and repeats its label, so either name reads the same
		/// Description.
		/// </summary>
		[Description("Utiliser un format court, si existant")]
		Default = Shortest
	}
}
