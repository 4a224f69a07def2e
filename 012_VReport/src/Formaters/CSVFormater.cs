/*
 * Writes a report data set as delimited text, with a header row and then one row per leaf line.
 * Render uses the writer given to a constructor, or opens one on the file name, then calls
 * BeginRender, calls RenderPage until it returns true, and calls EndRender. BeginPage writes the
 * titles and RenderLine writes the values, in the same column order. Every cell is written with
 * the separator in front of it, and the first character of each row is then dropped. A writer
 * opened by Render is closed at the end, while a writer from the caller is only flushed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using LoadResources;
using VReport.Configuration;
using VReport.Constantes;
using VReport.ReportDatas;

namespace VReport.Formaters
{
	public class CSVFormater : VReportFormater
	{
		/// <summary>
		/// Set by the stream constructors, or opened in Render from _Filename when still null.
		/// </summary>
		private StreamWriter _FileStream;
		private string _Filename = "";
		private string _Sep = ",";
		/// <summary>
		/// True only when Render opened the writer itself, which decides between Close and Flush at
		/// the end.
		/// </summary>
		private bool _MustCloseStream = false;
		public string Separator
		{
			get
			{
				return _Sep;
			}
			set
			{
				_Sep = value;
			}
		}

		public CSVFormater(string Filename)
		{
			_Filename = Filename;
		}
		public CSVFormater(Stream Stream)
		{
			_FileStream = new StreamWriter(Stream);
		}
		public CSVFormater(StreamWriter Stream)
		{
			_FileStream = Stream;
		}
		public override string ToString()
		{
			// An empty name means a stream constructor was used, so the description carries no
			// file name.
			if (_Filename != "")
			{
				return LoadPack.StringFormat("Exportation CSV vers le fichier '{0}'", new object[] { Path.GetFileName(_Filename) });
			}
			else
			{
				return LoadPack.Translate("Exportation CSV");
			}
		}

		protected override double BeginPage(bool Evaluate, ref double Position)
		{
			// Nothing is written during an evaluation pass, and the header takes no height either
			// way.
			if (!Evaluate)
			{
				var b = new StringBuilder();

				// Header order is levels, then details, then each visible column followed by one
				// heading per sorted sub-key, which matches the cell order RenderLine builds.
				foreach (LevelParameter i in ReportDataSet._LevelsDef)
				{
					b.Append(_Sep);
					b.Append("\"");
					// Line breaks become spaces and quotes are doubled so each title stays one
					// quoted field, e.g. a"b is written as "a""b".
					b.Append(((object)i.Title!).ToString().Replace('\n', ' ').Replace('\r', ' ').Replace("\"", "\"\""));
					b.Append("\"");
				}
				foreach (DetailParameter i in ReportDataSet._DetailsDef)
				{
					b.Append(_Sep);
					b.Append("\"");
					b.Append(((object)i.Title!).ToString().Replace('\n', ' ').Replace('\r', ' ').Replace("\"", "\"\""));
					b.Append("\"");
				}
				foreach (ColumnParameter i in ReportDataSet._ColumnsDef)
				{
					if (i.Visible)
					{
						b.Append(_Sep);
						b.Append("\"");
						b.Append(((object)i.Title!).ToString().Replace('\n', ' ').Replace('\r', ' ').Replace("\"", "\"\""));
						b.Append("\"");
						// titles
						if (i.DetailsElement != null)
						{
							foreach (object j in i.ExDataInfosSortedKeys!)
							{
								b.Append(_Sep);
								b.Append("\"");
								b.Append(i.DetailsElement.Format(j).Text!.Replace('\n', ' ').Replace('\r', ' ').Replace("\"", "\"\""));
								b.Append("\"");
							}
						}
					}

				}
				// Each title was prefixed with the separator, so dropping the first character
				// removes the leading one.
				_FileStream.WriteLine(b.ToString().Substring(1));
			}
			return 0;
		}
		/// <summary>
		/// Adds one separator-prefixed cell to Builder, at the start when first is true, otherwise
		/// at the end; a null Parameter adds nothing.
		/// </summary>
		private void ToCSV(StringBuilder Builder, bool first, VisualElementParameter? Parameter, string? Formated, object? Data)
		{
			if (Parameter == null)
			{
				return;
			}

			var txt = _Sep;

			switch (Parameter.Type)
			{
				case ElementFieldType.Image:
				case ElementFieldType.RefPhoto:
					// Images have no text form and become an empty quoted field.
					txt += "\"\"";
					break;
				case ElementFieldType.Money:
				case ElementFieldType.UnitPrice:
				case ElementFieldType.Quantity:
				case ElementFieldType.Percentage:
				case ElementFieldType.Multiplic:
				case ElementFieldType.Decimal:
					// Numbers are unquoted and use the invariant culture, so 1234.5 is written as
					// 1234.5 whatever the locale; null is written as 0.
					if (Data != null)
					{
						txt += string.Format(CultureInfo.InvariantCulture, "{0}", Data).Replace('\n', ' ').Replace('\r', ' ');
					}
					else
					{
						txt += "0";
					}
					break;
				case ElementFieldType.Reference:
				case ElementFieldType.Date:
				case ElementFieldType.Bool:
				case ElementFieldType.Enum:
				case ElementFieldType.Semaine:
				case ElementFieldType.Quinzaine:
				case ElementFieldType.Mois:
				case ElementFieldType.Trimestre:
				case ElementFieldType.Heure:
				// Any other type is written as its formatted text, quoted and escaped like the
				// titles.
				default:
					txt += "\"";
					txt += Formated!.Replace('\n', ' ').Replace('\r', ' ').Replace("\"", "\"\"");
					txt += "\"";
					break;
			}

			// The key walk in RenderLine goes from child to parent, so inserting at the front
			// leaves the outermost key first.
			if (first)
			{
				Builder.Insert(0, txt);
			}
			else
			{
				Builder.Append(txt);
			}
		}
		protected override double RenderLine(double Position, DataSetLine Datas, bool Evaluate)
		{
			// Only lines at the deepest level and detail level produce a row; grouping lines write
			// nothing.
			if (Datas.Level != _nbLevels)
			{
				return 0;
			}
			if (Datas.DetailLevel != _nbDetails)
			{
				return 0;
			}
			if (!Evaluate)
			{
				var builder = new StringBuilder();

				// Climbs parents up to the level-0 root, taking a detail definition when
				// DetailLevel is above 0 and a level definition otherwise; with keys A, B and C
				// from outer to inner, the row starts A,B,C.
				for (var readLine = Datas; readLine != null && readLine.Level != 0; readLine = readLine.Parent)
				{
					if (readLine.DetailLevel > 0)
					{
						ToCSV(builder, true,
							ReportDataSet._DetailsDef[readLine.DetailLevel - 1],
							ReportDataSet._DetailsDef[readLine.DetailLevel - 1].Format(readLine.Key).Text,
							readLine.Key);
					}
					else
					{
						ToCSV(builder, true,
							ReportDataSet._LevelsDef[readLine.Level - 1],
							ReportDataSet._LevelsDef[readLine.Level - 1].Format(readLine.Key).Text,
							readLine.Key);
					}
				}
				// row data
				foreach (ColumnParameter i in ReportDataSet._ColumnsDef)
				{
					if (i.Visible)
					{
						var data = Datas.ColumnsDatas[i.DataStockIndex];
						ToCSV(builder, false, i, i.Format(data).Text, data);
						// values
						if (i.DetailsElement != null)
						{
							foreach (object j in i.ExDataInfosSortedKeys!)
							{
								// A sub-key index outside ColumnsDatas gives null, which numeric
								// types write as 0.
								var DataIndex = i.ExDataInfos![j].DataIndex;
								if (DataIndex >= 0 && DataIndex < Datas.ColumnsDatas.Count)
								{
									data = Datas.ColumnsDatas[DataIndex];
								}
								else
								{
									data = null;
								}
								ToCSV(builder, false, i, i.DetailedFormat(data).Text, data);
							}
						}
					}
				}
				_FileStream.WriteLine(builder.ToString().Substring(1));
			}
			return 0;
		}

		public override void Render(DataSet DataSet)
		{
			base.Render(DataSet);
			try
			{
				// No writer came from a constructor, so one is opened on the file name and marked
				// for closing.
				if (_FileStream == null)
				{
					_MustCloseStream = true;
					_FileStream = new StreamWriter(_Filename);
				}
				BeginRender();
				try
				{
					while (!RenderPage(false))
					{
					}
					return;
				}
				finally
				{
					EndRender();
				}
			}
			finally
			{
				// Runs even when rendering throws, so a writer opened here is still closed.
				if (_FileStream != null && _MustCloseStream)
				{
					_FileStream.Close();
				}
				else if (_FileStream != null)
				{
					_FileStream.Flush();
				}
			}
		}
	}
}
