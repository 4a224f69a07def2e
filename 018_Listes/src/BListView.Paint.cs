/*
 * Draws the control's border, whose colour shows whether filtering and searching are active, and
 * exposes a hook that raises ListViewPainted. Painting happens only while _ImediateModification is
 * true; neither override calls its base method, so no default background or Paint event comes from
 * here.
 */
using System.Drawing;
using System.Windows.Forms;
using Civil;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Windows;
using TemplateObjet;
using AvalonWindows;

namespace Listes
{
public partial class BListView : System.Windows.Forms.Control, IUpdateIU
    {
        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            Pen p;
            // When _ImediateModification is false nothing is drawn at all, not even a background.
            if (!_ImediateModification) { return; }
            else
            {
                if (_Metro)
                {
                    p = new Pen(Parent.BackColor);
                }
                else
                {
                    p = new Pen(Color.White);
                }
                // Inner rectangle one pixel inside the outer one: with Width 100 it spans x 1 to
                // 98, while the outer border spans 0 to 99.
                pe.Graphics.DrawRectangle(p, 1, 1, Width - 3, Height - 3);
                p.Dispose();
                // Filter and search together give violet, filter alone red, search alone blue, and
                // neither uses _PenContour.
                if (_ActifFiltre && _ActifRecherche)
                {
                    p = new Pen(Color.Violet);
                    pe.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
                    p.Dispose();
                }
                else if (_ActifFiltre)
                {
                    p = new Pen(Color.Red);
                    pe.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
                    p.Dispose();
                }
                else if (_ActifRecherche)
                {
                    p = new Pen(Color.Blue);
                    pe.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
                    p.Dispose();
                }
                else
                {
                    // _PenContour is kept for reuse, so unlike the pens created above it is not
                    // disposed here.
                    pe.Graphics.DrawRectangle(_PenContour, 0, 0, Width - 1, Height - 1);
                }
                bPanel._Decalageligne = 1;
            }
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            if (!_ImediateModification) { return; }
        }

        internal void ListPainted(System.Windows.Forms.PaintEventArgs pe)
        {
            if ((ListViewPainted != null))
            {
                // Sends this control as sender. The null check skips the call when no handler is
                // attached.
                ListViewPainted((object)this, pe);
            }
        }
    }
}
