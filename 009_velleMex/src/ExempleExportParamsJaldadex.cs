/*
 * Lays out product boxes side by side on report pages, registers three scheduled tasks through a
 * plugin, and imports sales-ranking CSV files. PhotoTopFormater relies on call order: BeginPage
 * fixes the box count and width from the presentation, then RenderLine is called once per dataset
 * line. Level-2 lines draw a full-width info block; level-4 lines fill the next slot of the
 * current row and wrap to a new row once the row is full. Every render helper takes an Evaluate
 * flag: when it is true the helper only measures and returns a height, and when it is false it
 * also draws. TacheJaldadexTopVente.Run rebuilds a temporary folder and fills it through
 * Telechargement from FTP or from a local folder. It then reads the mapping files, keeps one
 * VENTOP file per collection, feeds the rows to MetierTopVente and saves them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

using TemplateObjet;
using PdfSharp.Drawing;
using LoadResources;

using RepClient.Editions.Designers;
using ParamsControl = TemplateObjet.ParamsControl;





namespace velleMex
{
	
	
	
	
	/// <summary>
	/// Page formatter whose row state (slot index, row base line, tallest box, last key) is reset
	/// by BeginPage and advanced by RenderLine, so it must not be reused across pages without going
	/// through BeginPage.
	/// </summary>
	internal class PhotoTopFormater :  VReport.Formaters.PrintableFormater
	{
		/// <summary>
		/// Supplies the per-column accessors that the render methods read from each DataSetLine,
		/// such as Position, CodeModele, Photo, PV, the availability columns, Info1, Info2 and
		/// Countarticle.
		/// </summary>
		private EditionsPhotosColumnsDescriber  _ColumnsDescriber;
		/// <summary>
		/// Chooses _NbEncarts in BeginPage. Any value other than the four handled presentations
		/// makes BeginPage throw NotSupportedException.
		/// </summary>
		private EditionsPhotosPresentations     _OptionPresentation;
		private int _NbEncarts;
        
        /// <remarks>Référence du produit précédent</remarks>
        private object _LastRef;

        /// <remarks>Largeur de l'encart</remarks>
        private double  _EncartWidth;

        /// <remarks>Hauteur max du dernier encart</remarks>
        private double  _EncartMaxLineHeight;

        /// <remarks>Ligne de base des encats courant</remarks>
        private double  _EncartBaseLine;

        /// <remarks>Index de l'encart courant</remarks>
        private int _CurrentEncartIndex = -1;

        /// <summary>
        /// Vertical gap returned by LastRefMessage: 0.025 of the page width, e.g. 12.5 for a
        /// 500-wide page.
        /// </summary>
        private double _ComputedInterEncart;
        /// <summary>
        /// A quarter of the page width, e.g. 125 for a 500-wide page. It is recomputed on each
        /// BeginPage.
        /// </summary>
        private double _ComputedFront1PhotoPercentSize;
        private int _NbPointsParPixel = 5;
        private double _Front1PhotoPercentSize = 0.25;
        private double _InterEncart = 0.025;
        public int NbPointsParPixel
        {
            get { return _NbPointsParPixel; }
            set { _NbPointsParPixel = value; }
        }

        /// <summary>
        /// Only stores its arguments; no layout value is valid until BeginPage has run.
        /// </summary>
        public PhotoTopFormater(EditionsPhotosColumnsDescriber ColumnsDescriber,EditionsPhotosPresentations Presentation ) :base()
        {
            _OptionPresentation = Presentation;
            _ColumnsDescriber = ColumnsDescriber;
        }

		/// <summary>
		/// Builds the column schema from the dataset, a CSchema over the current styles and
		/// renderer, and the page bounds. The return value is false in every case.
		/// </summary>
		protected override bool ComputeColumnsSchema()
		{

			ColumnsSchema = new VReport.Formaters.PrintableUtils.P.PSchema(ReportDataSet, 
				new VReport.Formaters.PrintableUtils.C.CSchema(Styles,
				Renderer, ReportDataSet), PageBounds);
			
			ColumnsSchema.GRatio = 1;
			
			return false;
		}

		/// <summary>
		/// Resets the row state so every page starts with no open row. With _LastRef null and the
		/// index at -1, the first level-4 line with a Key advances the index to slot 0.
		/// </summary>
		protected override double BeginPage(bool Evaluate,	ref double Position)
		{
            _CurrentEncartIndex = -1;

            _EncartMaxLineHeight = 0;
            _EncartBaseLine = 0;
            _LastRef = null;

            // Maps the presentation to the number of boxes per row: 1, 2, 4 or 5.
            switch ((_OptionPresentation))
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
                case EditionsPhotosPresentations.CinqDeFront:
                    _NbEncarts = 5;
                    break;
                default:
                    throw new System.NotSupportedException(LoadPack.StringFormat("Ce format d'édition ne gère pas la présentation «{0}» !",_OptionPresentation));
            }

            // Example: for a 600-wide page in QuatreDeFront, each box is 150 wide, the gap is 15
            // and the front size is 150.
            _EncartWidth =   PageBounds.Width / _NbEncarts;
            _ComputedInterEncart = _InterEncart * PageBounds.Width;
            _ComputedFront1PhotoPercentSize = _Front1PhotoPercentSize * PageBounds.Width;

			// The base page setup runs after the box geometry is known.
			return 	base.BeginPage(Evaluate, ref Position);

		}

        protected override double RenderColumnsHeader(double Position,bool Evaluate)
        {
            // No column header is drawn, so it takes no height.
            return 0;
        }

        /// <summary>
        /// Draws "Label : " in bold followed by the value. Each part is measured within half the
        /// given width, so with Width 200 both wrap at 100. The return value is the taller of the
        /// two heights, so a caller can stack lines.
        /// </summary>
        private double RenderLabelledLigne(double PositionY, double PositionX,  double Width, string Label, string Value, bool Evaluate)
        {
            Label += " : ";
            XFont FontL = Styles.FontCollection.Get(Styles.BaseFont.Variant(System.Drawing.FontStyle.Bold));
            XFont FontV = Styles.FontCollection.Get(Styles.BaseFont);
            XStringFormat Format = new XStringFormat();
            Format.Alignment = XStringAlignment.Near;
            Format.LineAlignment = XLineAlignment.Near;
            
            XSize SizeL = this.CorrectSizeWithMultilines(Label, FontL, Format,  Width/2, -1);
            XSize SizeV = this.CorrectSizeWithMultilines(Value, FontV, Format, Width / 2, -1);
            
            if (!Evaluate)
            {
                XBrush Brush = Styles.DefaultStyle.BrushForeground;

                AdvancedMLDrawString(Styles, Renderer, Label, FontL, Brush, new XRect(PositionX, PositionY, SizeL.Width, SizeL.Height), Format);
                // The value starts where the measured label ends, and its rectangle gets 10 extra
                // points of width beyond the measured text.
                AdvancedMLDrawString(Styles, Renderer, Value, FontV, Brush, new XRect(PositionX + SizeL.Width, PositionY, SizeV.Width+10, SizeV.Height), Format);
            }

            if (SizeV.Height > SizeL.Height) return SizeV.Height;
            return SizeL.Height;
        }

        /// <summary>
        /// Like RenderLabelledLigne, but it pads the label by HConvSpace and reports the combined
        /// used width through the Width output, so a caller can place further pairs on the same
        /// line.
        /// </summary>
        private double RenderMultiLabelledLigne(double PositionY, double PositionX, double maxWidth,out double Width, string Label, string Value, bool Evaluate)
        {
            Label += " : ";
            XFont FontL = Styles.FontCollection.Get(Styles.BaseFont.Variant(System.Drawing.FontStyle.Bold));
            XFont FontV = Styles.FontCollection.Get(Styles.BaseFont);
            XStringFormat Format = new XStringFormat();
            Format.Alignment = XStringAlignment.Near;
            Format.LineAlignment = XLineAlignment.Near;
            
            XSize SizeL = this.CorrectSizeWithMultilines(Label, FontL, Format, maxWidth/2, -1);
            XSize SizeV = this.CorrectSizeWithMultilines(Value, FontV, Format, maxWidth / 2, -1);
            SizeL.Width += Styles.HConvSpace;
            if (!Evaluate)
            {
                XBrush Brush = Styles.DefaultStyle.BrushForeground;

                AdvancedMLDrawString(Styles, Renderer, Label, FontL, Brush, new XRect(PositionX, PositionY, SizeL.Width, SizeL.Height), Format);
                AdvancedMLDrawString(Styles, Renderer, Value, FontV, Brush, new XRect(PositionX + SizeL.Width, PositionY, SizeV.Width + 10, SizeV.Height), Format);
            }
            // Width is padded label width plus value width, without the 10-point draw margin.
            Width = SizeL.Width + SizeV.Width ;
            if (SizeV.Height > SizeL.Height) return SizeV.Height;
            return SizeL.Height;
        }


        /// <summary>
        /// Rendu d'un encart produit.
        /// </summary>
        private double RenderEncart4Front(double PositionY, double PositionX, VReport.ReportDatas.DataSetLine Data, bool Evaluate)
        {
            // Stacks one box from the top: a black band with the Position text in white, with
            // CodeModele right-aligned on that same line; then a photo area; then the price
            // right-aligned with the availability mark on the left of that line; then a frame
            // around everything. The result is the box height plus 2.
            double Left, Top;
            double EncartWidth = _EncartWidth;
                Left = PositionX;

                Top = PositionY;
                
                XFont Font = Styles.FontCollection.Get(Styles.BaseFont.Name, 9, FontStyle.Bold);
                XStringFormat Format = new XStringFormat();
                Format.Alignment = XStringAlignment.Near;
                Format.LineAlignment = XLineAlignment.Center;
                string Ligne = "";
                Ligne = _ColumnsDescriber.Position.GetFormatedFromResultLine(Data).Text;
                // Text is measured to fit the box width minus three horizontal spacings, so long
                // values wrap onto more lines and the band grows.
                XSize Size = this.CorrectSizeWithMultilines(Ligne, Font, Format, EncartWidth - Styles.VConvSpace * 3, -1);
                if (!Evaluate)
                {
                    // The black band starts half a point up and left of the box corner and is six
                    // spacings wider than the text, so the white text inset by three spacings sits
                    // inside it.
                    XRect rec = new XRect(Left - 0.5, PositionY - 0.5, Size.Width + Styles.VConvSpace * 6, Size.Height);

                    Renderer.DrawRectangle(new XSolidBrush(XColors.Black), rec);


                    rec = new XRect(Left + Styles.VConvSpace * 3, PositionY, Size.Width + Styles.VConvSpace * 3 , Size.Height);
                    AdvancedMLDrawString(Styles, Renderer, Ligne, Font, new XSolidBrush(XColors.White), rec, Format);
                    
                }
                Font = Styles.FontCollection.Get(Styles.BaseFont.Name, 9, FontStyle.Bold);
                Format.Alignment = XStringAlignment.Far;
                Format.LineAlignment = XLineAlignment.Center;
                // A numeric CodeModele other than "-" is regrouped with literal dots; anything
                // else is printed as is.
                if ((TemplateObjet.API.FormatString.IsNumeric(_ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text)) && (_ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text!="-"))
                {
                    // The digit placeholders fill from the right, e.g. 12345678901 gives
                    // "12.3.4.567.8901" and 1234 gives "00.0.0.000.1234".
                    Ligne = String.Format("{0:00\\.0\\.0\\.000\\.0000}", Convert.ToDecimal(_ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text));
                }
                else
                {
                    Ligne = String.Format("{0}", _ColumnsDescriber.CodeModele.GetFormatedFromResultLine(Data).Text);
                }
                Size= this.CorrectSizeWithMultilines(Ligne, Font, Format, EncartWidth - Styles.VConvSpace * 3, -1);
                if (!Evaluate)
                {
                    AdvancedMLDrawString(Styles, Renderer, Ligne, Font, Styles.DefaultStyle.BrushForeground, new XRect(Left, PositionY, EncartWidth - Styles.VConvSpace * 3, Size.Height), Format);
                }
                // PositionY advances only by the CodeModele height, because the Position band was
                // drawn on the same line.
                PositionY += Size.Height;
                // The photo area height is a fixed fraction of the page, e.g. about 80.8 for an
                // 800-high page, whatever the image size.
                XRect Area = new XRect(PositionX, PositionY, EncartWidth, (PageBounds.Height / (9.9)));
                if (!Evaluate)
                {
                    // An image is drawn fitted to the area with its ratio kept; without an image,
                    // a translated italic placeholder is centered in the same area.
                    if (_ColumnsDescriber.Photo.GetImageFromResultLine(Data) != null)
                        DrawImageWithRatio(_ColumnsDescriber.Photo.GetImageFromResultLine(Data), Area);
                    else
                    {
                        XFont ItalicFont = Styles.FontCollection.Get(Styles.BaseFont.Variant(FontStyle.Italic));
                        XStringFormat Format2 = new XStringFormat();
                        Format2.Alignment = XStringAlignment.Center;
                        Format2.LineAlignment = XLineAlignment.Center;
                        AdvancedDrawString(Styles, Renderer, LoadPack.Translate("(Pas de photo.)"), ItalicFont, Styles.DefaultStyle.BrushForeground, Area, Format2);    
                    }


                }
                PositionY += Area.Height;
                Font = Styles.FontCollection.Get(Styles.BaseFont.Name, 7, FontStyle.Bold);
                // An empty PV gives an empty price line; otherwise PV is parsed as decimal and
                // shown in the current culture's currency format. The alignment is still right, as
                // set for CodeModele.
                if (_ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text != "")
                {
                    Ligne = String.Format("{0:c}", Convert.ToDecimal(_ColumnsDescriber.PV.GetFormatedFromResultLine(Data).Text));
                }
                else
                    Ligne = "";

                // The availability mark below is drawn in a rectangle sized from this price
                // measurement, and the box advances by this height only once for both.
                Size = this.CorrectSizeWithMultilines(Ligne, Font, Format, EncartWidth - Styles.VConvSpace * 3, -1);
                 if (!Evaluate)
                 {
                     AdvancedMLDrawString(Styles, Renderer, Ligne, Font, Styles.DefaultStyle.BrushForeground, new XRect(Left, PositionY, EncartWidth - Styles.VConvSpace * 3, Size.Height), Format);
                 }
                // Dispon
                Format.Alignment = XStringAlignment.Near; 
                // A DateDispo on or before today gives "#", and a later one gives month and
                // two-digit year. Without DateDispo, having both MinDispo and MaxDispo with
                // MaxDispo equal to 2 gives "#"; any other case gives an empty text.
                if (_ColumnsDescriber.DateDispo.GetFormatedFromResultLine(Data).Text != "")
                {
                    DateTime Dispo = Convert.ToDateTime(_ColumnsDescriber.DateDispo.GetFormatedFromResultLine(Data).Text);
                    if (Dispo.CompareTo(DateTime.Now.Date) <= 0)
                        Ligne = "#";
                    else
                        Ligne = String.Format("{0:MM/yy}", Dispo);
                }
                else if ((_ColumnsDescriber.MinDispo.GetFormatedFromResultLine(Data).Text != "") && (_ColumnsDescriber.MaxDispo.GetFormatedFromResultLine(Data).Text != ""))
                {
                    int MinDispo = 0;
                    int MaxDispo =0;
                    MinDispo = Convert.ToInt32(_ColumnsDescriber.MinDispo.GetFormatedFromResultLine(Data).Text);
                    MaxDispo = Convert.ToInt32(_ColumnsDescriber.MaxDispo.GetFormatedFromResultLine(Data).Text);
                    if (MaxDispo == 2)
                        Ligne = "#";
                    else
                        Ligne = "";
                }
                else
                    Ligne="";

                // This check is independent of the one above and appends " @" when MaxDispo is at
                // least 1 and MinDispo is below 1. Example: no DateDispo, Min 0 and Max 2 give "#
                // @"; Min 0 and Max 1 give " @", which the trim turns into "@".
                if ((_ColumnsDescriber.MinDispo.GetFormatedFromResultLine(Data).Text != "") && (_ColumnsDescriber.MaxDispo.GetFormatedFromResultLine(Data).Text != ""))
                {
                    int MinDispo = 0;
                    int MaxDispo =0;
                    MinDispo = Convert.ToInt32(_ColumnsDescriber.MinDispo.GetFormatedFromResultLine(Data).Text);
                    MaxDispo = Convert.ToInt32(_ColumnsDescriber.MaxDispo.GetFormatedFromResultLine(Data).Text);
                    if ((MaxDispo >= 1)&&(MinDispo<1))
                        Ligne +=" @";
                }
                Ligne = Ligne.Trim();
                    if (!Evaluate)
                     {
                     AdvancedMLDrawString(Styles, Renderer, Ligne, Font, Styles.DefaultStyle.BrushForeground, new XRect(Left + Styles.VConvSpace * 3, PositionY, Size.Width + Styles.VConvSpace * 3, Size.Height), Format);
                     }
         
                PositionY += Size.Height;
                if (!Evaluate)
                {
                    // The frame runs from the box top to the current Y and is one spacing narrower
                    // than the slot, so frames of neighbouring boxes do not overlap. Its
                    // coordinates are truncated to whole points.
                    Renderer.DrawRectangle(new XPen(XColors.Black, 1),
                    new XRect((int)PositionX, (int)Top, (int)(EncartWidth - Styles.VConvSpace), (int)(PositionY - Top)));
                }

                return PositionY - Top + 2;
        }


        /// <summary>
        /// Draws the group header: Info1 in upper case on one line, then Info2 in upper case with
        /// the model count right-aligned on the same line. It returns the height plus 2, advancing
        /// once for Info1 and once for the count line.
        /// </summary>
        private double RenderEncartLigneInfo(double PositionY, double PositionX, VReport.ReportDatas.DataSetLine Data, bool Evaluate)
        {
            double Left, Top;
            double EncartWidth = _EncartWidth;
            Left = PositionX;

            Top = PositionY;
                
                XFont Font = Styles.FontCollection.Get(Styles.BaseFont.Name, 8, FontStyle.Bold);
                XStringFormat Format = new XStringFormat();
                Format.Alignment = XStringAlignment.Near;
                Format.LineAlignment = XLineAlignment.Center;
                string Ligne = "";
                Ligne = _ColumnsDescriber.Info1.GetFormatedFromResultLine(Data).Text.ToUpper(); ;
                XSize Size = this.CorrectSizeWithMultilines(Ligne, Font, Format, EncartWidth - Styles.VConvSpace * 3, -1);
                if (!Evaluate)
                {
                    
                    AdvancedMLDrawString(Styles, Renderer, Ligne, Font, Styles.DefaultStyle.BrushForeground, new XRect(Left + Styles.VConvSpace * 3, PositionY, EncartWidth - Styles.VConvSpace * 3, Size.Height), Format);
                    
                }
                PositionY += Size.Height;

                Font = Styles.FontCollection.Get(Styles.BaseFont.Name, 8, FontStyle.Bold);
                Ligne = _ColumnsDescriber.Info2.GetFormatedFromResultLine(Data).Text.ToUpper();
                Size = this.CorrectSizeWithMultilines(Ligne, Font, Format, EncartWidth - Styles.VConvSpace * 3, -1);
                if (!Evaluate)
                {

                    AdvancedMLDrawString(Styles, Renderer, Ligne, Font, Styles.DefaultStyle.BrushForeground, new XRect(Left + Styles.VConvSpace * 3, PositionY, EncartWidth - Styles.VConvSpace * 3, Size.Height), Format);

                }
                Font = Styles.FontCollection.Get(Styles.BaseFont.Name, 8, FontStyle.Bold);
                Ligne = LoadPack.StringFormat("Nombre de modèles : {0}", _ColumnsDescriber.Countarticle.GetFormatedFromResultLine(Data).Text);
                Format.Alignment = XStringAlignment.Far;
                // The count line is measured and drawn across the page width minus five spacings,
                // not the box width, so it reaches the right edge of the whole row.
                Size = this.CorrectSizeWithMultilines(Ligne, Font, Format, PageBounds.Width -Styles.VConvSpace * 5, -1);
                if (!Evaluate)
                {
                    AdvancedMLDrawString(Styles, Renderer, Ligne, Font, Styles.DefaultStyle.BrushForeground, new XRect(Left + Styles.VConvSpace * 3, PositionY,PageBounds.Width - Styles.VConvSpace * 5, Size.Height), Format);
                }

                PositionY += Size.Height;
             
                return PositionY - Top + 2;
        }

        /// <summary>
        /// Rendu d'une ligne du document parcouru.
        /// </summary>
        protected override double RenderLine(double Position, VReport.ReportDatas.DataSetLine Data, bool Evaluate)
        {
            // Only level-2 and level-4 lines are drawn; all other levels take no height.
            if (Data.Level != 4 && Data.Level != 2) return 0;

            // A new Key moves to the next slot. Level-2 lines pass through here too, but they
            // reset the index to -1 just after.
            if (_LastRef != Data.Key)
            {
                _CurrentEncartIndex++;
                _LastRef = Data.Key;
            }
            double ret, Height;
            double Left;

            // A level-2 header closes the open row: it is drawn at Position across the page, the
            // next row's base line is set just below it, and its full height is returned.
            if (Data.Level == 2)
            {
                _CurrentEncartIndex = -1;
                _EncartMaxLineHeight = 0;
                _EncartBaseLine = Position;
                Left = PageBounds.Left;

                ret = RenderEncartLigneInfo(_EncartBaseLine, Left, Data, Evaluate);
                _EncartBaseLine += ret;
                return ret;
            }

            // A full row wraps: with 4 boxes per row, the fifth distinct key reaches index 4 and
            // starts a new row at slot 0 and the current Position.
            if (_CurrentEncartIndex >= _NbEncarts)
            {
                _CurrentEncartIndex = 0;
                _EncartMaxLineHeight = 0;
                _EncartBaseLine = Position;
            }
            // A zero base line means no row has started on this page since BeginPage, so the first
            // box starts at the caller's Position.
            if (_EncartBaseLine == 0)
                _EncartBaseLine = Position;

            // Example: slot 2 with boxes 150 wide starts 300 to the right of the page's left edge.
            Left = PageBounds.Left + _EncartWidth * _CurrentEncartIndex;
                
            // All four presentations use the same box renderer; they differ only in the box count
            // and width fixed in BeginPage.
            if (_OptionPresentation == EditionsPhotosPresentations.UneDeFront)
            {
                ret = RenderEncart4Front(_EncartBaseLine, Left, Data, Evaluate);
            }
            else if (_OptionPresentation == EditionsPhotosPresentations.DeuxDeFront)
            {
                ret = RenderEncart4Front(_EncartBaseLine, Left, Data, Evaluate);
            }
            else if (_OptionPresentation == EditionsPhotosPresentations.QuatreDeFront)
            {
                ret = RenderEncart4Front(_EncartBaseLine, Left, Data, Evaluate);
            }
            else if (_OptionPresentation == EditionsPhotosPresentations.CinqDeFront)
            {
                ret = RenderEncart4Front(_EncartBaseLine, Left, Data, Evaluate);
            }
            else
            { 
                    throw new System.NotSupportedException();
            }

            // Only the growth beyond the tallest box of the row is returned, so the caller's
            // Position advances by the row's tallest box. Example: boxes 120, 100 and 130 high
            // return 120, 0 and 10, for 130 in total.
            Height = ret - _EncartMaxLineHeight;
            if (Height > 0)
                _EncartMaxLineHeight = ret;
            else
                Height = 0;
            return Height;
        }

		protected override double LastRefMessage(double Position, bool Evaluate)
		{
				// Returns the gap computed in BeginPage, whatever the arguments.
				return _ComputedInterEncart;
		}


	}


    /// <summary>
    /// Plugin that adds a "Jaldadex" option category with a date parameter and exposes three
    /// scheduled tasks that share one menu path and one set of rights.
    /// </summary>
    public class PlugInfos : PlugIns.Plugin
    {
        public override void SetParamsList(ParamsControl.ParamsSet Params)
        {
            base.SetParamsList(Params);
            // Category "Jaldadex" is placed under "OptionsGenerales", and the parameter
            // "datevteeram" belongs to it, is of type AutoDateTime and is stored at
            // ParamLocation.Base.
            Params.AddCategory(new ParamsControl.ParamCategory("OptionsGenerales", "Jaldadex", LoadPack.Translate("Option Jaldadex"), ""));
            Params.AddParam(new ParamsControl.Param("Jaldadex", "datevteeram", LoadPack.Translate("Date de vente"), ParamsControl.ParamType.AutoDateTime, "", ParamsControl.ParamLocation.Base, LoadPack.Translate("")));
        }

        protected override string GetName()
        {
            return "ralrifen-Jaldadex";
        }

        protected override string GetSpecificsNeed()
        {
            return "jaldadex";
        }

        protected override PlugIns.PluginEntry[] GetEntries()
        {
            // Each entry pairs a translated label with the task type and its argument type, which
            // is given as a "Type, Assembly" string, and each entry requires the same four rights.
            return new PlugIns.PluginEntry[]{
                new PlugIns.PluginCronTache(LoadPack.Translate("Exportation format Jaldadex"),typeof(TacheJaldadex), "Jaldadex.ArgsJaldadex, Jaldadex", LoadPack.Translate("Import - Export/Jaldadex"), IOLicence.CSTRights.Admin, IOLicence.CSTRights.AdminRepliqueur, IOLicence.CSTRights.Edit, IOLicence.CSTRights.ModifTrans),
                new PlugIns.PluginCronTache(LoadPack.Translate("Importation Top des ventes"), typeof(TacheJaldadexTopVente),"Jaldadex.ArgsJaldadexTopVente, Jaldadex", LoadPack.Translate("Import - Export/Jaldadex"), IOLicence.CSTRights.Admin, IOLicence.CSTRights.AdminRepliqueur, IOLicence.CSTRights.Edit, IOLicence.CSTRights.ModifTrans),
                new PlugIns.PluginCronTache(LoadPack.Translate("Jaldadex Comarch"), typeof(TacheComarch),"Jaldadex.ArgsComarch, Jaldadex", LoadPack.Translate("Import - Export/Jaldadex"), IOLicence.CSTRights.Admin, IOLicence.CSTRights.AdminRepliqueur, IOLicence.CSTRights.Edit, IOLicence.CSTRights.ModifTrans) ,               
            };
        }
    }








	//****************************** Importation Top des ventes **************************************



	public class TacheJaldadexTopVente : norroZo.Utilitaire.CronTacheWithArgs<CronArgsJaldadexTopVente>
	{
        Dictionary<string, string> _DicLibelle = new Dictionary<string, string>();
        public TacheJaldadexTopVente() : base()
		{}
        /// <summary>
        /// Runs one import. It recreates the temporary folder, fetches Secteur.csv and
        /// Collection.csv from URL2 and the VENTOP files from URL, keeps one file per collection,
        /// and adds every row to MetierTopVente, which is saved once at the end. Any exception
        /// propagates, so the save and the folder cleanup happen only when every file was read.
        /// </summary>
        protected override void Run( RepGestionBase.ContexteReplicateur ctx, norroZo.Utilitaire.CronTache.CronTacheRunOutArgs OutArgs)
		{
            HashSet<string> _AlreadyTreated = new HashSet<string>();
			StringBuilder Errors = new StringBuilder();
			OutArgs.IsError=false;
			try
			{
                Dictionary<string, string> FichierATraiter = new Dictionary<string, string>();
                // The folder name is appended directly to TmpExePath, and each licence gets its
                // own folder.
                string pathtmp = ctx.Daemon.Config.TmpExePath + "TopVte-" + ctx.Daemon.Licence.Name;
                System.IO.DirectoryInfo diTmp = null;
                // Any leftover folder is deleted before it is recreated, so files from an earlier
                // run cannot be imported again.
                if (System.IO.Directory.Exists(pathtmp))
                {
                    diTmp = new System.IO.DirectoryInfo(pathtmp);
                    TemplateObjet.IOPlus.DeleteDossier(pathtmp);
                }

                diTmp = System.IO.Directory.CreateDirectory(pathtmp);



                // FichierATraiter is shared by both downloads, so a name already fetched is not
                // fetched a second time.
                Telechargement(_Configuration.URL2, "Secteur.csv;Collection.csv", ctx, pathtmp, FichierATraiter);
                // Maps the code in the first column to the value in the second; the first
                // occurrence of a key wins.
                Dictionary<string, string> dicSecteur = LectureParametre(pathtmp.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar.ToString() + "Secteur.csv");
                Dictionary<string, string> dicCollection = LectureParametre(pathtmp.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar.ToString() + "Collection.csv");

                Telechargement(_Configuration.URL, "VENTOP*.csv", ctx, pathtmp, FichierATraiter);
                System.IO.FileInfo[] fiA = diTmp.GetFiles("VENTOP*.CSV");
                Dictionary<string, string> dicFileACharger = new Dictionary<string,string>();
                // Matches lower-cased names such as "ventop-femme-xyz.csv" and captures the
                // collection "femme", which may contain letters, digits, underscores and spaces.
                System.Text.RegularExpressions.Regex regx = new  System.Text.RegularExpressions.Regex("^ventop-(?<collection>[\\w\\s]+)-(.*).csv$");
                foreach (System.IO.FileInfo fi in fiA)
                {
                    System.Text.RegularExpressions.MatchCollection matches = regx.Matches(fi.Name.ToLower());
                    foreach (System.Text.RegularExpressions.Match m in matches)
                    {
                        string collection = m.Groups["collection"].Value.Trim();
                        // For each collection only the file whose lower-cased name sorts last is
                        // kept. For example, "ventop-femme-b.csv" wins over "ventop-femme-a.csv".
                        if (dicFileACharger.ContainsKey(collection))
                        {
                            if (dicFileACharger[collection].CompareTo(fi.Name.ToLower())<0)
                            {
                                dicFileACharger[collection] =fi.Name.ToLower();
                            }
                        }
                        else
                            dicFileACharger.Add(collection, fi.Name.ToLower());
                    }
                }

                ralrifen_GestionStock.Metier.Autre.MetierTopVente MVte = new ralrifen_GestionStock.Metier.Autre.MetierTopVente();
                // Called once with today's date before any row is added.
                MVte.GetTopVenteEntDate(DateTime.Now.Date);
                foreach( KeyValuePair<string,string>  paire in dicFileACharger)
                {
                    // Collections are looked up by their lower-cased, trimmed name, so
                    // Collection.csv keys must be lower case to match; an unknown collection
                    // becomes "?".
                    string sectore = "?";
                    if (dicCollection.ContainsKey(paire.Key))
                    {
                        sectore = dicCollection[paire.Key];
                    }
			        // An audit entry is written for each file before it is read.
			        ctx.Logs.NF525.Audit140_ImportationDonnees(LoadPack.StringFormat("Importation des données BIGDATA \"Top Vente\" de Jaldadex du d=fichier : {0}", paire.Value), null);

                    System.IO.StreamReader sr = new System.IO.StreamReader(pathtmp.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar.ToString() + paire.Value);
                    try
                    {
                        while (!sr.EndOfStream)
                        {
                            // Rows are split on ';'. Column 1 is mapped to a store through
                            // Secteur.csv (or "?"), and columns 2 and 3 go to AddTopVente. A row
                            // with fewer than four fields, or with a non-integer in column 3,
                            // throws and stops the whole run.
                            string[] txt = sr.ReadLine().Split(new char[] { ';' });
                            string magasin = "?";
                            if (dicSecteur.ContainsKey(txt[1]))
                            {
                                magasin = dicSecteur[txt[1]];
                            }
                            MVte.AddTopVente(txt[2], sectore, magasin, Convert.ToInt32(txt[3]));
                        }
                    }
                    finally
                    {
                        sr.Close();
                    }
                }


                MVte.Sauvegarde(ctx, false);
                TemplateObjet.IOPlus.DeleteDossier(pathtmp);
                


                OutArgs.Message = "Import TopVente terminé";
				return ;
			
			}
			catch(Exception)
			{
				throw;
			}
			finally
			{
				if(Errors.Length >0)
				{
					OutArgs.IsError =true;
					OutArgs.Message = Errors.ToString();
				}
			}
			
		}

        /// <summary>
        /// Reads a two-column ';' file into a dictionary. A line without a second field throws. The
        /// reader is closed even on failure.
        /// </summary>
        private Dictionary<string, string> LectureParametre(string file)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            System.IO.StreamReader sr = new System.IO.StreamReader(file);
            try
            {
                while (!sr.EndOfStream)
                {
                    string  []txt= sr.ReadLine().Split(new char[]{';'});
                    if (!dic.ContainsKey(txt[0]))
                    {
                        dic.Add(txt[0], txt[1]);
                    }
                }
            }
            finally
            {
                sr.Close();
            }
            return dic;
        }

        /// <summary>
        /// Copies files whose names match any of the ';'-separated patterns into the working
        /// folder, using FTP when URL has a host and a local folder otherwise. Wildcards become
        /// regex groups, e.g. "VENTOP*.csv" gives "^VENTOP(.*).csv$". Each copied name is recorded
        /// in dejaTaiter, and a name that is already there is skipped.
        /// </summary>
        private void Telechargement(NetworkLayer.Utilitaires.VNWURL URL, string NamesFiles, RepGestionBase.ContexteReplicateur ctx, string chemindetravail, Dictionary<string, string> dejaTaiter)
        {
           
            if (URL.Host != "")
            {
                NetworkLayer.Utilitaires.FtpClient ftp = new NetworkLayer.Utilitaires.FtpClient(ctx.Daemon.Config.Proxy);
                ftp.URL = URL;
                // Login happens before the try block, so Close runs only after a successful login.
                ftp.Login(ctx.ProgressTraitment);
                try
                {
                    string[] filesPatterns = (NamesFiles).Split(new char[] { ';' });
                    string[] listes = ftp.GetFileList(ctx.ProgressTraitment);
                    foreach (string name in filesPatterns)
                    {
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(("^" + name + "$").Replace("?", "(.)").Replace("*", "(.*)"));
                        foreach (string nomfile in listes)
                        {

                            // FTP names are matched case-sensitively and saved under the name the
                            // server lists.
                            if (regex.IsMatch(nomfile) && (!dejaTaiter.ContainsKey(nomfile)))
                            {
                                dejaTaiter.Add(nomfile, "");
                                ftp.Download(ctx.ProgressTraitment, nomfile, ((chemindetravail.TrimEnd(System.IO.Path.DirectorySeparatorChar)) + System.IO.Path.DirectorySeparatorChar.ToString()) + nomfile);
                            }
                        }
                    }
                }
                finally
                {
                    ftp.Close();
                }
            }
            else
            {
                // The local branch rewrites URL.Path itself, turning '/' into the platform
                // separator and dropping any trailing separator.
                URL.Path = URL.Path.Replace('/', System.IO.Path.DirectorySeparatorChar).TrimEnd(System.IO.Path.DirectorySeparatorChar);
                string[] filesPatterns = (NamesFiles).Split(new char[] { ';' });
                System.Collections.Generic.List<System.IO.FileInfo> listeFichier = new System.Collections.Generic.List<System.IO.FileInfo>();
                listeFichier.AddRange(new System.IO.DirectoryInfo(URL.Path).GetFiles());
                // Files are sorted by name, so they are copied in a fixed order.
                listeFichier.Sort(delegate(System.IO.FileInfo x, System.IO.FileInfo y) { return x.Name.CompareTo(y.Name ); });

                foreach (string name in filesPatterns)
                {
                    // Local matching lower-cases both the pattern and the file name, and the file
                    // is copied under its lower-cased name, overwriting any existing copy.
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(("^" + name.ToLower() + "$").Replace("?", "(.)").Replace("*", "(.*)"));
                    foreach (System.IO.FileInfo fi in listeFichier)
                    {

                        if (regex.IsMatch(fi.Name.ToLower()) && (!dejaTaiter.ContainsKey(fi.Name.ToLower())))
                        {
                            dejaTaiter.Add(fi.Name.ToLower(), "");
                            fi.CopyTo(((chemindetravail.TrimEnd(System.IO.Path.DirectorySeparatorChar)) + System.IO.Path.DirectorySeparatorChar.ToString()) + fi.Name.ToLower(), true);
                        }
                    }
                }
            }	

        }
    }
}
