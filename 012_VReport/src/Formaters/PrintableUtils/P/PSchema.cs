/*
 * Lays out and draws report lines on a PDF page with PdfSharp, from a CSchema that computes column
 * widths and cell layout. The PSchema constructor runs that layout, then builds one PColumn per
 * base column at increasing X positions separated by HConvSpace; a PMultiColumns holds
 * PSingleColumns, which hold PCells. RenderDataLine measures one data line and, when not
 * simulating, draws its separator or alternate background and then the cells. Heights add up for
 * cells stacked in a single column and take the maximum across side-by-side columns. Measurement
 * either uses per-level and per-detail height caches filled through GetMaxSize or asks every
 * column to render in simulation, and LastLineSize links consecutive calls.
 */
using System;
using PdfSharp.Drawing;
using VReport.ReportDatas;
using VReport.Formaters.PrintableUtils.C;
using VReport.Configuration;

namespace VReport.Formaters.PrintableUtils.P
{
    public class PSchema
    {
        public readonly PrintableFormaterStyles Styles;
        public readonly XRect PageBounds;
        public XGraphics Renderer;

        /// <summary>
        /// Count of level descriptions in the report; a line whose Level equals it is treated as a
        /// last-level line for margins and separators.
        /// </summary>
        public readonly int IndexLastLevel;

        /// <summary>
        /// Height caches: level arrays have _nbLevels + 1 entries indexed by Level, 0 being the
        /// grand total, and detail arrays are indexed by DetailLevel - 1. A zero entry means not
        /// yet measured; BaseLine is multiplied by the line's NbLinesToDraw while Add is added
        /// once.
        /// </summary>
        public readonly double[] ApproxLevelsHeightsBaseLine;
        public readonly double[] ApproxDetailsHeightsBaseLine;

        public readonly double[] ApproxLevelsHeightsAdd;
        public readonly double[] ApproxDetailsHeightsAdd;

        /// <summary>
        /// Height returned by the last RenderDataLine call, margins included; a drawing call sizes
        /// the alternate background with the previous call's value, so simulating a line right
        /// before drawing it gives that line's own height.
        /// </summary>
        public double LastLineSize = 0.0;

        public bool ContainsImages = false;
        /// <summary>
        /// Copied from the base schema's NbLines; divides the cached baseline when the minimum line
        /// height multiplier applies.
        /// </summary>
        public readonly double NbCellsInLine = 0;
        public readonly double Width = 0;
        public readonly bool ContainMultiColumns = false;
        public readonly PColumn[] Columns;

        /// <summary>
        /// When set, suppresses the separator drawn above last-level lines in table-header mode.
        /// </summary>
        public bool FirstLastLevelLine = false;
        public double FirstColDecay = 0; // Décalage de la première ligne pour dessiner un nouveau level


        #region Evénement de remplacement du rendu d'une cellule

        public bool RenderCellOverriding = false;

        public delegate void OverrideRenderCellEventHandler(PSchema Schema, OverrideRenderCellEventArgs Args);
        /// <summary>
        /// A handler reports the height it used by setting Size on the arguments.
        /// </summary>
        public event OverrideRenderCellEventHandler OverrideRenderCell;

        public class OverrideRenderCellEventArgs
        {
            public readonly PCell Cell;
            public readonly double StartPosition;
            public readonly DataSetLine DataLine;
            public readonly bool Simulate;

            public readonly bool LCondition;
            public readonly bool CCondition;
            public readonly bool DCondition;

            public double Size = 0;

            /// <summary>
            /// DCondition comes before CCondition in this parameter list, unlike the field order,
            /// so arguments must follow the list.
            /// </summary>
            internal OverrideRenderCellEventArgs(PCell Cell, double StartPosition, DataSetLine DataLine, bool Simulate, bool LCondition, bool DCondition, bool CCondition)
            {
                this.Cell = Cell;
                this.StartPosition = StartPosition;
                this.DataLine = DataLine;
                this.Simulate = Simulate;
                this.LCondition = LCondition;
                this.CCondition = CCondition;
                this.DCondition = DCondition;
            }
        }

