/*
 * Lays blocks out on one page with a cursor that moves left to right and wraps to a new line
 * inside `_PageBounds`. Reservations for head, foot and group footer shrink those bounds.
 * `GetNextPosition` computes placements, either as a dry run or applied to the cursor and block
 * bounds. `TryAddContent` runs it dry to test against the page bottom, then `ForceAddContent`
 * applies it and stores the blocks. `CreateNewPage` builds a page with its head, foot and layer
 * blocks, and enumeration yields only the stored body blocks in the order added.
 */
using System.Collections.Generic;
using PdfSharp.Drawing;
using Graphics = PdfSharp.Drawing.XGraphics;
using CustomReports.Data;
using CustomReports.Description;

namespace CustomReports.Drawing
{
    class CustomReportDrawingPage : IEnumerable<CustomReportDrawingContent>
    {
        public CustomReportDataSet DataSet;
        public CustomReportDrawingContent PageHead;
        public CustomReportDrawingContent PageFoot;
        public CustomReportDrawingContent Layer;
        /// <summary>
        /// Only body blocks count, so a page holding just its head, foot or layer is empty and
        /// `AddTo` drops it.
        /// </summary>
        public bool IsEmpty { get { return this._Contents.Count == 0; } }
        public int PageNo;
        public int PageCount;
        private List<CustomReportDrawingContent> _Contents = new List<CustomReportDrawingContent>();
        private XRect _PageBounds;
        /// <summary>
        /// Top-left of the current line. `_CurrentLineHeight` is the height of the last block
        /// placed on that line.
        /// </summary>
        internal XPoint _CurrentLocation = new XPoint(0, 0);
        internal double _CurrentLineHeight = 0;

        public CustomReportDrawingPage(CustomReportDataSet dataSet, XRect pageBounds)
        {
            this.DataSet = dataSet;
            this._PageBounds = pageBounds;
            this._CurrentLocation = pageBounds.Location;
        }

        /// <summary>
        /// Retourne la position actuelle curseur en permettant de revenir plus tard ici.
        /// </summary>
        internal XPoint GetCurrentLocation()
        {
            // Returns the point just below the current line; `InjectCurrentLocation` later
            // restores it with a zero line height.
            return new XPoint(_CurrentLocation.X, _CurrentLocation.Y + _CurrentLineHeight);
        }

        internal void GoToStart()
        {
            this._CurrentLocation = _PageBounds.Location;
            this._CurrentLineHeight = 0;
        }

        internal void InjectCurrentLocation(XPoint newLocation)
        {
            this._CurrentLocation = newLocation;
            this._CurrentLineHeight = 0;
        }

        /// <summary>
        /// A head reservation (`header` true) pushes the cursor down. A foot reservation shrinks
        /// the bounds height, which raises `Bottom`. A negative value gives space back.
        /// </summary>
        public void ReservePageSpace(bool header, double heightSpace)
        {
            if (header)
                this._CurrentLocation.Y += heightSpace;
            else
                this._PageBounds.Height -= heightSpace;
        }

