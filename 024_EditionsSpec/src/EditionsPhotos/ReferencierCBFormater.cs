/*
 * Lays out product blocks ("encarts") on a page: one, two or four per row, chosen by the
 * presentation, with barcode cells below each block. RenderLine dispatches on the data line level.
 * Level 0 yields only spacing, level 1 draws a product block in the next column slot, and any
 * other level adds a size-plus-EAN13 cell to a grid under the current block. Each render method
 * runs in two modes: with Evaluate true it only measures, otherwise it also draws. Row state is
 * shared across calls and reset by BeginPage: encart index, sub-cell index, row baseline, tallest
 * block and last keys. RenderLine returns only the height the row grows by.
 */
using System;

using VReport;
using VReport.Formaters;
using VReport.Configuration;
using System.Drawing.Printing;
using TemplateObjet.API;
using VReport.Formaters.PrintableUtils.C;
using VReport.Formaters.PrintableUtils.P;

using PdfSharp.Drawing;
using PdfSharp.Pdf;

using System.Drawing;

using VReport.ReportDatas;
using LoadResources;
using VReport.Constantes;

namespace EditionsSpec.EditionsPhotos
{
	class ReferencierCBFormater: PrintableFormater
	{
		private EditionsPhotosColumnsDescriber _ColumnsDescriber;
		private EditionsPhotosPresentations _OptionPresentation;

		/// <summary>
		/// Slot of the current block in its row; -1 until the first level-1 line of the page.
		/// </summary>
		private int _CurrentEncartIndex = -1;
		/// <summary>
		/// Cell index in the barcode grid of the current block; -1 before its first cell.
		/// </summary>
		private int _CurrentSousEncartIndex = -1;
		/// <summary>
		/// Top of the barcode grid, set just below the block drawn by RenderLine.
		/// </summary>
		private double _CurrentSousEncartPosition = 0;
		/// <summary>
		/// Top of the current barcode row; it moves down by one cell height each time the grid
		/// wraps.
		/// </summary>
		private double _CurrentSousEncartLocalPosition = 0;
		/// <summary>
		/// Photo side as a fraction of page width. With a 600-wide page it becomes 150 in
		/// BeginPage.
		/// </summary>
		private double _Front1PhotoPercentSize = 0.25;
		/// <summary>
		/// Spacing as a fraction of page width. With a 600-wide page it becomes 15.
		/// </summary>
		private double _InterEncart = 0.025;
		private int _NbEncarts = 0;
		/// <summary>
		/// Keys are compared by reference equality, so only a different key object starts a new
		/// block or cell.
		/// </summary>
		private object _LastRef = null;
		private object _LastSousRef = null;

		private double _EncartWidth = 0;
		private double _EncartMaxLineHeight = 0;
		private double _EncartBaseLine = 0;

		/// <summary>
		/// Absolute values derived from the fractions above for each page in BeginPage.
		/// </summary>
		private double _ComputedInterEncart = 0;
		private double _ComputedFront1PhotoPercentSize = 0;

		public ReferencierCBFormater(EditionsPhotosColumnsDescriber ColumnsDescriber,EditionsPhotosPresentations Presentation)
		{
			_OptionPresentation = Presentation;
			_ColumnsDescriber = ColumnsDescriber;
		}

		/// <summary>
		/// Builds a PSchema over a CSchema from the current styles, renderer and data set, with a G
		/// ratio of 1.
		/// </summary>
		protected override bool ComputeColumnsSchema()
		{
			ColumnsSchema = new PSchema(ReportDataSet, new CSchema(Styles, Renderer, ReportDataSet), PageBounds);
			ColumnsSchema.GRatio = 1;
			return false;
		}

