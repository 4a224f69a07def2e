using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VegaControl
{
    /// <summary>A combo box whose owner-drawn list shades its lines alternately (ligne1 / ligne2).</summary>
    public class VComboBox : ComboBox
    {
        public Color BackColor_ligne1 { get; set; } = SystemColors.Window;
        public Color BackColor_ligne2 { get; set; } = SystemColors.Window;
        public Color ForeColor_ligne1 { get; set; } = SystemColors.WindowText;
        public Color ForeColor_ligne2 { get; set; } = SystemColors.WindowText;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                base.OnDrawItem(e);
                return;
            }
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            Color back = selected ? SystemColors.Highlight : Combos.Lignes.Alterne(e.Index, BackColor_ligne1, BackColor_ligne2);
            Color fore = selected ? SystemColors.HighlightText : Combos.Lignes.Alterne(e.Index, ForeColor_ligne1, ForeColor_ligne2);
            if (!Enabled) fore = SystemColors.GrayText;
            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, e.Bounds);
            TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font ?? Font, e.Bounds, fore,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
