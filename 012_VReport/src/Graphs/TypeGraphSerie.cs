/*
 * Series kinds; Colonne and Normal alias Histogramme (0), and Line aliases Ligne (1).
 */
#region Using directives
#endregion

namespace VReport.Graphs
{
	public enum TypeGraphSerie
	{
		Histogramme,
		Ligne,
		Cote_A_Cote,
		Colonne = Histogramme,
		Normal = Histogramme,
		Line = Ligne,
	}
}
