/*
 * Pairs a report with an array of CustomReportData containers.
 */
namespace CustomReports.Data
{
	public class CustomReportDataSet
	{
		public CustomReport Report;
		public CustomReportData[] Data;
	}
}
