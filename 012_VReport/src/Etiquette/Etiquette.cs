/*
 * Describes label layouts and draws them onto PdfSharp XGraphics pages. An Etiquette holds the
 * label size, its margins, sheet settings and an ordered list of EtiquetteField objects. Before
 * drawing, BeginRender builds each field's brushes and pen. Render is then called once per label
 * with a position and an EtiquetteData row, and EndRender drops the drawing objects. Dynamic
 * fields take their value from EtiquetteData by field ID, which maps to a column of a result row.
 * Etiquettes groups three layouts read from XML in a database row and applies that row's
 * corrections to all of them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using LoadResources;
using VReport.Constantes;
using PdfSharp.Drawing;
using DalvaFen;
using VReport.Formaters.PrintableUtils;
using TemplateObjet;

namespace VReport.Etiquette
{
    [Serializable]
    public class Etiquette
    {
        /// <summary>
        /// Horizontal tolerance for QuantityPerPage: a row whose last label overruns the printable
        /// width by at most 1 mm (about 2.83 points, that is 72/25.4) still counts as fitting.
        /// Reading the const declared below is valid because consts are compile-time values.
        /// </summary>
        internal static double MargeErreurInPoint = XUnit.FromMillimeter(MargeErreurInMM).Point;
        internal const double MargeErreurInMM = 1;

        /// <summary>
        /// Background image, excluded from XML. It travels through the BgHelper string property
        /// instead and is released by Compact.
        /// </summary>
        [XmlIgnore, NonSerialized]
        public Image BackgroundHelped;

        protected string _PreferredPaperSize;
        protected string _PreferredPrinterName;

        /// <summary>
        /// Defaults for a new layout. QuantityPerPage treats the label size and label margins as
        /// millimetres, so a new label is 50 x 50 mm with no inner margins.
        /// </summary>
        protected PaperSize _PlanchePaperSize = new PaperSize();
        protected Margins _PlancheMargins = new Margins(5, 5, 5, 5);
        protected bool _PlancheOrientation;
        protected bool _PlancheListing;
        protected SizeF _EtiquetteSize = new SizeF(50, 50);
        protected Margins _EtiquetteMargins = new Margins(0, 0, 0, 0);

        /// <summary>
        /// Working list behind Fields. XML serialisation goes through the Fields array property, so
        /// this list is excluded.
        /// </summary>
        [XmlIgnore, NonSerialized]
        public readonly List<EtiquetteField> _Fields = new List<EtiquetteField>();

        /// <summary>
        /// Last automatic order number handed out by AddField. It starts at 0, so the first field
        /// without an order gets 1.
        /// </summary>
        private int _LastOrder;
        /// <summary>
        /// Starts true so that the first Render sorts the fields by Order; ReOrderFields clears it.
        /// </summary>
        private bool _ToReorder = true;
        /// <summary>
        /// Percentage reduction set by ApplyCorrections; 0 means Render does no scaling.
        /// </summary>
        private double _ScaleFactor;

        /// <summary>
        /// Binaire encodé : Property privée exclusive pour un recalage vertical
        /// </summary>
        public string BgHelper
        {
            // Exposes the background image as a string so it can be written to and read from XML
            // in place of the excluded Image field. The StringSQL helpers do the conversion both
            // ways.
            get { return StringSQL.ImgToSQL(BackgroundHelped); }
            set { BackgroundHelped = StringSQL.ImgFromBase64(value); }
        }

        [DefaultValue(null)]
        public string PreferredPaperSize
        {
            get { return _PreferredPaperSize; }
            set { _PreferredPaperSize = value; }
        }

        [DefaultValue(null)]
        public string PreferredPrinterName
        {
            get { return _PreferredPrinterName; }
            set { _PreferredPrinterName = value; }
        }


        public SizeF EtiquetteSize
        {
            get { return _EtiquetteSize; }
            set { _EtiquetteSize = value; }
        }


        public Margins EtiquetteMargins
        {
            get { return _EtiquetteMargins; }
            set { _EtiquetteMargins = value; }
        }

        public PaperSize PlanchePaperSize
        {
            get { return _PlanchePaperSize; }
            set { _PlanchePaperSize = value; }
        }

        public Margins PlancheMargins
        {
            get { return _PlancheMargins; }
            set { _PlancheMargins = value; }
        }

        public bool PlancheOrientation
        {
            get { return _PlancheOrientation; }
            set { _PlancheOrientation = value; }
        }

        public bool PlancheListing
        {
            get { return _PlancheListing; }
            set { _PlancheListing = value; }
        }

        /// <summary>
        /// The getter returns a copy, so changing the returned array does not touch the layout. The
        /// setter replaces the whole list without going through AddField, so loaded fields keep
        /// their stored Order and Name.
        /// </summary>
        public EtiquetteField[] Fields
        {
            get { return _Fields.ToArray(); }
            set
            {
                _Fields.Clear();
                _Fields.AddRange(value);
            }
        }

        public Etiquette()
        {
        }


        /// <summary>
        /// Calcul du nombre d'étiquettes par pages
        /// </summary>
        /// <param name="PageBounds"></param>
        /// <returns></returns>
        public int QuantityPerPage(XRect PageBounds)
        {
            // Counts labels row by row until the next row no longer fits; throws if a label is
            // wider than the page.
            var oRet = 0;

            // x and y track the top-left corner of the next label in points, starting from the
            // origin of the page bounds.
            var x = PageBounds.X;
            var y = PageBounds.Y;
            // Each label takes its size plus its own margins, converted from millimetres to
            // points. Example: 50 mm with no margins is about 141.73 points.
            var etiquetteBounds = new XSize(
                XUnit.FromMillimeter(EtiquetteMargins.Left).Point + XUnit.FromMillimeter(EtiquetteMargins.Right).Point + XUnit.FromMillimeter(EtiquetteSize.Width).Point,
                XUnit.FromMillimeter(EtiquetteMargins.Top).Point + XUnit.FromMillimeter(EtiquetteMargins.Bottom).Point + XUnit.FromMillimeter(EtiquetteSize.Height).Point);
            // Trace for an A4 page of 595 x 842 points and 141.73-point labels. The x positions 0,
            // 141.7, 283.5 and 425.2 fit, and the fifth label overruns 597.8 and wraps. Rows at y
            // 0 to 566.9 fit, but 708.7 + 141.7 exceeds 842, so 5 rows of 4 give 20.
            while (y + etiquetteBounds.Height <= PageBounds.Bottom)
            {
                // Only the width gets the MargeErreurInPoint tolerance; the height test is strict.
                if (x + etiquetteBounds.Width > PageBounds.X + PageBounds.Width + MargeErreurInPoint)
                {
                    // A wrap requested while still at the left edge means not even one label fits
                    // across. Without this throw the loop would keep adding rows while counting
                    // labels that do not fit.
                    if (x == PageBounds.X)
                    {
                        throw new Exception(LoadPack.Translate("L'étiquette ne tient pas dans le format de papier sélectionné. Merci de sélectionner un autre format."));
                    }

                    x = PageBounds.X;
                    y += etiquetteBounds.Height;

                    // After moving to the next row, stop before counting a label on a row that
                    // would overflow the bottom.
                    if (y + etiquetteBounds.Height > PageBounds.Bottom)
                    {
                        return oRet;
                    }
                }
                x += etiquetteBounds.Width;
                oRet++;
            }

            return oRet;
        }

        /// <summary>
        /// Disposes the background image and clears the reference, leaving the layout without its
        /// background.
        /// </summary>
        public void Compact()
        {
            if (BackgroundHelped != null)
            {
                BackgroundHelped.Dispose();
            }

            BackgroundHelped = null;
        }

        /// <summary>
        /// Ré-indexation des champs à indice compacté et de façon incrémentaire
        /// </summary>
        public void ReIndex()
        {
            // Renumbers the fields 0, 1, 2 and so on in current list order. Render reads dynamic
            // values with GetData(field.ID), so renumbering changes which data column each field
            // reads. Any ID-to-column map must match the new numbering.
            int index = 0;

            foreach (var oField in _Fields)
            {
                oField.ID = index++;
            }
        }

        public IEnumerator<EtiquetteField> GetEnumerator()
        {
            return _Fields.GetEnumerator();
        }


        /// <summary>
        /// Accepts any object and silently ignores anything that is not an EtiquetteField.
        /// </summary>
        public void Add(object Field)
        {
            if (Field is EtiquetteField)
            {
                AddField((EtiquetteField)Field);
            }
        }


        public void AddField(EtiquetteField Field)
        {
            // An Order of 0 means unset. The counter advances only here, so fields that arrive
            // with an explicit order do not move it.
            if (Field.Order == 0)
            {
                Field.Order = ++_LastOrder;
            }

            // Only an empty string triggers a default name such as "Objet #3"; a null Name is left
            // as it is.
            if (Field.Name == "")
            {
                Field.Name = LoadPack.StringFormat("Objet #{0}", Field.Order);
            }

            _Fields.Add(Field);
        }


        public void RemoveField(EtiquetteField Field)
        {
            _Fields.Remove(Field);
        }

        /// <summary>
        /// Sorts by Order in ascending sequence using OrderSorter. List.Sort is not stable, so
        /// fields with equal Order may swap places, which changes which one is drawn on top.
        /// </summary>
        public void ReOrderFields()
        {
            _Fields.Sort(EtiquetteField.OrderSorter);
            _ToReorder = false;
        }

        /// <summary>
        /// Stores the preferred printer, the preferred paper and the scale percentage. It then
        /// shifts both top margins by the given offsets, truncated to whole units (2.7 becomes 2,
        /// -1.5 becomes -1).
        /// </summary>
        public void ApplyCorrections(string preferredPrinter, string preferredPaper, double Decalage, double Position, double Factor)
        {
            _PreferredPaperSize = preferredPaper;
            _PreferredPrinterName = preferredPrinter;
            _ScaleFactor = Factor;

            // Margins is a reference type, so these additions change the stored margin objects in
            // place. Each further call adds the offsets again.
            EtiquetteMargins.Top += (int)Decalage;
            PlancheMargins.Top += (int)Position;
        }

        /// <summary>
        /// Recherche le format de papier à utiliser IAW les propriétés préférées
        /// </summary>
        /// <returns>Null si aucun paramètre disponible, sinon le PaperSize preferé</returns>
        public PaperSize ResolvePreferredPaperSize(PrinterSettings printerSettings = null)
        {
            // Without caller settings, new settings for the default printer are created. A passed
            // object is modified, because its PrinterName may be switched below.
            if (printerSettings == null)
                printerSettings = new PrinterSettings();

            if (PreferredPaperSize != null && PreferredPaperSize != "")
            {
                // Any failure in this block, such as an unparsable custom size or a printer error,
                // is swallowed, and the method falls through to return null.
                try
                {
                    // Picks the first installed printer whose name contains the preferred name,
                    // ignoring case. If none matches, the current printer stays selected.
                    if (PreferredPrinterName != null && PreferredPrinterName != "")
                    {
                        foreach (string printerName in PrinterSettings.InstalledPrinters)
                        {
                            if (printerName.ToLower().Contains(PreferredPrinterName.ToLower()))
                            {
                                printerSettings.PrinterName = printerName;
                                break;
                            }
                        }
                    }

                    // Looks for an exact paper-name match, ignoring case, among the papers of the
                    // chosen printer.
                    foreach (PaperSize paper in printerSettings.PaperSizes)
                    {
                        if (paper.PaperName.ToLower() == PreferredPaperSize.ToLower())
                        {
                            // Utilisation du papier prédéterminé
                            return paper;
                        }
                    }

                    // Otherwise a name such as "100x150" is read as width x height in millimetres.
                    // Only a lowercase x is recognised, and the numbers are parsed with the
                    // current culture.
                    if (PreferredPaperSize.Contains("x"))
                    {
                        // Une tentative de format custom
                        var dim = PreferredPaperSize.Split('x');
                        // PaperSize takes hundredths of an inch: 100 mm is 3.937 in, giving 394,
                        // and 150 mm gives 591.
                        var cx = Convert.ToInt32(XUnit.FromMillimeter(Convert.ToDouble(dim[0].Trim())).Inch * 100d);
                        var cy = Convert.ToInt32(XUnit.FromMillimeter(Convert.ToDouble(dim[1].Trim())).Inch * 100d);
                        return new PaperSize("Custom", cx, cy) { RawKind = (int)PaperKind.Custom };
                    }
                }
                catch { }
            }

            return null;
        }

        /// <summary>
        /// Rendu d'une étiquette
        /// </summary>
        /// <param name="Graph"></param>
        /// <param name="etqData"></param>
        /// <param name="DesignMode"></param>
        /// <param name="X">Position X en inch</param>
        /// <param name="Y">Position Y en inch</param>
        public void Render(XGraphics Graph, double X, double Y, EtiquetteData etqData, bool DesignMode, ref Dictionary<string, Image> ImageBuffer)
        {
            // Sorting is done lazily here, so fields draw in Order sequence and later fields are
            // drawn over earlier ones.
            if (_ToReorder)
            {
                ReOrderFields();
            }

            // Saving and restoring the graphics state keeps the scale transform from carrying over
            // to the next label on the page, even when a field throws.
            var baseState = Graph.Save();

            try
            {
                // Correction de l'aération de l'étiquette pour l'impression
                if (_ScaleFactor != 0)
                {
                    // A factor of 5 scales by 0.95. The scale is applied before each field
                    // translates by X and Y, so the label's position on the page is scaled along
                    // with its content.
                    Graph.ScaleTransform(1 - _ScaleFactor / 100d);
                }

                foreach (EtiquetteField field in _Fields)
                {
                    // A FieldUID that starts with '{' names a data field; anything else, including
                    // an empty FieldUID, is drawn as literal text.
                    if (field.FieldUID.Length > 0 && field.FieldUID[0] == '{')
                    {
                        // Champ dynamique normal
                        object value;
                        // This special field prints the label's sequence number instead of a data
                        // column.
                        if (field.FieldUID == "{NUMERO_ETIQUETTE}")
                        {
                            // "Champ" spécial : le numéro d'édition de chaque étiquette
                            value = etqData.NumeroEtiquette.ToString();
                        }
                        else
                        {
                            // Looks up the value by field ID without throwing, so a field missing
                            // from the data map draws an empty string.
                            value = etqData.GetData(field.ID, false);
                        }
                        // QR mode is chosen per field by its text transformation; the value is
                        // then encoded instead of written as text.
                        field.Render(Graph, X, Y, value, DesignMode, ref ImageBuffer, field.TextTransformation == TextTransformations.qrcode);
                    }
                    else
                    {
                        // Champ statique
                        field.Render(Graph, X, Y, field.FieldUID, DesignMode, ref ImageBuffer, field.TextTransformation == TextTransformations.qrcode);
                    }
                }
            }
            finally
            {
                Graph.Restore(baseState);
            }
        }

        /// <summary>
        /// Ends any previous render first, so brushes from an earlier pass are cleared for fields
        /// whose colours are now transparent. Without a BeginRender call, fields draw no
        /// background, text or frame.
        /// </summary>
        public void BeginRender()
        {
            EndRender();

            foreach (var oField in _Fields)
            {
                oField.BeginRender();
            }
        }

        public void EndRender()
        {
            foreach (var oField in _Fields)
            {
                oField.EndRender();
            }
        }
    }

    /// <summary>
    /// One drawable element of a label. Its geometry (Bounds, in millimetres) and its styling come
    /// from DesignableField. BeginRender turns the colours into PdfSharp brushes and a pen, and
    /// Render places, rotates and draws the value.
    /// </summary>
    [Serializable]
    public class EtiquetteField : DesignableField
    {
        /// <summary>
        /// Drawing order within a label: lower values are drawn first and so lie underneath.
        /// </summary>
        public int Order;

        /// <summary>
        /// Drawing objects built by BeginRender and cleared by EndRender.
        /// </summary>
        [NonClone]
        protected XBrush BrushBack;
        [NonClone]
        protected XBrush BrushFore;
        [NonClone]
        protected XBrush BrushShadow;
        [NonClone]
        protected XPen PenFrame;
        [NonClone]
        protected XStringFormat TxtAlignement;

        public EtiquetteField()
        {

        }

        /// <summary>
        /// Comparison for List.Sort: ascending by Order, with 0 for equal orders. Comparing with
        /// &gt; and &lt; rather than subtracting avoids integer overflow at extreme values.
        /// </summary>
        public static int OrderSorter(EtiquetteField entry1, EtiquetteField entry2)
        {
            if (entry1.Order > entry2.Order)
                return 1;
            if (entry1.Order < entry2.Order)
                return -1;

            return 0;
        }

        /// <summary>
        /// CorrFactor turns FrameWidth into a pen width in tenths. For example, a FrameWidth of 5
        /// gives a 0.5 pen, and the gradient rectangle grows by 0.5 on each side.
        /// </summary>
        public void BeginRender()
        {
            float CorrFactor = FrameWidth / 10f;
            XRect RectBgd = new XRect(0 - CorrFactor, 0 - CorrFactor, Bounds.Width + CorrFactor * 2, Bounds.Height + CorrFactor * 2);

            // A brush is created only when at least one of the two colours is not transparent.
            // Equal colours give a solid brush; different colours give a linear gradient in the
            // configured direction.
            if (BackColor1 != XColors.Transparent || BackColor2 != XColors.Transparent)
            {
                if (BackColor1 == BackColor2)
                {
                    BrushBack = new XSolidBrush(BackColor1);
                }
                else
                {
                    BrushBack = new XLinearGradientBrush(RectBgd, BackColor1, BackColor2, BackColorDegradeMode);
                }
            }

            if (ForeColor1 != XColors.Transparent || ForeColor2 != XColors.Transparent)
            {
                if (ForeColor1 == ForeColor2)
                {
                    BrushFore = new XSolidBrush(ForeColor1);
                }
                else
                {
                    BrushFore = new XLinearGradientBrush(RectBgd, ForeColor1, ForeColor2, ForeColorDegradeMode);
                }
            }

            // The frame uses only FrameColor1. FrameColor2 only helps decide whether a pen is
            // created at all.
            if (FrameColor1 != XColors.Transparent || FrameColor2 != XColors.Transparent)
            {
                PenFrame = new XPen(FrameColor1, CorrFactor);
            }
            else
            {
                PenFrame = null;
            }

            BrushShadow = new XLinearGradientBrush(RectBgd, XColors.White, XColors.Black, XLinearGradientMode.Vertical);

            // Carries the field's horizontal and vertical alignment to the text-drawing calls.
            TxtAlignement = new XStringFormat();
            TxtAlignement.Alignment = Alignment;
            TxtAlignement.LineAlignment = LineAlignment;

        }

        /// <summary>
        /// Drops the drawing objects. Until BeginRender runs again, Render draws no background,
        /// text or frame for this field.
        /// </summary>
        public void EndRender()
        {
            BrushBack = null;
            BrushFore = null;
            PenFrame = null;
            TxtAlignement = null;
        }

        /// <summary>
        /// Conversion de millimètres en unités de la page courante
        /// </summary>
        /// <param name="Graphics">Page courante</param>
        /// <param name="Value">Valeur en millimètres</param>
        public double ConvertMM2ToGraphicsUnit(XGraphics Graphics, double Value)
        {
            // Example: 10 mm on a page measured in points becomes about 28.35.
            XUnit oRet = XUnit.FromMillimeter(Value);
            oRet.ConvertType(Graphics.PageUnit);

            return oRet.Value;
        }

        /// <summary>
        /// Rendu d'un champ dynamique pour une étiquette donnée
        /// </summary>
        /// <param name="Graph"></param>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <param name="Value"></param>
        /// <param name="isQrCode"></param>
        public void Render(XGraphics Graph, double X, double Y, object Value, bool DesignMode, ref Dictionary<string, Image> ImageBuffer, bool isQrCode)
        {
            // The state is saved so that the translation and rotation below apply only to this
            // field.
            var baseState = Graph.Save();

            try
            {
                // Positionnement du système de coordonnées sur le centre de l'objet pour la ratation
                Graph.TranslateTransform(
                    X + ConvertMM2ToGraphicsUnit(Graph, Bounds.X + (Bounds.Width / 2)),
                    Y + ConvertMM2ToGraphicsUnit(Graph, Bounds.Y + (Bounds.Height / 2)));

                // Rotation du système de coordonnées
                Graph.RotateTransform(Orientation);

                // Rectangle à l'échelle de la page, depuis le centre de l'étiquette
                var rect = new XRect(
                    ConvertMM2ToGraphicsUnit(Graph, -Bounds.Width / 2),
                    ConvertMM2ToGraphicsUnit(Graph, -Bounds.Height / 2),
                    ConvertMM2ToGraphicsUnit(Graph, Bounds.Width),
                    ConvertMM2ToGraphicsUnit(Graph, Bounds.Height));

                // Drawing order is background, then image or text, then frame, then design guides,
                // each over the previous one. The rectangle is centred on the origin, so the
                // rotation pivots about the field's centre.
                if (BrushBack != null)
                {
                    Graph.DrawRectangle(BrushBack, rect);
                }

                // A null value draws only the background, frame and guides.
                if (Value != null)
                {
                    // An Image value is drawn as a picture whatever the QR setting. Only a
                    // non-image value is encoded as a QR code.
                    var oImg = Value as Image;

                    if (isQrCode && oImg == null)
                    {
                        // Génération du qrcode sous forme d'Image
                        oImg = Zen.Barcode.BarcodeDrawFactory.CodeQr.Draw(Value.ToString(), Convert.ToInt32(this.Bounds.Width));
                    }

                    if (oImg != null)
                    {
                        //Impression d'une image
                        try
                        {
                            SizeF imageSize = oImg.Size;
                            // StringSQL.ImgScale scales the image to the field rectangle. The
                            // field alignment then places it, and any value other than Near or Far
                            // centres it. Example: a 20-wide result in a 50-wide rectangle gives
                            // xPos = rect.X + 15 when centred.
                            var reSize = StringSQL.ImgScale(imageSize, rect.Size.ToSizeF());
                            double xPos, yPos;

                            // Alignement sur X
                            switch (Alignment)
                            {
                                case XStringAlignment.Near:
                                    xPos = rect.Left;
                                    break;

                                case XStringAlignment.Far:
                                    xPos = rect.Right - reSize.Width;
                                    break;

                                default:
                                    // XStringAlignment.Center:
                                    xPos = rect.X + (rect.Width - reSize.Width) / 2;
                                    break;
                            }

                            // Alignement sur Y
                            switch (LineAlignment)
                            {
                                case XLineAlignment.Near:
                                    yPos = rect.Y;
                                    break;

                                case XLineAlignment.Far:
                                    yPos = rect.Bottom - reSize.Height;
                                    break;

                                default:
                                    // XLineAlignment.Center:
                                    yPos = rect.Y + (rect.Height - reSize.Height) / 2;
                                    break;
                            }

                            // Existe-t-il déjà une image identique ?
                            var bufferKey = "";
                            // The buffer maps temporary file paths to images already written. An
                            // entry is reused when its image Equals this one, so the same image is
                            // not written again.
                            foreach (var oRow in ImageBuffer)
                            {
                                if (oRow.Value.Equals(oImg))
                                {
                                    bufferKey = oRow.Key;
                                    break;
                                }
                            }

                            XImage xi = null;
                            // An empty key means no match was found. A matching path is loaded
                            // again from disk.
                            if (bufferKey != "")
                            {
                                // Image dispo en cache
                                xi = XImage.FromFile(bufferKey);
                            }
                            else
                            {
                                // Sauvegarge de l'Image en temporaire, en cache et chargement dans le champ
                                var fileNameTmp = Path.GetTempFileName();
                                // GetTempFileName creates the file, the image is saved over it,
                                // and the path is recorded. The file stays on disk for the caller,
                                // which owns ImageBuffer.
                                oImg.Save(fileNameTmp);
                                ImageBuffer.Add(fileNameTmp, oImg);  // Ajout de l'Image au cache temporaire
                                xi = XImage.FromFile(fileNameTmp);
                            }
                            // Any failure while saving, loading or drawing the image is swallowed,
                            // and the field is left without its image.
                            Graph.DrawImage(xi, new XRect(xPos, yPos, reSize.Width, reSize.Height));
                        }
                        catch { }
                    }
                    else
                    {
                        // Impression d'une chaine de caractère
                        var Txt = Value as string;

                        // Non-string values such as numbers or dates are converted with
                        // Convert.ToString, so their formatting follows the current culture.
                        if (Txt == null)
                            Txt = Convert.ToString(Value);

                        // Text is drawn only when BeginRender produced a fore brush, that is, when
                        // a fore colour is not transparent.
                        if (BrushFore != null)
                        {
                            // Effet d'ombre
                            if (Txt.Length > 0 && TxtShadow)
                            {
                                // The shadow is the same text in grey, offset 0.1 mm right and
                                // down, and drawn first so the real text covers it. With
                                // AutoCesure both passes use Autoshrink, so they shrink alike and
                                // stay aligned.
                                AdvancedGfxDrawString.DrawText(Graph, Txt,
                                    new XRect(rect.X + ConvertMM2ToGraphicsUnit(Graph, 0.1f),
                                              rect.Y + ConvertMM2ToGraphicsUnit(Graph, 0.1f),
                                              rect.Width, rect.Height),
                                    Font, new XSolidBrush(XColor.FromArgb(130, 130, 130)), TxtAlignement, AutoCesure ? DrawTextOptions.Autoshrink : DrawTextOptions.None);
                            }

                            // Texte lui-même
                            AdvancedGfxDrawString.DrawText(Graph, Txt, rect, Font, BrushFore, TxtAlignement, AutoCesure ? DrawTextOptions.Autoshrink : DrawTextOptions.None);
                        }
                    }
                }

                // Cadre en premier plan
                // Sur cet objet on peut être en epaisseur 0 donc il faut le rendre visible
                if (PenFrame != null && FrameWidth > 0)
                {
                    // Drawn after the content so the frame stays on top.
                    Graph.DrawRectangle(PenFrame, rect.X, rect.Y, rect.Width, rect.Height);
                }

                // Design mode adds a dotted grey outline and the field name in 3-point Arial, so
                // fields that are empty or transparent can still be seen.
                if (DesignMode)
                {
                    // Cadre virtuel autour de l'objet (pointillé gris fin)
                    var guide = new XPen(XColors.Gray, 0.1f);
                    guide.DashStyle = XDashStyle.Dot;
                    Graph.DrawRectangle(guide, rect.X, rect.Y, rect.Width, rect.Height);

                    // Mode de conception, impression du nom de variable en filigrane
                    var fnt = new XFont("arial", 3);

                    XBrush fntBrush = new XSolidBrush(XColors.Gray);

                    AdvancedGfxDrawString.DrawText(Graph, Name, rect, fnt, fntBrush, null, DrawTextOptions.None);
                }

            }
            finally
            {
                Graph.Restore(baseState);
            }
        }
    }

    /// <summary>
    /// One exportable label format: a Libelle, numeric settings and the full Etiquettes definition
    /// in Format, serialised through SerializableXml.
    /// </summary>
    public class EtiquetteExportFormat : SerializableXml<EtiquetteExportFormat>
    {
        public string Libelle = "";
        public double Reduction;
        public double DebutEdition;
        public double Decalage;
        public int TypeEtiquette;

        public Etiquettes Format;

        public EtiquetteExportFormat()
        {
        }
    }

    /// <summary>
    /// Export container: XML sees the Etiquettes array, while code works with Liste.
    /// </summary>
    public class EtiquettesExportFormat : SerializableXml<EtiquettesExportFormat>
    {
        /// <summary>
        /// The getter copies the list; the setter replaces its contents.
        /// </summary>
        public EtiquetteExportFormat[] Etiquettes
        {
            get { return Liste.ToArray(); }
            set
            {
                Liste.Clear();
                Liste.AddRange(value);
            }
        }

        /// <summary>
        /// Pas sérialisable directement mais charge/ décharge le tableau sous forme de Etiquettes[]
        /// Permet une gestion plus aisée dans le code
        /// </summary>
        [XmlIgnore, NonSerialized]
        public List<EtiquetteExportFormat> Liste = new List<EtiquetteExportFormat>();
    }

    /// <summary>
    /// Group of three layouts, Normal, Solde and Solde2, stored as one XML document. Each batch
    /// operation below applies only to those of the three that are not null.
    /// </summary>
    [Serializable()]
    public class Etiquettes : SerializableXml<Etiquettes>
    {
        public string Libelle = "";
        public Etiquette Normal = new Etiquette();
        public Etiquette Solde = new Etiquette();
        public Etiquette Solde2 = new Etiquette();

        public Etiquettes()
        {
        }

        public void Compact()
        {
            if (Normal != null)
            {
                Normal.Compact();
            }

            if (Solde != null)
            {
                Solde.Compact();
            }

            if (Solde2 != null)
            {
                Solde2.Compact();
            }
        }
        /// <summary>
        /// Mise à jour des indices des champs des étiquettes, après compactage
        /// </summary>
        public void Reindex()
        {
            if (Normal != null)
            {
                Normal.ReIndex();
            }

            if (Solde != null)
            {
                Solde.ReIndex();
            }

            if (Solde2 != null)
            {
                Solde2.ReIndex();
            }
        }

        /// <summary>
        /// Appliquer les corrections apportées par l'administrateur de l'application pour le client courant
        /// </summary>
        /// <param name="Decalage"></param>
        /// <param name="Position"></param>
        /// <param name="Factor"></param>
        public void ApplyCorrections(string preferredPrinter, string preferredPaper, double Decalage, double Position, double Factor)
        {
            // The same printer, paper and offsets are applied to every layout, and each layout's
            // margins shift in place.
            if (Normal != null)
            {
                Normal.ApplyCorrections(preferredPrinter, preferredPaper, Decalage, Position, Factor);
            }
            if (Solde != null)
            {
                Solde.ApplyCorrections(preferredPrinter, preferredPaper, Decalage, Position, Factor);
            }
            if (Solde2 != null)
            {
                Solde2.ApplyCorrections(preferredPrinter, preferredPaper, Decalage, Position, Factor);
            }
        }

        /// <summary>
        /// Builds the select list for seven columns, in the order CreateFromSQLResult reads them by
        /// position, so changing one means changing the other. With alias "e" it gives "e.libelle,
        /// e.xml_def, e.reduction, e.debut_edition, e.decalage, e.defaultprinter, e.defaultpaper".
        /// </summary>
        public static string SqlFields(string alias)
        {
            var requete = new StringBuilder();
            requete.Append(alias);
            requete.Append(".libelle, ");
            requete.Append(alias);
            requete.Append(".xml_def, ");
            requete.Append(alias);
            requete.Append(".reduction, ");
            requete.Append(alias);
            requete.Append(".debut_edition, ");
            requete.Append(alias);
            requete.Append(".decalage, ");
            requete.Append(alias);
            requete.Append(".defaultprinter, ");
            requete.Append(alias);
            requete.Append(".defaultpaper");

            return requete.ToString();
        }

        /// <summary>
        /// Expects a reader positioned on a row selected with SqlFields. It returns null when the
        /// label column is null or when the XML in column 1 does not load. CompactForm also drops
        /// the background images.
        /// </summary>
        public static Etiquettes CreateFromSQLResult(IDataReader DataReader, bool CompactForm)
        {
            if (DataReader.GetString(0) == null)
            {
                return null;
            }

            var Etqs = LoadFromXML(Convert.ToString(DataReader.GetString(1)));
            if (Etqs == null)
            {
                return null;
            }

            Etqs.Libelle = DataReader.GetString(0);
            // Column mapping: 5 (defaultprinter) and 6 (defaultpaper) give the preferences. Column
            // 4 (decalage) is the label top offset, 3 (debut_edition) the sheet top offset, and 2
            // (reduction) the scale percentage.
            Etqs.ApplyCorrections(
                DataReader.GetString(5),
                DataReader.GetString(6),
                DataReader.GetDouble(4), 
                DataReader.GetDouble(3), 
                DataReader.GetDouble(2));

            if (CompactForm)
            {
                Etqs.Compact();
            }

            return Etqs;
        }
    }

    /// <summary>
    /// Données de remplissage d'une étiquette
    /// </summary>
    public class EtiquetteData
    {
        /// <summary>
        /// One data row, plus the map from field ID to that field's column index in the row.
        /// </summary>
        private object[] _Results;
        private Dictionary<int, int> _MappageID_NoColumn = null;
        /// <summary>
        /// Sequence number printed by the {NUMERO_ETIQUETTE} field.
        /// </summary>
        public int NumeroEtiquette;

        /// <summary>
        /// Nombre d'exemplaires à imprimer pour cette étiquette
        /// </summary>
        public readonly int Qty = 1;
        /// <summary>
        /// Retourne vrai si ces données sont les données de conception vides
        /// </summary>
        public bool IsNone
        {
            // Only the parameterless constructor leaves the map null, as None does.
            get { return _MappageID_NoColumn == null; }
        }
        /// <summary>
        /// Lecture d'un item de la ligne de données
        /// </summary>
        /// <param name="index">Index de type 'champ'</param>
        public object this[int index]
        {
            // Reads by raw row position, bypassing the field ID map.
            get { return _Results[index]; }
        }

        /// <summary>
        /// Shared empty instance: GetData on it returns "" for every ID, or throws when asked to.
        /// </summary>
        public static readonly EtiquetteData None = new EtiquetteData();
        public readonly string RuptureData;

        public EtiquetteData()
        { }

        /// <summary>
        /// Results is stored as given, not copied, and Qty replaces the default of 1.
        /// </summary>
        public EtiquetteData(Dictionary<int, int> map, object[] Results, string RuptureData, int Qty)
        {
            _MappageID_NoColumn = map;
            _Results = Results;
            this.Qty = Qty;
            this.RuptureData = RuptureData;
        }

        /// <summary>
        /// Lecture d'un item de la ligne de donnée depuis l'ID de la colonne choisie
        /// </summary>
        /// <param name="columnKey"></param>
        /// <param name="throwException"></param>
        /// <returns></returns>
        public object GetData(int columnKey, bool throwException = false)
        {
            // Example: with the map {3→0, 7→2} and Results ["A", 5, "B"], GetData(7) returns "B".
            // GetData(4) returns "", or throws KeyNotFoundException when throwException is true. A
            // mapped index past the end of Results throws either way.
            if (_MappageID_NoColumn != null && _MappageID_NoColumn.ContainsKey(columnKey))
            {
                return _Results[_MappageID_NoColumn[columnKey]];
            }

            if (throwException)
            {
                throw new KeyNotFoundException();
            }
            else
            {
                return "";
            }
        }
    }
}
