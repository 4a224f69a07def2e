/*
 * Store kinds: Normal (0) and Depot (1), each with a label.
 */
#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	public enum TypeMag
	{
		[Description("Normal")]
		Normal,
		[Description("Dépôt")]
		Depot,
	}
}
