/*
 * Turns one report column, or a group of columns that share a detail element, into HTML table
 * cells written to the layout's stream. Add collects the column parameters and tracks how many
 * sub-columns the group needs. Render is called once per passage, meaning once per table row of a
 * record, with a null line for header rows or a data line for body rows. A plain column writes a
 * single cell in passage 0 that spans every passage; a detail group writes one row per column
 * parameter, made of a title cell when grouped, a total cell and one cell per detail key. In the
 * header, a detail group writes a spanning title in passage 0 and its sub-headers in passage 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using VReport.Configuration;
using VReport.ReportDatas;
using VReport.Utilitaires;
using LoadResources;

namespace VReport.Formaters.PrintableUtils.HTML
{
	public class HTMLColumn
	{
		/// <summary>
		/// Column parameters in add order; index 0 supplies the header titles and detail keys, and
		/// in a detail group index n is the parameter drawn in body passage n.
		/// </summary>
		public readonly List<ColumnParameter> Columns = new List<ColumnParameter>();
		/// <summary>
		/// Stays null for a plain column and takes the detail element's UID in Add; HTMLLayout
		/// compares it to route later columns with the same detail into this group.
		/// </summary>
		internal string DetailUID;

		private readonly HTMLLayout _Layout;
		private int _NbSubColumns;
		/// <summary>
		/// Starts true and drives both the Total sub-header and the total body cell, so header and
		/// body keep the same cell count.
		/// </summary>
		private bool _HaveTotalColumn = true;

		public HTMLColumn(HTMLLayout layout)
		{
			_Layout = layout;
		}

		public void Add(ColumnParameter column)
		{
			this.Columns.Add(column);

			if (column.DetailsElement != null)
			{
				this.DetailUID = column.DetailsElement.UID;
			}

			// Sub-column count: one per detail key, plus the Total column when present, plus a Data
			// column when several values share this detail; for example 3 keys and 2
			// values give 3+1+1 = 5.
			if (column.ExDataInfosSortedKeys != null)
			{
				int nbCol = 0;
				nbCol = column.ExDataInfosSortedKeys.Count;
				if (_HaveTotalColumn) nbCol++;
				if (this.Columns.Count > 1) nbCol++;
				// The maximum is kept across adds because the header colspan must cover the widest
				// row; on the first add Columns.Count is 1, so no Data column is counted until a
				// second parameter joins.
				if (nbCol > _NbSubColumns)
				{
					_NbSubColumns = nbCol;
				}
			}
		}

		private string FormatHTML(string text)
		{
			// Null or empty text becomes a non-breaking space so the cell is never written empty;
			// any other text is HTML-encoded.
			if (text == null || text == "")
			{
				return "&nbsp;";
			}
			return WebUtility.HtmlEncode(text);
		}

		private string GetClasses(ColumnParameter column, object obj)
		{
			StringBuilder sb = new StringBuilder();

			// Every group except the last one of the layout gets c-int, found by reference
			// comparison with the layout's final column.
			if (this != _Layout.Columns[_Layout.Columns.Count - 1])
			{
				sb.Append(" c-int");
			}

			// Each class is prefixed by a space so the result can follow a fixed class name
			// directly, as in the c-sub and c-total cells of Render.
			if (column != null)
			{
				sb.Append(" c-tp-");
				sb.Append(column.Type.ToString().ToLower());
			}

			return sb.ToString();
		}

		private void RenderClass(ColumnParameter column, object obj)
		{
			string cls = GetClasses(column, obj);
			// The leading space is trimmed here, and no class attribute is written at all when
			// there is no class.
			if (cls.Length > 0)
			{
				_Layout.HTMLStream.Write(" class='");
				_Layout.HTMLStream.Write(cls.Trim());
				_Layout.HTMLStream.Write("'");
			}
		}

		private void RenderData(Constantes.ElementFieldType type, PrintableString data, object rawData)
		{
			TextWriter sw = _Layout.HTMLStream;

			string text = data.Text;

			// Deleted values are wrapped in a c-quarant span that is opened here and closed after
			// the value.
			if (data.Deleted)
			{
				sw.Write("<span class='c-quarant'>");
			}

			if (type == Constantes.ElementFieldType.RefPhoto)
			{
				// A photo reference renders an image only when the formatted text is neither empty
				// nor a dash; the raw value is URL-encoded for the query string and then
				// HTML-encoded for the attribute.
				if (data.Text != null && data.Text != "" && data.Text != "-")
				{
					sw.Write("<img class='c-photo' src='/core/photo?id={0}&isDiapo=vrai&type=small' />",
						WebUtility.HtmlEncode(WebUtility.UrlEncode(Convert.ToString(rawData))));
				}
				else
				{
					sw.Write(FormatHTML(""));
				}
			}
			else
			{
				sw.Write(FormatHTML(data.Text));
			}

			if (data.Deleted)
			{
				sw.Write("</span>");
			}
		}

		public void Render(DataSetLine resultLine, int passage)
		{
			TextWriter sw = _Layout.HTMLStream;

			if (resultLine != null)
			{
				// Plain column: only passage 0 writes, and the rowspan lets its cell cover the
				// other passage rows of the record.
				if (DetailUID == null)
				{
					if (passage == 0)
					{
						ColumnParameter colParam = Columns[0];

						sw.Write("<td");

						if (_Layout.NbPassages > 1)
						{
							sw.Write(" rowspan='{0}'", _Layout.NbPassages);
						}

						object obj = resultLine.ColumnsDatas[colParam.DataStockIndex];
						RenderClass(colParam, obj);

						sw.Write(">");

						sw.Write("<div class='c'>");

						RenderData(colParam.Type, colParam.Format(obj), obj);

						sw.Write("</div>");

						sw.Write("</td>");
					}
				}
				else
				{
					// Passage n shows the nth parameter of the group, so a group with fewer
					// parameters than the layout's passages writes nothing in the extra rows.
					if (Columns.Count <= passage) return;

					ColumnParameter subColParam = Columns[passage];

					if (subColParam == null) return;

					// The title cell naming the parameter appears only when several parameters
					// share the detail, matching the Data sub-header written in the header.
					if (Columns.Count > 1)
					{
						sw.Write("<th class='c-sub");
						sw.Write(this.GetClasses(null, null));
						sw.Write("'>");

						sw.Write("<div class='c'>");

						sw.Write(this.FormatHTML(subColParam.CompleteLocalizedTitle));

						sw.Write("</div>");

						sw.WriteLine("</th>");
					}

					if (_HaveTotalColumn)
					{
						object obj = resultLine.ColumnsDatas[subColParam.DataStockIndex];
						sw.Write("<td class='c-total");
						sw.Write(this.GetClasses(subColParam, obj));
						sw.Write("'>");

						sw.Write("<div class='c'>");

						this.RenderData(subColParam.Type, subColParam.Format(obj), obj);

						sw.Write("</div>");

						sw.Write("</td>");
					}

					// One cell per detail key, in sorted key order, which the header also follows
					// using Columns[0].
					foreach (object key in subColParam.ExDataInfosSortedKeys)
					{
						object obj = null;

						int dataIndex = subColParam.ExDataInfos[key].DataIndex;

						// An index outside the line's data, including a negative one, leaves obj
						// null, and null is what DetailedFormat then receives.
						if (resultLine.ColumnsDatas.Count > dataIndex && dataIndex >= 0)
						{
							obj = resultLine.ColumnsDatas[dataIndex];
						}

						sw.Write("<td");
						this.RenderClass(subColParam, obj);
						sw.Write(">");

						sw.Write("<div class='c'>");

						this.RenderData(subColParam.Type, subColParam.DetailedFormat(obj), obj);

						sw.Write("</div>");

						sw.Write("</td>");
					}
				}
			}
			else
			{
				if (DetailUID == null)
				{
					if (passage == 0)
					{
						// A plain column's header title spans both header rows when records use
						// several passages.
						if (_Layout.NbPassages > 1)
						{
							sw.Write("<th rowspan='2' class='c-main c-main-only");
						}
						else
						{
							sw.Write("<th class='c-main c-main-only");
						}

						sw.Write("'>");

						sw.Write("<div class='c'>");

						sw.Write(this.FormatHTML(this.Columns[0].CompleteLocalizedTitle));

						sw.Write("</div>");

						sw.WriteLine("</th>");
					}
				}
				else
				{
					if (passage == 0)
					{
						// The group title spans _NbSubColumns cells; with one parameter it joins
						// the column title and the detail title, otherwise it shows only the
						// detail title.
						sw.Write("<th colspan='{0}' class='c-main c-main-sub'>", this._NbSubColumns);

						sw.Write("<div class='c'>");

						if (Columns.Count > 1)
						{
							sw.Write(WebUtility.HtmlEncode(this.Columns[0].DetailsElement.Title[_Layout.CurrentSet.RenderCulture]));
						}
						else
						{
							sw.Write(this.FormatHTML(
								LoadPack.StringLangFormat(_Layout.CurrentSet.RenderCulture, "{0} par {1}",
									this.Columns[0].CompleteLocalizedTitle, 
									this.Columns[0].DetailsElement.Title[_Layout.CurrentSet.RenderCulture])
								)
							);
						}

						sw.Write("</div>");

						sw.WriteLine("</th>");
					}
					else if (passage == 1)
					{
						// Sub-headers come in the same order as the body cells: Data, Total, then
						// one per detail key formatted by the detail element.
						if (Columns.Count > 1)
						{
							sw.WriteLine("<th class='c-sub'><div class='c'>{0}</div></th>",
								this.FormatHTML(LoadPack.Translate("Donnée")));
						}

						if (_HaveTotalColumn)
						{
							sw.WriteLine("<th class='c-sub'><div class='c'>{0}</div></th>",
								this.FormatHTML(LoadPack.Translate("Total")));
						}

						ColumnParameter subColParam = Columns[0];
						foreach (var key in subColParam.ExDataInfosSortedKeys)
						{
							sw.Write("<th class='c-sub'>");
							sw.Write("<div class='c'>");

							sw.Write(this.FormatHTML(subColParam.DetailsElement.Format(key).Text));

							sw.Write("</div>");
							sw.WriteLine("</th>");
						}
					}
				}
			}
		}
	}
}