        /// <summary>
        /// Returns the Size left by the handler, 0 if it set none, or -1 without any subscriber, so
        /// a missing override stays distinct from an override of zero height.
        /// </summary>
        internal double OnOverrideRenderCell(PCell Cell, double StartPosition, DataSetLine DataLine, bool Simulate, bool LCondition, bool DCondition, bool CCondition)
        {
            if (OverrideRenderCell != null)
            {
                OverrideRenderCellEventArgs Args = new OverrideRenderCellEventArgs(Cell, StartPosition, DataLine, Simulate, LCondition, DCondition, CCondition);
                OverrideRenderCell(this, Args);
                return Args.Size;
            }
            else
                return -1;
        }
        #endregion

        #region Gestion alternative des lignes en fond
        public bool AlternateLine = true;
        #endregion

        public bool Approx = true;

        public double GRatio = 1.0;
        public double MinLineHeightMult = 1.0;

        public PSchema(DataSet Set, CSchema Base, XRect PageBounds)
        {
            // Approximation is on by default and turned off by the report's
            // DoNotApproximateLineSize flag; this runs before the null check, so it applies even
            // without a base.
            if(Set.Report.DoNotApproximateLineSize)
                Approx = false;

            // Without a base schema the constructor stops here, leaving Columns, Styles and the
            // height caches null.
            if(Base == null) return;

            // ComputeLayout must run first because widths, line counts and columns are read from
            // Base right after it.
            Base.ComputeLayout(Set);

            this.PageBounds = PageBounds;

            this.ContainMultiColumns = Base.ContainMultiColumns;
            this.Width = Base.Width;
            this.NbCellsInLine = Base.NbLines;
            this.Renderer = Base.Renderer;
            this.Styles = Base.Styles;

            this.IndexLastLevel = Set.Report.LevelsDesc.Count;

            this.MinLineHeightMult = Base.MinHeightMultiply;

            // Offset where backgrounds and separators start; it drops to 0 when the report has no
            // reference column.
            this.FirstColDecay = this.Styles.HLLSpace;
            if ((Set.Report.Options & Constantes.ReportOptions.NoRefColumn) == Constantes.ReportOptions.NoRefColumn)
                this.FirstColDecay = 0;
                        
            ApproxLevelsHeightsAdd = new double[Set._nbLevels + 1];
            ApproxDetailsHeightsAdd = new double[Set._nbDetails];

            ApproxLevelsHeightsBaseLine = new double[Set._nbLevels + 1];
            ApproxDetailsHeightsBaseLine = new double[Set._nbDetails];

            for (int i = 0; i < ApproxLevelsHeightsAdd.Length; i++)
                ApproxLevelsHeightsAdd[i] = 0;
            for (int i = 0; i < ApproxDetailsHeightsAdd.Length; i++)
                ApproxDetailsHeightsAdd[i] = 0;
             
            for (int i = 0; i < ApproxLevelsHeightsBaseLine.Length; i++)
                ApproxLevelsHeightsBaseLine[i] = 0;
            for (int i = 0; i < ApproxDetailsHeightsBaseLine.Length; i++)
                ApproxDetailsHeightsBaseLine[i] = 0;

            int idx = 0;
            double currentXPos = PageBounds.X;

            Columns = new PColumn[Base.Columns.Count];
            foreach (CColumn Col in Base.Columns)
            {
                PColumn Column;

                // Only the two concrete base column kinds are accepted; any other CColumn type
                // raises an ArgumentException naming its type.
                if (Col is CSingleColumn)
                    Column = new PSingleColumn(this, (CSingleColumn)Col, currentXPos);
                else if (Col is CMultiColumns)
                    Column = new PMultiColumns(this, (CMultiColumns)Col, currentXPos);
                else throw new ArgumentException(LoadResources.LoadPack.Translate("Paramètre non pris en charge"), Col.GetType().ToString());

                Columns[idx++] = Column;
                // Each column starts after the previous width plus the horizontal gap; with page X
                // 20, widths 50 and 80 and HConvSpace 6, columns start at 20 and 76.
                currentXPos += Column.Width + this.Styles.HConvSpace;
            }
        }

        public void UpdateRenderer(XGraphics x)
        {
            Renderer = x;
            // A ratio other than 1 becomes a scale transform on the new graphics, and alternate
            // backgrounds are turned off for the new renderer.
            if (GRatio != 1.0)
            {
                Renderer.ScaleTransform(GRatio);
            }
            AlternateLine = false;
        }

