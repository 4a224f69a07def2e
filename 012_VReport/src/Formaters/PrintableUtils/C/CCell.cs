/*
 * A cell is one measured slot of a printable table column. It holds either a fixed text or a
 * reference to a report column, optionally narrowed to one detail key. It records the width, line
 * count and height multiplier the layout needs. The constructor chooses image, icon or text from
 * the report column. ComputeLayout, reached through the parent column and CSchema, measures the
 * width with the schema's renderer and styles. Column SpreadFreeSpace methods only raise MinWidth,
 * which takes effect as a floor the next time ComputeLayout runs.
 */
using System;
using Filters;
using VReport.ReportDatas;
using VReport.Configuration;
using PdfSharp.Drawing;

namespace VReport.Formaters.PrintableUtils.C
{
    public class CCell
    {
        /// <summary>
        /// Set only when a report column is given; a cell without one keeps the default Text.
        /// </summary>
        public enum TypeCell
        {
            Text = 0,
            Img = 1,
            Icon = 2
        }

        public readonly CSingleColumn BaseColumn;
        public readonly PrintableConditionStyle CellStyle;

        public readonly ColumnParameter ReportColumn;
        public readonly ColumnParameter.ExtendedInfo DetailInfo;

        /// <summary>
        /// Extra width added only in the branch for cells with neither text nor report column;
        /// CRefColumn sets it to HLLSpace.
        /// </summary>
        public double Decay;
        public string Text;
        public double Width;
        /// <summary>
        /// Each cell counts as one line by default; CSingleColumn adds these up because its cells
        /// are stacked.
        /// </summary>
        public double NbLines = 1;
        public double MinHeightMultiply = 1; // Cas des cellules image, pour les faire apparaître
        /// <summary>
        /// Floor applied at the end of ComputeLayout after padding; raised by the columns'
        /// SpreadFreeSpace.
        /// </summary>
        public double MinWidth;
        public TypeCell DataType;

        /// <summary>
        /// Returns the wider of the two measured strings, so a cell is as wide as its header or its
        /// typical value, whichever is larger.
        /// </summary>
        private double SizeMaxOf(XGraphics Renderer, string T1, XFont FontStyle1, string T2, XFont FontStyle2)
        {
            double W1 = Renderer.MeasureString(T1, FontStyle1).Width;
            double W2 = Renderer.MeasureString(T2, FontStyle2).Width;
            if (W1 > W2)
                return W1;
            return W2;
        }

