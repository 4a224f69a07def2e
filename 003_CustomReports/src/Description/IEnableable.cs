/*
 * Read-only contract exposing whether an object is enabled.
 */
namespace CustomReports.Description
{
	public interface IEnableable
	{
		bool Enabled
		{
			get;
		}
	}
}
