/*
 * Lays out product records as side-by-side blocks, one, two or four across the page. Each block
 * shows a photo, descriptive fields, purchase and sale prices, and a table of stocks, orders,
 * deliveries and sales by size. The base formatter calls BeginPage at the top of each page, then
 * RenderLine for each data line. RenderLine picks the block slot, fetches or builds the size-table
 * schema, and hands the drawing to RenderEncart1Front, which uses the two labelled-line helpers.
 * Slot index, row baseline, row height and the cached schemas are shared between these calls and
 * reset per page. Every method takes an Evaluate flag: when it is set the method only measures and
 * returns heights, and draws nothing.
 */
using System;
using System.Drawing;
using System.Linq;
using PdfSharp.Drawing;
using TemplateObjet.API;
using VReport.Configuration;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils.C;
using VReport.Formaters.PrintableUtils.P;
using VReport.ReportDatas;
using VReport.Utilitaires;
using VRenderer;
using FormatString = TemplateObjet.API.FormatString;
using LoadPack = LoadResources.LoadPack;

namespace EditionsSpec.EditionsPhotos
{
    /// <summary>
    /// Formater de mise en page pour l'éditions de liste photo grand format.
    /// </summary>
    class FicheAnalytiqueFormater : PrintableFormater
    {
        #region constructors

        /// <summary>
        /// Stores the column describer and the layout choice; the block count that depends on the
        /// layout is set later, in BeginPage.
        /// </summary>
        public FicheAnalytiqueFormater(FicheAnalytiqueColumnsDescriber ColumnsDescriber,
                                       EditionsPhotosPresentations Presentation)
            : base()
        {
            _OptionPresentation = Presentation;
            _ColumnsDescriber = ColumnsDescriber;
        }

        #endregion

        #region protected members

        /// <summary>
        /// Builds the page-level schema from the same four stock, order, delivery and sales columns
        /// that CreateSchemaColumn uses, at page bounds and with no scaling. The per-block tables
        /// are built separately.
        /// </summary>
        protected override bool ComputeColumnsSchema()
        {
            var outColumns = new[] {_ColumnsDescriber.Stocks, _ColumnsDescriber.Commandes, _ColumnsDescriber.Livraisons, _ColumnsDescriber.Ventes};
            var cSchema = new CSchema(Styles, Renderer, ReportDataSet);

            ComposeColumnsSchema(cSchema, outColumns);

            ColumnsSchema = new PSchema(ReportDataSet, cSchema, PageBounds) {GRatio = 1};
            return false;
        }

        /// <summary>
        /// Resets the block layout at the top of every page. The first RenderLine on the page then
        /// starts at slot 0 with a fresh baseline.
        /// </summary>
        protected override double BeginPage(bool Evaluate, ref double Position)
        {
            _CurrentEncartIndex = -1;
            _EncartMaxLineHeight = 0;
            _EncartBaseLine = 0;
            _LastRef = null;
            // Maps the layout to the number of blocks per row. Any other value throws, so
            // RenderLine can rely on _NbEncarts being 1, 2 or 4.
            switch (_OptionPresentation)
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
                    throw new NotSupportedException(LoadPack.StringFormat("Ce format d'édition ne gère pas la présentation «{0}» !", _OptionPresentation));
            }

            // Cacul des dimensions pour que les encarts rentrent sur une page :
            _EncartWidth = PageBounds.Width / _NbEncarts;
            // Gap and photo side are fractions of the page width. With an 800-unit page and two
            // blocks, each block is 400 wide, the gap 20 and the photo side 200.
            _ComputedInterEncart = _InterEncart * PageBounds.Width;
            _ComputedFront1PhotoPercentSize = _Front1PhotoPercentSize * PageBounds.Width;

            // Dropping the cached schemas makes RenderLine rebuild them against this page's
            // bounds.
            _ColumnsSchema1 = null;
            _ColumnsSchema2 = null;

