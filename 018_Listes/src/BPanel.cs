/*
 * Draws the rows of its owning BListView, and turns mouse input on them into hover tracking,
 * checkbox toggles, tree expand/collapse, drag-out and row or multi-row selection. OnPaint works
 * out the total column width and then either draws live through OnPaintCal or, when
 * _DesactiveHeader is set, goes through a cached full-width bitmap _BufferControl; when a column
 * is being moved (_PosMove != -1), that bitmap is composited at half opacity. OnPaintCal draws
 * headers and each visible row through OnPaintLigne, and updates _DernierVisible and the vertical
 * scroll bar's LargeChange as it goes. PreSelectCalcule hit-tests the pointer into the parent's
 * _PreSelect, _PreColSelect, _PrePosColSelect, _ZoneGlyph and _BMouseEnter fields, and MouseMove
 * and MouseDown act on that shared state. ParentList must be set before any paint or mouse event,
 * and most handlers return at once while _ImediateModification is false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using utilitaires;
using Listes.DragDroppers;

namespace Listes
{
    /// <summary>
    /// A Panel owned by a BListView that both draws the list body and reads mouse input on it;
    /// nearly all of the state it reads and writes lives on ParentList.
    /// </summary>
    class BPanel : Panel
    {
        /// <summary>
        /// Raised from MouseDown after a column checkbox is toggled, with the parent list as sender
        /// rather than this panel; in multi-select mode, when the clicked row belongs to the
        /// multi-selection, the args carry that whole list instead of one item.
        /// </summary>
        public event EventHandler<EventArgsCheckBox> EvCheckBoxChange;
        /// <summary>
        /// Raised only when the toggled checkbox is in the tree column, before EvCheckBoxChange; in
        /// that case the row's ForceCheckTree is set instead of the cell's Tag.
        /// </summary>
        public event EventHandler<EventArgsCheckBox> EvTreeCheckBoxChange;

        /// <summary>
        /// Built in the constructor around this panel; OnPaint lets it paint first and skips the
        /// list when it reports it did, and MouseMove does nothing while Waiting is true.
        /// </summary>
        public readonly DesignProgress.GraphicWaiter GraphicWaiter;
        /// <summary>
        /// Location of the last MouseDown; MouseMove starts a drag only once the pointer is more
        /// than 8 pixels away from it on either axis.
        /// </summary>
        private Point _DragDropDetector;
        /// <summary>
        /// Items captured at MouseDown in case the press becomes a drag: the pre-selected item
        /// alone, or, in multi-select mode with Control or Shift held, the selected lines with the
        /// pre-selected item inserted first if it was not among them.
        /// </summary>
        private BListViewItem[] _DragDropItemsToExport;
        /// <summary>
        /// Pixel offset (default 1) subtracted from each column's right edge for vertical grid
        /// lines, and used to widen the trailing background fill and the moved-column copy by the
        /// same amount.
        /// </summary>
        internal int _Decalageligne = 1;
        /// <summary>
        /// Source X inside _BufferControl, added to Woffseted, from which the part right of the
        /// moving column is copied; not assigned in this class.
        /// </summary>
        internal int _MoveW;
        /// <summary>
        /// Full-width image of headers and rows drawn in unscrolled coordinates, used only in
        /// _DesactiveHeader mode; OnPaint rebuilds it whenever it is missing or its size differs
        /// from total column width by panel height.
        /// </summary>
        internal Bitmap _BufferControl;
        /// <summary>
        /// When true the selection frame is drawn W-1 pixels wide so its right side lands inside
        /// the row width; when false it is W wide.
        /// </summary>
        internal bool _AfficheCadreSelecte = true;
        /// <summary>
        /// Set by MouseLeave and cleared by MouseEnter; while set, OnPaintCal does not call
        /// PreSelectCalcule, so a repaint after the pointer left keeps the hover row cleared.
        /// </summary>
        private bool _SuspendrePreSelection;
        private BListView _ParentList;

        /// <summary>
        /// Nearly every method here dereferences this without a null check, so it has to be set
        /// before the panel paints or receives mouse input.
        /// </summary>
        public BListView ParentList { get => _ParentList; set => _ParentList = value; }

        public BPanel() : base()
        {
            // Events are wired before GraphicWaiter is created; none of them fire during
            // construction, so the order does not matter for them.
            InitializeComponent();
            GraphicWaiter = new(this);
            // Turns on user painting with no separate background erase and double buffering, so
            // OnPaint draws the whole surface itself.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            // With ResizeRedraw off, a resize does not by itself invalidate the whole panel.
            SetStyle(ControlStyles.ResizeRedraw, false);
        }

        /// <summary>
        /// Windows message sent when the right mouse button is released.
        /// </summary>
        const int WM_RBUTTONUP = 0x0205;

        /// <summary>
        /// Gives the parent list a chance to suppress the context menu: Windows' default handling
        /// of WM_RBUTTONUP is what produces WM_CONTEXTMENU, so when E.CancelContextMenu comes back
        /// true, base.DefWndProc is skipped for this message only.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            bool Handle = false;
            if (m.Msg == WM_RBUTTONUP)
            {
                // LParam packs client coordinates with X in the low 16 bits and Y in the high 16
                // bits; for example 0x00320064 gives X = 100, Y = 50.
                BListView.RightClickEventArgs E = new()
                {
                    MouseCoords = new Point(m.LParam.ToInt32() & 0xffff, (m.LParam.ToInt32() >> 16) & 0xffff)
                };
                // The parent decides through the args object; its CancelContextMenu is read back
                // right after the call.
                _ParentList._DoRightClickEventProcess(E);
                if (E.CancelContextMenu)
                {
                    Handle = true;
                }
            }
            if (!Handle)
            {
                base.DefWndProc(ref m);
            }
        }

        /// <summary>
        /// Called once from the constructor; all pointer handling of the list body goes through
        /// these handlers.
        /// </summary>
        private void InitializeComponent()
        {
            Click += new EventHandler(BPanel_Click);
            MouseEnter += new EventHandler(BPanel_MouseEnter);
            DoubleClick += BPanel_DoubleClick;
            MouseMove += new MouseEventHandler(BPanel_MouseMove);
            MouseLeave += new EventHandler(BPanel_MouseLeave);
            MouseDown += new MouseEventHandler(BPanel_MouseDown);
            MouseUp += new MouseEventHandler(BPanel_MouseUp);
        }

        /// <summary>
        /// Hover row seen at the previous MouseMove, -1 for none; MouseMove compares it with
        /// PreSelect so that only the old and new hover rows are redrawn.
        /// </summary>
        private int _OldPreSelect = -1;
        /// <summary>
        /// Hover column index seen at the previous MouseMove, compared with PreColSelect in the
        /// same way.
        /// </summary>
        private int _OldpreColSelect = -1;
        /// <summary>
        /// PosIndex of the column being moved, -1 when none; it picks OnPaint's compositing branch
        /// and limits which cells and headers are drawn in _DesactiveHeader mode. Not assigned in
        /// this class.
        /// </summary>
        internal int _PosMove = -1;

        protected override void OnPaint(PaintEventArgs pe)
        {
            // When the waiter paints, the list is not drawn and ListPainted is not called for this
            // paint.
            if (GraphicWaiter.Paint(pe.Graphics, BackColor))
            {
                return;
            }

            // When modification display is off, nothing is drawn and ListPainted is not called
            // either.
            if (!ParentList._ImediateModification)
            {
                return;
            }
            // The whole drawing, including editor repositioning, runs under _ItemMutex so the item
            // and column collections are read as one consistent state.
            lock (ParentList._ItemMutex)
            {
                // W ends up as the check column width plus all column header widths; Woffseted
                // sums only columns whose PosIndex is below _PosMove, i.e. the unscrolled left
                // edge of the moving column. Example: check column 20, columns 100, 80, 60 with
                // PosIndex 0, 1, 2 and _PosMove 2 give W = 260 and Woffseted = 200.
                int W = 0; //Largeur total
                int Woffseted = 0; //Largeur total decaler

                if (_ParentList._MultiSelect)
                {
                    W += _ParentList.benColumnCheck0.Width;
                    Woffseted += _ParentList.benColumnCheck0.Width;
                }
                foreach (BColumnHeader bH in _ParentList._Columns)
                {
                    W += bH.ControlHeader.Width;
                    if (bH.PosIndex < _PosMove)
                    {
                        Woffseted += bH.ControlHeader.Width;
                    }
                }
                // Header-disabled mode with no column move: the whole width is rendered once into
                // _BufferControl and only the visible slice is copied each paint; rendering
                // happens only on a missing or wrongly sized buffer.
                if (_ParentList._DesactiveHeader && _PosMove == -1)
                {
                    // A default ImageAttributes applies no colour change to the copy.
                    ImageAttributes IA = new();
                    if (_BufferControl == null)
                    {
                        // OnPaintCal is given X = 0 so the buffer holds unscrolled content;
                        // horizontal scroll is applied when copying.
                        _BufferControl = new(W, Height, PixelFormat.Format32bppArgb);
                        using Graphics g = Graphics.FromImage(_BufferControl);
                        OnPaintCal(g, 0, W, Height);
                    }
                    // After a fresh build above, this test is false, so a null buffer is rendered
                    // only once per paint.
                    if (_BufferControl.Width != W || _BufferControl.Height != Height)
                    {
                        _BufferControl = new(W, Height, PixelFormat.Format32bppArgb);
                        using Graphics g = Graphics.FromImage(_BufferControl);
                        OnPaintCal(g, 0, W, Height);
                    }
                    // The three destination points are upper-left, upper-right and lower-left, so
                    // the copy fills 0,0 to Width,Height; with a source rectangle of the same size
                    // it is drawn unscaled.
                    Point[] dp = new Point[] { new(),
                        new(Width , 0),
                        new(0 , Height)};
                    // The source window starts at the horizontal scroll value: with scroll 150 and
                    // width 400, buffer columns 150 to 549 are shown.
                    Rectangle R = new(_ParentList.bhScrollBar.Value, 0, Width, Height);

                    pe.Graphics.DrawImage(_BufferControl, dp, R, GraphicsUnit.Pixel, IA);
                }
                else if (_ParentList._DesactiveHeader && _PosMove != -1)
                {
                    // Column-move branch: the current state is drawn live, then the cached columns
                    // left and right of the moving column are overlaid at half opacity.
                    ImageAttributes IA = new();
                    // Identity colour matrix except the alpha factor, which scales every pixel's
                    // alpha by 0.5 while leaving RGB unchanged.
                    ColorMatrix cm = new(new float[][] { new float[]{1, 0, 0,0,0 },
                                                         new float[]{0, 1, 0,0,0 },
                                                         new float[]{0, 0, 1,0,0 },
                                                         new float[]{0, 0, 0,.5f,0 },
                                                         new float[]{0, 0, 0,0,1 }});
                    IA.SetColorMatrix(cm, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    pe.Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    // In this mode OnPaintLigne draws only the moving column's cells and
                    // OnPaintCal only the on-screen headers, so the live draw is mostly the moving
                    // column.
                    OnPaintCal(pe.Graphics, -_ParentList.bhScrollBar.Value, W, Height);

                    // First overlay copies the cached columns left of the moving column; with
                    // Woffseted 200 and scroll 50, source x 50 to 199 lands at screen x 0 to 149.
                    Point[] dp = new Point[] { new(),
                            new(Woffseted - _ParentList.bhScrollBar.Value , 0),
                            new(0 , Height)};
                    // Source width equals destination width (Woffseted minus scroll), so this
                    // overlay is unscaled as well.
                    Rectangle R = new(_ParentList.bhScrollBar.Value, 0, Woffseted - _ParentList.bhScrollBar.Value, Height);

                    pe.Graphics.DrawImage(_BufferControl, dp, R, GraphicsUnit.Pixel, IA);
                    // Second overlay starts on screen at the moving column's right edge (Woffseted
                    // plus its width, minus scroll and _Decalageligne) and runs to the panel's
                    // right edge.
                    dp = new Point[] { new Point(Woffseted + _ParentList._Columns[_PosMove].Width - _ParentList.bhScrollBar.Value - _Decalageligne , 0),
                            new(Width , 0),
                            new(Woffseted + _ParentList._Columns[_PosMove].Width - _ParentList.bhScrollBar.Value - _Decalageligne, Height)};
                    // The source for the second overlay starts at Woffseted + _MoveW in the buffer
                    // and has the same width as the destination, so it is also unscaled.
                    R = new Rectangle(Woffseted + _MoveW - _Decalageligne,
                        0,
                        Width - (Woffseted + _ParentList._Columns[_PosMove].Width - _ParentList.bhScrollBar.Value) + _Decalageligne,
                        Height);

                    // Both overlays use the half-alpha attributes, so the live moving column shows
                    // through them.
                    pe.Graphics.DrawImage(_BufferControl, dp, R, GraphicsUnit.Pixel, IA);
                }
                else
                {
                    // Normal mode draws straight onto the screen, shifted left by the horizontal
                    // scroll value.
                    OnPaintCal(pe.Graphics, -_ParentList.bhScrollBar.Value, W, Height);
                }

                // When an edit control is shown and the selected row is in the visible range, it
                // is moved to follow horizontal scroll and column widths on every paint.
                if (ParentList._SaisieBox && ParentList.ControlSaisies.Visible)
                {
                    if (ParentList._Selected >= ParentList._PremierVisible && ParentList._Selected <= ParentList._DernierVisible)
                    {
                        // W is reused here as a running left edge, starting after the check column
                        // in multi-select mode.
                        W = 0;
                        if (_ParentList._MultiSelect)
                        {
                            W += _ParentList.benColumnCheck0.Width;
                        }
                        for (int i = 0; i < _ParentList._Columns.Count; i++)
                        {
                            BColumnHeader bH = _ParentList._Columns[i];
                            if (bH.PosIndex == ParentList._ColSelect)
                            {
                                // Bounds come from the editor's DefBounds given the cell's screen
                                // left edge plus _RelatifX and the column width plus _RelatifW;
                                // height 0 is passed, and only Left and Width are taken from the
                                // result.
                                Rectangle R = _ParentList.ControlSaisies[_ParentList.Columns[_ParentList._ColSelect]._TypeSaisie].DefBounds(new Rectangle(W - _ParentList.bhScrollBar.Value + _ParentList._RelatifX, 0, bH.ControlHeader.Width + _ParentList._RelatifW, 0));
                                // Left and Width are assigned only when they differ, so a repaint
                                // with nothing moved does not touch the control's layout.
                                if (R.X != _ParentList.ControlSaisies[bH._TypeSaisie].Left)
                                {
                                    _ParentList.ControlSaisies[bH._TypeSaisie].Left = R.X;
                                }
                                if (R.Width != _ParentList.ControlSaisies[bH._TypeSaisie].Width)
                                {
                                    _ParentList.ControlSaisies[bH._TypeSaisie].Width = R.Width;
                                }
                            }
                            W += bH.ControlHeader.Width;
                        }
                    }
                }
            }

            // Called outside the lock, after the list has been drawn, and only when both early
            // returns above were passed.
            _ParentList.ListPainted(pe);
        }

        /// <summary>
        /// Draws headers (in header-disabled mode), rows from _PremierVisible downward and grid
        /// lines, and updates scroll state along the way. X is the horizontal origin (0 for the
        /// buffer, minus scroll for live drawing), W the content width and H the bottom limit.
        /// </summary>
        internal void OnPaintCal(Graphics pe, int X, int W, int H)
        {
            if (_ParentList._PremierVisible < 0)
            {
                // A negative first-visible index is clamped to 0 before it is used as a loop
                // start.
                _ParentList._PremierVisible = 0;
            }
            if (!_SuspendrePreSelection)
            {
                // Refreshes hover state before drawing so the highlighted row matches the pointer;
                // skipped after MouseLeave.
                PreSelectCalcule();
            }
            if (W < Width)
            {
                // W is widened to the panel width so row backgrounds and horizontal grid lines
                // span the panel when the columns are narrower.
                W = Width;
            }
            int T;
            int TotalVisible = 0;
            // Rows are laid out below the value returned by _TailleEntete().
            int Y = _ParentList._TailleEntete();  // Hauteur de l'entête de colonne (référence supérieure)

            //Calcul scroolbar
            if (_ParentList._PremierVisible >= 0)
            {
                // A row is counted only if its bottom stays within ClientRectangle.Height.
                // Example: start 20, height 100, rows of 25: bottoms 45, 70 and 95 count, 120
                // stops the loop, so TotalVisible is 3.
                for (int i = _ParentList._PremierVisible; i < _ParentList._Items.Count; i++)       //Attention au controle de scroll
                {
                    Y += _ParentList._Items[i].Height;
                    if (Y > ClientRectangle.Height)
                    {
                        break;
                    }
                    TotalVisible++;
                }
            }
            // A vertical scroll bar is needed when rows overflow or the list is already scrolled
            // down; _SizeHeader is called only when _TestScroll does not already match the needed
            // case, not on every paint.
            if (Y > ClientRectangle.Height || _ParentList._PremierVisible != 0)          // Ascenceur obligatoire
            {
                if (!_ParentList._TestScroll)
                {
                    _ParentList._SizeHeader(1);        //Avec //et sans
                }
            }
            else
            {
                if (_ParentList._TestScroll)
                {
                    _ParentList._SizeHeader(2);        //Sans //et sans
                }
            }
            if (TotalVisible > 1)
            {
                // A page is one row fewer than the rows that fit, so 3 visible rows page by 2;
                // with 0 or 1 visible row it stays at 1.
                _ParentList.bvScrollBar.LargeChange = TotalVisible - 1;
            }
            else
            {
                _ParentList.bvScrollBar.LargeChange = 1;
            }
            // Y goes back to the top of the row area for the actual drawing, after the counting
            // loop moved it.
            Y = _ParentList._TailleEntete();        // Hauteur de l'entête de colonne (référence inférieure)
            // Affichage des entetes
            if (_ParentList._DesactiveHeader)
            {
                // In header-disabled mode the headers are painted here from their cached bitmaps,
                // each one only while its own control is not visible.
                if (_ParentList._HeaderVisible)
                {
                    T = X;
                    if (_ParentList._MultiSelect)
                    {
                        // The check column header bitmap is rebuilt through CalBuffPaint when
                        // missing or when its width no longer matches, then drawn at T, 0.
                        if (_ParentList.benColumnCheck0._BufferControl != null)
                        {
                            if (_ParentList.benColumnCheck0.Width != _ParentList.benColumnCheck0._BufferControl.Width)
                            {
                                _ParentList.benColumnCheck0.CalBuffPaint();
                            }
                        }
                        else
                        {
                            _ParentList.benColumnCheck0.CalBuffPaint();
                        }
                        pe.DrawImage(_ParentList.benColumnCheck0._BufferControl, T, 0);
                        T += _ParentList.benColumnCheck0.Width;
                    }
                    //Header sup
                    int HDeb = 0;
                    // Super headers are drawn first at the top; HDeb then pushes the column
                    // headers down by _TailleSupHeader. Without them, column headers start at 0.
                    if (_ParentList._SupHeaderVisible)
                    {
                        foreach (SupColumnHeader sH in _ParentList._SupColumns)
                        {
                            // Off-screen super headers are skipped only during a column move;
                            // otherwise every one is drawn so the buffer covers the full width.
                            if ((T + sH.Width > 0 && T < Width) || _PosMove == -1)
                            {
                                if (sH._BufferControl != null && !sH.Visible)
                                {
                                    pe.DrawImage(sH._BufferControl, T, HDeb);
                                }
                            }
                            T += sH.Width;
                        }
                        HDeb = _ParentList._TailleSupHeader;
                    }

                    // T restarts from X for the column header row, after the check column when
                    // multi-select is on.
                    T = X;
                    if (_ParentList._MultiSelect)
                    {
                        T += _ParentList.benColumnCheck0.Width;
                    }
                    foreach (BColumnHeader bH in _ParentList._Columns)
                    {
                        // A header is drawn when on screen, when no column is moving, or when it
                        // is the moving column itself.
                        if ((T + bH.Width > 0 && T < Width) || _PosMove == -1 || _PosMove == bH.PosIndex)
                        {
                            if (bH.ControlHeader._BufferControl != null && !bH.ControlHeader.Visible)
                            {
                                pe.DrawImage(bH.ControlHeader._BufferControl, T, HDeb);
                            }
                        }
                        T += bH.Width;
                    }
                    // The filler header after the last column is rebuilt when its width changed
                    // and drawn only when its width is non-zero.
                    if (_ParentList.benColumnHeader0._BufferControl != null)
                    {
                        if (_ParentList.benColumnHeader0.Width != 0x0)
                        {
                            if (_ParentList.benColumnHeader0.Width != _ParentList.benColumnHeader0._BufferControl.Width)
                            {
                                _ParentList.benColumnHeader0.CalBuffPaint();
                            }
                            pe.DrawImage(_ParentList.benColumnHeader0._BufferControl, T, 0);
                        }
                    }
                    else
                    {
                        if (_ParentList.benColumnHeader0.Width != 0x0)
                        {
                            _ParentList.benColumnHeader0.CalBuffPaint();
                            pe.DrawImage(_ParentList.benColumnHeader0._BufferControl, T, 0);
                        }
                    }
                }
            }
            //Affichage des lignes
            for (int i = ParentList._PremierVisible; i < _ParentList._Items.Count; i++)
            {
                // A row is drawn before the bottom test, so a partly visible last row is painted
                // but not recorded in _DernierVisible. Example: H 100, start 20, rows of 25: rows
                // 0 to 2 end at 45, 70, 95 and set _DernierVisible to 2; row 3 is drawn at 95, Y
                // becomes 120 and the loop stops.
                OnPaintLigne(pe, i, Y, X, W, _ParentList._Items[i]);
                Y += _ParentList._Items[i].Height;
                if (Y > H)
                {
                    break;
                }
                ParentList._DernierVisible = i;
            }

            if (ParentList._SaisieBox && ParentList.ContainsFocus && !_ParentList._DesactiveHeader && ParentList.CaseEditActivate)
            {
                // When the selected row is out of view (allowing one row past _DernierVisible, the
                // partly drawn one), the active editor is moved below the list by setting its Y to
                // the list height plus 10, keeping its other bounds.
                if (ParentList._Selected < ParentList._PremierVisible || ParentList._Selected > ParentList._DernierVisible + 1)
                {
                    if (ParentList._ColSelect >= 0 && ParentList._ColSelect < ParentList._Columns.Count)
                    {
                        Rectangle R = ParentList.ControlSaisies[ParentList._Columns[ParentList._ColSelect]._TypeSaisie].Bounds;
                        R.Y = ParentList.Height + 10;                 // Rejet du composant
                        ParentList.ControlSaisies[ParentList._Columns[ParentList._ColSelect]._TypeSaisie].Bounds = R;
                    }
                }
            }
            // When the rows do not reach H, vertical grid lines continue from the bottom of the
            // last row down to H - 1, using the same column visibility test as the cells.
            if (_ParentList._GrillVertical && Y < H)
            {
                Pen p = new(_ParentList._ColorGrille);
                T = X;
                if (_ParentList._MultiSelect)
                {
                    pe.DrawLine(p, T + _ParentList.benColumnCheck0.Width - _Decalageligne, Y, T + _ParentList.benColumnCheck0.Width - _Decalageligne, H - 1);
                    T += _ParentList.benColumnCheck0.Width;
                }
                foreach (BColumnHeader bH in _ParentList._Columns)
                {
                    if ((T + bH.Width > 0 && T < Width && !_ParentList._DesactiveHeader) ||
                        (_ParentList._DesactiveHeader && _PosMove == -1) ||
                        (_ParentList._DesactiveHeader && _PosMove == bH.PosIndex))
                    {
                        pe.DrawLine(p, T + bH.Width - _Decalageligne, Y, T + bH.Width - _Decalageligne, H - 1);
                    }
                    T += bH.Width;
                }
            }
        }

        /// <summary>
        /// Draws one row at y from X across W: background, cells through _PrintCase, grid,
        /// selection frame and drop marker. i drives alternating colours and the selected and hover
        /// comparisons; the drag preview passes 0.
        /// </summary>
        private void OnPaintLigne(Graphics pe, int i, int y, int X, int W, BListViewItem item)       //Dessin ligne + select 
        {
            // Cell text is cut with an ellipsis, and '&' is shown literally instead of as a
            // mnemonic.
            StringFormat F = new()
            {
                Trimming = StringTrimming.EllipsisCharacter,
                HotkeyPrefix = HotkeyPrefix.None,
            };
            int x = X;
            bool MultiSelect = false;
            // MultiSelect is true when this item is in _ListeMultiSelect, found by a linear
            // IndexOf search for each row drawn.
            if (_ParentList._MultiSelect && _ParentList._ListeMultiSelect.Count != 0)
            {
                MultiSelect = !(_ParentList._ListeMultiSelect.IndexOf(item) == -1);
            }
            _ParentList._ForceNondouble = false;
            //Calcule cadre/fond taitement special select 
            SolidBrush BackBrush = null;
            Pen framePen = null;// Cadre
            // With alternation on, even i uses _BackColor_ligne1 and odd i _BackColor_ligne2; with
            // it off, every row uses _BackColor_ligne2.
            if (_ParentList._UneLigneSur_2)
            {
                if ((i & 1) == 0)
                {
                    BackBrush = new SolidBrush(_ParentList._BackColor_ligne1);
                }
                else
                {
                    BackBrush = new SolidBrush(_ParentList._BackColor_ligne2);
                }
            }
            else
            {
                BackBrush = new SolidBrush(_ParentList._BackColor_ligne2);
            }

            // The selected row takes priority over the hover row; when the list lacks focus and
            // _HyperSelection is off, both frame and background colours go through
            // HLS_Transform(0, -100).
            if (i == _ParentList._Selected && _ParentList._ActiveSelection)
            {
                if (!_ParentList.ContainsFocus && !_ParentList._HyperSelection)
                {
                    framePen = new Pen(_ParentList._ColorSelectContour.HLS_Transform(0, -100));//- > pour tester si actif avec le recalcul du pinceau 
                    BackBrush = new SolidBrush(_ParentList.ColorSelectFond.HLS_Transform(0, -100));//- > pour tester si actif avec le recalcul du brosse 
                }
                else
                {
                    framePen = new Pen(_ParentList._ColorSelectContour);
                    BackBrush = new SolidBrush(_ParentList.ColorSelectFond);
                }
            }
            else if (i == _ParentList.PreSelect && _ParentList._ActivePreSelection && !_ParentList._DesactiveHeader)
            {
                // Hover styling applies only outside header-disabled mode; a hovered row that is
                // also multi-selected gets a frame in the pre-select colour, others a frame in the
                // selection background colour.
                if (MultiSelect)
                {
                    framePen = new Pen(_ParentList._ColorPreSelectFond);
                }
                else
                {
                    framePen = new Pen(_ParentList.ColorSelectFond);
                }
                BackBrush = new SolidBrush(_ParentList._ColorPreSelectFond);
            }
            // A multi-selected row always gets the selection background, replacing the alternating
            // or hover background while keeping whatever frame was chosen; focus changes the
            // colour the same way as for the selected row.
            if (MultiSelect)
            {
                if (!_ParentList.ContainsFocus && !_ParentList._HyperSelection)
                {
                    BackBrush = new SolidBrush(_ParentList.ColorSelectFond.HLS_Transform(0, -100));//- > pour tester si actif avec le recalcul du brosse 
                }
                else
                {
                    BackBrush = new SolidBrush(_ParentList.ColorSelectFond);
                }
            }
            int H = item.Height;
            if (_ParentList._MultiSelect)
            {
                // The check cell is drawn when its right edge is past 0 in normal mode, or in
                // header-disabled mode when no column is moving; during a move it is skipped.
                if ((x + ParentList.benColumnCheck0.Width > 0 && !_ParentList._DesactiveHeader) ||
                    (_ParentList._DesactiveHeader && _PosMove == -1))
                {
                    pe.FillRectangle(BackBrush, x, y, ParentList.benColumnCheck0.Width, H);
                    _ParentList._CheckBox(pe, new Rectangle(x, y, ParentList.benColumnCheck0.Width, H), H, i);
                }
                x += _ParentList.benColumnCheck0.Width;
            }
            for (int j = 0; j < _ParentList._Columns.Count; j++)
            {
                BColumnHeader bH = _ParentList._Columns[j];
                // Normal mode draws only columns overlapping 0 to Width; header-disabled mode
                // draws every column when none is moving (so the buffer is complete) and only the
                // moving column during a move.
                if ((x + bH.Width > 0 && x < Width && !_ParentList._DesactiveHeader) ||
                    (_ParentList._DesactiveHeader && (_PosMove == bH.PosIndex || _PosMove == -1)))
                {
                    Rectangle R = new(x, y, bH.Width, H);
                    // Columns whose Index is past the end of item.data get a plain background, so
                    // a row with fewer values than columns never indexes outside data.
                    if (bH.Index < item.data.Length)
                    {
                        _ParentList._PrintCase(pe, R, item, bH, F, i, MultiSelect, BackBrush);
                    }
                    else
                    {
                        pe.FillRectangle(BackBrush, x, y, bH.Width, H);
                    }
                }
                x += bH.Width;
            }
            if (BackBrush != null && (W - x + _Decalageligne) > 0)
            {
                // Fills from the last column's right edge, moved _Decalageligne left, to W.
                // Example: x 300, W 400, offset 1: the fill starts at 299 and is 101 wide.
                pe.FillRectangle(BackBrush, x - _Decalageligne, y, W - x + _Decalageligne, H);
            }

            if (_ParentList._GrillHorizontal)
            {
                Pen p = new(_ParentList._ColorGrille);
                // The horizontal grid line lies on the row's bottom pixel, y + H - 1, across the
                // full width.
                pe.DrawLine(p, X, y + H - 1, X + W, y + H - 1);
            }
            if (_ParentList._GrillVertical)
            {
                // Vertical lines sit at each column's right edge minus _Decalageligne, with the
                // same visibility rules as the cells.
                Pen p = new(_ParentList._ColorGrille);
                x = X;
                if (_ParentList._MultiSelect)
                {
                    pe.DrawLine(p, x + _ParentList.benColumnCheck0.Width - _Decalageligne, y, x + _ParentList.benColumnCheck0.Width - _Decalageligne, y + H - 1);
                    x += _ParentList.benColumnCheck0.Width;
                }
                for (int j = 0; j < _ParentList._Columns.Count; j++)
                {
                    BColumnHeader bH = _ParentList._Columns[j];
                    if ((x + bH.Width > 0 && x < Width && !_ParentList._DesactiveHeader) ||
                        (_ParentList._DesactiveHeader && _PosMove == -1) ||
                        (_ParentList._DesactiveHeader && _PosMove == bH.PosIndex))
                    {
                        pe.DrawLine(p, x + bH.Width - _Decalageligne, y, x + bH.Width - _Decalageligne, y + H - 1);
                    }
                    x += bH.Width;
                }
            }
            if (framePen != null)
            {
                // Ajout du cardre de selection
                if (_AfficheCadreSelecte)
                {
                    // The frame spans the full row width from X, not only the columns, and is
                    // drawn last so it sits on top of cells and grid.
                    pe.DrawRectangle(framePen, X, y, W - 1, H - 1);
                }
                else
                {
                    pe.DrawRectangle(framePen, X, y, W, H - 1);
                }
            }

            if (_ParentList._HandleDragAndDrop)
            {
                // The row that _DropBeforeItem points to gets a line across its top and a small
                // filled triangle near the panel's right edge.
                if (_ParentList._DropBeforeItem == item)
                {
                    int Rightpos = X + W;
                    pe.DrawLine(SystemPens.ControlDarkDark, X, y, Rightpos, y);

                    Rightpos = DisplayRectangle.X + DisplayRectangle.Width - 2;
                    // Triangle of side 8: points (R-8, y+2), (R, y+2) and (R-4, y+10), where R is
                    // two pixels inside the display rectangle's right edge.
                    int NbPixWithsearea = 8;
                    pe.FillPolygon(SystemBrushes.ControlDarkDark,
                        new Point[] {
                        new Point(Rightpos - NbPixWithsearea, y + 2),
                        new Point(Rightpos, y + 2),
                        new Point(Rightpos - (NbPixWithsearea/2), (y + 2) + NbPixWithsearea)
                        });
                }
            }
        }

        /// <summary>
        /// Refreshes hover state, may start a drag, and redraws only the rows whose hover state
        /// changed.
        /// </summary>
        private void BPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!ParentList._ImediateModification || GraphicWaiter.Waiting)
            {
                return;
            }
            PreSelectCalcule();

            //## Drag & Drop

            if ((e.Button & MouseButtons.Left) > 0)
            {
                // Drag starts only with the left button held and drag-and-drop enabled on the
                // parent.
                if (_ParentList._HandleDragAndDrop)
                {
                    // Threshold is more than 8 pixels on either axis from the MouseDown point;
                    // pressing at (100, 50) and moving to (105, 60) gives dy = 10 and starts a
                    // drag.
                    if (Math.Abs(_DragDropDetector.X - e.X) > 8 ||
                        Math.Abs(_DragDropDetector.Y - e.Y) > 8)
                    {
                        if (_DragDropItemsToExport != null)
                        {
                            // The preview bitmap shows at most 7 items, each 20 pixels tall, and
                            // is 16 pixels narrower than the parent list.
                            int NbItems = _DragDropItemsToExport.Length;
                            if (NbItems > 7)
                            {
                                NbItems = 7;
                            }

                            Bitmap b = new(_ParentList.Width - 16,
                                20 * NbItems,
                                PixelFormat.Format32bppArgb);

                            using (Graphics g = Graphics.FromImage(b))
                            {
                                int yPos = 0;
                                for (int i = 0; i < NbItems; i++)
                                {
                                    // Null entries are skipped without advancing yPos, so the
                                    // bitmap can keep empty space at the bottom.
                                    if (_DragDropItemsToExport[i] != null)
                                    {
                                        // Index 0 is passed for every preview row, so all of them
                                        // get the even-row background colour.
                                        OnPaintLigne(g, 0, yPos, 0, b.Width, _DragDropItemsToExport[i]);
                                        yPos += 20;
                                    }
                                }
                            }

                            // DoDragDrop does not return until the drag ends; the items and the
                            // preview bitmap travel together in the ListDragObject.
                            DoDragDrop(new ListDragObject(_DragDropItemsToExport, b), DragDropEffects.Move | DragDropEffects.Copy);
                        }
                    }
                }
            }

            //## PreSelect

            if (_ParentList._ActivePreSelection)
            {
                // Redraws only when the hover row or column changed since the last move, painting
                // the new and old hover rows straight onto a CreateGraphics surface instead of
                // invalidating.
                if (_ParentList.PreSelect != _OldPreSelect || _ParentList.PreColSelect != _OldpreColSelect)
                {
                    Graphics g = CreateGraphics();
                    int W = 0;                                                        // Largeur total
                    int Y = _ParentList._TailleEntete();                                 // // Hauteur de l'entête de colonne (référence supérieure)
                    foreach (BColumnHeader bH in _ParentList._Columns)
                    {
                        // W is the sum of column header widths, widened to the panel width below.
                        W += bH.ControlHeader.Width;
                    }
                    if (W < Width)
                    {
                        W = Width;
                    }

                    for (int i = ParentList._PremierVisible; i < _ParentList._Items.Count; i++)
                    {
                        BListViewItem L = _ParentList._Items[i];
                        // Only the new and previous hover rows are repainted; Y still advances
                        // over every row so each is drawn at its real position.
                        if (i == _ParentList.PreSelect || i == _OldPreSelect)
                        {
                            if (ParentList._ImediateModification)
                            {
                                OnPaintLigne(g, i, Y, -_ParentList.bhScrollBar.Value, W, L);
                            }
                        }
                        Y += L.Height;
                        if (Y > Height)
                        {
                            break;
                        }
                        // This walk also updates _DernierVisible, testing against Height rather
                        // than ClientRectangle.Height.
                        ParentList._DernierVisible = i;
                    }
                    if (ParentList._SaisieBox && ParentList.ContainsFocus && !_ParentList._DesactiveHeader && ParentList.CaseEditActivate)
                    {
                        // As in OnPaintCal, an active editor whose selected row is out of view is
                        // moved below the list; here the range stops at _DernierVisible itself.
                        if (ParentList._Selected < ParentList._PremierVisible || ParentList._Selected > ParentList._DernierVisible)
                        {
                            if (ParentList._ColSelect >= 0 && ParentList._ColSelect < ParentList._Columns.Count)
                            {
                                Rectangle R = ParentList.ControlSaisies[ParentList._Columns[ParentList._ColSelect]._TypeSaisie].Bounds;
                                R.Y = ParentList.Height + 10;                 // Rejet du composant
                                ParentList.ControlSaisies[ParentList._Columns[ParentList._ColSelect]._TypeSaisie].Bounds = R;
                            }
                        }
                    }
                    // The Graphics from CreateGraphics is released here only when this branch
                    // runs.
                    g.Dispose();
                }
            }
            // Stored even when pre-selection is off, so turning it on later compares against the
            // current state.
            _OldPreSelect = _ParentList.PreSelect;
            _OldpreColSelect = _ParentList.PreColSelect;
        }

        /// <summary>
        /// Clears the hover row and suspends recomputation so the next paint does not re-hit-test a
        /// pointer that has left.
        /// </summary>
        private void BPanel_MouseLeave(object sender, EventArgs e)
        {
            if (!ParentList._ImediateModification)
            {
                return;
            }
            _ParentList._PreSelect = -1;
            _SuspendrePreSelection = true;
            if (_ParentList._ActivePreSelection)
            {
                // Repaints so the previously hovered row is drawn without hover styling.
                Invalidate();                               // Force le rersection de la ligne précédemment selecte (si on le repasse en actif)
            }
            // Reset so the next MouseMove after re-entry counts any hovered row as a change and
            // redraws it.
            _OldPreSelect = -1;
        }

        /// <summary>
        /// Maps the pointer to the parent's hover row, column, tree glyph zone and checkbox-hover
        /// flag; PreSelectCalcule is shared by OnPaintCal, MouseMove and MouseDown.
        /// </summary>
        internal void PreSelectCalcule()
        {
            if (!ParentList._ImediateModification)
            {
                return;
            }

            Point p = PointToClient(MousePosition);
            // Outside the client area, all hover fields are cleared and the method returns without
            // changing _BMouseEnter; the right and bottom edges themselves count as inside.
            if (p.X < 0 || p.X > ClientRectangle.Width || p.Y < 0 || p.Y > ClientRectangle.Height)
            {
                _ParentList._PreColSelect = -1;
                _ParentList._PrePosColSelect = -1;
                _ParentList._PreSelect = -1;
                _ParentList._ZoneGlyph = false;
                return;
            }

            // Rows are searched from _PremierVisible, starting at the value of _TailleEntete();
            // each row covers [total, total + height).
            int total = _ParentList._TailleEntete();         // Point de départ

            _ParentList._PreColSelect = -1;
            _ParentList._PrePosColSelect = -1;
            _ParentList._PreSelect = -1;
            Rectangle r = new(0, 0, 0, 0);
            int Niveau = 0;
            for (int i = ParentList._PremierVisible; i < _ParentList._Items.Count; i++)
            {
                int y = _ParentList._Items[i].Height;
                // Example: start 20, rows of 25, pointer Y 60: row 0 covers 20 to 44, row 1 covers
                // 45 to 69, so PreSelect becomes _PremierVisible + 1.
                if (p.Y >= total && p.Y < total + y)
                {
                    _ParentList._PreSelect = i;

                    // r becomes a square the size of the row height at the row's top; Niveau is
                    // that height times the row's NiveauAbs and places the tree glyph.
                    Niveau = y * _ParentList._Items[i].NiveauAbs;
                    r.Y = total;
                    r.Width = y;
                    r.Height = y;
                    break;
                }
                total += y;
                if (total > Height)
                {
                    break;
                }
            }

            // Column hit-testing starts at minus the scroll value so it works in screen
            // coordinates.
            int X = -_ParentList.bhScrollBar.Value;
            bool isTreeColumn = false;
            bool Selectcheck = false;
            bool MouseEnter = false;

            if (_ParentList.PreSelect < _ParentList._Items.Count && _ParentList.PreSelect >= 0)
            {
                Rectangle CheckColBox = new();
                if (_ParentList._MultiSelect)
                {
                    // Multi-select check cell: a square of row height minus 4, centred in the
                    // check column width minus 4. Example: row 24, check column 30: side 20, x = X
                    // + 2 + (26 - 20) / 2 = X + 5, y = row top + 2.
                    int taille = _ParentList._Items[_ParentList.PreSelect].Height - 4;// Case CheckBox carré

                    CheckColBox.X = X + 2;
                    CheckColBox.Y = r.Y + 2;

                    CheckColBox.Width = _ParentList.benColumnCheck0.Width - 4;
                    CheckColBox.Height = taille;

                    CheckColBox.X = CheckColBox.X + ((CheckColBox.Width - taille) / 2);
                    CheckColBox.Y = CheckColBox.Y + ((CheckColBox.Height - taille) / 2);
                    CheckColBox.Width = taille;
                    CheckColBox.Height = taille;
                    // On the check cell, PreColSelect stays -1 and columns are not tested;
                    // MouseDown reads _BMouseEnter with a negative PreColSelect as a click on this
                    // multi-select box.
                    if (CheckColBox.Contains(p))
                    {
                        MouseEnter = true;
                        _ParentList._ZoneGlyph = false;
                        if (MouseEnter != _ParentList._BMouseEnter)
                        {
                            _ParentList._BMouseEnter = MouseEnter;
                            Invalidate();
                        }
                        return;
                    }
                    X += _ParentList.benColumnCheck0.Width;                               // Pour decaler les controle check
                }
                foreach (BColumnHeader H in _ParentList._Columns)
                {
                    // PreColSelect gets the column's data Index, while _PrePosColSelect gets its
                    // display PosIndex.
                    if (p.X >= X && p.X < X + H.Width)
                    {
                        _ParentList._PreColSelect = H.Index;
                        _ParentList._PrePosColSelect = H.PosIndex;
                        r.X = X;
                        if (_ParentList._TreeColumn == H)
                        {
                            isTreeColumn = true;
                        }
                        // The checkbox area is inset 2 pixels, one row height minus 4 tall and the
                        // column width minus 4 wide; _CheckAlign then places the square. Since the
                        // area is exactly one square tall, the Middle and Bottom cases leave Y
                        // unchanged.
                        if (H._CheckBox)
                        {
                            Selectcheck = true;
                            int taille = _ParentList._Items[_ParentList.PreSelect].Height - 4;// Case CheckBox carré

                            CheckColBox.X = X + 2;
                            CheckColBox.Y = r.Y + 2;

                            CheckColBox.Width = H.Width - 4;
                            CheckColBox.Height = taille;

                            switch (H._CheckAlign)
                            {
                                case ContentAlignment.TopLeft:
                                    break;                                                     //Par défaut
                                case ContentAlignment.TopCenter:
                                    // Example: column width 100 at X 0, row 24: side 20, area x 2
                                    // with width 96, centred x = 2 + (96 - 20) / 2 = 40, so the
                                    // box covers 40 to 59.
                                    CheckColBox.X = CheckColBox.X + ((CheckColBox.Width - taille) / 2);
                                    break;
                                case ContentAlignment.TopRight:
                                    CheckColBox.X = (CheckColBox.X + CheckColBox.Width) - taille;
                                    break;
                                case ContentAlignment.MiddleLeft:
                                    CheckColBox.Y = CheckColBox.Y + ((CheckColBox.Height - taille) / 2);
                                    break;
                                case ContentAlignment.MiddleCenter:
                                    CheckColBox.X = CheckColBox.X + ((CheckColBox.Width - taille) / 2);
                                    CheckColBox.Y = CheckColBox.Y + ((CheckColBox.Height - taille) / 2);
                                    break;
                                case ContentAlignment.MiddleRight:
                                    CheckColBox.X = (CheckColBox.X + CheckColBox.Width) - taille;
                                    CheckColBox.Y = CheckColBox.Y + ((CheckColBox.Height - taille) / 2);
                                    break;
                                case ContentAlignment.BottomLeft:
                                    CheckColBox.Y = (CheckColBox.Y + CheckColBox.Height) - taille;
                                    break;
                                case ContentAlignment.BottomCenter:
                                    CheckColBox.X = CheckColBox.X + ((CheckColBox.Width - taille) / 2);
                                    CheckColBox.Y = (CheckColBox.Y + CheckColBox.Height) - taille;
                                    break;
                                case ContentAlignment.BottomRight:
                                    CheckColBox.X = (CheckColBox.X + CheckColBox.Width) - taille;
                                    CheckColBox.Y = (CheckColBox.Y + CheckColBox.Height) - taille;
                                    break;
                            }
                            CheckColBox.Width = taille;
                            CheckColBox.Height = taille;
                        }
                        // In the tree column, the glyph square sits at the column left plus Niveau
                        // minus one row height; with height 20 and NiveauAbs 2 it covers 20 to 39
                        // from the column's left edge. The tree column's checkbox hit area is the
                        // next square to the right, not CheckColBox.
                        if (_ParentList._TreeColumn != null & isTreeColumn)
                        {
                            r.X += Niveau - r.Height;
                            _ParentList._ZoneGlyph = p.X >= r.X && p.X < r.X + r.Width && p.Y >= r.Y && p.Y < r.Y + r.Height;
                            if (Selectcheck)
                            {
                                MouseEnter = p.X >= r.X + r.Width && p.X < r.X + (r.Width * 2) && p.Y >= r.Y && p.Y < r.Y + r.Height;
                            }
                        }
                        else
                        {
                            // Outside the tree column there is no glyph zone, and the checkbox
                            // hover comes from CheckColBox alone.
                            _ParentList._ZoneGlyph = false;
                            if (Selectcheck)
                            {
                                if (CheckColBox.Contains(p))
                                {
                                    MouseEnter = true;
                                }
                            }
                        }
                    }
                    // The loop runs to the end without breaking; column ranges do not overlap, so
                    // at most one column matches.
                    X += H.Width;
                }
            }
            // The panel is invalidated only when the checkbox-hover state flips, not on every
            // move.
            if (MouseEnter != _ParentList._BMouseEnter)
            {
                _ParentList._BMouseEnter = MouseEnter;
                Invalidate();
            }
        }

        private void BPanel_MouseEnter(object sender, EventArgs e)
        {
            // Re-enables hover recomputation that MouseLeave suspended.
            _SuspendrePreSelection = false;
        }

        /// <summary>
        /// Forwards the press, takes focus, ensures hover state is current, captures drag items,
        /// then handles, in order, the tree glyph, a checkbox under the pointer and plain row
        /// selection, all based on the state left by PreSelectCalcule.
        /// </summary>
        private void BPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (!ParentList._ImediateModification)
            {
                return;
            }

            _ParentList.IMouseDown(e);
            if (!_ParentList.ContainsFocus)
            {
                _ParentList.Focus();
            }
            if (_ParentList._ColSelect == -1 || _ParentList.PreSelect == -1)
            {
                // Hover state is recomputed when no column is selected or no hover row is known,
                // so the actions below act on the clicked point.
                PreSelectCalcule();                                                  //Pour forcer le not local 
            }
            _DragDropDetector = e.Location;
            if (_ParentList.MultiSelect == true)
            {
                // Only exactly Control or exactly Shift matches here; Control+Shift or no modifier
                // exports just the pre-selected item.
                if (ModifierKeys == Keys.Control || ModifierKeys == Keys.Shift)
                {
                    List<BListViewItem> CopyMultiSelect = new();
                    CopyMultiSelect.AddRange(_ParentList.SelectedLines());
                    if (CopyMultiSelect.Contains(_ParentList.PreSelectedItem) == false)
                    {
                        CopyMultiSelect.Insert(0, _ParentList.PreSelectedItem);
                    }
                    _DragDropItemsToExport = CopyMultiSelect.ToArray();
                }
                else
                {
                    _DragDropItemsToExport = new BListViewItem[1] { _ParentList.PreSelectedItem };
                }
            }
            else
            {
                _DragDropItemsToExport = new BListViewItem[1] { _ParentList.PreSelectedItem };
            }

            int y = _ParentList.PreSelect;

            if (_ParentList._TreeColumn != null && e.Button == MouseButtons.Left && _ParentList._ZoneGlyph)
            {
                // A left click on the tree glyph flips the row's expansion and sets _ClickOff;
                // with _ZoneGlyph true, plain selection below is skipped.
                if (y >= 0 && y < _ParentList._Items.Count)
                {
                    _ParentList._Items[y].InverseTree();
                    _ParentList._ClickOff = true;
                }
            }

            if (_ParentList._BMouseEnter)
            {
                // A negative PreColSelect with _BMouseEnter means the multi-select check cell; the
                // row's key is data[Columns.Count].donnee, the entry just past the visible
                // columns, and is toggled in or out of _ListCheck under _MutexMulti.
                if (_ParentList.PreColSelect < 0)
                {
                    if ((_ParentList._MultiSelect && e.Button == MouseButtons.Left) || (_ParentList._MultiSelect && e.Button == MouseButtons.Right && _ParentList._SelectParClickDroit))
                    {
                        if (y < 0)
                        {
                            return;
                        }
                        lock (_ParentList._MutexMulti)
                        {
                            if (_ParentList._ListCheck.ContainsKey(_ParentList._Items[y].data[_ParentList.Columns.Count].donnee))
                            {
                                _ParentList._ListCheck.Remove(_ParentList._Items[y].data[_ParentList.Columns.Count].donnee);
                            }
                            else
                            {
                                _ParentList._ListCheck.Add(_ParentList._Items[y].data[_ParentList.Columns.Count].donnee, false);
                            }
                            // The change event fires while _MutexMulti is still held.
                            _ParentList.OnEvMultiSelectCheckChange();
                        }
                    }
                }
                else
                {
                    //## Gestion CheckColBox ##  
                    CheckState TE = CheckState.Unchecked;
                    if (y < 0)
                    {
                        return;
                    }

                    // The current state is read from the cell's Tag; anything that is not a
                    // CheckState counts as Unchecked, so Checked turns Unchecked and Unchecked or
                    // Indeterminate turns Checked.
                    if (_ParentList._Items[y].data[_ParentList.PreColSelect].Tag is CheckState)
                    {
                        TE = (CheckState)_ParentList._Items[y].data[_ParentList.PreColSelect].Tag;
                    }
                    if (TE == CheckState.Checked)
                    {
                        TE = CheckState.Unchecked;
                    }
                    else
                    {
                        TE = CheckState.Checked;
                    }

                    // With a tree column, the tree column's box sets ForceCheckTree and raises the
                    // tree event, any other box sets the Tag, and EvCheckBoxChange is raised in
                    // both cases; Columns.OriginalOrder maps the data index to the column passed
                    // in the args.
                    if (_ParentList._TreeColumn != null)
                    {
                        if (_ParentList._TreeColumn.Index == _ParentList.PreColSelect)
                        {
                            _ParentList._Items[y].ForceCheckTree = TE;
                            if (EvTreeCheckBoxChange != null)
                            {
                                EvTreeCheckBoxChange(_ParentList,
                                    new EventArgsCheckBox(
                                        _ParentList._Items[y],
                                        _ParentList.Columns.OriginalOrder[_ParentList.PreColSelect]));
                            }
                        }
                        else
                        {
                            _ParentList._Items[y].data[_ParentList.PreColSelect].Tag = TE;
                        }
                        if (EvCheckBoxChange != null)
                        {
                            EvCheckBoxChange(_ParentList,
                                new EventArgsCheckBox(
                                    _ParentList._Items[y],
                                    _ParentList.Columns.OriginalOrder[_ParentList.PreColSelect]));
                        }
                    }
                    else if (_ParentList._MultiSelect)
                    {
                        // Without a tree column in multi-select mode, clicking a box on a row that
                        // belongs to the multi-selection gives every selected row the new state
                        // computed from the clicked row, with one event for the whole list.
                        List<BListViewItem> list = _ParentList.GetMultiSelect();

                        if (list.IndexOf(_ParentList._Items[y]) >= 0)
                        {
                            foreach (BListViewItem item in list)
                            {
                                item.data[_ParentList.PreColSelect].Tag = TE;
                            }
                            if (EvCheckBoxChange != null)
                            {
                                EvCheckBoxChange(_ParentList,
                                    new EventArgsCheckBox(
                                        list,
                                        _ParentList.Columns.OriginalOrder[_ParentList.PreColSelect]));
                            }
                        }
                        else
                        {
                            _ParentList._Items[y].data[_ParentList.PreColSelect].Tag = TE;
                            if (EvCheckBoxChange != null)
                            {
                                EvCheckBoxChange(_ParentList,
                                    new EventArgsCheckBox(
                                        _ParentList._Items[y],
                                        _ParentList.Columns.OriginalOrder[_ParentList.PreColSelect]));
                            }
                        }
                    }
                    else
                    {
                        _ParentList._Items[y].data[_ParentList.PreColSelect].Tag = TE;
                        if (EvCheckBoxChange != null)
                        {
                            EvCheckBoxChange(_ParentList,
                                new EventArgsCheckBox(
                                    _ParentList._Items[y],
                                    _ParentList.Columns.OriginalOrder[_ParentList.PreColSelect]));
                        }
                    }
                }
                // Repaints after any checkbox click so the new states show.
                Invalidate();
            }

            //## Gestion des selections classiques ##
            if (e.Button == MouseButtons.Left || (e.Button == MouseButtons.Right && _ParentList._SelectParClickDroit))
            {
                // Plain selection runs for left clicks, or right clicks with _SelectParClickDroit,
                // and only when the click was on neither a glyph nor a checkbox.
                if (!_ParentList._ZoneGlyph && !_ParentList._BMouseEnter) // Il n'y a pas fonction de selection sur un controle
                {
                    if (y < 0)
                    {
                        return;
                    }
                    if (_ParentList._MultiSelect)		                //gère les multiselect
                    {
                        // Control alone adds the row, together with the currently selected row if
                        // that one is not yet in the set; clicking a row already in the set
                        // removes it instead.
                        if (ModifierKeys == Keys.Control)					// ajout de la ligne i
                        {
                            if (_ParentList._ListeMultiSelect.IndexOf(_ParentList.Items[y]) == -1)
                            {
                                if (_ParentList._Selected >= 0 && _ParentList._Selected < _ParentList.Items.Count && _ParentList._ListeMultiSelect.IndexOf(_ParentList.Items[_ParentList._Selected]) == -1)
                                {
                                    _ParentList._ListeMultiSelect.Add(_ParentList.Items[_ParentList._Selected]);
                                }
                                _ParentList._ListeMultiSelect.Add(_ParentList.Items[y]);
                                _ParentList.OnEvMultiSelectChange();
                            }
                            else       										// Suppression de la ligne i dans la multi selection
                            {
                                _ParentList._ListeMultiSelect.Remove(_ParentList.Items[y]);
                                //Gestion du select
                                if (_ParentList._ListeMultiSelect.Count > 0)
                                {
                                    // After a removal, _Selected moves to the last remaining
                                    // multi-selected row, or to -1 through the Selected property
                                    // when none remain; the method then returns without calling
                                    // SetSelect.
                                    _ParentList._Selected = _ParentList.Items.IndexOf(_ParentList._ListeMultiSelect[_ParentList._ListeMultiSelect.Count - 1]);
                                }
                                else
                                {
                                    _ParentList.Selected = -1;
                                }
                                _ParentList.ChampRecherche = "";
                                _ParentList.Invalidate();
                                _ParentList.OnEvMultiSelectChange();
                                return;
                            }
                        }
                        else if (ModifierKeys == Keys.Shift)	// selection linéaire
                        {
                            // Shift alone replaces the multi-selection with the range from
                            // _Selected to the clicked row, after clamping _Selected to 0 to
                            // Count-1 in place. Example: _Selected 2, clicked row 5 adds rows 2,
                            // 3, 4 and 5.
                            bool IsChange = false;
                            if (_ParentList._ListeMultiSelect.Count > 0)
                            {
                                _ParentList._ListeMultiSelect.Clear();
                                IsChange = true;
                            }
                            if (_ParentList._Selected >= _ParentList.Items.Count)
                            {
                                _ParentList._Selected = _ParentList.Items.Count - 1;
                            }
                            if (_ParentList._Selected < 0)
                            {
                                _ParentList._Selected = 0;
                            }
                            if (_ParentList._Selected <= y)
                            {
                                for (int j = _ParentList._Selected; j <= y; j++)
                                {
                                    _ParentList._ListeMultiSelect.Add(_ParentList.Items[j]);
                                    IsChange = true;
                                }
                            }
                            else
                            {
                                for (int j = _ParentList._Selected; j > y; j--)
                                {
                                    _ParentList._ListeMultiSelect.Add(_ParentList.Items[j]);
                                    IsChange = true;
                                }
                            }
                            if (IsChange)
                            {
                                _ParentList.OnEvMultiSelectChange();
                            }
                        }
                        else if (ModifierKeys == (Keys.Shift | Keys.Control))		// selection ajoutlinéaire
                        {
                            // Control+Shift adds the same range to the existing set, skipping rows
                            // already present, and raises the change event only when something was
                            // added.
                            bool IsChange = false;
                            if (_ParentList._Selected >= _ParentList.Items.Count)
                            {
                                _ParentList._Selected = _ParentList.Items.Count - 1;
                            }
                            if (_ParentList._Selected < 0)
                            {
                                _ParentList._Selected = 0;
                            }
                            if (_ParentList._Selected <= y)
                            {
                                for (int j = _ParentList._Selected; j <= y; j++)
                                {
                                    if (_ParentList._ListeMultiSelect.IndexOf(_ParentList.Items[j]) == -1)
                                    {
                                        _ParentList._ListeMultiSelect.Add(_ParentList.Items[j]);
                                        IsChange = true;
                                    }
                                }
                            }
                            else
                            {
                                for (int j = _ParentList._Selected; j > y; j--)
                                {
                                    if (_ParentList._ListeMultiSelect.IndexOf(_ParentList.Items[j]) == -1)
                                    {
                                        _ParentList._ListeMultiSelect.Add(_ParentList.Items[j]);
                                        IsChange = true;
                                    }
                                }
                            }
                            if (IsChange)
                            {
                                _ParentList.OnEvMultiSelectChange();
                            }
                        }
                        else
                        {
                            // A click with no modifier clears any multi-selection before the
                            // single selection below.
                            if (_ParentList._ListeMultiSelect.Count > 0)
                            {
                                _ParentList._ListeMultiSelect.Clear();
                                _ParentList.OnEvMultiSelectChange();
                            }
                        }
                    }
                    // Suppression de la saisie en cour et selection de la nouvelle ligne
                    if (y != _ParentList._Selected)					//Il y a changement de select
                    {
                        // retour holds ValidetedEdit's result; when it is true, the selection is
                        // left on the old row.
                        bool retour = false;
                        // Editing applies only to a column under the pointer, with _SaisieBox on
                        // and the column reporting row y as editable; _Columns is indexed here by
                        // the display position _PrePosColSelect.
                        if (_ParentList.PreColSelect >= 0 && _ParentList._SaisieBox && ParentList._Columns[_ParentList._PrePosColSelect].GetColonneEdit(y))
                        {
                            if (_ParentList.CaseEditActivate) //si la case de saisie est active
                            {
                                if (_ParentList._ValidationEncours) // Sécure sur la saisie
                                {
                                    // While a validation is in progress, the whole click is
                                    // ignored.
                                    return;
                                }
                                int i = 0;
                                retour = _ParentList.ValidetedEdit(EventArgsEdit.SensValidation.Aucun, ref i);
                            }
                            if (!retour || !_ParentList.CaseEditActivate)
                            {
                                // When CanIEditLine refuses, any active edit is cancelled and only
                                // the selected column moves; otherwise the editor is activated on
                                // the clicked column and loaded through _LectureSaisie.
                                if (!_ParentList.CanIEditLine(_ParentList._PrePosColSelect, y))
                                {
                                    if (_ParentList.CaseEditActivate)
                                    {
                                        _ParentList.AnnuleSaisie();
                                    }
                                    _ParentList._ColSelect = _ParentList._PrePosColSelect;
                                }
                                else
                                {
                                    _ParentList.CaseEditActivate = true;
                                    _ParentList._ColSelect = _ParentList._PrePosColSelect;
                                    _ParentList._LectureSaisie();
                                }
                            }
                        }
                        else if (_ParentList.CaseEditActivate)
                        {
                            // Clicking a non-editable cell on another row cancels any active edit.
                            _ParentList.AnnuleSaisie();
                        }
                        // SetSelect runs only when ValidetedEdit did not return true; the search
                        // text is cleared either way.
                        if ((retour == false))
                        {
                            _ParentList.SetSelect(y);             //Set le select
                        }
                        _ParentList.ChampRecherche = "";			//RAZ des recherches
                    }
                    else
                        if ((_ParentList._Selected >= 0 && _ParentList.PreColSelect >= 0 && ParentList._Columns[_ParentList._PrePosColSelect].GetColonneEdit(_ParentList._Selected)) && _ParentList._SaisieBox)      // Une saisie est portée sur la ligne et la colonne
                    {
                        // Clicking the already selected row on an editable cell reopens the editor
                        // on that column; with an edit active, this happens only when
                        // ValidetedEdit returns false and CanIEditLine allows it. _ForceLoadEdit
                        // marks the cell for reloading, and the list is invalidated after the
                        // load.
                        if (_ParentList.CaseEditActivate) //si la case de saisie est active
                        {
                            if (_ParentList._ValidationEncours) // Sécure sur la saisie
                            {
                                return;
                            }
                            int i = 0;
                            if (!_ParentList.ValidetedEdit(EventArgsEdit.SensValidation.Aucun, ref i) && _ParentList.CanIEditLine(_ParentList._PrePosColSelect, _ParentList._Selected))      // Si on est sur la meme ligne et sur la meme colonne
                            {
                                _ParentList._ColSelect = _ParentList._PrePosColSelect;
                                _ParentList.CaseEditActivate = true;
                                _ParentList._ForceLoadEdit = true;                 // Si on revalide la case au prochain selectindex
                                _ParentList._LectureSaisie();			//Relance la lecture
                                _ParentList.Invalidate();                             // Il faut rafraichir pour eviter une ligne vide
                                return;
                            }
                        }
                        else
                            if (_ParentList.CanIEditLine(_ParentList._PrePosColSelect, _ParentList._Selected))
                        {
                            _ParentList._ColSelect = _ParentList._PrePosColSelect;
                            _ParentList.CaseEditActivate = true;
                            _ParentList._ForceLoadEdit = true;                 // Si on revalide la case au prochain selectindex
                            _ParentList._LectureSaisie();			//Relance la lecture
                            _ParentList.Invalidate();                             // Il faut rafraichir pour eviter une ligne vide
                        }
                    }
                }
            }
        }

        private void BPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (!ParentList._ImediateModification)
            {
                return;
            }
            // Forwards the release to the parent, then invalidates the whole panel so every state
            // changed by the click is redrawn.
            _ParentList.IMouseUp(e);
            Invalidate();
        }

        private void BPanel_Click(object sender, EventArgs e)
        {
            if (!ParentList._ImediateModification)
            {
                return;
            }
            // If the search panel holds focus, focus goes back to the list before the click is
            // forwarded.
            if (_ParentList.vPanelRecherche.ContainsFocus)
            {
                _ParentList.Focus();
            }
            _ParentList.IClick(e);
        }

        private void BPanel_DoubleClick(object sender, System.EventArgs e)
        {
            if (!ParentList._ImediateModification)
            {
                return;
            }
            // Double clicks are forwarded as they are; the single-click handling above has already
            // run for the same press.
            _ParentList.IDoubleClick(e);
        }

    }
}
