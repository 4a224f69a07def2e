/*
 * Control that fills its whole client area with a two-colour gradient. Every property setter
 * invalidates, and ResizeRedraw repaints it on size changes. OnPaint takes the colour order from
 * InverseColor and the direction from VerticalSeparator.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VegaControl
{
    /// <summary>A separating line, shaded from ColorStart to ColorEnd, across or down the control.</summary>
    public class VSeparator : Control
    {
        private Color _ColorStart = SystemColors.ControlDark;
        private Color _ColorEnd = SystemColors.Control;
        private bool _InverseColor;
        private bool _VerticalSeparator;

        public VSeparator()
        {
            // Double buffering with all painting done in WM_PAINT keeps the gradient from
            // flickering, and ResizeRedraw makes it stretch to the new size instead of repainting
            // only the uncovered part.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            TabStop = false;
        }

        public Color ColorStart
        {
            get { return _ColorStart; }
            set { _ColorStart = value; Invalidate(); }
        }

        public Color ColorEnd
        {
            get { return _ColorEnd; }
            set { _ColorEnd = value; Invalidate(); }
        }

        /// <summary>The shade runs from ColorEnd back to ColorStart.</summary>
        [DefaultValue(false)]
        public bool InverseColor
        {
            get { return _InverseColor; }
            set { _InverseColor = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool VerticalSeparator
        {
            get { return _VerticalSeparator; }
            set { _VerticalSeparator = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A LinearGradientBrush cannot be built on an empty rectangle, so a control with no
            // width or no height paints nothing.
            if (Width <= 0 || Height <= 0) return;
            Color start = _InverseColor ? _ColorEnd : _ColorStart;
            Color end = _InverseColor ? _ColorStart : _ColorEnd;
            // Horizontal shades left to right and vertical top to bottom; with the default
            // colours, ControlDark on the left fades to Control on the right, and InverseColor
            // puts Control on the left instead.
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, start, end,
                _VerticalSeparator ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }
    }
}
