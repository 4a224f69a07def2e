/*
 * Enumerations used by chart descriptions for date smoothing, marker shapes, choosing data when
 * their count is capped, and series kinds.
 */
namespace CustomReports.Charts
{
	public enum CCDateSmoothing
	{
		NoSmoothing = 0,
		Daily = 1,
		Weekly = 2,
		Monthly = 3,
		Yearly = 4,
	}


	public enum CCMarkerTypes
	{
		None,
		Circle,
		Square,
		Diamond,
		X,
		Plus,
		Dash,
		FilledDiamond,
		FilledCircle,
		FilledSquare
	}

	public enum CCOtherDataSelections
	{
		Min = 0,
		Max = 1,
		HalfMinHalfMax = 2,
	}

	public enum CCSerieTypes
	{
		SmoothedLine = 0,
		Line = 1,
		Bar = 2,
	}
}
