using System;

namespace Listes.DragDroppers
{
    /// <summary>
    /// Carries the moved item and the index it takes in the list (-1 when a drop appends it).
    /// </summary>
    public class SwapEventArgs : EventArgs
    {
        /// <summary>
        /// Item concerné par le swap
        /// </summary>
        public BListViewItem Item;

        /// <summary>
        /// Index du prochain Item Attendu 
        /// </summary>
        public int Index;

        /// <summary>
        /// Leaves Item null and Index 0 for callers that fill the fields themselves.
        /// </summary>
        public SwapEventArgs()
        {

        }

        public SwapEventArgs(BListViewItem Item, int Index)
        {
            this.Item = Item;
            this.Index = Index;
        }
    }
}
