/*
 * Connects a source list (ListFrom) to a target list (ListTo) for dragging ListDragObject data,
 * but leaves the actual transfer of items to subscribers of ListDragDropDone. Only drags whose
 * first item belongs to ListFrom are accepted. The target gets enter, over, leave, drop and paint
 * handlers, while the source gets only drop and paint. On an accepted drop, ConfirmDrop returns
 * the dragged items, and the event reports them together with ListTo's row under the cursor. The
 * thumbnail and cursor position are shared by the handlers, while the drop marker is kept on
 * ListFrom.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Listes.DragDroppers
{
    /// <summary>
    /// Classe qui s'occupe de drag&drop
    /// </summary>
    public class ListDragDropper2 : Component
    {
        private BListView _listFrom;
        private BListView _listTo;

        /// <summary>
        /// Liste d'où le drag&drop démarre
        /// </summary>
        [Description("Liste d'où le drag&drop démarre"),
        Category("Comportement"),
        Browsable(true)]
        public BListView ListFrom
        {
            get { return _listFrom; }
            set
            {
                // Handlers are removed from both current lists before the field changes and
                // re-added afterwards, so the subscriptions always match the current pair.
                this.ClearListView();
                this._listFrom = value;
                this.InitListView();
            }
        }

        /// <summary>
        /// Liste où accepter le drag&drop
        /// </summary>
        [Description("Liste où accepter le drag&drop"),
        Category("Comportement"),
        Browsable(true)]
        public BListView ListTo
        {
            get { return _listTo; }
            set
            {
                this.ClearListView();
                this._listTo = value;
                this.InitListView();
            }
        }

        /// <summary>
        /// Se déclenche après traitement d'un drag and drop réussi !
        /// </summary>
        [Description("Se déclenche après traitement d'un drag and drop réussi !"),
        Category("Comportement"),
        Browsable(true)]
        public event ListDragDropDoneEventHandler ListDragDropDone;

        /// <summary>
        /// DroppedItems holds every dragged item from the ListDragObject. DroppedOnItem is ListTo's
        /// PreSelectedItem at drop time.
        /// </summary>
        public class ListDragDropDoneEventArgs
        {
            public BListViewItem[] DroppedItems = null;
            public BListViewItem DroppedOnItem = null;
        }
        public delegate void ListDragDropDoneEventHandler(ListDragDropper2 Source, ListDragDropDoneEventArgs Args);

        private System.Drawing.Point _OldDrag;
        private Bitmap _Thumbnail;

        public ListDragDropper2()
            : base()
        {
        }

        private void ClearListView()
        {
            if (_listFrom != null)
            {
                _listFrom._HandleDragAndDrop = false;
                _listFrom.DragDrop -= this._parentList_DragDrop;
                _listFrom.ListViewPainted -= this._parentList_ListViewPainted;
            }
            if (_listTo != null)
            {
                _listTo._HandleDragAndDrop = false;
                _listTo.DragDrop -= this._parentList_DragDrop;
                _listTo.DragEnter -= this._parentList_DragEnter;
                _listTo.DragLeave -= this._parentList_DragLeave;
                _listTo.DragOver -= this._parentList_DragOver;
                _listTo.ListViewPainted -= this._parentList_ListViewPainted;
            }
        }

        private void InitListView()
        {
            if (_listFrom != null)
            {
                _listFrom._HandleDragAndDrop = true;
                _listFrom.DragDrop += this._parentList_DragDrop;
                _listFrom.ListViewPainted += this._parentList_ListViewPainted;
            }
            if (_listTo != null)
            {
                _listTo._HandleDragAndDrop = true;
                _listTo.DragDrop += this._parentList_DragDrop;
                _listTo.DragEnter += this._parentList_DragEnter;
                _listTo.DragLeave += this._parentList_DragLeave;
                _listTo.DragOver += this._parentList_DragOver;
                _listTo.ListViewPainted += this._parentList_ListViewPainted;
            }
        }

        private void _parentList_ListViewPainted(object sender, PaintEventArgs e)
        {
            if (_Thumbnail != null)
            {
                e.Graphics.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                // Because both lists share this handler, converting with the list that raised the
                // paint keeps the thumbnail at the cursor on either list.
                Point MyPoint = ((BListView)sender).PointToClient(_OldDrag);
                e.Graphics.DrawImage(_Thumbnail, MyPoint.X, MyPoint.Y);
            }
            // A repaint of the source list also repaints the target list, so the preview stays
            // current on both. This is skipped while _listTo is unset.
            if (sender != _listTo && _listTo != null) _listTo.Invalidate();
        }

        /// <summary>
        /// Accepts the ListDragObject when it comes from the source list, and labels the drag/drop event as handled!
        /// </summary>
        public virtual void IsDragDropDataHandled(DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            if (e.Data.GetDataPresent(typeof(ListDragObject)))
            {
                ListDragObject Data = e.Data.GetData(typeof(ListDragObject)) as ListDragObject;
                // A missing first item, or one owned by any list other than ListFrom, is refused
                // and leaves the effect at None.
                if (Data.FirstItem == null || Data.FirstItem.Parent._ListParent != _listFrom)
                    return;

                e.Effect = DragDropEffects.Move;
                _Thumbnail = Data.Thumbnail;
            }
        }

        /// <summary>
        /// Changes neither list; it only decides which items the drop carries. It returns null when
        /// ListTo is unset, when the data is not a ListDragObject, or when the first item is
        /// dropped just before itself in ListFrom.
        /// </summary>
        public virtual BListViewItem[] ConfirmDrop(DragEventArgs e)
        {
            if (_listTo == null)
            {
                e.Effect = DragDropEffects.None;
                return null;
            }

            if (e.Data.GetDataPresent(typeof(ListDragObject)))
            {
                ListDragObject Data = e.Data.GetData(typeof(ListDragObject)) as ListDragObject;

                // Check to see if the currently picked item is not the same item!
                if ((Data.FirstItem == null) || (Data.FirstItem.Parent._ListParent == _listFrom && _listFrom._DropBeforeItem == Data.FirstItem))
                    return null;

                return Data.Items;
            }
            return null;
        }

        private void _parentList_DragOver(object sender, DragEventArgs e)
        {
            if (e.Effect != DragDropEffects.None)
            {
                if (e.X != _OldDrag.X || e.Y != _OldDrag.Y)
                {
                    _OldDrag.X = e.X;
                    _OldDrag.Y = e.Y;

                    // *** Detect value changes
                    if (_listFrom._DropBeforeItem != _listFrom.PreSelectedItem)
                    {
                        if (e.Effect != DragDropEffects.None)
                        {
                            _listFrom._DropBeforeItem = _listFrom.PreSelectedItem;
                        }
                        else
                        {
                            _listFrom._DropBeforeItem = null;
                        }
                    }
                    _listFrom.Invalidate();
                }
            }
        }

        private void _parentList_DragLeave(object sender, System.EventArgs e)
        {
            // Clears the drop visuals kept for ListFrom. When ListFrom is unset, nothing is
            // cleared, not even the thumbnail.
            if (_listFrom == null) return;
            _Thumbnail = null;
            _listFrom.DropBeforeItem = null;
        }

        private void _parentList_DragEnter(object sender, DragEventArgs e)
        {
            if (_listTo == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            this.IsDragDropDataHandled(e);
        }

        private void _parentList_DragDrop(object sender, DragEventArgs e)
        {
            if (_listTo == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            // This handler is also attached to ListFrom, so a drop on the source list is accepted
            // and reported as well, with DroppedOnItem still read from ListTo.
            this.IsDragDropDataHandled(e);
            if (e.Effect != DragDropEffects.None)
            {
                BListViewItem[] Items = ConfirmDrop(e);
                _Thumbnail = null;
                _listFrom.DropBeforeItem = null;
                // The event is skipped when ConfirmDrop returned null, for example when an item is
                // dropped just before itself.
                if (ListDragDropDone != null && Items != null)
                {
                    var args = new ListDragDropDoneEventArgs();
                    args.DroppedItems = Items;
                    args.DroppedOnItem = _listTo.PreSelectedItem;
                    ListDragDropDone(this, args);
                }
            }
            else
            {
                _Thumbnail = null;
                _listFrom.DropBeforeItem = null;
            }
        }
    }
}
