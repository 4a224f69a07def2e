/*
 * Ranks how relevant a datum is; only the first three values carry Description labels, and the
 * last three have none.
 */
#region Using directives
using System.ComponentModel;
#endregion

namespace VReport.Constantes
{
	/// <summary>
	/// Niveau de pertience d'une donnée
	/// </summary>
	public enum DataRelevance
	{
		[Description("Donnée primaire")]
		Primary,
		[Description("Donnée secondaire")]
		PropertiesOnLevel,
		[Description("Donnée tertiaire")]
		PropertiesOnTotal,
		Numeric,
		Text,
		NotAnalysable,
	}
}
