/*
 * Describes one block to draw: its description, group, data rows, row position and rank, plus the
 * bounds assigned when a page lays it out. `Create` is the filtering entry point, and `Copy` makes
 * a fresh instance for a second placement.
 */
using System.Collections.Generic;
using CustomReports.Description;
using CustomReports.Data;
using PdfSharp.Drawing;


namespace CustomReports.Drawing
{
	class CustomReportDrawingContent
	{
		public CustomReportBlock Block;
		public CustomReportGroupDesc Group;
		public CustomReportDataGroup Data;
		public int RowIndex;
		public int TotalRows;
		public int Rank=1;
		public XRect Bounds;
		/// <summary>
		/// Per-element overrides as strings; page layout writes the measured auto-return heights
		/// into `DicHeight`.
		/// </summary>
		public Dictionary<CRElement, string> DicWidth = new Dictionary<CRElement, string>();
		public Dictionary<CRElement, string> DicHeight = new Dictionary<CRElement, string>();

		/// <summary>
		/// Shares the `Block`, `Group` and `Data` references. The copy starts with its own empty
		/// `DicWidth` and `DicHeight`, so earlier height overrides are not carried over.
		/// </summary>
		public static CustomReportDrawingContent Copy(CustomReportDrawingContent source)
		{
			if (source == null) return null;
			return new CustomReportDrawingContent { Block = source.Block, Group = source.Group, Data = source.Data, RowIndex = source.RowIndex, Rank=source.Rank, TotalRows = source.TotalRows, Bounds = source.Bounds };
		}

		public CustomReportDrawingContent Copy()
		{
			return Copy(this);
		}

		/// <summary>
		/// Returns null for a missing or disabled block, so callers must check the result.
		/// `TotalRows` is the row count of `data`, or 0 when it or its list is null.
		/// </summary>
		public static CustomReportDrawingContent Create(CustomReportGroupDesc group, CustomReportBlock block, CustomReportDataGroup data, int rowIndex = 0, int rank = 1)
		{
			if (block == null)
				return null;

			if (!block._Enabled)
				return null;

			return new CustomReportDrawingContent { Block = block, Group = group, Data = data, RowIndex = rowIndex, Rank = rank, TotalRows = (data == null || data.Data == null) ? 0 : data.Data.Count };
		}

		public override string ToString()
		{
			return (this.Group==null ? "?" : this.Group.ToString());
		}

	}
}
