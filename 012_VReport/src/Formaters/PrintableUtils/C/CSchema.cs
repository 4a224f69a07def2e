/*
 * Holds the top-level columns of a printable table together with the renderer, styles and data set
 * they share; cells reach these through BaseColumn.Schema. Width, NbLines and MinHeightMultiply
 * aggregate the columns, and ComputeLayout passes the layout pass down to every column, which must
 * run before Width is meaningful.
 */
using System.Collections.Generic;
using PdfSharp.Drawing;
using VReport.ReportDatas;

namespace VReport.Formaters.PrintableUtils.C
{
    public class CSchema
    {
        public readonly List<CColumn> Columns = new List<CColumn>();
        public readonly PrintableFormaterStyles Styles;
        public XGraphics Renderer;
        public DataSet Set;

        public CSchema(PrintableFormaterStyles Styles, XGraphics gfx, DataSet Set)
        {
            Renderer = gfx;
            this.Styles = Styles;
            this.Set = Set;
        }

        public double Width
        {
            get
            {
                // Starts at minus one gap so n columns get n-1 gaps: widths 50 and 30 with
                // HConvSpace 4 give -4 + 54 + 34 = 84. With no columns the result is -HConvSpace.
                double W = -Styles.HConvSpace;
                foreach (CColumn CC in Columns)
                    W += CC.Width + Styles.HConvSpace;
                return W;
            }
        }

        public double NbLines
        {
            get
            {
                // Columns sit side by side, so the table needs as many lines as its tallest
                // column; 0 when there are no columns.
                double LotsOfLines = 0;
                foreach (CColumn Item in Columns)
                {
                    double NbLn = Item.NbLines;
                    if (NbLn > LotsOfLines)
                        LotsOfLines = NbLn;
                }
                return LotsOfLines;
            }
        }

        public double MinHeightMultiply
        {
            get
            {
                double LotsOfMultiply = 0;
                foreach (CColumn Item in Columns)
                {
                    double NbLn = Item.MinHeightMultiply;
                    if (NbLn > LotsOfMultiply)
                        LotsOfMultiply = NbLn;
                }
                return LotsOfMultiply;
            }
        }

        public bool ContainMultiColumns
        {
            get
            {
                foreach (CColumn CC in this.Columns)
                    if (CC is CMultiColumns)
                        return true;
                return false;
            }
        }

        public void ComputeLayout(DataSet Set)
        {
            foreach(CColumn Item in Columns)
                Item.ComputeLayout(Set);
        }
    }
}
