/*
 * Two chart kinds, Histogramme = 0 and HistogrammeCumuler = 1, with no aliases.
 */
#region Using directives
#endregion

namespace VReport.Graphs
{
	public enum TypeGraph
	{
		Histogramme,
		HistogrammeCumuler,
	}
}