        /// <summary>
        /// Change la visibilité d'un champs
        /// </summary>
        public PColumn SetVisibility(string DataUID, bool Visible)
        {
            // Stops at the first column that claims the UID, so only one column changes, and null
            // comes back when none matches.
            PColumn found = null;
            foreach (PColumn Column in Columns)
            {
                found = Column.SetVisibility(DataUID, Visible);
                if (found != null) break;
            }
            return found;
        }

        /// <summary>
        /// Change la visibilité de la première colonne (Colonne de référence)
        /// </summary>
        public PColumn SetRefVisibility(bool Visible)
        {
            // The reference column is the first one and is toggled through its own DataUID.
            this.Columns[0].SetVisibility(this.Columns[0].DataUID, Visible);

            return this.Columns[0];
        }
        /// <summary>
        /// Simule le rendu d'une ligne de données. Renvoi la hauteur calculée réserver
        /// par l'ensemble de la ligne.
        /// Si Simulate = False le rendu est réellement effectué
        /// </summary>
        public double RenderDataLine(double Position, DataSetLine Data, bool Simulate)
        {
            double marginTop = 0;
            double marginBot = 0;

            double maxHeight = 0;

            // A non-last-level line without detail level gets twice VConvSpace above and below, a
            // last-level one gets one VConvSpace per side only when detail styles exist, and
            // detail lines get none; with VConvSpace 2 a subtotal line grows by 8.
            if (Data.Level != this.IndexLastLevel)
            { //Cas général
                if (Data.DetailLevel == 0)
                { // On n'applique pas de decalages sur les lignes de détail
                    marginTop = this.Styles.VConvSpace * 2;
                    marginBot = marginTop;
                }
            }
            else if (Data.DetailLevel == 0 && this.Styles.Details.Length > 0)
            { // Cas de la dernière ligne, on applique une petite marge quand même
                marginTop = this.Styles.VConvSpace;
                marginBot = this.Styles.VConvSpace;
            }


            // Position moves past the top margin so background and cells start below it, while the
            // separator is drawn at the original position.
            Position += marginTop;

            if (!Simulate)
            {
                // In table-header mode a separator is drawn above each last-level non-detail line
                // instead of alternating backgrounds.
                if (Data.Set._parentReport.Options.HasFlag(Constantes.ReportOptions.TableHeader))
                {
                    if (!FirstLastLevelLine && Data.Level == IndexLastLevel && Data.DetailLevel == 0)
                    {
                        Renderer.DrawLine(this.Styles.PenSeparator, this.PageBounds.X + this.FirstColDecay, Position - marginTop, this.PageBounds.X + this.PageBounds.Width, Position - marginTop);
                    }
                }
                else
                {
                    if (this.AlternateLine)
                    {
                        // The background is drawn before the cells, so they paint over it; the
                        // rounded variant starts at FirstColDecay, the flat one at HLLSpace, and
                        // both use LastLineSize as height.
                        XBrush bg = this.Styles.BrushAlternativeBackgroundColor;

                        if (bg != null)
                        {
                            if (this.Styles.RoundedAlternateLine)
                                this.Renderer.DrawRoundedRectangle(bg, new XRect(
                                    PageBounds.X + this.FirstColDecay,
                                    Position,
                                    PageBounds.Width - this.FirstColDecay,
                                    this.LastLineSize),
                                    this.Styles.BoundsForRectangle);
                            else
                                this.Renderer.DrawRectangle(bg, new XRect(
                                    PageBounds.X + this.Styles.HLLSpace,
                                    Position,
                                    PageBounds.Width - this.Styles.HLLSpace,
                                    this.LastLineSize));
                        }
                    }
                }
            }


            // Style conditionnel
            bool isLevelCond = false;
            // Level 0 has no definition, so the level style condition is evaluated only from level
            // 1 using _LevelsDef[Level - 1], and detail lines use _DetailsDef[DetailLevel - 1];
            // both flags are passed to every column.
            if (Data.Level > 0)
            {
                VisualElementParameter conf = Data.Set._LevelsDef[Data.Level - 1];
                isLevelCond = conf.StyleCondition.IsActive && (conf.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue);
            }
            bool isDetailsCond = false;
            if (Data.DetailLevel > 0)
            {
                VisualElementParameter conf = Data.Set._DetailsDef[Data.DetailLevel - 1];
                isDetailsCond = conf.StyleCondition.IsActive && (conf.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue);
            }

            if (this.Approx)
            {
                double elementApproxBaseLine;
                double elementApproxAddHeight;
                double nbLinesMul = 1.0;

                if (Data.DetailLevel > 0)
                {
                    elementApproxBaseLine = this.ApproxDetailsHeightsBaseLine[Data.DetailLevel - 1];
                    elementApproxAddHeight = this.ApproxDetailsHeightsAdd[Data.DetailLevel - 1];

                    // First line of this detail level: every column is measured and the largest
                    // baseline and extra height are cached, so later lines of the same detail
                    // level reuse them without measuring.
                    if (elementApproxBaseLine == 0)
                    {
                        foreach (var currentColumn in this.Columns)
                        {
                            double BaseLine = 0;
                            double Add = 0;
                            currentColumn.GetMaxSize(Data, ref BaseLine, ref Add);
                            if (BaseLine > elementApproxBaseLine)
                                elementApproxBaseLine = BaseLine;
                            if (Add > elementApproxAddHeight)
                                elementApproxAddHeight = Add;
                        }
                        this.ApproxDetailsHeightsBaseLine[Data.DetailLevel - 1] = elementApproxBaseLine;
                        this.ApproxDetailsHeightsAdd[Data.DetailLevel - 1] = elementApproxAddHeight;
                    }
                }
                else
                {
                    elementApproxBaseLine = this.ApproxLevelsHeightsBaseLine[Data.Level];
                    elementApproxAddHeight = this.ApproxLevelsHeightsAdd[Data.Level];

                    if (elementApproxBaseLine == 0)
                    {
                        foreach (var currentColumn in this.Columns)
                        {
                            double BaseLine = 0;
                            double Add = 0;
                            currentColumn.GetMaxSize(Data, ref BaseLine, ref Add);
                            if (BaseLine > elementApproxBaseLine)
                                elementApproxBaseLine = BaseLine;
                            if (Add > elementApproxAddHeight)
                                elementApproxAddHeight = Add;
                        }
                        this.ApproxLevelsHeightsBaseLine[Data.Level] = elementApproxBaseLine;
                        this.ApproxLevelsHeightsAdd[Data.Level] = elementApproxAddHeight;
                    }
                    // Only the last level, the final entry of the level arrays, applies the
                    // minimum line height multiplier.
                    if (Data.Level == (this.ApproxLevelsHeightsAdd.Length - 1))
                    {
                        nbLinesMul = this.MinLineHeightMult;
                    }
                }

                // Example: baseline 10, NbLinesToDraw 3 and Add 4 give 34; with multiplier 2 and
                // NbCellsInLine 4 the minimum is 10 / 4 * 2 + 4 = 9, and the larger value, 34, is
                // kept.
                if (nbLinesMul == 1.0)
                {
                    maxHeight = elementApproxBaseLine * Data.NbLinesToDraw + elementApproxAddHeight;
                }
                else
                {
                    double MinHeightSize = elementApproxBaseLine * Data.NbLinesToDraw + elementApproxAddHeight;

                    // Equivalent d'une ligne singlecolumn avec le maximum de place dispo
                    double OneLineH = (elementApproxBaseLine / this.NbCellsInLine) * nbLinesMul + elementApproxAddHeight;

                    if (MinHeightSize > OneLineH)
                        maxHeight = MinHeightSize;
                    else
                        maxHeight = OneLineH;
                }

                // In approximate mode drawing still goes through each column, but the heights they
                // return are ignored in favour of the cached estimate.
                if (!Simulate)
                {
                    foreach (var currentColumn in this.Columns)
                        currentColumn.RenderDataLine(Position, Data, Simulate, isLevelCond, isDetailsCond);
                }
            }
            else
            {
                // Without approximation each column renders or simulates the line, and the tallest
                // column sets the height.
                foreach (var currentColumn in this.Columns)
                {
                    double resultHeight = currentColumn.RenderDataLine(Position, Data, Simulate, isLevelCond, isDetailsCond);
                    if (resultHeight > maxHeight)
                        maxHeight = resultHeight;
                }
            }
            // The returned height includes both margins and is kept for the next call's
            // background.
            this.LastLineSize = maxHeight + marginBot + marginTop;

            return this.LastLineSize;
        }
    }

