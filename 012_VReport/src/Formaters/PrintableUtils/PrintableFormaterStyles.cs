using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;

namespace VReport.Formaters.PrintableUtils
{
    /// <summary>
    ///     Classe PrintableFormaterStyles:
    ///     Classe contenant la liste des styles utilisés pour rendre un rapport par le moteur de rendu Printable
    /// </summary>
    public class PrintableFormaterStyles
    {
        private readonly VReport _Report;

        /// <summary>
        ///     Classe PrintableFormaterStyles:
        ///     Constructeur
        /// </summary>
        public PrintableFormaterStyles(VReport Report) : this(Report, 0)
        {
        }

        /// <summary>
        ///     The font collection
        /// </summary>
        public readonly PrintableFontStyle FontCollection = new PrintableFontStyle();

        /// <summary>
        ///     Classe PrintableFormaterStyles:
        ///     Constructeur
        /// </summary>
        public PrintableFormaterStyles(VReport Report, int CapFontSize)
        {
            _Report = Report;

            using (Font Police = Report.UserParams.GetFont("VReport_TextFont"))
            {
                double FontSize = Police.Size;
                // A positive CapFontSize limits the user's text font size, so it can only make
                // the font smaller. Zero or a negative value keeps the
                // preference size.
                if (CapFontSize > 0 && CapFontSize < FontSize)
                {
                    FontSize = CapFontSize;
                }

                // The GDI font is disposed at the end of the using block, so only its name, size
                // and style are copied into BaseFont.
                BaseFont = new PFont(Police.Name, FontSize, Police.Style);
            }

            using (Font Police = Report.UserParams.GetFont("VReport_TitleFont"))
            {
                // The title renders at 80% of the preferred size; a 20 pt title font gives 16.
                TitleFont = new PFont(Police.Name, Police.Size*0.8, Police.Style);
            }


            PenFat = new XPen(XColors.Black, 1);
            PenLight = new XPen(XColors.Black, 0.5);
            // Separator pen colour follows the user preference but turns black when the
            // forced-monochrome option is set; the fat and light pens are black in every case.
            PenSeparator = new XPen(GetPreferedForecolor("VReport_PenColorSep"), 0.25);

            // Framed bitmap elements are a square half the base font size; a 10 pt base font gives
            // 5 × 5.
            BoundsForRectangle = new XSize(BaseFont.Size/2, BaseFont.Size/2);


            // Spacing derives from the fat pen width (1): HConvSpace and VConvSpace are 1.5, and
            // HLLSpace is 6 × 1.5 = 9 per level.
            HConvSpace = PenFat.Width*1.5;
            VConvSpace = PenFat.Width*1.5;
            HLLSpace = HConvSpace*6;

            DefaultStyle = new PrintableFormaterStyle();
            DefaultStyle.BrushForeground = GetPreferedForeground("VReport_TextColor");

            Mark = new PrintableFormaterStyle();
            Mark.FontModifier = new PFontModifier(0.7);
            Mark.StringFormat.Alignment = XStringAlignment.Near;

            MainTitle = new PrintableFormaterStyle();
            MainTitle.FontModifier = new PFontModifier(XFontStyle.Bold);
            MainTitle.BrushBackground = GetPreferedBackground("VReport_BackColorTitle");

            Headers = new PrintableFormaterStyle();
            Headers.FontModifier = new PFontModifier(XFontStyle.Italic);
            Headers.StringFormat.Alignment = XStringAlignment.Near;
            Headers.BrushForeground = GetPreferedForeground("VReport_TextColorHeader");

            MainFilters = new PrintableFormaterStyle();
            MainFilters.BrushForeground = GetPreferedForeground("VReport_FilterColor");
            MainFilters.StringFormat.Alignment = XStringAlignment.Near;

            ComparativeFilters = new PrintableFormaterStyle();
            ComparativeFilters.BrushForeground = GetPreferedForeground("VReport_FilterCompColor");
            ComparativeFilters.StringFormat.Alignment = XStringAlignment.Near;

            Legend = new PrintableFormaterStyle();
            Legend.BrushForeground = GetPreferedForeground("VReport_LegendColor");
            Legend.StringFormat.Alignment = XStringAlignment.Near;

            SortsLegend = new PrintableFormaterStyle();
            SortsLegend.BrushForeground = GetPreferedForeground("VReport_SortsLegendColor");
            SortsLegend.StringFormat.Alignment = XStringAlignment.Near;

            ColumnHeaders = new PrintableFormaterStyle();
            ColumnHeaders.FontModifier = new PFontModifier(XFontStyle.Bold);
            ColumnHeaders.BrushForeground = GetPreferedForeground("VReport_TextColor");
            ColumnHeaders.BrushBackground = GetPreferedBackground("VReport_BackColorHeader");

            SubColumnHeaders = new PrintableFormaterStyle();
            SubColumnHeaders.FontModifier = new PFontModifier(XFontStyle.Bold);
            SubColumnHeaders.BrushForeground = GetPreferedForeground("VReport_TextColor");
            SubColumnHeaders.BrushBackground = GetPreferedBackground("VReport_BackColorSubHeader");

            InlineHeaders = new PrintableFormaterStyle();
            InlineHeaders.FontModifier = new PFontModifier(XFontStyle.Italic);
            InlineHeaders.StringFormat.Alignment = XStringAlignment.Far;

            BrushAlternativeBackgroundColor = GetPreferedBackground("VReport_BackColorAltLine");

            // The checkerboard brush for detail rows exists only when this preference is on;
            // otherwise it stays null. It starts from the same alternate-line colour as
            // BrushAlternativeBackgroundColor and then goes through HLS_Transform with 60 and -30.
            if (_Report.UserParams.GetBool("VReport_DamierDetail"))
            {
                BrushAlternativeDetailBackgroundColor = GetPreferedBackground("VReport_BackColorAltLine");
                // GetPreferedBackground returns null in monochrome mode and for white or
                // transparent colours, and then no transform is applied. Any non-null result is an
                // XSolidBrush, so the cast holds.
                if (BrushAlternativeDetailBackgroundColor != null)
                    BrushAlternativeDetailBackgroundColor =
                        new XSolidBrush(
                            XColor.FromArgb(
                                Graphs.TypeDonnees.Stat.HLS_Transform(
                                    ((XSolidBrush) BrushAlternativeDetailBackgroundColor).Color.ToGdiColor(), 60, -30).ToArgb()));
            }


            _Columns = new Dictionary<object, PrintableConditionStyle>();

            Levels = new PrintableConditionStyle[Report.LevelsDesc.Count + 1];
            Details = new PrintableConditionStyle[Report.DetailsDesc.Count];

            int i = 0;

            // Style par défaut
            PrintableConditionStyle _DefaultStyle = new PrintableConditionStyle(new PrintableFormaterStyle
            {
                FontModifier = new PFontModifier(XFontStyle.Bold),
                StringFormat = {Alignment = XStringAlignment.Near}
            });
            // The key -1 holds the style used when GetStyleForColumn gets a null column; it is
            // bold and left-aligned.
            _Columns.Add(-1, _DefaultStyle);


            // This comes after BaseFont is set, because it derives from it.
            BigMama = BaseFont.AddStyle(XFontStyle.BoldItalic);

            // Levels has one slot more than LevelsDesc: slot 0 is a fixed bold style not tied to
            // any level description, and configured levels fill slots 1 to LevelsDesc.Count in
            // order.
            i = 0;
            Levels[i] = new PrintableConditionStyle(new PrintableFormaterStyle());
            Levels[i++].Normal.FontModifier = new PFontModifier(XFontStyle.Bold);

            foreach (Configuration.LevelParameter Desc in Report.LevelsDesc)
            {
                PrintableConditionStyle Level = new PrintableConditionStyle(new PrintableFormaterStyle());
                Level.FetchFromElementStyle(this, Desc.NormalStyle, Desc.StyleOnCondition);
                Levels[i++] = Level;
            }

            i = 0;
            double PointSize = 1;

            // Details is sized to every entry of DetailsDesc but only visible ones are stored,
            // packed from index 0 with no gaps. With three descriptions of which the second is
            // hidden, Details[0] and Details[1] are filled and Details[2] stays null, so an array
            // index does not match the position in DetailsDesc.
            foreach (Configuration.DetailParameter Desc in Report.DetailsDesc)
            {
                if (!Desc.Visible)
                    continue;

                PrintableConditionStyle Detail = new PrintableConditionStyle(new PrintableFormaterStyle());

                Detail.Normal.FontModifier = new PFontModifier(PointSize, XFontStyle.Italic);
                // PointSize starts at 1 and is multiplied by 1, so every detail style gets the
                // same size factor of 1 with italic.
                PointSize *= 1;

                // The italic modifier is set before FetchFromElementStyle, so whatever that call
                // applies comes after the default.
                Detail.FetchFromElementStyle(this, Desc.NormalStyle, Desc.StyleOnCondition);

                Details[i++] = Detail;
            }
        }

