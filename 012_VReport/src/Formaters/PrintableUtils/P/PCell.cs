/*
 * Lays out and draws one cell of a report row onto a PdfSharp XGraphics, and measures its height.
 * RenderDataLine is the entry point: it evaluates the column's style condition and offers the cell
 * to the schema's override hook. If the hook declines, it dispatches to RenderDetail for detail
 * rows, RenderNormal for rows at the last grouping level, and RenderLevel for the other group
 * rows. Each renderer mixes level, detail and cell styles through GetMixedStyle and gets its text
 * from GetValue. Each returns the row height, and draws only when not evaluating and the cell is
 * shown. GetMaxSize repeats the same height formulas without drawing.
 */
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters.PrintableUtils.C;
using VReport.ReportDatas;
using VReport.Utilitaires;

namespace VReport.Formaters.PrintableUtils.P
{
	public class PCell
	{
		/// <summary>
		/// Owning column; its Schema supplies the renderer and styles, and its PosX and Width place
		/// every rectangle this cell draws.
		/// </summary>
		public readonly PSingleColumn BaseColumn;
		public double NbLines = 1;
		/// <summary>
		/// Image cells use this as their line count in RenderNormal instead of the row's
		/// NbLinesToDraw.
		/// </summary>
		public double MinLineHeightMult = 1;
		public readonly ColumnParameter ReportColumn;
		public readonly ColumnParameter.ExtendedInfo DetailInfo;
		public readonly PrintableConditionStyle CellStyle;
		public double Width;
		/// <summary>
		/// When false, the render methods still compute and return the height but draw nothing, so
		/// the row keeps its space.
		/// </summary>
		public bool Shown = true;

		/// <summary>
		/// Parity of this index picks the alternate background: even indexes (0, 2, ...) on
		/// detail-column cells get BrushAlternativeDetailBackgroundColor when no style brush
		/// applies and the schema's AlternateLine is false.
		/// </summary>
		internal int CellIndex = 0;
		public CCell.TypeCell DataType = CCell.TypeCell.Text;
		/// <summary>
		/// A non-null value makes this a fixed label: GetValue returns it as is and GetMixedStyle
		/// uses the InlineHeaders style.
		/// </summary>
		public string Text = null;

		/// <summary>
		/// Keyed by the formatted cell text; a failed load is stored as null, so each failing key
		/// is attempted only once per cell.
		/// </summary>
		Dictionary<string, System.Drawing.Image> _IconCache = new Dictionary<string, global::System.Drawing.Image>();

		/// <summary>
		/// Copies layout and content settings from the CCell and, for image cells, flags the parent
		/// column as containing images as soon as the cell is built.
		/// </summary>
		public PCell(PSingleColumn Parent, CCell BaseCell)
		{
			this.BaseColumn = Parent;
			this.CellStyle = BaseCell.CellStyle;
			this.Width = BaseCell.Width;
			this.DetailInfo = BaseCell.DetailInfo;
			this.NbLines = BaseCell.NbLines;
			this.ReportColumn = BaseCell.ReportColumn;
			this.Text = BaseCell.Text;
			this.DataType = BaseCell.DataType;
			this.MinLineHeightMult = BaseCell.MinHeightMultiply;

			if (this.DataType == CCell.TypeCell.Img)
			{
				this.BaseColumn.ContainsImages = true;
			}
		}

		/// <summary>
		/// Shrinks a rectangle on both sides by each margin, e.g. X=10, Width=100, MarginW=2 gives
		/// X=12, Width=96; nothing prevents a negative size when margins exceed half the extent.
		/// </summary>
		public static XRect RectMinusMarge(XRect Original, double MarginW, double MarginH)
		{
			return new XRect(Original.X + MarginW, Original.Y + MarginH, Original.Width - 2 * MarginW, Original.Height - 2 * MarginH);
		}