        /// <summary>
        /// Works on local copies of the cursor and writes them back only when `apply` is true, so a
        /// dry run leaves the page unchanged. `nextLocation` is the cursor after the last block.
        /// `lineHeight` is the largest line height seen over the blocks.
        /// </summary>
        public void GetNextPosition(bool apply, out XPoint nextLocation, out double lineHeight, CustomReportFormater CustomReportFormater, params CustomReportDrawingContent[] contents)
        {
            XPoint LocalCurrentLocation = this._CurrentLocation;
            double LocalCurrentLineHeight = this._CurrentLineHeight;
            double lh = 0;
            if (contents != null)
            {
                //generatoation automatiquement des largeurs
                foreach (var content in contents)
                {
                    // First pass: for each auto-width item, the largest measured width in
                    // millimetres is kept in the formatter's `_DicWidth` under the item's `_Width`
                    // key. That dictionary lives on the formatter, so widths only grow across
                    // contents and calls, dry runs included. Example: measurements 30 then 45 keep
                    // 45, and a later 20 leaves 45.
                    if (content != null && content.Block._AutoriseAutoWidth)
                    {
                        foreach (var item in content.Block._Objects)
                        {
                            CustomReports.Description.CRItem crItem = item as CustomReports.Description.CRItem;
                            if (crItem != null && crItem._Width.IndexOf("auto-") >= 0)
                            {
                                if (!CustomReportFormater._DicWidth.ContainsKey(crItem._Width))
                                {
                                    CustomReportFormater._DicWidth.Add(crItem._Width,0);

                                }

                                XSize largeur = CustomReportFormater.GetTaille(crItem, -1, null, content);
                                if (CustomReportFormater._DicWidth[crItem._Width] < XUnit.FromPoint(largeur.Width).Millimeter)
                                    CustomReportFormater._DicWidth[crItem._Width] = XUnit.FromPoint(largeur.Width).Millimeter;
                            }

                        }
                    }
                }
                foreach (var content in contents)
                {
                    if (content != null)
                    {
                        // Width comes from the block width converted against the page width;
                        // height starts as the block's declared `_Height`.
                        XSize size = new XSize(CustomReports.CustomReportFormater.ToUnit(content.Block.Width, this._PageBounds.Width), content.Block._Height);

                        // At the left edge the block starts a line with no overflow check, so a
                        // block wider than the page is still placed.
                        if (LocalCurrentLocation.X == this._PageBounds.X)
                        {
                            if (apply)
                                content.Bounds = new XRect(LocalCurrentLocation, size);

                            LocalCurrentLocation.X += size.Width;
                            LocalCurrentLineHeight = size.Height;
                            // `_NoBlockOnRight` moves the cursor to the right edge so that the
                            // next block has to wrap.
                            if (content.Block._NoBlockOnRight)
                                LocalCurrentLocation.X = this._PageBounds.Right;

                            XRect xrect = new XRect(CustomReports.CustomReportFormater.ToUnit(0), CustomReports.CustomReportFormater.ToUnit(0),
                                                    CustomReports.CustomReportFormater.ToUnit(size.Width), CustomReports.CustomReportFormater.ToUnit(size.Height));

                            CustomReportFormater.ContextPosition cp = new CustomReportFormater.ContextPosition();
                            double autoReturnHeigth = 0;
                            double autoReturnTop = 0;
                            foreach (var item in content.Block._Objects)
                            {
                                // The same `ContextPosition` is passed for every item of the
                                // block, and positions are computed before any measurement.
                                CustomReportFormater.ComputeElementXRect(xrect, item, cp);
                                CustomReports.Description.CRItem crItem = item as CustomReports.Description.CRItem;
                                // Each auto-return item is measured at its area width and its
                                // height is written back to the item. The item whose top plus
                                // height reaches lowest is kept. Example: top 5 height 10 (bottom
                                // 15) and top 2 height 20 (bottom 22) keep the second, giving a
                                // block height of 22.
                                if (crItem != null && crItem.AutoReturn && crItem.AutoReturnbloque)
                                {

                                    XSize largeur = CustomReportFormater.GetTaille(crItem, XUnit.FromPoint(crItem.area.Width).Millimeter, null, content);
                                    crItem.Height = XUnit.FromPoint(largeur.Height).Millimeter.ToString();
                                    double itemHeight = XUnit.FromPoint(largeur.Height).Millimeter;
                                    double itemTop = CustomReports.CustomReportFormater.ToUnit(crItem._Top, size.Width, true);
                                    if (autoReturnHeigth + autoReturnTop < itemHeight + itemTop)
                                    {
                                        autoReturnTop = itemTop;
                                        autoReturnHeigth = itemHeight;
                                    }

                                }
                            }
                            // When an item wrapped, every `CRItem` of the block gets that height
                            // in `DicHeight`. The block height is replaced by the lowest item
                            // bottom, even if that is less than `_Height`.
                            if (autoReturnHeigth > 0)
                            {
                                foreach (var item in content.Block._Objects)
                                {
                                    CustomReports.Description.CRItem crItem = item as CustomReports.Description.CRItem;
                                    if (crItem != null)
                                    {
                                        if (!content.DicHeight.ContainsKey(crItem))
                                            content.DicHeight.Add(crItem, null);
                                        content.DicHeight[crItem] = autoReturnHeigth.ToString();
                                    }
                                }


                                size.Height = autoReturnHeigth + autoReturnTop;
                                LocalCurrentLineHeight = size.Height;
                            }
                            lh = System.Math.Max(LocalCurrentLineHeight, lh);
                        }
                        else
                        {

                            XRect xrect = new XRect(CustomReports.CustomReportFormater.ToUnit(0), CustomReports.CustomReportFormater.ToUnit(0),
                                                    CustomReports.CustomReportFormater.ToUnit(size.Width), CustomReports.CustomReportFormater.ToUnit(size.Height));
                            CustomReportFormater.ContextPosition cp = new CustomReportFormater.ContextPosition();
                            foreach (var item in content.Block._Objects)
                            {
                                CustomReportFormater.ComputeElementXRect(xrect, item, cp);
                            }
                            // The block wraps if it would pass the right edge, or if
                            // `_NoBlockOnLeft` is set and the cursor is not at the left edge.
                            if (LocalCurrentLocation.X + size.Width > this._PageBounds.Right || (content.Block._NoBlockOnLeft && LocalCurrentLocation.X != this._PageBounds.Left))
                            {
                                // Y moves down by the height of the previous block on the line.
                                // Auto-return heights are measured only on this wrapping path; a
                                // block that stays on the current line keeps its declared height.
                                LocalCurrentLocation.Y += LocalCurrentLineHeight;
                                double autoReturnHeigth = 0;
                                double autoReturnTop = 0;
                                foreach (var item in content.Block._Objects)
                                {
                                    CustomReports.Description.CRItem crItem = item as CustomReports.Description.CRItem;
                                    if (crItem != null && crItem.AutoReturn && crItem.AutoReturnbloque)
                                    {

                                        XSize largeur = CustomReportFormater.GetTaille(crItem, XUnit.FromPoint(crItem.area.Width).Millimeter, null, content);
                                        crItem.Height = XUnit.FromPoint(largeur.Height).Millimeter.ToString();
                                        double itemHeight = XUnit.FromPoint(largeur.Height).Millimeter;
                                        double itemTop = CustomReports.CustomReportFormater.ToUnit(crItem._Top, size.Width, true);
                                        if (autoReturnHeigth + autoReturnTop < itemHeight + itemTop)
                                        {
                                            autoReturnTop = itemTop;
                                            autoReturnHeigth = itemHeight;
                                        }

                                    }
                                }
                                if (autoReturnHeigth > 0)
                                {
                                    foreach (var item in content.Block._Objects)
                                    {
                                        CustomReports.Description.CRItem crItem = item as CustomReports.Description.CRItem;
                                        if (crItem != null)
                                        {
                                            if (!content.DicHeight.ContainsKey(crItem))
                                                content.DicHeight.Add(crItem, null);
                                            content.DicHeight[crItem] = autoReturnHeigth.ToString();
                                        }
                                    }
                                    size.Height = autoReturnHeigth + autoReturnTop;
                                    LocalCurrentLineHeight = size.Height;
                                }
                                // X returns to the left edge only after Y has moved, so the block
                                // is placed at the start of the new line.
                                LocalCurrentLocation.X = this._PageBounds.Left;
                                if (apply)
                                    content.Bounds = new XRect(LocalCurrentLocation, size);
                            }
                            else if (apply)
                                content.Bounds = new XRect(LocalCurrentLocation, size);
                            
                            LocalCurrentLocation.X += size.Width;
                            if (content.Block._NoBlockOnRight)
                                LocalCurrentLocation.X = this._PageBounds.Right;
                            // The line height becomes this block's height, so the next wrap moves
                            // down by the last block, not the tallest.
                            LocalCurrentLineHeight = size.Height;
                            // lh keeps the tallest block height seen so far, on both paths.
                            lh = System.Math.Max(LocalCurrentLineHeight, lh);
                        }
                    }
                }
            }

            if (apply)
            {
                this._CurrentLocation = LocalCurrentLocation;
                this._CurrentLineHeight = LocalCurrentLineHeight;
            }
            lineHeight = lh;

            nextLocation = LocalCurrentLocation;
        }