		/// <summary>
		/// Resets all row and grid state for the new page and picks the number of blocks per row.
		/// Any other presentation throws. Widths are derived from the page width: with 600 and
		/// DeuxDeFront, each block is 300 wide, spacing is 15 and the photo is 150. The grid
		/// positions start at the Position left by the base class.
		/// </summary>
		protected override double BeginPage(bool Evaluate, ref double Position)
		{
			this._CurrentEncartIndex = -1;
			this._CurrentSousEncartIndex = -1;

			_EncartMaxLineHeight = 0;
			_EncartBaseLine = 0;
			_LastRef = null;
			_LastSousRef = null;

			switch (this._OptionPresentation)
			{
				case EditionsPhotosPresentations.UneDeFront:
					_NbEncarts = 1;
					break;
				case EditionsPhotosPresentations.DeuxDeFront:
					_NbEncarts = 2;
					break;
				case EditionsPhotosPresentations.QuatreDeFront:
					_NbEncarts = 4;
					break;
				default:
					throw new NotSupportedException(LoadPack.StringFormat("Ce format d'édition ne gère pas la présentation «{0}» !",
						this._OptionPresentation));
			}

			_EncartWidth = PageBounds.Width / _NbEncarts;
			_ComputedInterEncart = _InterEncart * PageBounds.Width;
			_ComputedFront1PhotoPercentSize = _Front1PhotoPercentSize * PageBounds.Width;

			double Height = base.BeginPage(Evaluate, ref Position);

			this._CurrentSousEncartPosition = Position;
			this._CurrentSousEncartLocalPosition = Position;

			return Height;
		}

		/// <summary>
		/// Returns zero height, so no column header is drawn or reserves space.
		/// </summary>
		protected override double RenderColumnsHeader(double Position, bool Evaluate)
		{
			return 0;
		}

		/// <summary>
		/// Draws a bold "label : " followed by its value. Each part is measured with wrapping at
		/// half the given width, and the value starts right after the label's measured width.
		/// Returns the taller of the two heights; e.g. label 10 and value wrapped to 30 gives 30.
		/// </summary>
		double RenderLabelledLigne(double PositionY, double PositionX, double Width, string Label, string Value, bool Evaluate)
		{
			Label += " : ";

			XFont LabelFont = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Bold));
			XFont ValueFont = this.Styles.FontCollection.Get(this.Styles.BaseFont);
			XStringFormat LabelFormat = new XStringFormat();
			LabelFormat.Alignment = XStringAlignment.Near;
			LabelFormat.LineAlignment = XLineAlignment.Near;

			XSize LS = CorrectSizeWithMultilines(Label, LabelFont, LabelFormat, Width / 2, -1);
			XSize VS = CorrectSizeWithMultilines(Value, ValueFont, LabelFormat, Width / 2, -1);
			if (!Evaluate)
			{
				XBrush Brush = Styles.DefaultStyle.BrushForeground;
				AdvancedMLDrawString(Styles, Renderer,
					Label, LabelFont, Brush, new XRect(PositionX, PositionY, LS.Width, LS.Height), LabelFormat);
				AdvancedMLDrawString(Styles, Renderer,
					Value, ValueFont, Brush, new XRect(PositionX + LS.Width, PositionY, VS.Width, VS.Height), LabelFormat);
			}