		/// <summary>
		/// Builds the effective style. Font modifiers merge in the order level, detail, cell, each
		/// applied over the previous. Brushes take the first non-null of cell, detail, level, then
		/// the default style. The result is a clone, so callers may change it without altering
		/// shared styles.
		/// </summary>
		PrintableFormaterStyle GetMixedStyle(bool cCondition, bool dCondition, bool lCondition, DataSetLine Data)
		{
			if (this.Text != null) return this.BaseColumn.Schema.Styles.InlineHeaders;

			// Levels is indexed directly by Data.Level, so it must hold an entry for level 0 (the
			// grand-total row) as well.
			PrintableFormaterStyle Start = (lCondition == false) ? this.BaseColumn.Schema.Styles.Levels[Data.Level].Normal : this.BaseColumn.Schema.Styles.Levels[Data.Level].OnCondition;
			PrintableFormaterStyle Cell = (cCondition == false) ? this.CellStyle.Normal : this.CellStyle.OnCondition;
			PrintableFormaterStyle Detail = null;

			// Detail levels are 1-based on the line, hence the -1 into the Details list; level 0
			// means no detail style.
			if (Data.DetailLevel > 0)
				Detail = (dCondition == false) ? this.BaseColumn.Schema.Styles.Details[Data.DetailLevel - 1].Normal : this.BaseColumn.Schema.Styles.Details[Data.DetailLevel - 1].OnCondition;

			// Without a detail style, a clone of the cell style with no font modifier stands in,
			// so the merge below adds nothing for it.
			if (Detail == null)
			{
				Detail = Cell.Clone();
				Detail.FontModifier = PFontModifier.None;
			}

			PrintableFormaterStyle Ret = Cell.Clone();
			Ret.FontModifier = PFontModifier.None.MergeWith(Start.FontModifier).MergeWith(Detail.FontModifier).MergeWith(Cell.FontModifier);
			Ret.BrushBackground = Cell.BrushBackground ?? Detail.BrushBackground ?? Start.BrushBackground ?? this.BaseColumn.Schema.Styles.DefaultStyle.BrushBackground;
			Ret.BrushForeground = Cell.BrushForeground ?? Detail.BrushForeground ?? Start.BrushForeground ?? this.BaseColumn.Schema.Styles.DefaultStyle.BrushForeground;

			return Ret;
		}

		/// <summary>
		/// Picks the value in priority order: fixed text, then column data, then the grand-total
		/// label for level 0, then the level key, then the detail key. IsEAN follows the EAN13
		/// transformation of whichever parameter formats the value.
		/// </summary>
		public PrintableString GetValue(DataSetLine Data, out bool IsEAN)
		{
			if (this.Text != null)
			{
				IsEAN = false;
				return new PrintableString(Text);
			}
			else if (this.ReportColumn != null)
			{
				IsEAN = (this.ReportColumn.TextTransformation == TextTransformations.EAN13);
				if (this.DetailInfo == null)
				{
					return this.ReportColumn.Format(Data.ColumnsDatas[this.ReportColumn.DataStockIndex]);
				}
				else
				{
					// An index outside ColumnsDatas yields an empty string instead of throwing.
					if (Data.ColumnsDatas.Count > this.DetailInfo.DataIndex && this.DetailInfo.DataIndex >= 0)
					{
						return this.ReportColumn.DetailedFormat(Data.ColumnsDatas[this.DetailInfo.DataIndex]);
					}
					else
					{
						return new PrintableString("");
					}
				}
			}
			else if (Data.DetailLevel == 0)
			{
				if (Data.Level == 0)
				{
					IsEAN = false;

					// Bitwise test of the report option; when that bit is set, the grand-total
					// label is blank.
					if ((Data.Set.Report.Options & ReportOptions.NoTotalWhenZeroLines) > 0)
					{
						return new PrintableString("");
					}
					else
					{
						return new PrintableString(LoadResources.LoadPack.Translate(Data.Set.RenderCulture, "Total général").ToUpper(Data.Set.RenderCulture));
					}
				}
				else
				{
					// LevelsDesc is indexed by Level-1 because level 0 is the grand-total row,
					// which has no description.
					LevelParameter P = Data.Set.Report.LevelsDesc[Data.Level - 1];
					IsEAN = P.TextTransformation == TextTransformations.EAN13;
					return P.Format(Data.Key);
				}
			}
			else
			{
				DetailParameter P = Data.Set.Report.DetailsDesc[Data.DetailLevel - 1];
				IsEAN = P.TextTransformation == TextTransformations.EAN13;
				return P.Format(Data.Key);
			}
		}

