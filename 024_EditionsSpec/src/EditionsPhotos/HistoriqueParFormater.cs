/*
 * Formats a grouped history report for printing with PdfSharp drawing. Level 1 lines become large
 * titles followed by the column header, deeper group lines become uppercase subtitles, and detail
 * lines are drawn as table rows. The page-level column header and last reference message are
 * suppressed. Cells on lines whose key is odd are drawn by a delegate with _CumulStyle, taken from
 * the style of level index 2. Other cells use the normal cell rendering.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VReport;
using VReport.Configuration;
using VReport.ReportDatas;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.Formaters.PrintableUtils.P;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;
using TemplateObjet;
using logger;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using LoadResources;
using Filters;
using EditionsSpec.Historiques;
using EditionsSpec.Utils;

namespace EditionsSpec.EditionsPhotos
{
	public class HistoriqueParFormater : PrintableFormater
	{
		/// <summary>
		/// Built in InitBrushesStylesAndColors and read by the cell override delegate, so that init
		/// must run before cells render.
		/// </summary>
		private PrintableConditionStyle _CumulStyle;

		public HistoriqueParFormater()
		{
		}

		protected override bool ComputeColumnsSchema()
		{
			bool r = base.ComputeColumnsSchema();
			ColumnsSchema.RenderCellOverriding = true;
			ColumnsSchema.OverrideRenderCell += delegate(PSchema Schema, PSchema.OverrideRenderCellEventArgs Args)
			{
				// Odd keys get the cumul rendering; even keys fall back to normal rendering, whose
				// height is added to Args.Size.
				if (((int)Args.DataLine.Key & 1) == 1)
				{
					// Création d'un rendu spécial pour les items a 1.

					XGraphics Renderer = ((PColumn)Args.Cell.BaseColumn).Schema.Renderer;
					PrintableFormaterStyle SelectedStyle = _CumulStyle.Normal;

					// Cells with neither text nor report column switch to italic and lose bold.
					if ((Args.Cell.Text == null) && (Args.Cell.ReportColumn == null))
					{
						SelectedStyle.FontModifier = new PFontModifier(SelectedStyle.FontModifier.Name, SelectedStyle.FontModifier.VarSize, SelectedStyle.FontModifier.Style & ~XFontStyle.Bold | XFontStyle.Italic);
					}

					PrintableFontStyle.FontData Font = ((PColumn)Args.Cell.BaseColumn).Schema.Styles.GetFont(SelectedStyle.FontModifier);
					double NbLines = Args.DataLine.NbLinesToDraw;
					double heightline = Font.BaseLineHeight(Renderer);
					// Height is set even when simulating so layout can be measured. Example:
					// baseline height 10 and 2 lines give 20.
					Args.Size = heightline * NbLines;

					// Draws only for real output of shown cells: background, then text
					// right-aligned, vertically centered, inset by the horizontal spacing.
					if (!Args.Simulate && Args.Cell.Shown)
					{
						string s = Args.Cell.GetValue(Args.DataLine, out _).Text;
						XRect r2 = new XRect(((PColumn)Args.Cell.BaseColumn).PosX, Args.StartPosition, ((PColumn)Args.Cell.BaseColumn).Width, Args.Size);
						if (SelectedStyle.BrushBackground != null) Renderer.DrawRectangle(SelectedStyle.BrushBackground, r2);
						XStringFormat f = new XStringFormat();
						f.Alignment = XStringAlignment.Far;
						f.LineAlignment = XLineAlignment.Center;
						AdvancedDrawString(((PColumn)Args.Cell.BaseColumn).Schema.Styles, ((PColumn)Args.Cell.BaseColumn).Schema.Renderer, s, Font.Font, SelectedStyle.BrushForeground, PCell.RectMinusMarge(r2, Styles.HConvSpace, 0), f);
					}
				}
				else Args.Size += Args.Cell.RenderNormal(Args.StartPosition, Args.DataLine, Args.Simulate, Args.CCondition, Args.LCondition);
			};
			return r;
		}


		protected override void InitBrushesStylesAndColors()
		{
			base.InitBrushesStylesAndColors();
			_CumulStyle = new PrintableConditionStyle(new PrintableFormaterStyle());

			_CumulStyle.Normal.FontModifier = new PFontModifier(0.9, XFontStyle.Italic);
			// Requires the report to have at least three levels.
			_CumulStyle.FetchFromElementStyle(Styles, BaseReport.LevelsDesc[2].NormalStyle, BaseReport.LevelsDesc[2].StyleOnCondition);
		}

		protected override double RenderColumnsHeader(double Position, bool Evaluate)
		{
			// No header at page top; RenderLine draws it under each level-1 title.
			return 0;
		}


		protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
		{
			// The grand total (key "TOTAL") is not drawn: each group is a page of its own.
			if (Data.Level == 0)
				return 0;

			// Deepest level is the detail line. Its key bits pick the column type: bit 2 gives
			// Marque, else bit 4 gives Saison, else Item. Example: key 6 gives Marque, key 5 gives
			// Saison.
			if (Data.Level == BaseDataSet.Report.LevelsDesc.Count)
			{
				// La cellule n'a pas de formule, et ne met donc pas à jour la liste des colonnes à afficher. Il faut donc s'en charger
				ElementFieldType ChoosedType = ElementFieldType.Item;
				int CodeLoc = Convert.ToInt32(Data.Key);
				if ((CodeLoc & 2) == 2) ChoosedType = ElementFieldType.Marque;
				else if ((CodeLoc & 4) == 4) ChoosedType = ElementFieldType.Saison;

				// Outside 4000..6100 the key's parity sets alternation: odd keys give false.
				if ((CodeLoc < 4000) || (CodeLoc > 6100))
				{
					if ((CodeLoc & 1) == 1) _LastAlternateLine = false;
					else _LastAlternateLine = true;
				}

				// Every column is retyped for each detail line, so the type never carries over
				// from the previous line.
				foreach (ColumnParameter Col in BaseDataSet.Report.ColumnsDesc)
				{
					Col.Type = ChoosedType;
				}

				return base.RenderLine(Position, Data, Evaluate);
			}
			else if (Data.Level == 1)
			{
				XFont Police = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 2, System.Drawing.FontStyle.Bold);
				XStringFormat F = new XStringFormat();
				F.Alignment = XStringAlignment.Near;
				F.LineAlignment = XLineAlignment.Center;
				string s = BaseDataSet.Report.LevelsDesc[0].Format(Data.Key).Text;
				XSize se = Renderer.MeasureString(s, Police, F);
				// Height adds ten vertical spacings around the double-size bold title.
				XRect rect = new XRect(PageBounds.X, Position, se.Width + Styles.HConvSpace, se.Height + Styles.VConvSpace * 10);

				if (!Evaluate)
				{
					AdvancedDrawString(Styles, Renderer, s, Police, Styles.DefaultStyle.BrushForeground, rect, F);
				}

				double total = rect.Height;

				// The returned height covers both title and column header.
				total += DrawColumnsHeader(Position + total, ColumnsSchema, Evaluate);
				return total;
			}
			else
			{
				XFont Police2 = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.10, System.Drawing.FontStyle.Bold);
				XStringFormat F2 = new XStringFormat();
				F2.Alignment = XStringAlignment.Near;
				F2.LineAlignment = XLineAlignment.Center;
				string s2 = BaseDataSet.Report.LevelsDesc[1].Format(Data.Key).Text.ToUpper();
				XSize se2 = Renderer.MeasureString(s2, Police2, F2);
				XRect rect2 = new XRect(PageBounds.X, Position + Styles.VConvSpace, se2.Width + Styles.HConvSpace, se2.Height + Styles.VConvSpace * 4);

				if (!Evaluate)
				{
					// Every part except value 0 gets a separator line across the page width at the
					// subtitle's top.
					if ((HistoriquePar.HistoParts)Data.Key != 0)
					{
						Renderer.DrawLine(Styles.PenSeparator, PageBounds.X, rect2.Y, PageBounds.X + PageBounds.Width, rect2.Y);
					}

					AdvancedDrawString(Styles, Renderer, s2, Police2, Styles.DefaultStyle.BrushForeground, rect2, F2);
				}

				// Adds one spacing for the offset above the subtitle and one below.
				return rect2.Height + Styles.VConvSpace * 2;
			}
		}

		protected override double LastRefMessage(double Position, bool Evaluate)
		{
			return 0;
		}
	}
}
