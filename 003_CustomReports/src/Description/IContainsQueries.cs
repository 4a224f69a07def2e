/*
 * Lets callers read the query list of any object that holds queries.
 */
namespace CustomReports.Description
{
	public interface IContainsQueries
	{
		CustomReportQuery[] Queries { get; }
	}
}