		/// <summary>
		/// Turns the formatted cell text into an icon looked up in the image pack, then draws it
		/// scaled to fit inside the rectangle while keeping its aspect ratio.
		/// </summary>
		void RenderIcon(XRect rect, DataSetLine Data)
		{
			if (this.ReportColumn != null)
			{
				if (this._IconCache == null) this._IconCache = new Dictionary<string, global::System.Drawing.Image>();

				string data = "";
				if (this.DetailInfo == null)
				{
					data = this.ReportColumn.Format(Data.ColumnsDatas[this.ReportColumn.DataStockIndex]).Text;
				}
				else
				{
					if (Data.ColumnsDatas.Count > this.DetailInfo.DataIndex)
						data = this.ReportColumn.Format(Data.ColumnsDatas[this.DetailInfo.DataIndex]).Text;
				}

				global::System.Drawing.Image I = null;

				// Empty text means no icon and no cache lookup.
				if (data != "")
				{
					if (!this._IconCache.ContainsKey(data))
					{
						try
						{
							// Any exception while loading is turned into a cached null, so the
							// cell is simply left blank.
							this._IconCache.Add(data, global::LoadResources.LoadPack.Images(data));
						}
						catch
						{
							this._IconCache.Add(data, null);
						}
					}

					I = this._IconCache[data];
				}

				if (I != null)
				{
					if (I.Width > 0 && I.Height > 0)
					{
						// Fits by width first, then by height if too tall, e.g. rect 100x20 and
						// image 50x25 (ratio 2): width 100 gives height 50 > 20, so height 20,
						// width 40, then centred with X offset (100-40)/2=30.
						XRect R = new XRect(rect.X, rect.Y, I.Width, I.Height);

						double Ratio = ((double)I.Width) / ((double)I.Height);

						R.Width = rect.Width;
						R.Height = R.Width / Ratio;

						if (R.Height > rect.Height)
						{
							R.Height = rect.Height;
							R.Width = rect.Height * Ratio;
						}

						R.X += (rect.Width - R.Width) / 2;
						R.Y += (rect.Height - R.Height) / 2;

						this.BaseColumn.Schema.Renderer.DrawImage(I.ToXImage(), R);
					}
				}
			}
		}

		/// <summary>
		/// Like RenderIcon, but the image comes from the column's FormatImage and is not cached;
		/// the same fit-and-centre scaling is used.
		/// </summary>
		void RenderImg(XRect rect, DataSetLine Data)
		{
			if (this.ReportColumn != null)
			{
				global::System.Drawing.Image img = null;

				try
				{
					if (this.DetailInfo == null)
					{
						img = this.ReportColumn.FormatImage(Data.ColumnsDatas[this.ReportColumn.DataStockIndex]);
					}
					else
					{
						if (Data.ColumnsDatas.Count > this.DetailInfo.DataIndex)
							img = this.ReportColumn.FormatImage(Data.ColumnsDatas[this.DetailInfo.DataIndex]);
					}
				}
				catch (TmpDataFile.NotFoundException)
				{
				}

				if (img != null)
				{
					if (img.Width > 0 && img.Height > 0)
					{
						XRect R = new XRect(rect.X, rect.Y, img.Width, img.Height);

						double Ratio = ((double)img.Width) / ((double)img.Height);

						R.Width = rect.Width;
						R.Height = R.Width / Ratio;

						if (R.Height > rect.Height)
						{
							R.Height = rect.Height;
							R.Width = rect.Height * Ratio;
						}

						R.X += (rect.Width - R.Width) / 2;
						R.Y += (rect.Height - R.Height) / 2;

						this.BaseColumn.Schema.Renderer.DrawImage(img.ToXImage(), R);
					}
				}
			}
		}

