/*
 * Lays out a contact sheet in a PDF report: each record is drawn as a card holding a photo and
 * labelled product fields, and the cards sit side by side in rows of 1, 2 or 4 depending on the
 * chosen presentation. BeginPage resets the per-page row state and derives the card width, spacing
 * and photo size from the page width. RenderLine decides which slot in the row the current line
 * goes to and calls the matching card renderer at the row's top. It returns only the height by
 * which that card grows the row beyond the tallest card already in it. Each render method takes an
 * Evaluate flag: when true it only measures text and returns heights, and when false it also
 * draws.
 */
using System;
using System.Drawing;
using PdfSharp.Drawing;
using TemplateObjet.API;
using VReport;
using VReport.Configuration;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;
using VReport.Formaters.PrintableUtils.C;
using VReport.Formaters.PrintableUtils.P;
using VReport.ReportDatas;
using VReport.ReportDescriber;
using LP = LoadResources.LoadPack;

namespace EditionsSpec.EditionsPhotos {
	/// <summary>
	/// Per-page layout state lives in the fields below, so BeginPage must run before any RenderLine
	/// on a page.
	/// </summary>
	internal class PlancheContactFormater : PrintableFormater {

		/// <summary>
		/// Provides the column accessors (photo, codes, prices, categories…) read for every card;
		/// optional columns are checked for null and Visible before use.
		/// </summary>
		private EditionsPhotosColumnsDescriber _ColumnsDescriber;
		private EditionsPhotosPresentations _OptionPresentation;
		/// <summary>
		/// Cards per row, set by BeginPage from the presentation: 1, 2 or 4.
		/// </summary>
		private int _NbEncarts;
		/// <summary>
		/// Slot of the current card within its row; starts at -1 so that the first key seen moves
		/// it to slot 0.
		/// </summary>
		private int _CurrentEncartIndex = -1;
		/// <summary>
		/// Key of the last rendered line; a change of key means a new card.
		/// </summary>
		private object _LastRef;
		private double _EncartWidth;
		/// <summary>
		/// Tallest card height seen so far in the current row; RenderLine uses it to return only
		/// the growth of the row.
		/// </summary>
		private double _EncartMaxLineHeight;
		/// <summary>
		/// Top Y of the current row; 0 means "not yet set" and RenderLine then takes the current
		/// position.
		/// </summary>
		private double _EncartBaseLine;
		/// <summary>
		/// Absolute values in points, derived in BeginPage from the page width and the two
		/// percentages below.
		/// </summary>
		private double _ComputedInterEncart;
		private double _ComputedFront1PhotoPercentSize;

		private int _NbPointsParPixel = 5;
		/// <summary>
		/// Nb de points dans le pdf par pixel dans l'image.
		/// Si <c>0 ou moins</c>, pas de redimensionnement.
		/// </summary>
		public int NbPointsParPixel {
			get => _NbPointsParPixel;
			set => _NbPointsParPixel = value;
		}

		// Pourcentage de la page que fait la photo simple front.
		private double _Front1PhotoPercentSize = 0.25;

		// Pourcentage à rajouter entre deux fiches.
		private double _InterEncart = 0.025;

		/// <summary>
		/// Only stores the describer and presentation; all sizes are computed later, in BeginPage,
		/// once PageBounds is known.
		/// </summary>
		public PlancheContactFormater(EditionsPhotosColumnsDescriber ColumnsDescriber, EditionsPhotosPresentations Presentation) {
			_OptionPresentation = Presentation;
			_ColumnsDescriber = ColumnsDescriber;
		}

		protected override bool ComputeColumnsSchema() {
			// GRatio is forced to 1 on the schema; the result depends on the configured styles,
			// renderer and page bounds.
			ColumnsSchema = new PSchema(ReportDataSet, new CSchema(Styles, Renderer, ReportDataSet), PageBounds);
			ColumnsSchema.GRatio = 1d;
			return false;
		}

