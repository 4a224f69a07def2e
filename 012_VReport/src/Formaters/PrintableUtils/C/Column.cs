/*
 * Column tree for a printable table. CSingleColumn stacks cells vertically: its width is the
 * widest cell and its line counts are summed. CMultiColumns places single columns side by side:
 * its width is their sum plus gaps and its line count is the largest. CreateFromColumnParameter
 * builds a single column for a plain report column, or a multi column with an optional Total and
 * one sub column per sorted detail key. AddOtherLine then appends further report columns as extra
 * rows of that multi column, inserting a header column at index 0 on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VReport.ReportDatas;
using VReport.Utilitaires;
using LoadResources;
using Filters;
using VReport.Configuration;

namespace VReport.Formaters.PrintableUtils.C
{
    public abstract class CColumn : IDisposable
    {
        public readonly CSchema Schema;

        public PrintableString Title = new PrintableString("");
        public readonly string MultiTitle = "";
        /// <summary>
        /// Set to the report column UID for single columns, or to the detail element UID for multi
        /// columns.
        /// </summary>
        public string DataUID;

        public CColumn(CSchema Schema, PrintableString Title, string MultiTitle)
        {
            this.Schema = Schema;
            this.Title = Title;
            this.MultiTitle = MultiTitle;
        }

        public CColumn(CSchema Schema, string Title, string MultiTitle)
        {
            this.Schema = Schema;
            this.Title = new PrintableString(Title);
            this.MultiTitle = MultiTitle;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Meaningful only after ComputeLayout has measured the cells.
        /// </summary>
        public abstract double Width { get; }

        public abstract void ComputeLayout(DataSet Set);
        public abstract void SpreadFreeSpace(double FreeSpace);

        public abstract double NbLines { get; }
        public abstract double MinHeightMultiply { get; }
        /// <summary>
        /// Ajoute une autre ligne à la première column.
        /// La version multiple sera déterminée si besoin.
        /// </summary>
        public static void AddOtherLine(CMultiColumns ColumnBase, PrintableConditionStyle Style, ColumnParameter PColumn)
        {
            // Only report columns split by a detail element can be added as extra lines.
            if (PColumn.DetailsElement == null)
                throw new ArgumentException(LoadPack.Translate("AddOtherLine ne prend pas en charge les colonnes simples !"), "PColumn");
            // If first column not defined, defined it
            if (ColumnBase.Columns[0].Cells.Count < 2)
            {
                ColumnBase.Title = new PrintableString(PColumn.DetailsElement.Title[ColumnBase.Schema.Set.RenderCulture]);

                CSingleColumn Headers = new CSingleColumn(ColumnBase.Schema, LoadPack.Translate(ColumnBase.Schema.Set.RenderCulture, "Donnée"), "");
                Headers.Cells.Add(new CCell(Headers, new PrintableConditionStyle(ColumnBase.Schema.Styles.InlineHeaders),
                    ColumnBase.Columns[0].Cells[0].ReportColumn.CompleteLocalizedTitle,
                    ColumnBase.Columns[0].Cells[0].ReportColumn, null));

                ColumnBase.Columns.Insert(0, Headers);
            }
            // Add Title
            ColumnBase.Columns[0].Cells.Add(new CCell(ColumnBase.Columns[0], new PrintableConditionStyle(ColumnBase.Schema.Styles.InlineHeaders),
                PColumn.CompleteLocalizedTitle,
                PColumn, null));
            // Add Total
            int JumNonDataCol = 1;
            // The total column is added once per group, and only when there is more than one key
            // and the column provides a total. It copies the report column of every earlier row in
            // the header column so its rows line up.
            if (!ColumnBase.HaveTotalColumn && PColumn.ExDataInfosSortedKeys.Count > 1 && PColumn.ProvideTotal)
            {
                CSingleColumn Total = new CSingleColumn(ColumnBase.Schema, LoadPack.Translate(ColumnBase.Schema.Set.RenderCulture, "Total"), "");
                // The new Total column gets one cell for each earlier header row, leaving out the
                // row just added, reusing that row's style and report column so earlier lines also
                // show totals. The current line's total is added just below.
                foreach (CCell C in ColumnBase.Columns[0].Cells.Take(ColumnBase.Columns[0].Cells.Count - 1))
                    Total.Cells.Add(new CCell(Total, C.CellStyle, null, C.ReportColumn, null));
                // Ajout des Totaux
                ColumnBase.Columns.Insert(1, Total);
                ColumnBase.HaveTotalColumn = true;
            }

            // Add Total Data
            if (ColumnBase.HaveTotalColumn)
            {
                ColumnBase.Columns[JumNonDataCol].Cells.Add(new CCell(ColumnBase.Columns[JumNonDataCol], Style, null, PColumn, null));
                JumNonDataCol++;
            }

            // Add Logical Column Element
            for (int IdxData = JumNonDataCol; IdxData < ColumnBase.Columns.Count; IdxData++)
            { 
                CSingleColumn Column = ColumnBase.Columns[IdxData];
                Column.Cells.Add(new CCell(Column, Style, null, PColumn, PColumn.ExDataInfos[Column.Cells[Column.Cells.Count - 1].DetailInfo.MergeKey]));
            }
        }

        /// <summary>
        /// Création d'une colonne à partir d'une colonne du layout indexé par un DataElement quelconque.
        /// </summary>
        /// <param name="PColumn">Colonne du layout non indexée par un DataElement.</param>
        public static CColumn CreateFromColumnParameter(CSchema Schema, PrintableConditionStyle Style, ColumnParameter PColumn)
        {
            if (PColumn.DetailsElement == null)
            {
                CSingleColumn R = new CSingleColumn(Schema, PColumn.CompleteLocalizedTitle, PColumn.Header[PColumn.RenderCulture]);
                CCell Cell = new CCell(R, Style, null, PColumn, null);
                R.Cells.Add(Cell);
                R.DataUID = PColumn.UID;
                return R;
            }
            else
            {
                CMultiColumns CMulti = new CMultiColumns(Schema,
                    LoadPack.StringLangFormat(PColumn.RenderCulture, "{0} par {1}", 
                        PColumn.CompleteLocalizedTitle,
                        PColumn.DetailsElement.Title[Schema.Set.RenderCulture]),
                    PColumn.Header[Schema.Set.RenderCulture]);
                CMulti.DataUID = PColumn.DetailsElement.UID;
                if (!CMulti.HaveTotalColumn)
                    if (PColumn.ExDataInfosSortedKeys.Count != 1 && PColumn.ProvideTotal)
                    {
                        // Ajout de la colonne Total.
                        CSingleColumn Simple = new CSingleColumn(Schema, LoadPack.Translate(Schema.Set.RenderCulture, "Total"), "");
                        CCell Cell = new CCell(Simple, Style, null, PColumn, null);
                        Simple.Cells.Add(Cell);
                        // Ajout des Totaux
                        CMulti.Columns.Insert(0, Simple);
                        CMulti.HaveTotalColumn = true;
                    }
                foreach (object O in PColumn.ExDataInfosSortedKeys)
                {
                    // One sub column per detail key, in sorted key order, titled by the detail
                    // element's formatting of the key.
                    CSingleColumn Simple = new CSingleColumn(Schema, PColumn.DetailsElement.Format(O), "");
                    CCell Cell = new CCell(Simple, Style, null, PColumn, PColumn.ExDataInfos[O]);
                    Simple.Cells.Add(Cell);
                    CMulti.Columns.Add(Simple);
                }
                return CMulti;
            }
        }
    }

    public class CMultiColumns : CColumn
    {
        public readonly List<CSingleColumn> Columns = new List<CSingleColumn>();
        public bool HaveTotalColumn;

        public CMultiColumns(CSchema Schema, PrintableString Title, string MultiTitle) : base(Schema, Title, MultiTitle)
        {
        }

        public CMultiColumns(CSchema Schema, string Title, string MultiTitle) : base(Schema, Title, MultiTitle)
        {
        }

        /// <summary>
        /// Same gap rule as CSchema.Width: sub columns plus one HConvSpace between each pair.
        /// </summary>
        public override double Width
        {
            get
            {
                double W = -Schema.Styles.HConvSpace;
                foreach (CSingleColumn Item in this.Columns)
                    W += Item.Width + Schema.Styles.HConvSpace;
                return W;
            }
        }

        public override double NbLines
        {
            get
            {
                double LotsOfLines = 0;
                foreach (CSingleColumn Item in this.Columns)
                {
                    double NbLn = Item.NbLines;
                    if (NbLn > LotsOfLines)
                        LotsOfLines = NbLn;
                }
                return LotsOfLines;
            }
        }

        public override double MinHeightMultiply
        {
            get
            {
                double LotsOfMultiply = 0;
                foreach (CSingleColumn Item in this.Columns)
                {
                    double NbLn = Item.MinHeightMultiply;
                    if (NbLn > LotsOfMultiply)
                        LotsOfMultiply = NbLn;
                }
                return LotsOfMultiply;
            }
        }

        public override void ComputeLayout(DataSet Set)
        {
            foreach (CSingleColumn Item in Columns)
            {
                Item.ComputeLayout(Set);
            }
        }

        /// <summary>
        /// Shares the free space equally among sub columns by raising each first cell's floor; 30
        /// points over 3 columns adds 10 to each. Returning early on no columns avoids dividing by
        /// zero.
        /// </summary>
        public override void SpreadFreeSpace(double FreeSpace)
        {
            if (this.Columns.Count == 0) return;
            double IEC = FreeSpace / this.Columns.Count;
            foreach (CSingleColumn SC in this.Columns)
            {
                SC.Cells[0].MinWidth = SC.Cells[0].Width + IEC;
            }
        }
    }

    /// <summary>
    /// Reference column: its single cell has neither text nor report column, so ComputeLayout sizes
    /// it from the data set's biggest reference value plus HLLSpace as Decay.
    /// </summary>
    public class CRefColumn : CSingleColumn
    {
        public CRefColumn(CSchema Schema)
            : base(Schema, new PrintableString(Schema.Set.Report.RefTitle[Schema.Set.RenderCulture]), "")
        {
            CCell UICell = new CCell(this, this.Schema.Styles.GetStyleForColumn(null), null, null, null);
            UICell.Decay = this.Schema.Styles.HLLSpace;
            this.Cells.Add(UICell);
        }
    }

    /// <summary>
    /// Column of vertically stacked cells; extra lines from AddOtherLine become extra cells.
    /// </summary>
    public class CSingleColumn : CColumn
    {
        public readonly List<CCell> Cells = new List<CCell>();

        public CSingleColumn(CSchema Schema, PrintableString Title, string MultiTitle) : base(Schema, Title, MultiTitle)
        {
        }

        public CSingleColumn(CSchema Schema, string Title, string MultiTitle) : base(Schema, Title, MultiTitle)
        {
        }

        public CSingleColumn(CSchema Schema, PrintableConditionStyle Style, ColumnParameter ReportColumn)
            : base(Schema, new PrintableString(ReportColumn.CompleteLocalizedTitle), ReportColumn.Header[ReportColumn.RenderCulture])
        {
            Cells.Add(new CCell(this, Style, null, ReportColumn, null));
        }

        public CSingleColumn(CSchema Schema, PrintableConditionStyle Style, ColumnParameter ReportColumn,
            ColumnParameter.ExtendedInfo ReportInfos)
            : base(Schema, new PrintableString(ReportColumn.CompleteLocalizedTitle), ReportColumn.Header[ReportColumn.RenderCulture])
        {
            Cells.Add(new CCell(this, Style, null, ReportColumn, ReportInfos));
        }

        /// <summary>
        /// Stacked cells share one width, so the column is as wide as its widest cell; 0 when
        /// empty.
        /// </summary>
        public override double Width
        {
            get
            {
                double LotsOfWidth = 0;
                foreach (CCell Item in this.Cells)
                {
                    if (Item.Width > LotsOfWidth)
                        LotsOfWidth = Item.Width;
                }
                return LotsOfWidth;
            }
        }

        /// <summary>
        /// Stacked cells add up, so two one-line cells give 2 lines.
        /// </summary>
        public override double NbLines
        {
            get
            {
                double LotsOfLines = 0;
                foreach (CCell Item in this.Cells)
                {
                    LotsOfLines += Item.NbLines;
                }
                return LotsOfLines;
            }
        }

        public override double MinHeightMultiply
        {
            get
            {
                double LotsOfMultiply = 0;
                foreach (CCell Item in this.Cells)
                {
                    LotsOfMultiply += Item.MinHeightMultiply;
                }
                return LotsOfMultiply;
            }
        }

        /// <summary>
        /// Only the first cell's floor is raised. Because the column width is the widest cell, this
        /// is enough to widen the whole column on the next ComputeLayout, and Cells must not be
        /// empty.
        /// </summary>
        public override void SpreadFreeSpace(double FreeSpace)
        {
            this.Cells[0].MinWidth = this.Cells[0].Width + FreeSpace;
        }

        public override void ComputeLayout(DataSet Set)
        {
            foreach (CCell Item in Cells)
            {
                Item.ComputeLayout(Set);
            }
        }
    }
}