    /// <summary>
    /// Common state of a laid-out column copied from its CColumn base, namely position, width, line
    /// count, UID and titles; subclasses decide how cell heights combine.
    /// </summary>
    public abstract class PColumn
    {
        public readonly PSchema Schema;
        public readonly string DataUID;

        public readonly double PosX;
        public double Width;

        public double NbLines;

        public double MinLineHeightMult;

        private bool _ContainsImages = false;
        public bool ContainsImages
        {
            get { return this._ContainsImages; }
            // Setting the flag also writes the same value onto the schema, so the schema holds
            // whatever the last column set, true or false.
            set { this._ContainsImages = value; this.Schema.ContainsImages = value; }
        }

        public Utilitaires.PrintableString Title = new Utilitaires.PrintableString("");
        public readonly string MultiTitle = "";

        public PColumn(PSchema Schema, CColumn Base, double XPos)
        {
            this.Schema = Schema;
            this.PosX = XPos;

            this.Title = Base.Title;
            this.MultiTitle = Base.MultiTitle;

            this.Width = Base.Width;
            this.NbLines = Base.NbLines;

            this.DataUID = Base.DataUID;

            this.MinLineHeightMult = Base.MinHeightMultiply;
        }

        public override string ToString()
        {
            // A column inside a multi-column group prints as group/title, any other column as its
            // title text.
            if (this.MultiTitle != "")
                return this.MultiTitle + "/" + this.Title?.ToString();
            else
                return this.Title.Text;
        }