		/// <summary>
		/// Renders a last-level data row. Height is BaseLine*NLines plus 10% of one baseline, e.g.
		/// BaseLine 10 and 2 lines give 21. EAN triples the baseline: 30*2+3 = 63.
		/// </summary>
		public double RenderNormal(double Position, DataSetLine Data, bool Evaluate, bool cCondition, bool lCondition)
		{
			XGraphics G = this.BaseColumn.Schema.Renderer;
			double Height;

			PrintableFormaterStyles Styles = this.BaseColumn.Schema.Styles;

			PrintableFormaterStyle Mixed = GetMixedStyle(cCondition, false, lCondition, Data);

			PrintableFontStyle.FontData F = Styles.GetFont(Mixed.FontModifier);

			double NLines = Data.NbLinesToDraw;
			if (this.DataType == CCell.TypeCell.Img) NLines = this.MinLineHeightMult;

			double BaseLine = F.BaseLineHeight(G);

			bool IsEAN;
			PrintableString Txt = this.GetValue(Data, out IsEAN);

			if (IsEAN)
			{
				BaseLine = BaseLine * 3.0;
			}

			double Add = BaseLine * 1.1 - BaseLine;
			Height = BaseLine * NLines + Add;

			// With Evaluate set, only the height is computed; nothing is drawn.
			if (!Evaluate && this.Shown)
			{
				XRect Rec = new XRect(this.BaseColumn.PosX, Position, this.BaseColumn.Width, Height);

				// The key column (no text, no report column) is indented by HLLSpace, leaving the
				// left strip free.
				if (this.Text == null && this.ReportColumn == null)
				{
					Rec.X += this.BaseColumn.Schema.Styles.HLLSpace;
					Rec.Width -= this.BaseColumn.Schema.Styles.HLLSpace;
				}

				XBrush B = Mixed.BrushBackground;

				if (B == null && this.DetailInfo != null && this.BaseColumn.Schema.AlternateLine == false && (this.CellIndex & 1) == 0)
				{
					B = this.BaseColumn.Schema.Styles.BrushAlternativeDetailBackgroundColor;
				}

				if (B != null) G.DrawRectangle(B, Rec);

				if (this.DataType == CCell.TypeCell.Img)
				{
					this.RenderImg(Rec, Data);
				}
				else if (this.DataType == CCell.TypeCell.Icon)
				{
					this.RenderIcon(Rec, Data);
				}
				else
				{
					XFont R;

					if (IsEAN)
					{
						// EAN values use the barcode font at three times the size, matching the
						// tripled baseline above.
						R = this.BaseColumn.Schema.Styles.FontCollection.Get("EanBwrP36Tt", F.Font.Size * 3.0, System.Drawing.FontStyle.Regular);
					}
					else
					{
						R = F.Font;
					}

					// Values flagged as deleted are drawn struck through, keeping the chosen
					// family and size.
					if (Txt.Deleted)
					{
						R = this.BaseColumn.Schema.Styles.FontCollection.Get(R.FontFamily.Name, R.Size, R.Style | XFontStyle.Strikeout);
					}

					// Text is inset horizontally by HConvSpace only; vertical placement is left to
					// the string format.
					AdvancedGfxDrawString.DrawText(this.BaseColumn.Schema.Renderer, Txt.Text, PCell.RectMinusMarge(Rec, Styles.HConvSpace, 0), R, (Mixed.BrushForeground == null ? this.BaseColumn.Schema.Styles.DefaultStyle.BrushBackground : Mixed.BrushForeground), Mixed.StringFormat);
				}
			}

			return Height;
		}