        public void ForceAddContent(CustomReportFormater CustomReportFormate, params CustomReportDrawingContent[] contents)
        {
            if (contents == null)
                return;

            XPoint currentLocation;
            // This starting value is overwritten by the `out` argument.
            double currentLineHeight = this._CurrentLineHeight;

            // The layout is applied before the blocks are stored. Null entries are skipped both in
            // the layout and in the list.
            this.GetNextPosition(true, out currentLocation, out currentLineHeight, CustomReportFormate, contents);

            foreach (var item in contents)
            {
                if (item != null)
                    this._Contents.Add(item);
            }
        }

        public bool TryAddContent(CustomReportFormater CustomReportFormate, params CustomReportDrawingContent[] contents)
        {
            // No contents count as fitting, and nothing is placed.
            if (contents == null || contents.Length == 0)
                return true;

            double currentLineHeight = this._CurrentLineHeight;
            XPoint currentLocation;
            this.GetNextPosition(false, out currentLocation, out currentLineHeight, CustomReportFormate, contents);

            // Fails when the row of the last block, plus the tallest block height, passes the
            // bottom of the bounds, which footer reservations have raised. Example: bottom 280, Y
            // 250, height 35 gives 285 and the contents are refused.
            if (currentLocation.Y + currentLineHeight > _PageBounds.Bottom)
                return false;

            // Layout is computed a second time, now applied, since the dry run changed nothing.
            this.ForceAddContent(CustomReportFormate, contents);

            return true;
        }