        /// <summary>
        /// Cells with fixed Text never count as EAN. With a report column, its own transformation
        /// decides. Otherwise, any visible level or detail definition of the data set using EAN13
        /// makes it true.
        /// </summary>
        public bool IsEAN()
        {
            if (Text == null)
            {
                if (ReportColumn != null)
                    return ReportColumn.TextTransformation == Constantes.TextTransformations.EAN13;
                else
                {
                    foreach(LevelParameter LP in BaseColumn.Schema.Set._LevelsDef)
                        if (LP.Visible)
                            if (LP.TextTransformation == Constantes.TextTransformations.EAN13)
                                return true;
                    foreach(DetailParameter LP in BaseColumn.Schema.Set._DetailsDef)
                        if (LP.Visible)
                            if (LP.TextTransformation == Constantes.TextTransformations.EAN13)
                                return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Branches are tried in order: fixed text, no report column, image, icon, plain report
        /// column, then detail column. Each branch sets Width from scratch before the EAN widening,
        /// padding and MinWidth floor are applied.
        /// </summary>
        public void ComputeLayout(DataSet Set)
        {
            // Calcul de la croissance.
            PrintableFormaterStyles Styles = this.BaseColumn.Schema.Styles;
            XGraphics Ren = this.BaseColumn.Schema.Renderer;
            // The base font for values comes from the collection entry named by Styles.BigMama.
            XFont Smallest = Styles.FontCollection.Get(Styles.BigMama);

            // Lignes Titre générique.
            if (Text != null)
                Width = Ren.MeasureString(Text, Smallest).Width;
            // Colonnes simples
            else if (ReportColumn == null)
            {
                // The width covers both the header text and the average tag of the data set's
                // biggest reference value, plus Decay.
                Width = SizeMaxOf(Ren,
                    BaseColumn.Title.Text, Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font,
                    Set.BiggestReferenceValue.StringAverageTag, Smallest)
                    + Decay;
            }
            // Colonnes simples indexées
            else if (DataType == TypeCell.Img)
            {
                // A FixedSizeTo text sets the width as a sample string. Otherwise PhotoHeight in
                // millimetres is used as the width in points, so 20 mm gives about 56.7 pt.
                if (ReportColumn.FixedSizeTo != null)
                {
                    string xStr = ReportColumn.FixedSizeTo;
                    Width = SizeMaxOf(Ren,
                        BaseColumn.Title.Text, Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font,
                        xStr, Smallest);
                }
                else
                {
                    Width = XUnit.FromMillimeter(ReportColumn.PhotoHeight).Point;
                }

                // Number of text lines an image this wide needs if drawn square; for example 56.7
                // pt over a 14 pt font height gives about 4.05.
                MinHeightMultiply = Width / Smallest.GetHeight();
            }
            else if (DataType == TypeCell.Icon)
            {
                // Icons take a fixed 16 points before padding.
                Width = 16;
            }
            else if (DetailInfo == null)
            {
                string X;
                if (ReportColumn.FixedSizeTo != null)
                    X = ReportColumn.FixedSizeTo;
                else
                    X = ReportColumn.BiggestValue.StringAverageTag;
                Width = SizeMaxOf(Ren,
                    this.BaseColumn.Title.Text, Styles.GetFont(Styles.ColumnHeaders.FontModifier).Font,
                    X, Smallest);
            }
            else if (DetailInfo.BiggestValue != null)
            { // To stats, no biggest value.
                Width = SizeMaxOf(Ren,
                    ReportColumn.DetailsElement.Format(DetailInfo.MergeKey).Text, Styles.GetFont(Styles.SubColumnHeaders.FontModifier).Font,
                    DetailInfo.BiggestValue.StringAverageTag, Smallest);
            }

            // Adaptation EAN
            if (IsEAN())
            {
                // Measures a fixed sample string in the barcode font at three times the base size,
                // bold, and widens the cell if the barcode would not fit.
                double EANWidth = Ren.MeasureString("#!001060-aaaabg!",
                    this.BaseColumn.Schema.Styles.FontCollection.Get("EanBwrP36Tt", Smallest.Size * 3, System.Drawing.FontStyle.Bold)).Width;
                if (EANWidth > Width)
                    Width = EANWidth;
            }

            // On ajoute les Espaces pour les blancs entre les colonnes et sur chaque côté.
            Width += this.BaseColumn.Schema.Styles.HConvSpace * 4;

            if (Width < MinWidth)
                Width = MinWidth;
        }

        /// <summary>
        /// Création d'une cellule d'un type quelconque
        /// </summary>
        /// <param name="Parent">Colonne parente</param>
        /// <param name="Style">Style graphique du titre</param>
        /// <param name="FixedTxt">Texte du titre</param>
        /// <param name="ReportColumn">Colonne du rapport s'il s'agit d'une colonne indexée</param>
        /// <param name="DetailInfo">Information sur la colonne du rapport s'il s'agit d'une colonne indexée transverse</param>
        public CCell(CSingleColumn Parent, PrintableConditionStyle Style, string FixedTxt, ColumnParameter ReportColumn, ColumnParameter.ExtendedInfo DetailInfo)
        {
            this.Text = FixedTxt;
            this.BaseColumn = Parent;
            this.ReportColumn = ReportColumn;
            this.DetailInfo = DetailInfo;
            this.CellStyle = Style;
            // A cell built without a report column keeps DataType at Text.
            if (ReportColumn != null)
            {
                if (ReportColumn.Type == Constantes.ElementFieldType.RefPhoto 
                    || ReportColumn.Type == Constantes.ElementFieldType.Image)
                {
                    DataType = TypeCell.Img;
                }
                else if (ReportColumn.Iconized())
                {
                    DataType = TypeCell.Icon;
                }
                else
                {
                    DataType = TypeCell.Text;
                }
            }
        }
    }
}
