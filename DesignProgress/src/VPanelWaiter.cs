/*
 * A panel that lets a GraphicWaiter draw a waiting display while ShowProgress is true. Setting
 * ShowProgress copies Title into the waiter and starts it, and clearing it stops the waiter. The
 * getter reads the waiter's own state.
 */
using System.Windows.Forms;

namespace DesignProgress
{
    /// <summary>
    /// Panneau qui montre une attente (GraphicWaiter) tant que ShowProgress est vrai, avec Title
    /// pour texte.
    /// </summary>
    public class VPanelWaiter : Panel
    {
        readonly GraphicWaiter _Waiter;

        public VPanelWaiter()
        {
            _Waiter = new GraphicWaiter(this);
            DoubleBuffered = true;
        }

        public string Title { get; set; } = "";

        public bool ShowProgress
        {
            get { return _Waiter.Waiting; }
            set
            {
                if (value)
                {
                    // Title is copied only at start, so changing Title during a wait shows up at
                    // the next start.
                    _Waiter.Text = Title;
                    _Waiter.StartWait();
                }
                else
                    _Waiter.StopWait();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The panel falls back to its normal painting whenever the waiter reports it drew
            // nothing.
            if (!_Waiter.Paint(e.Graphics, BackColor))
                base.OnPaint(e);
        }
    }
}
