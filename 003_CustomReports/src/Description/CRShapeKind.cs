/*
 * Shape choices numbered 0 to 2: box, circle, rounded box.
 */
namespace CustomReports.Description
{
	public enum CRShapeKind
	{
        Box = 0,
		Circle,
		RoundedBox
	}
}
