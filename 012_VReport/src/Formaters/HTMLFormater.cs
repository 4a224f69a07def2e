/*
 * Writes a report as HTML to a text writer supplied by the caller. Render creates an HTMLLayout
 * over that writer and the data set, then calls RenderPage until it returns true. Each
 * non-simulated page wraps the base page rendering in a div and a table with a caption built from
 * the report names. The layout writes the part before tbody, and RenderLine passes every line to
 * the layout.
 */
using System.IO;
using LoadResources;
using VReport.Formaters.PrintableUtils.HTML;
using VReport.ReportDatas;

namespace VReport.Formaters
{
	public class HTMLFormater : VReportFormater
	{
		/// <summary>
		/// Never closed or flushed here, so its lifetime stays with the caller.
		/// </summary>
		private readonly TextWriter _RenderStream;
		private HTMLLayout? _CurrentLayout;
		public HTMLFormater(TextWriter renderStream)
		{
			_RenderStream = renderStream;
		}

		public override string ToString()
		{
			return LoadPack.Translate("Exportation HTML");
		}

		public override void Render(DataSet DataSet)
		{
			base.Render(DataSet);
			_CurrentLayout = new HTMLLayout(_RenderStream, DataSet);
			BeginRender();
			try
			{
				while (!RenderPage(false))
				{ }
			}
			finally
			{
				EndRender();
			}
		}
		public override bool RenderPage(bool Simulate)
		{
			if (!Simulate)
			{
				_RenderStream.WriteLine("<div class='report'>");
				_RenderStream.WriteLine("<table>");
				_RenderStream.Write("<caption>");
				_RenderStream.Write(ReportLocalizedName);
				_RenderStream.Write(" - ");
				_RenderStream.Write(ReportLocalizedSubName);
				_RenderStream.WriteLine("</caption>");
				// Called with null before tbody opens, and with each line from RenderLine.
				_CurrentLayout!.Render(null);
				_RenderStream.WriteLine("<tbody>");
			}

			// Running the base page between the tags places every RenderLine output inside tbody.
			var TheReturn = base.RenderPage(Simulate);

			if (!Simulate)
			{
				_RenderStream.WriteLine("</tbody>");
				_RenderStream.WriteLine("</table>");
				_RenderStream.WriteLine("</div>");
			}
			return TheReturn;
		}

		protected override double RenderLine(double Position, DataSetLine Datas, bool Evaluate)
		{
			if (!Evaluate)
			{
				_CurrentLayout!.Render(Datas);
			}
			return 0;
		}
	}
}
