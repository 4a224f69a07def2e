/*
 * Holds a chart, its render culture, string keys and jagged string data.
 */
using System.Globalization;
using CustomReports.Charts;

namespace CustomReports.Data
{
	public class CustomChartDataSet
	{
		public CultureInfo RenderCulture;
		public CustomChart Chart;
		public string[] Keys;
		public string[][] SeriesData;
	}
}