            return base.BeginPage(Evaluate, ref Position);
        }

        /// <summary>
        /// Returns zero height because no page-wide header is drawn; each block draws its own
        /// header inside RenderEncart1Front.
        /// </summary>
        protected override double RenderColumnsHeader(double Position, bool Evaluate)
        {
            return 0;
        }

        /// <summary>
        /// Draws a bold "label : " followed by its value on the same baseline, both allowed to
        /// wrap. Returns the taller of the two wrapped heights, so a long value that wraps pushes
        /// the next line down.
        /// </summary>
        private double RenderLabelledLigne(double PositionY, double PositionX, double Width, string Label, string Value, bool Evaluate)
        {
            Label += " : ";
            var labelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
            var valueFont = Styles.FontCollection.Get(Styles.BaseFont);
            var innerFormat = new XStringFormat {
                Alignment      = XStringAlignment.Near, 
                LineAlignment  = XLineAlignment.Near
            };
            // Label and value are each measured against half the given width, so each takes at
            // most half of the text column.
            var labelSize = CorrectSizeWithMultilines(Label, labelFont, innerFormat, Width / 2, -1);     // Note: on passe la largeur supposée utilisée par DrawXXXX.
            var valueSize = CorrectSizeWithMultilines(Value, valueFont, innerFormat, Width / 2, -1);     // Note: on passe la largeur supposée utilisée par DrawXXXX.
            if (!Evaluate)
            {
                var textBrush = Styles.DefaultStyle.BrushForeground;
                // The value is placed right after the label's measured width, not at the
                // half-width mark, so short labels leave no gap.
                AdvancedMLDrawString(Styles, Renderer, Label, labelFont, textBrush, 
                                     new XRect(PositionX, PositionY, labelSize.Width, labelSize.Height),
                                     innerFormat);
                AdvancedMLDrawString(Styles, Renderer, Value, valueFont, textBrush, 
                                     new XRect(PositionX + labelSize.Width, PositionY, valueSize.Width, valueSize.Height), 
                                     innerFormat);                
            }

            if (valueSize.Height > labelSize.Height)
                return valueSize.Height;
            else
                return labelSize.Height;
        }