        #region Modificateurs de police, calculées à partir des paramètres

        /// <summary>
        ///     Modificateur de police pour les marques ("page x / y")
        /// </summary>
        public PrintableFormaterStyle Mark;

        /// <summary>
        ///     Modificateur de police pour le style du rapport
        /// </summary>
        public PrintableFormaterStyle MainTitle;

        /// <summary>
        ///     Modificateur de police pour le style du rapport
        /// </summary>
        public PrintableFormaterStyle Headers;

        /// <summary>
        ///     Modificateur de police pour le style du rapport
        /// </summary>
        public PrintableFormaterStyle MainFilters;

        /// <summary>
        ///     Modificateur de police pour le style du rapport
        /// </summary>
        public PrintableFormaterStyle ComparativeFilters;

        /// <summary>
        ///     Modificateur de police pour le style du rapport
        /// </summary>
        public PrintableFormaterStyle Legend;

        /// <summary>
        ///     Modificateur de police pour le style du rapport
        /// </summary>
        public PrintableFormaterStyle SortsLegend;

        /// <summary>
        ///     Modificateur de police pour les colonnes
        /// </summary>
        public PrintableFormaterStyle ColumnHeaders;

        /// <summary>
        ///     Modificateur de police pour les sous entêtes
        /// </summary>
        public PrintableFormaterStyle SubColumnHeaders;

