using System.ComponentModel;

namespace CustomReports.Editor
{
	/// <summary>
	/// Property-grid converter of the layout objects: each shows as its text and opens into its properties.
	/// </summary>
	public class CustomReportPropertyGridConverter<T> : ExpandableObjectConverter
	{
	}
}