		protected override double BeginPage(bool Evaluate, ref double Position) {
			// Every page starts a fresh row: slot -1, no baseline, no height and no previous key,
			// so the first card of a page never continues a row from the previous page.
			_CurrentEncartIndex = -1;
			_EncartMaxLineHeight = 0d;
			_EncartBaseLine = 0d;
			_LastRef = null;

			switch (_OptionPresentation) {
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
					// Any other presentation value stops the edition here rather than laying out
					// with an undefined card count.
					throw new NotSupportedException(LP.StringFormat("Ce format d'édition ne gère pas la présentation «{0}» !", _OptionPresentation));
			}
			// Example with a page width of 500 pt and DeuxDeFront: card width 250, spacing 0.025 ×
			// 500 = 12.5, photo side 0.25 × 500 = 125. The photo size depends on the page width
			// only, not on the number of cards.
			_EncartWidth = PageBounds.Width / _NbEncarts;
			_ComputedInterEncart = _InterEncart * PageBounds.Width;
			_ComputedFront1PhotoPercentSize = _Front1PhotoPercentSize * PageBounds.Width;
			return base.BeginPage(Evaluate, ref Position);
		}

		protected override double RenderColumnsHeader(double Position, bool Evaluate) {
			// Implémentation vide, pas d'entête de colonne
			return 0d;
		}

		/// <summary>
		/// Draws a bold "Label : " followed by its value on the same line, each measured with at
		/// most half of Width so that long values wrap onto several lines. Returns the taller of
		/// the two measured heights, which lets callers stack lines by adding the result to their Y
		/// position.
		/// </summary>
		private double RenderLabelledLigne(double PositionY, double PositionX, double Width, string Label, string Value, bool Evaluate) {
			double Height;
			Label += " : ";
			XFont labelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
			XFont valueFont = Styles.FontCollection.Get(Styles.BaseFont);
			XStringFormat textFormat = new XStringFormat { Alignment = XStringAlignment.Near, LineAlignment = XLineAlignment.Near };
			XSize labelSize = CorrectSizeWithMultilines(Label, labelFont, textFormat, Width / 2, -1);
			XSize valueSize = CorrectSizeWithMultilines(Value, valueFont, textFormat, Width / 2, -1);
			if (!Evaluate) {
				XBrush brush = Styles.DefaultStyle.BrushForeground;
				AdvancedMLDrawString(Styles, Renderer, Label, labelFont, brush, new XRect(PositionX, PositionY, labelSize.Width, labelSize.Height), textFormat);
				// The value starts right after the measured label width; its box is 10 points
				// wider than its measured width.
				AdvancedMLDrawString(Styles, Renderer, Value, valueFont, brush, new XRect(PositionX + labelSize.Width, PositionY, valueSize.Width + 10, valueSize.Height), textFormat);
			}
			Height = (valueSize.Height > labelSize.Height) ? valueSize.Height : labelSize.Height;
			return Height;
		}

		/// <summary>
		/// Same as RenderLabelledLigne, but it adds Styles.HConvSpace after the label and reports
		/// the total label-plus-value width through Width, so that a caller can place another pair
		/// on the same line to its right.
		/// </summary>
		private double RenderMultiLabelledLigne(double PositionY, double PositionX, double maxWidth, out double Width, string Label, string Value, bool Evaluate) {
			double Height = 0;
			Label += " : ";
			XFont labelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
			XFont valueFont = Styles.FontCollection.Get(Styles.BaseFont);
			XStringFormat textFormat = new XStringFormat { Alignment = XStringAlignment.Near, LineAlignment = XLineAlignment.Near };
			XSize labelSize = CorrectSizeWithMultilines(Label, labelFont, textFormat, maxWidth / 2, -1);
			XSize valueSize = CorrectSizeWithMultilines(Value, valueFont, textFormat, maxWidth / 2, -1);
			labelSize.Width += Styles.HConvSpace;
			if (!Evaluate) {
				XBrush brush = Styles.DefaultStyle.BrushForeground;
				AdvancedMLDrawString(Styles, Renderer, Label, labelFont, brush, new XRect(PositionX, PositionY, labelSize.Width, labelSize.Height), textFormat);
				AdvancedMLDrawString(Styles, Renderer, Value, valueFont, brush, new XRect(PositionX + labelSize.Width, PositionY, valueSize.Width + 10, valueSize.Height), textFormat);
			}
			Width = labelSize.Width + valueSize.Width;
			Height = (valueSize.Height > labelSize.Height) ? valueSize.Height : labelSize.Height;

			return Height;
		}

