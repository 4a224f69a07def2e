/*
 * Panel that draws an optional edge chosen by ExStyle. Changing the style or resizing asks for a
 * repaint. OnPaint lets Panel paint first, then hands Design.Bordure.Dessine the graphics, the
 * client rectangle, the style and ForeColor, so the edge lies on top.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace VegaControl
{
    /// <summary>Edge drawn around a VPanel.</summary>
    public enum PanelExStyle
    {
        None = 0,
        Border,
        BDR_SUNKENINNER,
        Client3DEdge,
        StandardDouble,
        InOutFillAndText
    }

    public partial class VPanel : Panel
    {
        private PanelExStyle _ExStyle = PanelExStyle.None;

        [DefaultValue(PanelExStyle.None)]
        public PanelExStyle ExStyle
        {
            get { return _ExStyle; }
            set
            {
                _ExStyle = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Design.Bordure.Dessine(pe.Graphics, ClientRectangle, _ExStyle, ForeColor);
        }

        protected override void OnResize(System.EventArgs eventargs)
        {
            // Only a drawn edge depends on the new size, so with None no extra repaint is asked
            // for.
            base.OnResize(eventargs);
            if (_ExStyle != PanelExStyle.None)
                Invalidate();
        }
    }
}