		/// <summary>
		/// Renders a detail row. There is no extra spacing, so Height is BaseLine*NLines, e.g.
		/// BaseLine 10 and 2 lines give 20. The detail condition takes part in style mixing only
		/// here.
		/// </summary>
		public double RenderDetail(double Position, DataSetLine Data, bool Evaluate, bool cCondition, bool lCondition, bool dCondition)
		{
			XGraphics G = this.BaseColumn.Schema.Renderer;
			double Height;
			bool rCondition = (this.ReportColumn != null && this.ReportColumn.StyleCondition.IsActive) ? (this.ReportColumn.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue) : false;
			PrintableFormaterStyles Styles = this.BaseColumn.Schema.Styles;

			PrintableFormaterStyle Mixed = GetMixedStyle(cCondition, dCondition, lCondition, Data);

			// Key-column cells on detail rows are italic and never bold; Mixed is a clone, so this
			// does not leak into shared styles.
			if (this.Text == null && this.ReportColumn == null) Mixed.FontModifier = new PFontModifier(Mixed.FontModifier.Name, Mixed.FontModifier.VarSize, (Mixed.FontModifier.Style & ~XFontStyle.Bold) | XFontStyle.Italic);

			PrintableFontStyle.FontData F = Styles.GetFont(Mixed.FontModifier);

			double NLines = Data.NbLinesToDraw;
			double BaseLine = F.BaseLineHeight(G);
			bool IsEAN;
			PrintableString Txt = this.GetValue(Data, out IsEAN);

			if (IsEAN)
			{
				BaseLine = BaseLine * 3.0;
			}

			Height = BaseLine * NLines;

			if (!Evaluate && this.Shown)
			{
				XRect Rec = new XRect(this.BaseColumn.PosX, Position, this.BaseColumn.Width, Height);

				XBrush B = Mixed.BrushBackground;

				if (B == null && this.DetailInfo != null && this.BaseColumn.Schema.AlternateLine == false && (this.CellIndex & 1) == 0)
				{
					B = this.BaseColumn.Schema.Styles.BrushAlternativeDetailBackgroundColor;
				}

				if (B != null) G.DrawRectangle(B, Rec);

				// A fresh format copies only the alignments, so forcing far alignment below leaves
				// the style's own format untouched.
				XStringFormat SF = new XStringFormat();

				SF.Alignment = Mixed.StringFormat.Alignment;
				SF.LineAlignment = Mixed.StringFormat.LineAlignment;

				// The key cell shows the detail title followed by the formatted key,
				// right-aligned, and keeps the key's deleted flag for strikeout.
				if (this.Text == null && this.ReportColumn == null && Data.DetailLevel != 0)
				{
					PrintableString TempDetail = Data.Set._DetailsDef[Data.DetailLevel - 1].Format(Data.Key);

					Txt = new PrintableString(Data.Set._DetailsDef[Data.DetailLevel - 1].Title[Data.Set.RenderCulture] + " " + TempDetail.ToString(), TempDetail.Deleted);
					SF.Alignment = XStringAlignment.Far;
				}

				// Image cells get only their background on detail rows.
				if (this.DataType == CCell.TypeCell.Img)
				{
				}
				else if (this.DataType == CCell.TypeCell.Icon)
				{
					this.RenderIcon(Rec, Data);
				}
				else
				{
					XFont R;

					if (IsEAN)
					{
						R = this.BaseColumn.Schema.Styles.FontCollection.Get("EanBwrP36Tt", F.Font.Size * 3.0, System.Drawing.FontStyle.Regular);
					}
					else
					{
						R = F.Font;
					}

					if (Txt.Deleted)
					{
						R = this.BaseColumn.Schema.Styles.FontCollection.Get(R.FontFamily.Name, R.Size, R.Style | XFontStyle.Strikeout);
					}

					AdvancedGfxDrawString.DrawText(this.BaseColumn.Schema.Renderer, Txt.Text, PCell.RectMinusMarge(Rec, Styles.HConvSpace, 0), R, (Mixed.BrushForeground == null ? this.BaseColumn.Schema.Styles.DefaultStyle.BrushBackground : Mixed.BrushForeground), SF);
				}
			}

			return Height;
		}