		/// <summary>
		/// Lays out a card with a square photo on the left and the text column to its right; used
		/// for one and two cards per row. Returns the card height plus the spacing, and never less
		/// than the photo side plus the spacing, even when few fields are shown.
		/// </summary>
		private double RenderEncart1Front(double PositionY, double PositionX, DataSetLine Data, bool Evaluate) {
			XRect reservedPlace = new XRect(PositionX, PositionY, _ComputedFront1PhotoPercentSize, _ComputedFront1PhotoPercentSize);
			// With width 500 and one card: the photo is 125 wide, so the text starts 125 + 6.25 =
			// 131.25 to the right of PositionX and gets 500 − 125 − 6.25 = 368.75 of width; with
			// two cards it gets 250 − 131.25 = 118.75.
			double rightColumn = reservedPlace.Left + reservedPlace.Width + _ComputedInterEncart / 2;
			double rightWidth = _EncartWidth - reservedPlace.Width - _ComputedInterEncart / 2;
			// Kept so the final height can be computed as the distance travelled from the card
			// top.
			double baseY = PositionY;
			XFont font;
			XStringFormat format;
			string text;
			XSize height;

			//FIRST PHOTO
			if (!Evaluate) {
				// The image is disposed by the using block; a missing image shows a centred italic
				// placeholder in the photo area instead.
				using (Image imageBitmap = _ColumnsDescriber.Photo.GetImageFromResultLine(Data)) {
					if (imageBitmap != null) {
						if (NbPointsParPixel > 0) {
							// NbPointsParPixel caps the pixel size: with a 125-point photo area
							// and 5 points per pixel, any image wider or taller than 625 pixels is
							// passed through LP.RetailImg with those bounds before it is drawn.
							int scaledWidth = (int)Math.Floor(reservedPlace.Width * NbPointsParPixel);
							int scaledHeight = (int)Math.Floor(reservedPlace.Height * NbPointsParPixel);

							if (imageBitmap.Width > scaledWidth || imageBitmap.Height > scaledHeight) {
								Image scaledBitmap = LP.RetailImg(imageBitmap, scaledWidth, scaledHeight, true, Color.White);
								DrawImageWithRatio(scaledBitmap, reservedPlace);
								// The resized copy is a separate Image, so it is disposed here;
								// the source is disposed by the enclosing using.
								scaledBitmap.Dispose();
							} else {
								DrawImageWithRatio(imageBitmap, reservedPlace);
							}
						} else {
							DrawImageWithRatio(imageBitmap, reservedPlace);
						}
					} else {
						XFont noPhotoFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Italic));
						XStringFormat noPhotoFormat = new XStringFormat { Alignment = XStringAlignment.Center, LineAlignment = XLineAlignment.Center };
						AdvancedDrawString(Styles, Renderer, LP.Translate("(Pas de photo.)"), noPhotoFont, Styles.DefaultStyle.BrushForeground, reservedPlace, noPhotoFormat);
					}
				}
			}