        public static CustomReportDrawingPage CreateNewPage(CustomReportDataSet dataSet, XRect pageBounds, CustomReportDesc desc, CustomReportGroupDesc headers, CustomReportData data, bool firstPage = false)
        {
            CustomReportDrawingPage page = new CustomReportDrawingPage(dataSet, pageBounds);

            //En tête & pied de page
            page.PageHead = CustomReportDrawingContent.Create(headers, headers.GetHeadBlock(firstPage), data.Headers, 0, 1);
            // The foot block is always requested with false, whatever `firstPage` is.
            page.PageFoot = CustomReportDrawingContent.Create(headers, headers.GetFootBlock(false), data.Headers, 0, 1);
            // The layer is created like the other two blocks but reserves no space.
            page.Layer = CustomReportDrawingContent.Create(headers, desc._GeneralHeaders._GeneralLayer, data.Headers, 0, 1);
            // Head and foot are null when disabled or missing, and then nothing is reserved.
            if (page.PageHead != null)
                page.ReservePageSpace(true, page.PageHead.Block._Height);
            if (page.PageFoot != null)
                page.ReservePageSpace(false, page.PageFoot.Block._Height);

            return page;
        }

        #region IEnumerable<CustomReportDrawingContent> Members

        /// <summary>
        /// Yields only the body blocks, in insertion order; head, foot and layer are reached
        /// through their own fields.
        /// </summary>
        public IEnumerator<CustomReportDrawingContent> GetEnumerator()
        {
            return (IEnumerator<CustomReportDrawingContent>)this._Contents.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)this._Contents.GetEnumerator();
        }

        #endregion


    }
}
