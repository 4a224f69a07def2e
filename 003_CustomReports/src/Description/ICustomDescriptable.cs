/*
 * Exposes an object's user option descriptions; CustomChartDesc implements it directly.
 */
namespace CustomReports.Description
{
	public interface ICustomDescriptable
	{
		CROptionDescription[] OptionsDescription { get; }
	}
}