        public abstract PColumn SetVisibility(string DataUID, bool Visible);
        public abstract void RenderHSep(double Y, double pY);

        /// <summary>
        /// Comme RenderLine mais sans réellement dessiner les cellules, seulement pour
        /// obtenir la taille prévue
        /// </summary>
        public abstract void GetMaxSize(DataSetLine Data, ref double BaseLine, ref double Add);

        /// <summary>
        /// Méthode de rendu d'une ligne de donnée
        /// Si Simulate = True, la méthode calcule la hauteur réservée par la ligne.
        /// Si Simulate = False, la méthode effectue réellement le rendu de la ligne
        /// </summary>
        public abstract double RenderDataLine(double Position, DataSetLine Data, bool Simulate, bool lCondition, bool dCondition);
    }

    /// <summary>
    /// A vertical stack of cells sharing one X position and width.
    /// </summary>
    public class PSingleColumn : PColumn
    {
        public readonly PCell[] Cells;

        public PSingleColumn(PSchema Schema, CSingleColumn Base, double XPos)
            : base(Schema, Base, XPos)
        {
            Cells = new PCell[Base.Cells.Count];

            int idx = 0;

            foreach (CCell cell in Base.Cells)
                this.Cells[idx++] = new PCell(this, cell);
        }

        public override void RenderHSep(double Y, double pY)
        {
            // The separator sits halfway through the gap left of the column; with PosX 100 and
            // HConvSpace 6 it is drawn at X 97.
            double X = this.PosX - this.Schema.Styles.HConvSpace / 2;
            Schema.Renderer.DrawLine(Schema.Styles.PenSeparator, X, Y, X, pY);
        }

        /// <summary>
        /// Comme RenderLine mais sans réellement dessiner les cellules, seulement pour
        /// obtenir la taille prévue
        /// </summary>
        public override void GetMaxSize(DataSetLine Data, ref double BaseLine, ref double Add)
        {
            // Cells are stacked, so both baseline and extra height are summed across them.
            foreach (var currentCell in this.Cells)
            {
                double lBaseLine = 0;
                double lAdd = 0;
                currentCell.GetMaxSize(Data, ref lBaseLine, ref lAdd);
                Add += lAdd;
                BaseLine += lBaseLine;
            }
        }

        public override PColumn SetVisibility(string DataUID, bool Visible)
        {
            // Only an exact UID match changes visibility, applied to every cell, and the column
            // itself is returned to name the one that changed.
            if (this.DataUID == DataUID)
            {
                foreach (var cell in this.Cells)
                    cell.Shown = Visible;
                return this;
            }
            else return null;
        }

