/*
 * A vertical scroll bar with double buffering turned on and resize repainting turned off. These
 * styles are set before InitializeComponent, whose suspend and immediate resume of layout with
 * nothing in between performs no layout.
 */
using System.Windows.Forms;

namespace Listes
{
    //----------------------------------------------------------------------------------------------------------------------
    //----------------------------------------------------------------------------------------------------------------------
    internal class BVScrollBar : VScrollBar
    {
        //--------------------------
        public BVScrollBar()
        {
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, false);
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        //----------------------------------------------------------------------
    }
}