			if (VS.Height > LS.Height)
				return VS.Height;
			else
				return LS.Height;
		}

		/// <summary>
		/// Single-line form used for prices sitting side by side. Sizes are measured without
		/// wrapping and padded by two spacing units on each axis. Width returns label plus value
		/// width: e.g. 40 and 30 with a spacing of 2 give 44 + 34 = 78. Only the label height is
		/// returned.
		/// </summary>
		double RenderMultiLabelledLigne(double PositionY, double PositionX, out double Width, string Label, string Value, bool Evaluate)
		{
			Label += " : ";

			XFont LabelFont = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Bold));
			XFont ValueFont = this.Styles.FontCollection.Get(this.Styles.BaseFont);
			XStringFormat LabelFormat = new XStringFormat();
			LabelFormat.Alignment = XStringAlignment.Near;
			LabelFormat.LineAlignment = XLineAlignment.Near;

			XSize LS = Renderer.MeasureString(Label, LabelFont);
			XSize VS = Renderer.MeasureString(Value, ValueFont);

			// Padding is applied before drawing and reporting, so the drawn rectangles and the
			// returned width include it.
			LS.Width += Styles.HConvSpace * 2;
			VS.Width += Styles.HConvSpace * 2;
			LS.Height += Styles.VConvSpace * 2;
			VS.Height += Styles.VConvSpace * 2;

			if (!Evaluate)
			{
				XBrush Brush = Styles.DefaultStyle.BrushForeground;
				AdvancedDrawString(Styles, Renderer,
					Label, LabelFont, Brush,
					new XRect(PositionX, PositionY, LS.Width, LS.Height),
					LabelFormat);
				AdvancedDrawString(Styles, Renderer,
					Value, ValueFont, Brush,
					new XRect(PositionX + LS.Width, PositionY, VS.Width, VS.Height),
					LabelFormat);
			}
			Width = LS.Width + VS.Width;
			return LS.Height;
		}

		/// <summary>
		/// Block for the one- and two-per-row layouts: a square photo on the left, with text
		/// stacked to its right. With a 600 page and UneDeFront, the photo is 150 and the text
		/// starts 157.5 from the block's left edge, leaving 442.5 for text. With DeuxDeFront it
		/// leaves 142.5. Returns whichever is taller, text or photo, plus the spacing.
		/// </summary>
		double RenderEncart1Front(double PositionY, double PositionX, DataSetLine Data, bool Evaluate)
		{
			double basePOSY = PositionY;
			// Top margin of one spacing unit above both photo and text.
			PositionY += this._ComputedInterEncart;
			XRect PhotoRect = new XRect(PositionX, PositionY, this._ComputedFront1PhotoPercentSize, this._ComputedFront1PhotoPercentSize);
			double cursorX = PhotoRect.Left + PhotoRect.Width + this._ComputedInterEncart / 2;
			double encartWidth = this._EncartWidth - PhotoRect.Width - this._ComputedInterEncart / 2;
			if (!Evaluate)
			{
				// The photo is loaded once and disposed after drawing. When no image is returned, a
				// placeholder text is drawn in the photo frame instead.
				using (Image imageBitmap = this._ColumnsDescriber.Photo.GetImageFromResultLine(Data))
				if (imageBitmap != null)
				{
					DrawImageWithRatio(imageBitmap, PhotoRect);
				}
				else
				{
					XFont Font = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Italic));
					XStringFormat XSF = new XStringFormat();
					XSF.Alignment = XStringAlignment.Center;
					XSF.LineAlignment = XLineAlignment.Center;

					AdvancedDrawString(Styles, Renderer,
						LoadPack.Translate("(Pas de photo.)"),
						Font, Styles.DefaultStyle.BrushForeground, PhotoRect, XSF);
				}
			}

			// The model code heads the text at 1.5 times the base font size in bold. It is always
			// written, even when empty.
			XFont PName = this.Styles.FontCollection.Get(this.Styles.BaseFont.Name, this.Styles.BaseFont.Size * 1.5, FontStyle.Bold);
			XStringFormat PNameFormat = new XStringFormat();
			PNameFormat.Alignment = XStringAlignment.Near;
			PNameFormat.LineAlignment = XLineAlignment.Near;
			string PNameStr = this._ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
			XSize PNS = CorrectSizeWithMultilines(PNameStr, PName, PNameFormat, encartWidth, -1);
			if (!Evaluate)
				AdvancedMLDrawString(Styles, Renderer,
					PNameStr, PName, Styles.DefaultStyle.BrushForeground, new XRect(cursorX, PositionY, PNS.Width, PNS.Height), PNameFormat);
			PositionY += PNS.Height;

			PNameStr = this._ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
			// The model label line, in bold italic, is skipped when the text is empty and then
			// takes no height.
			if (PNameStr != "")
			{
				PName = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
				PNS = CorrectSizeWithMultilines(PNameStr, PName, PNameFormat, encartWidth, -1);
				if (!Evaluate)
					AdvancedMLDrawString(Styles, Renderer,
						PNameStr, PName, Styles.DefaultStyle.BrushForeground, new XRect(cursorX, PositionY, PNS.Width, PNS.Height), PNameFormat);
				PositionY += PNS.Height;
			}

			PositionY += this._ComputedInterEncart / 3;

			// Each attribute line needs a configured, visible column and non-empty text; otherwise
			// it adds no height.
			if (_ColumnsDescriber.Collection != null && _ColumnsDescriber.Collection.Visible)
			{
				if (_ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Collection"),
						this._ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}
			if (_ColumnsDescriber.RFS != null && _ColumnsDescriber.RFS.Visible)
			{
				if (_ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "RFS"),
						this._ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}
			if (_ColumnsDescriber.Marque != null && _ColumnsDescriber.Marque.Visible)
			{
				if (_ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Marque"),
						this._ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}
			if (_ColumnsDescriber.Criteres != null && _ColumnsDescriber.Criteres.Visible)
			{
				if (_ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Déclinaison(s)"),
						this._ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}
			if (_ColumnsDescriber.Saison != null && _ColumnsDescriber.Saison.Visible)
			{
				if (_ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Saison(s)"),
						this._ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}

			{
				// Up to four visible category values fill the array from index 0, and unused slots
				// stay null. They are joined with ", " into one line, which is drawn only if the
				// result is not empty.
				string[] AA = new string[4];
				int idx = 0;
				if (_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible)
				{
					AA[idx++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
				}
				if (_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible)
				{
					AA[idx++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
				}
				if (_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible)
				{
					AA[idx++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
				}
				if (_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible)
				{
					AA[idx++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
				}
				string sCateg = FormatString.Liste(", ", AA);
				if (sCateg != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Catégorie(s)"),
						sCateg, Evaluate);
				}
			}
			if (_ColumnsDescriber.Themes != null && _ColumnsDescriber.Themes.Visible)
			{
				if (_ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Thème(s)"),
						this._ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}

			// PA and PV share one row. cursorX2 moves right by each part's width plus four spacing
			// units, and cursorY keeps the height of the last one drawn. If neither is drawn, the
			// row adds no height.
			double cursorY = 0;
			double cursorX2 = cursorX;
			double lineWidth = 0;

			// Extra gap of two vertical spacing units before the price row.
			PositionY += this.Styles.VConvSpace * 2;

			if (_ColumnsDescriber.PA != null && _ColumnsDescriber.PA.Visible)
			{
				if (_ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != "")
				{
					cursorY = RenderMultiLabelledLigne(PositionY, cursorX2, out lineWidth,
						LoadPack.Translate("PAMP"),
						this._ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
					cursorX2 += this.Styles.HConvSpace * 4 + lineWidth;
				}
			}
			if (_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible)
			{
				if (_ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "")
				{
					cursorY = RenderMultiLabelledLigne(PositionY, cursorX2, out lineWidth,
						LoadPack.Translate("PV"),
						this._ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate);
					cursorX2 += this.Styles.HConvSpace * 4 + lineWidth;
				}
			}
			// The price row's height is added once, whether one or two prices were drawn.
			PositionY += cursorY;
			if (_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible)
			{
				if (_ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "PVS"),
						this._ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}

			// A short text column still reserves the full photo height. E.g. text 100 and photo
			// 150 return 150 + spacing.
			if (PositionY - basePOSY > PhotoRect.Height)
				return PositionY - basePOSY + this._ComputedInterEncart;
			else
				return PhotoRect.Height + this._ComputedInterEncart;
		}

		/// <summary>
		/// Block for the four-per-row layout: a photo spanning the block width and one eighth of
		/// the page height, with the text below it over the full block width. Compared with the
		/// side-photo block, this block has no season or theme line, and the variant line is
		/// labelled "Déclinaison". The photo height is already inside PositionY, so the return
		/// value is the full block height plus the spacing.
		/// </summary>
		double RenderEncart4Front(double PositionY, double PositionX, DataSetLine Data, bool Evaluate)
		{
			double basePOSY = PositionY;
			PositionY += this._ComputedInterEncart;

			XRect PhotoRect = new XRect(PositionX, PositionY, this._EncartWidth, this.PageBounds.Height / 8);
			double cursorX = PositionX;
			double encartWidth = this._EncartWidth;
			if (!Evaluate)
			{
				using (Image imageBitmap = this._ColumnsDescriber.Photo.GetImageFromResultLine(Data))
				if (imageBitmap != null)
				{
					DrawImageWithRatio(imageBitmap, PhotoRect);
				}
				else
				{
					XFont Font = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Italic));
					XStringFormat XSF = new XStringFormat();
					XSF.Alignment = XStringAlignment.Center;
					XSF.LineAlignment = XLineAlignment.Center;

					AdvancedDrawString(Styles, Renderer,
						LoadPack.Translate("(Pas de photo.)"),
						Font, Styles.DefaultStyle.BrushForeground, PhotoRect, XSF);
				}
			}

			// Text starts below the photo, after half a spacing unit.
			PositionY += PhotoRect.Height + this._ComputedInterEncart / 2;

			XFont PName = this.Styles.FontCollection.Get(this.Styles.BaseFont.Name, this.Styles.BaseFont.Size * 1.5, FontStyle.Bold);
			XStringFormat PNameFormat = new XStringFormat();
			PNameFormat.Alignment = XStringAlignment.Near;
			PNameFormat.LineAlignment = XLineAlignment.Near;
			string PNameStr = this._ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
			XSize PNS = CorrectSizeWithMultilines(PNameStr, PName, PNameFormat, encartWidth, -1);
			if (!Evaluate)
				AdvancedMLDrawString(Styles, Renderer,
					PNameStr, PName, Styles.DefaultStyle.BrushForeground, new XRect(cursorX, PositionY, PNS.Width, PNS.Height), PNameFormat);
			PositionY += PNS.Height;

			PNameStr = this._ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
			if (PNameStr != "")
			{
				PName = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
				PNS = CorrectSizeWithMultilines(PNameStr, PName, PNameFormat, encartWidth, -1);
				if (!Evaluate)
					AdvancedMLDrawString(Styles, Renderer,
						PNameStr, PName, Styles.DefaultStyle.BrushForeground, new XRect(cursorX, PositionY, PNS.Width, PNS.Height), PNameFormat);
				PositionY += PNS.Height;
			}

			PositionY += this._ComputedInterEncart / 3;

			if (_ColumnsDescriber.Collection != null && _ColumnsDescriber.Collection.Visible)
			{
				if (_ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Collection"),
						this._ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}
			if (_ColumnsDescriber.RFS != null && _ColumnsDescriber.RFS.Visible)
			{
				if (_ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "RFS"),
						this._ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}
			if (_ColumnsDescriber.Marque != null && _ColumnsDescriber.Marque.Visible)
			{
				if (_ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Marque"),
						this._ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}
			if (_ColumnsDescriber.Criteres != null && _ColumnsDescriber.Criteres.Visible)
			{
				if (_ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Déclinaison"),
						this._ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}

			{
				string[] AA = new string[4];
				int idx = 0;
				if (_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible)
				{
					AA[idx++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
				}
				if (_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible)
				{
					AA[idx++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
				}
				if (_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible)
				{
					AA[idx++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
				}
				if (_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible)
				{
					AA[idx++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
				}
				string sCateg = FormatString.Liste(", ", AA);
				if (sCateg != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "Catégorie(s)"),
						sCateg, Evaluate);
				}
			}

			double cursorY = 0;
			double cursorX2 = cursorX;
			double lineWidth = 0;

			PositionY += this.Styles.VConvSpace * 2;

			if (_ColumnsDescriber.PA != null && _ColumnsDescriber.PA.Visible)
			{
				if (_ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != "")
				{
					cursorY = RenderMultiLabelledLigne(PositionY, cursorX2, out lineWidth,
						LoadPack.Translate("PAMP"),
						this._ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
					cursorX2 += this.Styles.HConvSpace * 4 + lineWidth;
				}
			}
			if (_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible)
			{
				if (_ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "")
				{
					cursorY = RenderMultiLabelledLigne(PositionY, cursorX2, out lineWidth,
						LoadPack.Translate("PV"),
						this._ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate);
					cursorX2 += this.Styles.HConvSpace * 4 + lineWidth;
				}
			}
			PositionY += cursorY;
			if (_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible)
			{
				if (_ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != "")
				{
					PositionY += RenderLabelledLigne(PositionY, cursorX, encartWidth, LoadPack.Translate(this.RenderCulture, "PVS"),
						this._ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);
				}
			}

			return PositionY - basePOSY + this._ComputedInterEncart;
		}

		/// <summary>
		/// Adds one barcode cell for a size line. The cell index advances only when the key
		/// changes. The cell is sized from the EAN text in a barcode font at 24, plus the size
		/// text, plus padding. Cells fill a row left to right inside the block; when the next one
		/// would pass the block width minus the spacing, a new row starts. Returns how far the grid
		/// extends below Position, or 0.
		/// </summary>
		private double RenderCB(double Position, double basePosX, double Width, DataSetLine Data, bool Evaluate)
		{
			if (_LastSousRef != Data.Key)
			{
				_CurrentSousEncartIndex++;
				_LastSousRef = Data.Key;
			}
			// The cell size depends on how this font measures the EAN text, so it drives both the
			// wrap test and the height returned.
			XFont EANFont = this.Styles.FontCollection.Get("EanBwrP36Tt", 24, FontStyle.Regular);
			XStringFormat EANXSF = new XStringFormat();
			EANXSF.Alignment = XStringAlignment.Center;
			EANXSF.LineAlignment = XLineAlignment.Near;
			string EANtext = this._ColumnsDescriber.EAN13.GetFormatedFromResultLine(Data).Text;
			XSize EANSize = Renderer.MeasureString(EANtext, EANFont, EANXSF);

			XFont TailleFont = this.Styles.FontCollection.Get(this.Styles.BaseFont.Variant(FontStyle.Bold));
			XStringFormat TailleXSF = new XStringFormat();
			TailleXSF.Alignment = XStringAlignment.Center;
			TailleXSF.LineAlignment = XLineAlignment.Near;
			string TailleText = this._ColumnsDescriber.Taille.GetFormatedFromResultLine(Data).Text;
			XSize TailleSize = Renderer.MeasureString(TailleText, TailleFont, TailleXSF);

			XRect R = new XRect(basePosX, this._CurrentSousEncartLocalPosition,
				EANSize.Width + Styles.HConvSpace * 5, EANSize.Height + TailleSize.Height + Styles.VConvSpace * 6);
			// Example: block width 300, spacing 15 and cell width 80. Indices 0 to 2 fit (240 ≤
			// 285). Index 3 needs 320, so the cell moves to a new row at index 0, one cell height
			// lower.
			if (((this._CurrentSousEncartIndex + 1) * R.Width) > (Width - this._ComputedInterEncart))
			{
				R.Y += R.Height;
				_CurrentSousEncartIndex = 0;
				_CurrentSousEncartLocalPosition += R.Height;
			}
			// The cell is shifted right by its index times the cell width inside the block.
			R.X += (this._CurrentSousEncartIndex * R.Width);

			// The size text is drawn at the top of the cell and the barcode text below it, both
			// centred on the cell width.
			if (!Evaluate)
			{
				Renderer.DrawString(TailleText, TailleFont, Styles.DefaultStyle.BrushForeground,
						new XRect(R.Left, R.Top + Styles.VConvSpace * 2, R.Width, TailleSize.Height + Styles.VConvSpace),
						TailleXSF);
				Renderer.DrawString(EANtext, EANFont, Styles.DefaultStyle.BrushForeground,
						new XRect(R.Left, R.Top + TailleSize.Height + Styles.VConvSpace * 3, R.Width, EANSize.Height + Styles.VConvSpace),
						EANXSF);
			}

			// Only the first cell of a row adds its own height, because later cells on the same
			// row share that height.
			double DecalDown = 0;
			if (this._CurrentSousEncartIndex == 0)
				DecalDown = R.Height;

			if ((this._CurrentSousEncartLocalPosition + DecalDown) > (Position))
				return this._CurrentSousEncartLocalPosition + DecalDown - Position;
			else
				return 0;
		}

		/// <summary>
		/// Level 0 lines only add spacing. A level-1 line starts a new barcode grid, and moves to
		/// the next slot when its key differs from the last one. After the last slot it returns to
		/// slot 0 on a new row. The block is drawn at the row baseline rather than at Position.
		/// Only the growth over the tallest block so far is returned: blocks of 200 then 250 in one
		/// row return 200 then 50. Any other level becomes a barcode cell in the current slot.
		/// </summary>
		protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
		{
			if (Data.Level == 0)
				return _ComputedInterEncart;

			if (Data.Level == 1)
			{
				this._CurrentSousEncartIndex = -1;
				this._LastSousRef = null;
				if (this._LastRef != Data.Key)
				{
					this._CurrentEncartIndex++;
					this._LastRef = Data.Key;
				}

				// With two blocks per row, slots 0 and 1 fill a row, and a third key wraps to slot
				// 0. Clearing the baseline and tallest height starts the new row at the current
				// Position.
				if (this._CurrentEncartIndex >= this._NbEncarts)
				{
					this._CurrentEncartIndex = 0;
					this._EncartMaxLineHeight = 0;
					this._EncartBaseLine = 0;
				}
				// A baseline of 0 means unset, so only the first block of a row fixes it and later
				// blocks align with it.
				if (_EncartBaseLine == 0)
					_EncartBaseLine = Position;
			}

			double PosX;
			// Before the page's first level-1 line the slot index is -1, so barcode cells use the
			// page's left edge.
			if (this._CurrentEncartIndex < 0)
			{
				PosX = PageBounds.Left;
			}
			else
			{
				PosX = PageBounds.Left + (_EncartWidth * this._CurrentEncartIndex);
			}

			if (Data.Level == 1)
			{
				double ItemY;
				switch (this._OptionPresentation)
				{
					case EditionsPhotosPresentations.UneDeFront:
					case EditionsPhotosPresentations.DeuxDeFront:
						ItemY = RenderEncart1Front(_EncartBaseLine, PosX, Data, Evaluate);
						break;

					case EditionsPhotosPresentations.QuatreDeFront:
						ItemY = RenderEncart4Front(_EncartBaseLine, PosX, Data, Evaluate);
						break;

					default:
						throw new NotSupportedException();
				}

				// The barcode grid of this block starts right below its block height.
				_CurrentSousEncartPosition = _EncartBaseLine + ItemY;
				_CurrentSousEncartLocalPosition = _CurrentSousEncartPosition;

				double EstimatedRes = ItemY - _EncartMaxLineHeight;
				if (EstimatedRes > 0)
					_EncartMaxLineHeight = ItemY;
				else
					EstimatedRes = 0;

				return EstimatedRes;
			}

			return RenderCB(Position, PosX, this._EncartWidth, Data, Evaluate);
		}

		/// <summary>
		/// The closing message only adds one spacing unit.
		/// </summary>
		protected override double LastRefMessage(double Position, bool Evaluate)
		{
			return _ComputedInterEncart;
		}
	}
}