        /// <summary>
        ///     Modificateur de police pour la première colonne
        /// </summary>
        public PrintableFormaterStyle InlineHeaders;

        /// <summary>
        ///     Modificateur de police pour les caractéristiques du style général
        /// </summary>
        public PrintableFormaterStyle DefaultStyle;

     
        #endregion

        #region Styles de colonnes

        private readonly Dictionary<object, PrintableConditionStyle> _Columns;
        public PrintableConditionStyle[] Levels;
        public PrintableConditionStyle[] Details;

        #endregion


        /// <summary>
        /// Récupère la police correspondant à l'élément courant de l'énumération.
        /// </summary>
        /// <param name="Modifier">Valeur de l'énumération faisant office de police</param>
        public PrintableFontStyle.FontData GetFont(PFontModifier Modifier)
        {
            // The modifier is applied to BaseFont, so every derived font scales with the text font
            // and any CapFontSize.
            return FontCollection.GetFontData(Modifier.GetPFont(BaseFont));
        }


        /// <summary>
        /// Récupère un pinceau tenant compte de l'option utilisateur
        /// </summary>
        /// <param name="Brush">Pinceau</param>
        public XBrush GetPreferedForeground(XBrush Brush)
        {
            // This is a flag test: any non-zero overlap with the option bit forces a black
            // foreground whatever brush was passed.
            if ((_Report.Options & Constantes.ReportOptions.Fax) > 0)
                return XBrushes.Black;

            return Brush;
        }
        /// <summary>
        /// Récupère un pinceau tenant compte de l'option utilisateur
        /// </summary>
        /// <param name="Brush">Pinceau</param>
        public XBrush GetPreferedBackground(XBrush Brush)
        {
            // In forced monochrome mode backgrounds are dropped entirely, with null meaning no
            // fill.
            if ((_Report.Options & Constantes.ReportOptions.Fax) > 0)
                return null;

            return Brush;
        }

        /// <summary>
        /// Récupère un pinceau à partir du nom de couleur
        /// </summary>
        /// <param name="ColorName">Nom de la couleur</param>
        public XBrush GetPreferedForeground(string ColorName)
        {
            if ((_Report.Options & Constantes.ReportOptions.Fax) > 0)
                return XBrushes.Black;
            else
            {
                Color C = _Report.UserParams.GetColor(ColorName);
                // The alpha from the preference is kept, so a partly transparent colour stays
                // partly transparent in the output.
                return new XSolidBrush(XColor.FromArgb(C.A, C.R, C.G, C.B));
            }
        }

