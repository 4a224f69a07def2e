/*
 * Tool strip button that, after its normal painting, draws a filled ellipse badge holding PuceText
 * in its top-right corner. The badge font comes from Outils.Font.Puce and is disposed after each
 * paint. The other three classes are empty subclasses of the tool strip types.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VegaControl
{
    /// <summary>Tool strip button that may show a small badge (puce) with a text, such as a count, in its corner.</summary>
    public class VToolStripButton : ToolStripButton
    {
        private string _PuceText = "";
        private Color _PuceColor = Color.Crimson;
        private Color _PuceTextColor = Color.White;

        [DefaultValue("")]
        public string PuceText
        {
            get { return _PuceText; }
            // Null becomes "" so OnPaint can test Length, and an empty text shows no badge at all.
            set { _PuceText = value ?? ""; Invalidate(); }
        }

        public Color PuceColor
        {
            get { return _PuceColor; }
            set { _PuceColor = value; Invalidate(); }
        }

        public Color PuceTextColor
        {
            get { return _PuceTextColor; }
            set { _PuceTextColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_PuceText.Length == 0) return;
            using (Font font = Outils.Font.Puce(Font))
            {
                Size taille = TextRenderer.MeasureText(_PuceText, font);
                // The badge is at least as wide as it is high, so short text gives a circle. Text
                // measuring 10×14 gives a 14×14 circle at x = Width − 15, y = 1, one pixel in from
                // the top and right edges.
                int w = System.Math.Max(taille.Width, taille.Height);
                Rectangle r = new Rectangle(Width - w - 1, 1, w, taille.Height);
                using (SolidBrush brush = new SolidBrush(_PuceColor))
                    e.Graphics.FillEllipse(brush, r);
                TextRenderer.DrawText(e.Graphics, _PuceText, font, r, _PuceTextColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }
    }

    public class VToolStrip : ToolStrip
    {
    }

    public class VToolStripContainer : ToolStripContainer
    {
    }

    public class VContextMenuStrip : ContextMenuStrip
    {
    }
}