			//Code Modele
			font = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.5, FontStyle.Bold);
			// This format, top-left aligned, is reused by the model label below.
			format = new XStringFormat { Alignment = XStringAlignment.Near, LineAlignment = XLineAlignment.Near };
			text = _ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
			height = CorrectSizeWithMultilines(text, font, format, rightWidth, -1);
			if (!Evaluate) {
				AdvancedMLDrawString(Styles, Renderer, text, font, Styles.DefaultStyle.BrushForeground, new XRect(rightColumn, PositionY, height.Width, height.Height), format);
			}
			PositionY += height.Height;

			//Libellé Modele
			text = _ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
			// An empty model label takes up no space at all.
			if (text != "") {
				font = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
				height = CorrectSizeWithMultilines(text, font, format, rightWidth, -1);
				if (!Evaluate) {
					AdvancedMLDrawString(Styles, Renderer, text, font, Styles.DefaultStyle.BrushForeground, new XRect(rightColumn, PositionY, height.Width, height.Height), format);
				}
				PositionY += height.Height;
			}

			//Infos diverses
			PositionY += _ComputedInterEncart / 3;

			//Collection
			if (_ColumnsDescriber.Collection != null
			&& _ColumnsDescriber.Collection.Visible
			&& _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, rightColumn, rightWidth, LP.Translate(RenderCulture, "Collection"), _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//RFS
			if (_ColumnsDescriber.RFS != null 
			&&	_ColumnsDescriber.RFS.Visible 
			&&	_ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, rightColumn, rightWidth, LP.Translate(RenderCulture, "RFS"), _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//Marque
			if (_ColumnsDescriber.Marque != null
			&&  _ColumnsDescriber.Marque.Visible
			&&	_ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, rightColumn, rightWidth, LP.Translate(RenderCulture, "Marque"), _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//Declinaison/Critère
			if (_ColumnsDescriber.Criteres != null
			&& _ColumnsDescriber.Criteres.Visible
			&& _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, rightColumn, rightWidth, LP.Translate(RenderCulture, "Déclinaison(s)"), _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//Saisons
			if (_ColumnsDescriber.Saison != null && _ColumnsDescriber.Saison.Visible && _ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, rightColumn, rightWidth, LP.Translate(RenderCulture, "Saison(s)"), _ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//Categorie
			string[] categs = new string[4];
			int categIndex = 0;
			if (_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible) {
				categs[categIndex++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
			}
			if (_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible) {
				categs[categIndex++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
			}
			if (_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible) {
				categs[categIndex++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
			}
			if (_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible) {
				categs[categIndex++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
			}
			text = FormatString.Liste(", ", categs);
			if (text != "") {
				PositionY += RenderLabelledLigne(PositionY, rightColumn, rightWidth, LP.Translate(RenderCulture, "Catégorie(s)"), text, Evaluate);
			}

			//Theme
			if (_ColumnsDescriber.Themes != null && _ColumnsDescriber.Themes.Visible && _ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, rightColumn, rightWidth, LP.Translate(RenderCulture, "Thème(s)"), _ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//PA/PV
			double heightMaxSpec = 0;
			double rightColumn2 = rightColumn;
			double width2 = 0;
			// Prices are placed on their own line, with an extra vertical gap before it.
			PositionY += Styles.VConvSpace * 2;

			if (_ColumnsDescriber.PA != null && _ColumnsDescriber.PA.Visible && _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != "") {
				// PA and PV share one line: each drawn pair moves rightColumn2 past its width plus
				// four horizontal spaces, so the next pair starts after it.
				heightMaxSpec = RenderMultiLabelledLigne(PositionY, rightColumn2, rightWidth, out width2, LP.Translate("PAMP"), _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
				rightColumn2 += Styles.HConvSpace * 4 + width2;
			}

			if (_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible && _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "") {
				heightMaxSpec = RenderMultiLabelledLigne(PositionY, rightColumn2, rightWidth, out width2, LP.Translate("PV"), _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate);
				rightColumn2 += Styles.HConvSpace * 4 + width2;
			}
			// The line advances by heightMaxSpec, which holds the height of whichever of the two
			// pairs was drawn last, or 0 if neither was drawn.
			PositionY += heightMaxSpec;

			//PVS
			if (_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible && _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, rightColumn, rightWidth, LP.Translate(RenderCulture, "PVS"), _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//Final return
			if (PositionY - baseY > reservedPlace.Height) {
				return (PositionY - baseY) + _ComputedInterEncart;
			} else {
				return reservedPlace.Height + _ComputedInterEncart;
			}
		}

		/// <summary>
		/// Lays out a card with the photo on top, spanning the card width and one eighth of the
		/// page height, and all the text below it at the card's left edge with the full card width;
		/// used for four cards per row.
		/// </summary>
		private double RenderEncart4Front(double PositionY, double PositionX, DataSetLine Data, bool Evaluate) {
			XRect reservedPlace = new XRect(PositionX, PositionY, _EncartWidth, PageBounds.Height / 8);
			double baseX = PositionX;
			double rightWidth = _EncartWidth;
			double baseY = PositionY;
			XFont font;
			XStringFormat format;
			string text;
			XSize height;

			//FIRST PHOTO
			if (!Evaluate) {
				using (Image imageBitmap = _ColumnsDescriber.Photo.GetImageFromResultLine(Data)) {
				if (imageBitmap != null) {
					// Drawn directly, without the NbPointsParPixel resizing used in
					// RenderEncart1Front.
					DrawImageWithRatio(imageBitmap, reservedPlace);
				} else {
					XFont noPhotoFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Italic));
					XStringFormat noPhotoFormat = new XStringFormat { Alignment = XStringAlignment.Center, LineAlignment = XLineAlignment.Center };
					AdvancedDrawString(Styles, Renderer, LP.Translate("(Pas de photo.)"), noPhotoFont, Styles.DefaultStyle.BrushForeground, reservedPlace, noPhotoFormat);
				}
				}
			}
			// The photo height and half a spacing are added before the text, so the returned
			// height always covers the photo.
			PositionY += reservedPlace.Height + (_ComputedInterEncart / 2);

			//Code Modele
			font = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.5, FontStyle.Bold);
			format = new XStringFormat { Alignment = XStringAlignment.Near, LineAlignment = XLineAlignment.Near };
			text = _ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
			height = CorrectSizeWithMultilines(text, font, format, rightWidth, -1);
			if (!Evaluate) {
				AdvancedMLDrawString(Styles, Renderer, text, font, Styles.DefaultStyle.BrushForeground, new XRect(baseX, PositionY, height.Width, height.Height), format);
			}
			PositionY += height.Height;

			//Libellé Modele
			text = _ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
			if (text != "") {
				font = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
				height = CorrectSizeWithMultilines(text, font, format, rightWidth, -1);
				if (!Evaluate) {
					AdvancedMLDrawString(Styles, Renderer, text, font, Styles.DefaultStyle.BrushForeground, new XRect(baseX, PositionY, height.Width, height.Height), format);
				}
				PositionY += height.Height;
			}

			//Infos diverses
			PositionY += (_ComputedInterEncart / 3);

			//Collection
			if (_ColumnsDescriber.Collection != null 
			&& _ColumnsDescriber.Collection.Visible 
			&& _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, baseX, rightWidth, LP.Translate(RenderCulture, "Collection"), _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//RFS
			if (_ColumnsDescriber.RFS != null && _ColumnsDescriber.RFS.Visible && _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, baseX, rightWidth, LP.Translate(RenderCulture, "RFS"), _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//Marque
			if (_ColumnsDescriber.Marque != null && _ColumnsDescriber.Marque.Visible && _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, baseX, rightWidth, LP.Translate(RenderCulture, "Marque"), _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//Declinaison/Critère
			if (_ColumnsDescriber.Criteres != null && _ColumnsDescriber.Criteres.Visible && _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, baseX, rightWidth, LP.Translate(RenderCulture, "Déclinaison(s)"), _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			//Categorie
			string[] categs = new string[4];
			int categIndex = 0;
			if (_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible) {
				categs[categIndex++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
			}
			if (_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible) {
				categs[categIndex++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
			}
			if (_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible) {
				categs[categIndex++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
			}
			if (_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible) {
				categs[categIndex++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
			}
			// Same category gathering as in RenderEncart1Front: up to four visible values in
			// column order, joined with commas.
			text = FormatString.Liste(", ", categs);
			if (text != "") {
				PositionY += RenderLabelledLigne(PositionY, baseX, rightWidth, LP.Translate(RenderCulture, "Catégorie(s)"), text, Evaluate);
			}

			//PA/PV
			double heightMaxSpec = 0;
			double rightCol2 = baseX;
			double width2 = 0;
			PositionY += Styles.VConvSpace * 2;

			if (_ColumnsDescriber.PA != null 
				&& _ColumnsDescriber.PA.Visible
				&& _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != "") {
				heightMaxSpec = RenderMultiLabelledLigne(PositionY, rightCol2, rightWidth, out width2, LP.Translate("PAMP"), _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
				rightCol2 += Styles.HConvSpace * 4 + width2;
			}

			if (_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible && _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "") {
				heightMaxSpec = RenderMultiLabelledLigne(PositionY, rightCol2, rightWidth, out width2, LP.Translate("PV"), _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate);
				rightCol2 += Styles.HConvSpace * 4 + width2;
			}
			// Same shared price line as in RenderEncart1Front; heightMaxSpec is the height of the
			// last pair drawn.
			PositionY += heightMaxSpec;

			//PVS
			if (_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible && _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != "") {
				PositionY += RenderLabelledLigne(PositionY, baseX, rightWidth, LP.Translate(RenderCulture, "PVS"), _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);
			}

			// Unlike RenderEncart1Front there is no minimum height here, since the photo is
			// already included in the distance travelled.
			return (PositionY - baseY) + _ComputedInterEncart;
		}

		protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate) {
			// Level-0 lines draw nothing and only add one spacing gap.
			if (Data.Level == 0) {
				return _ComputedInterEncart;
			}

			// The key is compared by object reference; consecutive lines sharing that key go to
			// the same slot, and a new key moves to the next slot.
			if (_LastRef != Data.Key) {
				_CurrentEncartIndex += 1;
				_LastRef = Data.Key;
			}

			// A full row wraps to slot 0 and clears the row height and baseline, so the next card
			// starts a new row at the current position.
			if (_CurrentEncartIndex >= _NbEncarts) {
				_CurrentEncartIndex = 0;
				_EncartMaxLineHeight = 0;
				_EncartBaseLine = 0;
			}

			if (_EncartBaseLine == 0) {
				_EncartBaseLine = Position;
			}
			// Slot index times card width gives the card's left edge; with four cards on a
			// 500-point page, slot 2 starts at Left + 250.
			double posX = PageBounds.Left + (_EncartWidth * _CurrentEncartIndex);
			double returnHeight;
			switch (_OptionPresentation) {
				case EditionsPhotosPresentations.UneDeFront:
				case EditionsPhotosPresentations.DeuxDeFront:
					// Every card in a row is drawn from the same _EncartBaseLine, not from
					// Position, so the cards line up at the top.
					returnHeight = RenderEncart1Front(_EncartBaseLine, posX, Data, Evaluate);
					break;

				case EditionsPhotosPresentations.QuatreDeFront:
					returnHeight = RenderEncart4Front(_EncartBaseLine, posX, Data, Evaluate);
					break;
				default:
					throw new NotSupportedException();
			}

			// Only the growth of the row is returned. Example with four cards of heights 120, 150
			// and 100: the calls return 120, then 30, then 0, so the row adds 150 in total, the
			// height of its tallest card.
			double ecart = returnHeight - _EncartMaxLineHeight;

			if (ecart > 0) {
				_EncartMaxLineHeight = returnHeight;
			} else {
				ecart = 0;
			}

			return ecart;
		}

		protected override double LastRefMessage(double Position, bool Evaluate) {
			// Adds one spacing gap and draws nothing.
			return _ComputedInterEncart;
		}

	}
}
