/*
 * Handles drag and drop of ListDragObject data onto one BListView, either reordering items within
 * it or pulling them in from another list. Assigning ParentListView hooks the list's drag and
 * paint events. DragEnter accepts or refuses the data according to Restriction, DragOver records
 * the cursor position and the row under it as the drop point, and the paint hook draws the drag
 * thumbnail there. DragDrop re-checks the data and moves the first dragged item before that row.
 * DragLeave or a finished drop clears the shared thumbnail and drop point.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Listes.DragDroppers
{
    /// <summary>
    /// Classe qui s'occupe de drag&drop
    /// </summary>
    public class ListDragDropper : Component
    {

        #region Event

        /// <summary>
        /// Evenement généré avant les swaps
        /// </summary>
        [Description("Evenement généré avant les swaps"),
        Category("Event polaris"),
        Browsable(true)]
        public event System.EventHandler<SwapEventArgs> EvAvantSwap;

        /// <summary>
        /// Evenement généré après les swaps
        /// </summary>
        [Description("Evenement généré après les swaps"),
        Category("Event polaris"),
        Browsable(true)]
        public event System.EventHandler<SwapEventArgs> EvApresSwap;

        #endregion

        #region Enum

        /// <summary>
        /// Decides which sources IsDragDropDataHandled accepts, judged by the list that owns the
        /// first dragged item. RestrintInSameParent has the same value as AcceptOnlyFromThis.
        /// </summary>
        public enum RestrictMode
        {
            [Description("Uniquement d'autre listes")]
            AcceptOnlyFromOther,
            [Description("Uniquement cette liste")]
            AcceptOnlyFromThis,
            [Description("Aucune")]
            AcceptAll,
            RestrintInSameParent = AcceptOnlyFromThis,
        }
        #endregion

        private RestrictMode _Restriction = RestrictMode.AcceptAll;

        /// <summary>
        /// Restriction de drag and drop
        /// </summary>
        [Description("Restriction de drag and drop"),
        Category("Comportement"),
        Browsable(true)]
        public RestrictMode Restriction
        {
            get { return _Restriction; }
            set { _Restriction = value; }
        }

        private BListView _parentList;
        /// <summary>
        /// Restreint le drag and drop entre les lignes d'une même liste
        /// </summary>
        [Description("Restreint le drag and drop entre les lignes d'une même liste"),
        Category("Comportement"),
        Browsable(true)]
        public BListView ParentListView
        {
            get { return _parentList; }
            set
            {
                // The setter only calls InitListView, which detaches from the old list and also
                // stores the new one.
                this.InitListView(value);
            }
        }
        /// <summary>
        /// Se déclenche après traitement d'un drag and drop réussi !
        /// </summary>
        [Description("Se déclenche après traitement d'un drag and drop réussi !"),
        Category("Comportement"),
        Browsable(true)]
        public event DragEventHandler DragDropCompletedSuccessfully;

        /// <summary>
        /// Holds the last cursor position from DragOver, in screen coordinates. The paint hook
        /// converts it to the list's client coordinates.
        /// </summary>
        private System.Drawing.Point _OldDrag;
        private Bitmap _Thumbnail;

        public ListDragDropper()
            : base()
        {
        }

        private void InitListView(BListView ParentList)
        {
            // Detaching from the previous list first means reassigning ParentListView never leaves
            // handlers on two lists. Assigning null only detaches.
            if (_parentList != null)
            {
                _parentList._HandleDragAndDrop = false;
                _parentList.DragDrop -= this._parentList_DragDrop;
                _parentList.DragEnter -= this._parentList_DragEnter;
                _parentList.DragLeave -= this._parentList_DragLeave;
                _parentList.DragOver -= this._parentList_DragOver;
                _parentList.ListViewPainted -= this._parentList_ListViewPainted;
            }
            _parentList = ParentList;
            if (_parentList != null)
            {
                _parentList._HandleDragAndDrop = true;
                _parentList.DragDrop += this._parentList_DragDrop;
                _parentList.DragEnter += this._parentList_DragEnter;
                _parentList.DragLeave += this._parentList_DragLeave;
                _parentList.DragOver += this._parentList_DragOver;
                _parentList.ListViewPainted += this._parentList_ListViewPainted;
            }
        }

        private void _parentList_ListViewPainted(object sender, PaintEventArgs e)
        {
            if (_Thumbnail != null)
            {
                e.Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                // The thumbnail's top-left corner is drawn at the cursor, after the screen point
                // is converted into the list's client space.
                Point MyPoint = _parentList.PointToClient(_OldDrag);
                e.Graphics.DrawImage(_Thumbnail, MyPoint.X, MyPoint.Y);
            }
        }

        /// <summary>
        /// Accepts the ListDragObject according to the restriction, and labels the drag/drop event as handled!
        /// </summary>
        public virtual void IsDragDropDataHandled(DragEventArgs e)
        {
            // Refusal is the default; only a ListDragObject that passes the restriction switch
            // reaches Move. AcceptAll has no case of its own, so it falls through to acceptance.
            e.Effect = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(ListDragObject)))
            {
                ListDragObject Data = e.Data.GetData(typeof(ListDragObject)) as ListDragObject;
                switch (_Restriction)
                {
                    case RestrictMode.AcceptOnlyFromOther:
                        if (Data.FirstItem.Parent._ListParent == _parentList) return;
                        break;
                    case RestrictMode.AcceptOnlyFromThis:
                        if (Data.FirstItem.Parent._ListParent != _parentList) return;
                        break;
                }
                e.Effect = DragDropEffects.Move;
                // The accepted thumbnail is kept for the paint hook until DragLeave or the drop
                // clears it.
                _Thumbnail = Data.Thumbnail;
            }
        }

        public virtual void ConfirmDrop(DragEventArgs e)
        {
            if(_parentList == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (e.Data.GetDataPresent(typeof(ListDragObject)))
            {
                ListDragObject Data = e.Data.GetData(typeof(ListDragObject)) as ListDragObject;
                // Only the first dragged item is moved, even when Data.Items holds several.
                BListViewItem FirstItem = Data.FirstItem;
                // Check to see if the currently picked item is not the same item!
                if (Data.FirstItem.Parent._ListParent == _parentList && _parentList._DropBeforeItem == FirstItem) return;

                // The selected item is captured before any removal, so the selection can follow it
                // after indices shift. Example: with A,B,C,D and C selected at 2, dragging A
                // before D removes A (B,C,D). D is now at 2, A is inserted there (B,C,A,D), and
                // Selected becomes IndexOf(C) = 1.
                BListViewItem LastSelected = null;
                if (_parentList.SelectValide())
                {
                    LastSelected = _parentList.Items[_parentList.Selected];
                }
                // With Move, the item is first removed from whichever list owns it, either this
                // list or another one.
                if (e.Effect == DragDropEffects.Move)
                    FirstItem.Parent._ListParent.Items.Remove(FirstItem);
                // The index is looked up after the removal, so it already reflects the shorter
                // list. A value of -1 means there is no drop row.
                int newIndex = -1;
                if (_parentList._DropBeforeItem != null)
                    newIndex = _parentList.Items.IndexOf(_parentList._DropBeforeItem);


                EvAvantSwap?.Invoke(this, new SwapEventArgs(FirstItem, newIndex));
                // Any index outside 0..Count-1 appends the item at the end instead of inserting
                // it.
                if (newIndex >= 0 && newIndex < _parentList.Items.Count)
                    _parentList.Items.Insert(newIndex, FirstItem);
                else
                    _parentList.Items.Add(FirstItem);

                if (LastSelected != null)
                    _parentList.Selected = _parentList.Items.IndexOf(LastSelected);
                _parentList.Invalidate();
                EvApresSwap?.Invoke(this, new SwapEventArgs(FirstItem, newIndex));
            }
        }

        private void _parentList_DragOver(object sender, DragEventArgs e)
        {
            // Runs only while the current drag is accepted and the cursor has actually moved, so
            // repaints happen only on real movement.
            if (e.Effect != DragDropEffects.None)
            {
                if (e.X != _OldDrag.X || e.Y != _OldDrag.Y)
                {
                    _OldDrag.X = e.X;
                    _OldDrag.Y = e.Y;

                    // *** Detect value changes
                    if (_parentList._DropBeforeItem != _parentList.PreSelectedItem)
                    {
                        if (e.Effect != DragDropEffects.None)
                        {
                            _parentList._DropBeforeItem = _parentList.PreSelectedItem;
                        }
                        else
                        {
                            _parentList._DropBeforeItem = null;
                        }
                    }
                    // The repaint requested here is where the ListViewPainted handler draws the
                    // thumbnail at the updated position.
                    _parentList.Invalidate();
                }
            }
        }

        private void _parentList_DragLeave(object sender, System.EventArgs e)
        {
            if (_parentList == null) return;
            _Thumbnail = null;
            // Clearing both the thumbnail and the drop row means the next repaint shows neither
            // once the cursor has left.
            _parentList.DropBeforeItem = null;
        }

        private void _parentList_DragEnter(object sender, DragEventArgs e)
        {
            if(_parentList == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            this.IsDragDropDataHandled(e);
        }

        private void _parentList_DragDrop(object sender, DragEventArgs e)
        {
            if(_parentList == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            // The effect is recomputed from the restriction at drop time rather than taken from
            // DragOver, because IsDragDropDataHandled first resets it to None.
            this.IsDragDropDataHandled(e);
            if (e.Effect != DragDropEffects.None)
            {
                ConfirmDrop(e);
                _Thumbnail = null;
                _parentList.DropBeforeItem = null;
                // DragDropCompletedSuccessfully is raised only for accepted drops, after
                // ConfirmDrop has run and the drag visuals have been cleared.
                if (DragDropCompletedSuccessfully != null)
                    DragDropCompletedSuccessfully(sender, e);
            }
            else
            {
                _Thumbnail = null;
                _parentList.DropBeforeItem = null;
            }
        }
    }
}