		/// <summary>
		/// Renders a group header or subtotal row. Height adds 40% of one baseline, e.g. BaseLine
		/// 10 and 1 line give 14. Each cell is outlined with the light pen.
		/// </summary>
		public double RenderLevel(double Position, DataSetLine Data, bool Evaluate, bool cCondition, bool lCondition)
		{
			XGraphics G = this.BaseColumn.Schema.Renderer;
			double Height;
			bool rCondition = (this.ReportColumn != null && this.ReportColumn.StyleCondition.IsActive) ? (this.ReportColumn.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue) : false;
			PrintableFormaterStyles Styles = this.BaseColumn.Schema.Styles;

			PrintableFormaterStyle Mixed = GetMixedStyle(cCondition, false, lCondition, Data);

			PrintableFontStyle.FontData F = Styles.GetFont(Mixed.FontModifier);

			double NLines = Data.NbLinesToDraw;
			double BaseLine = F.BaseLineHeight(G);
			bool IsEAN;
			PrintableString Txt = this.GetValue(Data, out IsEAN);

			if (IsEAN)
			{
				BaseLine = BaseLine * 3.0;
			}

			double Add = BaseLine * 1.4 - BaseLine;
			Height = BaseLine * NLines + Add;

			if (!Evaluate && this.Shown)
			{
				XRect Rec = new XRect(this.BaseColumn.PosX, Position, this.BaseColumn.Width, Height);

				XBrush B = Mixed.BrushBackground;

				if (B == null && this.DetailInfo != null && this.BaseColumn.Schema.AlternateLine == false && (this.CellIndex & 1) == 0)
				{
					B = this.BaseColumn.Schema.Styles.BrushAlternativeDetailBackgroundColor;
				}

				if (B != null) G.DrawRectangle(B, Rec);

				// Text drawing is deferred so it lands on top of the border and the level marks
				// drawn below.
				bool Draw = false;

				if (this.DataType == CCell.TypeCell.Img)
				{
				}
				else if (this.DataType == CCell.TypeCell.Icon)
				{
					this.RenderIcon(Rec, Data);
				}
				else
				{
					Draw = true;
				}

				G.DrawRectangle(Styles.PenLight, Rec);

				if (this.ReportColumn == null)
				{
					if (this.Text == null)
					{
						if (Data.DetailLevel == 0)
						{
							double PL = Rec.X;
							double PaenWidth = Styles.PenLight.Width;

							// Draws one vertical line per level deeper than this row, each 2 units
							// further left and 0.2 thicker. For example, with 3 levels and row
							// level 1, lines go at X-2 and X-4, the pen growing by 0.2 then 0.4.
							for (int SS = Data.Set._nbLevels; SS > Data.Level; SS--)
							{
								PaenWidth = PaenWidth + 0.2f;
								XPen PP = new XPen(Styles.PenLight.Color, PaenWidth);
								PL = PL - 2;

								G.DrawLine(PP, PL, Rec.Y, PL, Rec.Bottom);
							}

							// Level 0 (grand total) gets no title tag; other levels get their
							// localized title straddling the top edge of the cell.
							if (Data.Level > 0)
							{
								string Titre = Data.Set._LevelsDef[Data.Level - 1].CompleteLocalizedTitle;
								double Space = Styles.HConvSpace * 2;
								double Width = Rec.Width;

								XFont LLF = this.BaseColumn.Schema.Styles.GetFont(Styles.Mark.FontModifier).Font;

								XSize a = G.MeasureString(Titre, LLF, Styles.Mark.StringFormat);
								a.Width += 2 * Styles.HConvSpace;
								a.Height += 2 * Styles.VConvSpace;

								// The tag is centred vertically on the top edge: its height
								// a.Height is split half above and half below Rec.Y.
								XRect ColoredRect = new XRect(Rec.X + Space, Rec.Y - a.Height / 2, a.Width, a.Height);

								// A white strip 2*VConvSpace tall blanks the border under the tag
								// so the title reads over it.
								G.DrawRectangle(XBrushes.White, new XRect(Rec.X + Space, Rec.Y - Styles.VConvSpace, a.Width, Styles.VConvSpace * 2));

								ColoredRect.X += Styles.HConvSpace;
								ColoredRect.Width -= Styles.HConvSpace * 2;

								XBrush X = Styles.Mark.BrushForeground;

								if (X == null) X = Styles.DefaultStyle.BrushForeground;

								G.DrawString(Titre, LLF, X, ColoredRect, Styles.Mark.StringFormat);
							}
						}
					}
				}

				if (Draw)
				{
					XFont R;

					if (IsEAN)
					{
						R = this.BaseColumn.Schema.Styles.FontCollection.Get("EanBwrP36Tt", F.Font.Size * 3.0, System.Drawing.FontStyle.Regular);
					}
					else
					{
						R = F.Font;
					}

					if (Txt.Deleted)
					{
						R = this.BaseColumn.Schema.Styles.FontCollection.Get(R.FontFamily.Name, R.Size, R.Style | XFontStyle.Strikeout);
					}

					AdvancedGfxDrawString.DrawText(G, Txt.Text, PCell.RectMinusMarge(Rec, Styles.HConvSpace, 0), R, (Mixed.BrushForeground == null ? Styles.DefaultStyle.BrushBackground : Mixed.BrushForeground), Mixed.StringFormat);
				}
			}

			return Height;
		}

