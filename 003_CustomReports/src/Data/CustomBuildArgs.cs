using ManagedReports;
using RepGestionBase;

namespace CustomReports.Data
{
	/// <summary>
	/// Paramètres de l'appel à la méthode Build d'un custom report
	/// </summary>
	public class CustomBuildArgs
	{
		public ContexteMetier Context;
		public CustomReport Report;
		public CustomReportOptions BuildOptions;

		/// <summary>
		/// Options may be null; consumers of BuildOptions must handle that case.
		/// </summary>
		public CustomBuildArgs(ContexteMetier ctx, 
			CustomReport report, 
			CustomReportOptions options = null)
		{
			this.Context = ctx;
			this.Report = report;
			this.BuildOptions = options;
		}
	}
}