        /// <summary>
        /// Récupère une couleur à partir du nom de couleur
        /// </summary>
        /// <param name="ColorName">Nom de la couleur</param>
        public XColor GetPreferedForecolor(string ColorName)
        {
            if ((_Report.Options & Constantes.ReportOptions.Fax) > 0)
                return XColors.Black;
            else
            {
                Color C = _Report.UserParams.GetColor(ColorName);
                return XColor.FromArgb(C.A, C.R, C.G, C.B);
            }
        }

        /// <summary>
        /// Récupère un pinceau à partir du nom de couleur
        /// </summary>
        /// <param name="ColorName">Nom de la couleur</param>
        public XBrush GetPreferedBackground(string ColorName)
        {
            if ((_Report.Options & Constantes.ReportOptions.Fax) > 0)
                return null;
            else
            {
                Color C = _Report.UserParams.GetColor(ColorName);
                // White or transparent backgrounds give null, so callers skip filling rather than
                // paint white. Only opaque white (A = 255) or fully transparent white (A = 0)
                // counts here; a semi-transparent white still gets a brush.
                if (C == Color.Transparent || (C == Color.White && (C.A == 0 || C.A == 255)))
                    return null;
                else
                    return new XSolidBrush(XColor.FromArgb(C.A, C.R, C.G, C.B));
            }
        }


        /// <summary>
        /// Taille en points d'un élément bitmap encadré => 1/2 police de caractères
        /// </summary>
        public readonly XSize BoundsForRectangle;

        /// <summary>
        /// Espace horizontal dû à la convention
        /// </summary>
        public double HConvSpace;

        /// <summary>
        /// Espace vertical dû à la convention
        /// </summary>
        public double VConvSpace;

        public XPen PenFat;
        public XPen PenLight;
        public XPen PenSeparator;

        /// <summary>
        /// Police de base en gras italique
        /// </summary>
        public PFont BigMama;
        /// <summary>
        /// Police de base du rapport
        /// </summary>
        public PFont BaseFont;
        /// <summary>
        /// Police de base du titre du rapport
        /// </summary>
        public PFont TitleFont;

        public XBrush BrushAlternativeBackgroundColor;
        public XBrush BrushAlternativeDetailBackgroundColor;

        public XFont FontLevelMark;

        /// <summary>
        /// Espaces ajoutés par niveau différent
        /// </summary>
        public double HLLSpace;
        public bool RoundedAlternateLine = true;


        /// <summary>
        /// Récupère le style de colonne pour la colonne spécifiée
        /// </summary>
        public PrintableConditionStyle GetStyleForColumn(Configuration.ColumnParameter Column)
        {
            // A null column always returns the shared style stored under -1.
            if (Column == null)
                return _Columns[-1];

            // Styles are built once per column instance and cached by reference, so later changes
            // to the column's style settings are not picked up by this cache.
            if (_Columns.ContainsKey(Column))
                return _Columns[Column];

            // Style constructible
            PrintableConditionStyle _NewStyle = new PrintableConditionStyle(new PrintableFormaterStyle());

            // Toutes les colonnes de Formaters
            switch (Column.Type)
            {
                // Les présentations
                case Constantes.ElementFieldType.Money:
                case Constantes.ElementFieldType.UnitPrice:
                case Constantes.ElementFieldType.Quantity:
                case Constantes.ElementFieldType.Percentage:
                case Constantes.ElementFieldType.Multiplic:
                case Constantes.ElementFieldType.Decimal:
                case Constantes.ElementFieldType.FieldTypeNumber:
                case Constantes.ElementFieldType.FieldTypeCurrency:
                case Constantes.ElementFieldType.FieldTypePercent:
                case Constantes.ElementFieldType.FieldTypeDecimal:
                    _NewStyle.Normal.StringFormat.Alignment = XStringAlignment.Far;
                    break;
                case Constantes.ElementFieldType.Date:
                case Constantes.ElementFieldType.Bool:
                    _NewStyle.Normal.StringFormat.Alignment = XStringAlignment.Center;
                    break;
                // present comme des chaines
                default:
                    _NewStyle.Normal.StringFormat.Alignment = XStringAlignment.Near;
                    break;
            }

            _NewStyle.FetchFromElementStyle(this, Column.NormalStyle, Column.StyleOnCondition);

            // Add is reached only after the ContainsKey check above, so the same column is never
            // inserted twice.
            _Columns.Add(Column, _NewStyle);
            return _NewStyle;
        }
    }
}
