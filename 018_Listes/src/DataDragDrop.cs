/*
 * Pairs a control with an integer index. With the parameterless constructor they stay null and
 * zero.
 */
using System.Windows.Forms;

namespace Listes
{
    //--------------------------------
    internal class DataDragDrop
    {
        public Control Control;
        public int Index;
        //----------
        public DataDragDrop()
        {
        }

        public DataDragDrop(Control Control, int Index)
        {
            this.Control = Control;
            this.Index = Index;
        }
    }
}