        #region Rendu d'une ligne de donnée
        /// <summary>
        /// Méthode de rendu d'une ligne de donnée
        /// Si Simulate = True, la méthode calcule la hauteur réservée par la ligne.
        /// Si Simulate = False, la méthode effectue réellement le rendu de la ligne
        /// </summary>
        public override double RenderDataLine(double Position, DataSetLine Data, bool Simulate, bool lCondition, bool dCondition)
        {
            double startPos = Position;

            // A cell is skipped when its report column has an active multi-column line condition
            // that does not evaluate to true; shown cells push Position down by their height, and
            // the total advance is returned.
            foreach (var cell in this.Cells)
                if (cell.ReportColumn == null
                    || (!cell.ReportColumn.ShowLineMultiColumnsCondition.IsActive
                        || cell.ReportColumn.ShowLineMultiColumnsCondition.Evaluate(Data) == Configuration.ElementCondition.ConditionResult.isTrue
                        )
                    )

                    Position += cell.RenderDataLine(Position, Data, Simulate, lCondition, dCondition);

            return Position - startPos;
        }
        #endregion
    }

    /// <summary>
    /// Single columns placed side by side under a shared multi-column title.
    /// </summary>
    public class PMultiColumns : PColumn
    {
        public readonly PSingleColumn[] Columns;

        public PMultiColumns(PSchema Schema, CMultiColumns Base, double XPos)
            : base(Schema, Base, XPos)
        {
            Columns = new PSingleColumn[Base.Columns.Count];

            int idx = 0;
            int cellIdx = 0;

            double currentXPos = XPos;

            // Sub-columns are placed left to right with HConvSpace between them.
            foreach (CSingleColumn column in Base.Columns)
            {
                PSingleColumn pcol = new PSingleColumn(Schema, column, currentXPos);

                // All cells of a sub-column get the current index, which increments only after a
                // sub-column whose first cell has detail info; for sub-columns label, data A and
                // data B the indices are 0, 0 and 1.
                foreach (PCell cell in pcol.Cells)
                    cell.CellIndex = cellIdx;

                this.Columns[idx++] = pcol;

                currentXPos += pcol.Width + this.Schema.Styles.HConvSpace;

                // Incrémente l'index alloué au colonne si c'est une colonne de données
                if (column.Cells.Count > 0 && column.Cells[0].DetailInfo != null)
                    cellIdx++;
            }
        }

        public override void RenderHSep(double Y, double pY)
        {
            // Each sub-column draws its own separator at its left edge.
            foreach (PSingleColumn Column in this.Columns)
                Column.RenderHSep(Y, pY);
        }
        /// <summary>
        /// Comme RenderLine mais sans réellement dessiner les cellules, seulement pour
        /// obtenir la taille prévue
        /// </summary>
        public override void GetMaxSize(DataSetLine Data, ref double BaseLine, ref double Add)
        {
            // Sub-columns sit side by side, so each maximum, baseline and extra height, is taken
            // independently rather than summed.
            foreach (var currentColumn in this.Columns)
            {
                double lBaseLine = 0;
                double lAdd = 0;
                currentColumn.GetMaxSize(Data, ref lBaseLine, ref lAdd);
                if (lAdd > Add)
                    Add = lAdd;
                if (lBaseLine > BaseLine)
                    BaseLine = lBaseLine;
            }
        }

        public override PColumn SetVisibility(string DataUID, bool Visible)
        {
            PColumn ret = null;
            // The first sub-column matching the UID wins and ends the search.
            foreach (var column in this.Columns)
            {
                ret = column.SetVisibility(DataUID, Visible);
                if (ret != null) break;
            }
            return ret;
        }

        #region Rendu d'une ligne de donnée
        /// <summary>
        /// Méthode de rendu d'une ligne de donnée
        /// Si Simulate = True, la méthode calcule la hauteur réservée par la ligne.
        /// Si Simulate = False, la méthode effectue réellement le rendu de la ligne
        /// </summary>
        public override double RenderDataLine(double Position, DataSetLine Data, bool Simulate, bool lCondition, bool dCondition)
        {
            double resultHeight = 0;

            // The height returned is that of the tallest sub-column.
            foreach (var column in this.Columns)
            {
                double subHeight = column.RenderDataLine(Position, Data, Simulate, lCondition, dCondition);
                if (subHeight > resultHeight)
                    resultHeight = subHeight;
            }
            return resultHeight;
        }
        #endregion
    }
}
