/*
 * Builds the HTML table rows of a report data set by grouping visible column definitions into
 * HTMLColumn objects and driving their rendering per passage. The constructor merges columns that
 * share a detail element UID into one group and sets NbPassages, the number of table rows each
 * record takes. Render with a null line writes the thead; otherwise it writes NbPassages rows for
 * the line, with a reference cell in the first row followed by each group's cells for that
 * passage. lineAlt carries the alternating stripe from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using VReport.ReportDatas;
using VReport.Configuration;
using LoadResources;

namespace VReport.Formaters.PrintableUtils.HTML
{
	public class HTMLLayout
	{
		/// <summary>
		/// Column groups, in the order their first visible column appears in the definitions.
		/// </summary>
		public readonly List<HTMLColumn> Columns = new List<HTMLColumn>();
		public readonly TextWriter HTMLStream;
		public readonly DataSet CurrentSet;

		/// <summary>
		/// Toggled after each last-level line and reset by any other line, so striping restarts
		/// after every subtotal or grand total line.
		/// </summary>
		private bool lineAlt = false;

		/// <summary>
		/// One row per record without detail columns, at least 2 once a visible detail column
		/// exists, raised to the size of the largest detail group; three columns sharing one detail
		/// UID give 2, 2, then 3.
		/// </summary>
		public readonly int NbPassages = 1;

		public HTMLLayout(TextWriter htmlStream, DataSet set)
		{
			this.HTMLStream = htmlStream;
			this.CurrentSet = set;

			foreach (ColumnParameter column in CurrentSet._ColumnsDef)
			{
				if (!column.Visible) continue;

				// nhc stays true unless the column joins an existing group with the same detail
				// UID, in which case no new group is created.
				bool nhc = true;

				if (column.DetailsElement != null)
				{
					if (this.NbPassages < 2)
					{
						this.NbPassages = 2;
					}

					foreach (HTMLColumn rc in this.Columns)
					{
						if (rc.DetailUID == column.DetailsElement.UID)
						{
							nhc = false;
							rc.Add(column);

							int nbCols = rc.Columns.Count;

							if (nbCols > this.NbPassages)
							{
								this.NbPassages = nbCols;
							}

							break;
						}
					}
				}

				if (nhc)
				{
					HTMLColumn rc = new HTMLColumn(this);
					rc.Add(column);
					this.Columns.Add(rc);
				}
			}
		}

		public void Render(DataSetLine resultLine)
		{
			TextWriter sw = this.HTMLStream;

			if (resultLine != null)
			{
				// Any line that is not of the last level resets the stripe before it is written.
				if (resultLine.Level != this.CurrentSet._nbLevels)
				{
					this.lineAlt = false;
				}

				for (int pas = 0; pas < this.NbPassages; pas++)
				{
					sw.Write("<tr class='");

					// Level 0 is the grand total and level _nbLevels the last level; levels in
					// between get level-int plus a numbered class such as level-1.
					if (resultLine.Level == 0)
					{
						sw.Write("level-first");
					}
					else if (resultLine.Level == this.CurrentSet._nbLevels)
					{
						sw.Write("level-last");
					}
					else
					{
						sw.Write("level-int level-{0}", resultLine.Level);
					}

					if (this.lineAlt)
					{
						sw.Write(" line-alt");
					}

					sw.WriteLine("'>");

					if (pas == 0)
					{
						sw.Write("<th");

						if (this.NbPassages > 1)
						{
							sw.Write(" rowspan='{0}'", this.NbPassages);
						}

						sw.Write(" class='c-ref'>");

						sw.Write("<div class='c'>");

						if (resultLine.Level == 0)
						{
							sw.Write(LoadPack.Translate(CurrentSet.RenderCulture, "Total général").ToUpper());
						}
						else
						{
							// Levels are numbered from 1 while _LevelsDef is zero-based, hence
							// Level - 1.
							LevelParameter level = this.CurrentSet._LevelsDef[resultLine.Level - 1];

							if (resultLine.Level == CurrentSet._nbLevels)
							{
								sw.Write("<div class='level-title'>{0}</div>",
									WebUtility.HtmlEncode(level.Title[CurrentSet.RenderCulture]));
							}
							else
							{
								sw.Write("<div class='level-title'>{1}</div>",
									resultLine.Level, WebUtility.HtmlEncode(level.Title[CurrentSet.RenderCulture]));
							}
							sw.Write(WebUtility.HtmlEncode(level.Format(resultLine.Key).Text));
						}

						sw.Write("</div>");


						sw.WriteLine("</th>");
					}

					foreach (HTMLColumn rc in this.Columns)
					{
						rc.Render(resultLine, pas);
					}

					sw.WriteLine("</tr>");
				}

				if (resultLine.Level == this.CurrentSet._nbLevels)
				{
					this.lineAlt = !this.lineAlt;
				}
			}
			else
			{
				sw.WriteLine("<thead>");
				// The header uses the same passage loop, and the null line tells each group to
				// write titles instead of values.
				for (int pas = 0; pas < this.NbPassages; pas++)
				{
					sw.WriteLine("<tr>");

					if (pas == 0)
					{
						sw.Write("<th class='c-main c-main-only'");

						if (this.NbPassages > 1)
						{
							sw.Write(" rowspan='2'");
						}

						sw.Write(">");

						sw.Write("<div class='c'>");
						sw.Write(LoadPack.Translate(this.CurrentSet.RenderCulture, "Référence"));
						sw.Write("</div>");

						sw.WriteLine("</th>");
					}

					foreach (HTMLColumn rc in this.Columns)
					{
						rc.Render(resultLine, pas);
					}

					sw.WriteLine("</tr>");
				}
				sw.WriteLine("</thead>");
			}
		}
	}
}
