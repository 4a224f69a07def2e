using System;

namespace Listes.DragDroppers
{
    /// <summary>
    /// Carries the moved item and an index. Its meaning differs between the before and after events
    /// and between the two directions.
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