        /// <summary>
        /// Unlike RenderLabelledLigne, the text is measured on a single line and padded by two
        /// conversion spaces on each axis. The combined label and value width is returned through
        /// Width so the caller can place another pair on the same row.
        /// </summary>
        private double RenderMultiLabelledLigne(double PositionY, double PositionX, out double Width, string Label, string Value, bool Evaluate)
        {
            Label += " : ";
            var labelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold));
            var valueFont = Styles.FontCollection.Get(Styles.BaseFont);
            var innerFormat = new XStringFormat {
                Alignment      = XStringAlignment.Near, 
                LineAlignment  = XLineAlignment.Near
            };
            var labelSize = Renderer.MeasureString(Label, labelFont);
            var valueSize = Renderer.MeasureString(Value, valueFont);
            labelSize.Width  += Styles.HConvSpace * 2;
            valueSize.Width  += Styles.HConvSpace * 2;
            labelSize.Height += Styles.VConvSpace * 2;
            valueSize.Height += Styles.VConvSpace * 2;
            if (!Evaluate)
            {
                var textBrush = Styles.DefaultStyle.BrushForeground;
                AdvancedDrawString(Styles, Renderer, Label, labelFont, textBrush, 
                                   new XRect(PositionX, PositionY, labelSize.Width, labelSize.Height), 
                                   innerFormat);
                AdvancedDrawString(Styles, Renderer, Value, valueFont, textBrush,
                                   new XRect(PositionX + labelSize.Width, PositionY, valueSize.Width, valueSize.Height), 
                                   innerFormat);
            }

            Width = labelSize.Width + valueSize.Width;
            // The row height reported to the caller is the label's padded height.
            return labelSize.Height;
        }

        /// <summary>
        /// Renders one block: the square photo at the left, a text column to its right, then the
        /// size table. For the one-per-row layout the table sits under the text beside the photo;
        /// for the other layouts it sits below both text and photo. Returns the block height plus
        /// one gap, measured from PositionY.
        /// </summary>
        private double RenderEncart1Front(double PositionY, double PositionX, PSchema ColumnsSchemaUsed, DataSetLine Data, bool Evaluate)
        {
            // The photo is a square whose side is the precomputed fraction of the page width.
            XRect photoRect  = new XRect(PositionX, PositionY, _ComputedFront1PhotoPercentSize, _ComputedFront1PhotoPercentSize);
            // The text column starts half a gap right of the photo. Example: left 0, photo 200,
            // gap 20 gives encX 210 and, for one block of width 800, encWidth 590.
            double encX      = photoRect.Left + photoRect.Width + _ComputedInterEncart / 2;
            double encWidth  = _EncartWidth - photoRect.Width - _ComputedInterEncart / 2;
            double initialY  = PositionY;
            XFont font;
            XStringFormat format;
            string s;
            XSize ssize;
            
            if (!Evaluate)
            {
                // The image is fetched only when drawing. If there is none, an italic placeholder
                // is centred in the photo square so the space stays visibly reserved.
                var photo = _ColumnsDescriber.Photo.GetImageFromResultLine(Data);
                if (photo != null)
                    DrawImageWithRatio(photo, photoRect);
                else
                {
                    var labelFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Italic));
                    var innerFormat = new XStringFormat {
                        Alignment                      = XStringAlignment.Center,
                        LineAlignment                  = XLineAlignment.Center
                    };
                    AdvancedDrawString(Styles, Renderer, LoadPack.Translate("(Pas de photo.)"), labelFont,
                                       Styles.DefaultStyle.BrushForeground, photoRect, innerFormat);
                }
            }
            
            // CodeModèle
            font   = Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.5, FontStyle.Bold);
            format = new XStringFormat
            {
                Alignment     = XStringAlignment.Near, 
                LineAlignment = XLineAlignment.Near
            };     // Note: on passe la largeur supposée utilisée par DrawXXXX.
            // The model code is drawn in a bold font one and a half times the base size, wrapped
            // to the text column width.
            s     = _ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text;
            ssize = CorrectSizeWithMultilines(s, font, format, encWidth, -1);
            if (!Evaluate)
                AdvancedMLDrawString(Styles, Renderer, s, font, Styles.DefaultStyle.BrushForeground,
                                   new XRect(encX, PositionY, ssize.Width, ssize.Height), format);
            PositionY += ssize.Height;

            // LibelléModèle
            s = _ColumnsDescriber.LibelleModele.GetFormatedFromResultLine(Data).Text;
            // The model label line, and its height, are skipped entirely when the label text is
            // empty.
            if (s != "")
            {
                font   = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Bold | FontStyle.Italic));
                ssize  = CorrectSizeWithMultilines(s, font, format, encWidth, -1);
                if (!Evaluate)
                    AdvancedMLDrawString(Styles, Renderer, s, font, Styles.DefaultStyle.BrushForeground,
                                       new XRect(encX, PositionY, ssize.Width, ssize.Height), format);
                PositionY += ssize.Height;
            }

            // A third of the gap separates the model heading from the labelled detail lines.
            PositionY += _ComputedInterEncart / 3;

            // Collection
            if (_ColumnsDescriber.Collection != null && _ColumnsDescriber.Collection.Visible && _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text != "")
                PositionY += RenderLabelledLigne(PositionY, encX, encWidth, LoadPack.Translate(RenderCulture, "Collection"), _ColumnsDescriber.Collection.GetFormatedFromResultLine(Data).Text, Evaluate);

            // RFS
            if (_ColumnsDescriber.RFS != null && _ColumnsDescriber.RFS.Visible && _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text != "")
                PositionY += RenderLabelledLigne(PositionY, encX, encWidth, LoadPack.Translate(RenderCulture, "RFS"), _ColumnsDescriber.RFS.GetFormatedFromResultLine(Data).Text, Evaluate);
            
            // Marque
            if (_ColumnsDescriber.Marque != null && _ColumnsDescriber.Marque.Visible && _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text != "")
                PositionY += RenderLabelledLigne(PositionY, encX, encWidth, LoadPack.Translate(RenderCulture, "Marque"), _ColumnsDescriber.Marque.GetFormatedFromResultLine(Data).Text, Evaluate);

            // Critères
            if (_ColumnsDescriber.Criteres != null && _ColumnsDescriber.Criteres.Visible && _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text != "")
                PositionY += RenderLabelledLigne(PositionY, encX, encWidth, LoadPack.Translate(RenderCulture, "Déclinaison(s)"), _ColumnsDescriber.Criteres.GetFormatedFromResultLine(Data).Text, Evaluate);

            // Saison
            if (_ColumnsDescriber.Saison != null && _ColumnsDescriber.Saison.Visible && _ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text != "")
                PositionY += RenderLabelledLigne(PositionY, encX, encWidth, LoadPack.Translate(RenderCulture, "Saison(s)"), _ColumnsDescriber.Saison.GetFormatedFromResultLine(Data).Text, Evaluate);
            
            // Catégorie
            var ss = new string[4];
            // Each visible category column fills the next free slot, so the visible values stay in
            // order. Slots after the last visible one remain null, and the joined text is drawn
            // only if it is not empty.
            var i  = 0;
            if (_ColumnsDescriber.Categorie1 != null && _ColumnsDescriber.Categorie1.Visible)
                ss[i++] = _ColumnsDescriber.Categorie1.GetFormatedFromResultLine(Data).Text;
            if (_ColumnsDescriber.Categorie2 != null && _ColumnsDescriber.Categorie2.Visible)
                ss[i++] = _ColumnsDescriber.Categorie2.GetFormatedFromResultLine(Data).Text;
            if (_ColumnsDescriber.Categorie3 != null && _ColumnsDescriber.Categorie3.Visible)
                ss[i++] = _ColumnsDescriber.Categorie3.GetFormatedFromResultLine(Data).Text;
            if (_ColumnsDescriber.Categorie4 != null && _ColumnsDescriber.Categorie4.Visible)
                ss[i++] = _ColumnsDescriber.Categorie4.GetFormatedFromResultLine(Data).Text;
            var t = FormatString.Liste(", ", ss.Cast<object>().ToArray());
            if (t != "")
                PositionY += RenderLabelledLigne(PositionY, encX, encWidth, LoadPack.Translate(RenderCulture, "Catégorie(s)"), t, Evaluate);

            // Thèmes
            if (_ColumnsDescriber.Themes != null && _ColumnsDescriber.Themes.Visible && _ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text != "")
                PositionY += RenderLabelledLigne(PositionY, encX, encWidth, LoadPack.Translate(RenderCulture, "Thème(s)"), _ColumnsDescriber.Themes.GetFormatedFromResultLine(Data).Text, Evaluate);

            // PA et PV
            double h = 0;
            // Purchase and sale prices share one row. x moves right by each pair's width plus four
            // conversion spaces, so sale follows purchase when both are shown.
            double x = encX;
            double w = 0;
            PositionY += Styles.VConvSpace * 2;
            if (_ColumnsDescriber.PA != null && _ColumnsDescriber.PA.Visible && _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text != "")
            {
                h = RenderMultiLabelledLigne(PositionY, x, out w, LoadPack.Translate("PAMP"), _ColumnsDescriber.PA.GetFormatedFromResultLine(Data).Text, Evaluate);
                x += Styles.HConvSpace * 4 + w;
            }
            if (_ColumnsDescriber.PV != null && _ColumnsDescriber.PV.Visible && _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "")
            {
                h = RenderMultiLabelledLigne(PositionY, x, out w, LoadPack.Translate("PV"), _ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text, Evaluate);
                x += Styles.HConvSpace * 4 + w;
            }
            // h is the height of the last pair drawn, or zero when neither price is shown, so an
            // empty price row takes no vertical space.
            PositionY += h;

            // PVS
            if (_ColumnsDescriber.PVS != null && _ColumnsDescriber.PVS.Visible && _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text != "")
                PositionY += RenderLabelledLigne(PositionY, encX, encWidth, LoadPack.Translate(RenderCulture, "PVS"), _ColumnsDescriber.PVS.GetFormatedFromResultLine(Data).Text, Evaluate);

            // In the one-per-row layout the size table continues down the text column, right of
            // the photo.
            if (_OptionPresentation == EditionsPhotosPresentations.UneDeFront)
            {
                // Colonne
                XGraphicsState state = null;
                // A schema built with a ratio other than 1 is drawn under a scale transform.
                // Positions are divided by GRatio into scaled space and the returned heights are
                // multiplied back into page units. The saved state is restored so later drawing is
                // not scaled.
                if (ColumnsSchemaUsed.GRatio != 1d)
                {
                    state = Renderer.Save();            // We backup the renderer state
                    Renderer.ScaleTransform(ColumnsSchemaUsed.GRatio);
                }

                PositionY += _ComputedInterEncart / 3 / ColumnsSchemaUsed.GRatio;
                PositionY += DrawColumnsHeader(PositionY / ColumnsSchemaUsed.GRatio, ColumnsSchemaUsed, Evaluate) * ColumnsSchemaUsed.GRatio;
                PositionY += ColumnsSchemaUsed.RenderDataLine(PositionY / ColumnsSchemaUsed.GRatio, Data, Evaluate) * ColumnsSchemaUsed.GRatio;

                if (state != null)
                    Renderer.Restore(state);
            }

            double finalY;
            // The block is at least as tall as the photo, even when the text is shorter than the
            // photo.
            if (PositionY > initialY + photoRect.Height)
                finalY = PositionY;
            else
                finalY =  initialY + photoRect.Height;
            
            // In the two- and four-per-row layouts the table starts below the taller of the text
            // and the photo, using the same scaling round-trip as above.
            if (_OptionPresentation != EditionsPhotosPresentations.UneDeFront)
            {
                // Colonne
                XGraphicsState state = null;
                if (ColumnsSchemaUsed.GRatio != 1d)
                {
                    state = Renderer.Save();            // We backup the renderer state
                    Renderer.ScaleTransform(ColumnsSchemaUsed.GRatio);
                }

                finalY += _ComputedInterEncart / 3 / ColumnsSchemaUsed.GRatio;
                finalY += DrawColumnsHeader(finalY / ColumnsSchemaUsed.GRatio, ColumnsSchemaUsed, Evaluate) * ColumnsSchemaUsed.GRatio;
                finalY += ColumnsSchemaUsed.RenderDataLine(finalY / ColumnsSchemaUsed.GRatio, Data, Evaluate) * ColumnsSchemaUsed.GRatio;

                if (state != null)
                    Renderer.Restore(state);
            }

            // A trailing gap is added so the next row of blocks starts one gap lower.
            return (finalY - initialY) + _ComputedInterEncart;
        }
        
        /// <summary>
        /// Builds the size table for one block within Bounds. Numeric sub-column titles of the
        /// first column are renamed with the labels of the size grid whose number is
        /// NoGrilleTaille. Example: a title "3" becomes the grid's entry for 3, or empty if the
        /// grid has none; titles of 0 or below are left as they are.
        /// </summary>
        private PSchema CreateSchemaColumn(string NoGrilleTaille, XRect Bounds)
        {
            var columnsSchema = new CSchema(Styles, Renderer, ReportDataSet);
            ComposeColumnsSchema(columnsSchema, new[] {_ColumnsDescriber.Stocks, _ColumnsDescriber.Commandes, _ColumnsDescriber.Livraisons, _ColumnsDescriber.Ventes});
            // The grid dictionary is taken from the report. If it is null, or does not hold this
            // grid number, the titles stay as composed.
            var tailles = (Report as FicheAnalytique).GrTailles;
            if (tailles != null && tailles.ContainsKey(NoGrilleTaille))
            {
                var dicoGrille = tailles[NoGrilleTaille];
                foreach (var s in ((CMultiColumns)columnsSchema.Columns[0]).Columns)
                    if (FormatString.IsNumeric(s.Title.Text))
                    {
                        var i = Convert.ToInt32(s.Title.Text);
                        if (i > 0)
                            s.Title = dicoGrille.ContainsKey(i) ? new PrintableString(dicoGrille[i]) : new PrintableString("");
                    }
            }
            // The ratio returned when the table is fitted to Bounds is stored as GRatio, which
            // RenderEncart1Front applies through ScaleTransform. The bounds are scaled by its
            // inverse so that, once drawn at that scale, they match the requested area.
            var ratio = ExtendToPageBounds(columnsSchema, columnsSchema.Columns[0], Bounds);
            Bounds.Scale(1 / ratio, 1 / ratio);
            var pColumnsSchema = new PSchema(ReportDataSet, columnsSchema, Bounds)
            {
                AlternateLine = false,
                GRatio        = ratio
            };
            return pColumnsSchema;
        }
        
        /// <summary>
        /// Places each data line in a block slot and returns how much the current row grew. The
        /// base formatter therefore advances by each row's tallest block, not by the sum of the
        /// blocks. Lines with the same key are drawn again into the same slot.
        /// </summary>
        protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            // Level-0 lines draw nothing and only reserve one gap.
            if (Data.Level == 0)                            // ObjetPerso
                return _ComputedInterEncart;

            // A new key moves to the next slot; _CurrentEncartIndex starts at -1, so the first key
            // lands in slot 0.
            if (_LastRef != Data.Key)
            {
                _CurrentEncartIndex++;
                _LastRef = Data.Key;
            }
            // Once every slot of the row is used, the layout wraps to slot 0 and starts a new row:
            // row height and baseline are cleared.
            if (_CurrentEncartIndex >= _NbEncarts)
            {
                _CurrentEncartIndex = 0;
                _EncartMaxLineHeight = 0;
                _EncartBaseLine = 0;
            }
            
            // The first block of a row fixes the baseline. Later blocks reuse it, so all blocks of
            // a row share their top edge even though Position has already moved on.
            if (_EncartBaseLine == 0)
                _EncartBaseLine = Position;

            var noGrTaille = _ColumnsDescriber.GrTaille.GetFormatedFromResultLine(Data).Text;
            // A change of size grid clears both cached schemas so their column titles are rebuilt.
            // This happens only while drawing, not while measuring.
            if (noGrTaille != _OldNoGrTaille && !Evaluate)
            {
                _ColumnsSchema1 = null;
                _ColumnsSchema2 = null;
                _OldNoGrTaille = noGrTaille;
            }
            
            // Example: four blocks on an 800-wide page starting at 0, slot 2 gives a left edge of
            // 400.
            double encLeft = (PageBounds.Left + _EncartWidth * _CurrentEncartIndex);
            PSchema schemaToUse = null;
            // Slot 0 gets its own schema because, in the one-per-row layout, its table sits beside
            // the photo. The other slots share a second schema sized to a full block width.
            if (_CurrentEncartIndex == 0)
            {
                if (_ColumnsSchema1 == null)
                {
                    XRect schemaBounds;
                    switch (_OptionPresentation)
                    {
                        case EditionsPhotosPresentations.UneDeFront:
                            // The table spans from half a gap right of the photo to the right edge
                            // of the page.
                            schemaBounds = new XRect(encLeft + _ComputedFront1PhotoPercentSize + _ComputedInterEncart / 2,
                                PageBounds.Height, PageBounds.Width - encLeft  - _ComputedFront1PhotoPercentSize - _ComputedInterEncart / 2, PageBounds.Height);                            
                            break;
                        case EditionsPhotosPresentations.DeuxDeFront:
                        case EditionsPhotosPresentations.QuatreDeFront:
                            // The table spans the block width less one gap.
                            schemaBounds = new XRect(encLeft, PageBounds.Height, _EncartWidth  - _ComputedInterEncart, PageBounds.Height);
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                    _ColumnsSchema1 = CreateSchemaColumn(noGrTaille, schemaBounds);                    
                }
                schemaToUse = _ColumnsSchema1;
            }
            else
            {
                if (_ColumnsSchema2 == null)
                    _ColumnsSchema2 = CreateSchemaColumn(noGrTaille, new XRect(encLeft, PageBounds.Height, _EncartWidth, PageBounds.Height));                
                schemaToUse = _ColumnsSchema2;
            }

            double encarHeight;
            switch (_OptionPresentation)
            {
                case EditionsPhotosPresentations.UneDeFront:
                case EditionsPhotosPresentations.DeuxDeFront:
                case EditionsPhotosPresentations.QuatreDeFront:
                    encarHeight = RenderEncart1Front(_EncartBaseLine, encLeft, schemaToUse, Data, Evaluate);
                    break;
                default:
                    throw new NotSupportedException();
            }

            // Only growth beyond the row's tallest block so far is returned. Example: blocks of
            // 300, 350 and 320 return 300, 50 and 0, so the row advances by 350 in total.
            var dy = encarHeight - _EncartMaxLineHeight;
            if (dy > 0)
                _EncartMaxLineHeight = encarHeight;
            else
                dy = 0;

            return dy;
        }

        /// <summary>
        /// Drawing after the last reference only reserves one gap of height.
        /// </summary>
        protected override double LastRefMessage(double Position, bool Evaluate)
        {
            return _ComputedInterEncart;
        }

        #endregion

        #region private member

        /// <summary>
        /// Supplies the column descriptions read for every field, photo and table column of each
        /// block.
        /// </summary>
        private FicheAnalytiqueColumnsDescriber _ColumnsDescriber;
        private EditionsPhotosPresentations _OptionPresentation;
        private int _NbEncarts;
        /// <summary>
        /// Slot of the current block within its row; -1 until the first key of a page is seen.
        /// </summary>
        private int _CurrentEncartIndex = -1;
        /// <summary>
        /// Key of the last line placed; a different key moves to the next slot.
        /// </summary>
        private object _LastRef;
        private double _EncartWidth;
        /// <summary>
        /// Height of the tallest block in the current row, used by RenderLine to report only the
        /// row's growth.
        /// </summary>
        private double _EncartMaxLineHeight;
        /// <summary>
        /// Y position shared by all blocks of the current row; zero means the next block starts a
        /// new row.
        /// </summary>
        private double _EncartBaseLine;
        /// <summary>
        /// Size grid number of the previous line, compared in RenderLine to decide when the cached
        /// schemas go stale.
        /// </summary>
        private string _OldNoGrTaille = "";
        private double _ComputedInterEncart;
        private double _ComputedFront1PhotoPercentSize;
        /// <summary>
        /// Cached table schema for slot 0; _ColumnsSchema2 serves all other slots. Both are cleared
        /// per page and on a grid change.
        /// </summary>
        private PSchema _ColumnsSchema1;
        private PSchema _ColumnsSchema2;
        /// <summary>
        /// Multiplied by the page width in BeginPage to get the photo side and the gap between
        /// blocks.
        /// </summary>
        private double _Front1PhotoPercentSize = 0.25d;        // En pourcentage des dimensions de la page.
        private double _InterEncart            = 0.025d;       // En pourcentage des dimensions de la page.
        #endregion
    }
}