		/// <summary>
		/// Reports the baseline and extra spacing that the matching render method would use for
		/// this row, with all conditions false and without drawing. Both refs are always
		/// overwritten.
		/// </summary>
		public void GetMaxSize(DataSetLine Data, ref double BaseLine, ref double Add)
		{
			PrintableFormaterStyles Styles = this.BaseColumn.Schema.Styles;
			PrintableFormaterStyle Mixed = GetMixedStyle(false, false, false, Data);
			PrintableFontStyle.FontData F = this.BaseColumn.Schema.Styles.GetFont(Mixed.FontModifier);

			bool IsEAN;
			PrintableString Txt = this.GetValue(Data, out IsEAN);

			// Detail rows add no spacing, as in RenderDetail.
			if (Data.DetailLevel != 0)
			{
				if (this.Text == null && this.ReportColumn == null) Mixed.FontModifier = new PFontModifier(Mixed.FontModifier.Name, Mixed.FontModifier.VarSize, (Mixed.FontModifier.Style & ~XFontStyle.Bold) | XFontStyle.Italic);
				BaseLine = F.BaseLineHeight(this.BaseColumn.Schema.Renderer);

				if (IsEAN)
				{
					BaseLine = BaseLine * 3.0;
				}

				Add = 0;
			}
			else if (Data.Level == this.BaseColumn.Schema.IndexLastLevel)
			{
				BaseLine = F.BaseLineHeight(this.BaseColumn.Schema.Renderer);

				if (IsEAN)
				{
					BaseLine = BaseLine * 3.0;
				}

				Add = BaseLine * 1.1 - BaseLine;
			}
			else
			{
				BaseLine = F.BaseLineHeight(BaseColumn.Schema.Renderer);

				if (IsEAN)
				{
					BaseLine = BaseLine * 3.0;
				}

				Add = BaseLine * 1.4 - BaseLine;
			}
		}

		/// <summary>
		/// Entry point for drawing or simulating the cell on a row. The column's style condition is
		/// evaluated here and passed down. Simulate is forwarded as the Evaluate flag, so a
		/// simulated call only returns the height.
		/// </summary>
		public double RenderDataLine(double Position, DataSetLine Data, bool Simulate, bool lCondition, bool dCondition)
		{
			bool cCondition = this.ReportColumn != null && this.ReportColumn.StyleCondition.IsActive && this.ReportColumn.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue;

			if (this.BaseColumn.Schema.RenderCellOverriding)
			{
				double Ht = this.BaseColumn.Schema.OnOverrideRenderCell(this, Position, Data, Simulate, lCondition, dCondition, cCondition);
				// A negative height from the override hook means it declined, and the built-in
				// rendering runs instead.
				if (Ht >= 0)
					return Ht;
			}

			if (Data.DetailLevel != 0)
			{
				return this.RenderDetail(Position, Data, Simulate, cCondition, lCondition, dCondition);
			}
			else
			{
				// Only rows at the schema's last level are plain data rows; shallower levels are
				// group rows.
				if (Data.Level == this.BaseColumn.Schema.IndexLastLevel)
				{
					return this.RenderNormal(Position, Data, Simulate, cCondition, lCondition);
				}
				else
				{
					return this.RenderLevel(Position, Data, Simulate, cCondition, lCondition);
				}
			}
		}
	}
}
