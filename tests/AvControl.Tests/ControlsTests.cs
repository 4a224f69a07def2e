using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using AvForm.VirtualForms;
using VegaControl;
using Xunit;

namespace AvControl.Tests
{
    public enum Tri { Magasin, Modele, Taille, Couleur }

    public class ControlsTests
    {
        /// <summary>
        /// The sort list keeps the chosen values first, in the order given, and reports the
        /// order with each value's check, as the label options read and write it.
        /// </summary>
        [Fact]
        public void ControlList_KeepsChosenOrder()
        {
            using (ControlList l = new ControlList())
            {
                int changes = 0;
                l.SetDatas(Enum.GetValues(typeof(Tri)));
                l.ActiveSorting();
                l.CheckChanged += (s, e) => changes++;
                l.RawValue = new object[] { Tri.Taille, Tri.Magasin };

                Assert.Equal(new object[] { Tri.Taille, Tri.Magasin }, l.RawValue.Cast<object>().ToArray());
                Assert.Equal(new[] { Tri.Taille, Tri.Magasin, Tri.Modele, Tri.Couleur }, l.Order.Select(kv => (Tri)kv.Key).ToArray());
                Assert.Equal(new[] { true, true, false, false }, l.Order.Select(kv => kv.Value).ToArray());
                Assert.Equal("Taille, Magasin", l.Value);

                // An order naming a value the list lacks keeps only the known values.
                l.Order = new[] { new KeyValuePair<object, bool>(Tri.Couleur, true), new KeyValuePair<object, bool>("inconnu", true) };
                Assert.Equal(new[] { Tri.Couleur, Tri.Taille, Tri.Magasin, Tri.Modele }, l.Order.Select(kv => (Tri)kv.Key).ToArray());
                Assert.Equal(new object[] { Tri.Couleur }, l.RawValue.Cast<object>().ToArray());
                Assert.Equal(2, changes);
            }
        }

        private class Notice : VVirtualForm
        {
            public int Peint;
            protected override void PerformPaint(PaintEventArgs e) { Peint++; }
        }

        /// <summary>
        /// A notice has no window until shown; shown, it has one at its place and paints through
        /// PerformPaint; closed, it has none again.
        /// </summary>
        [Fact]
        public void VirtualForm_ShowPaintClose()
        {
            Notice n = new Notice();
            n.Width = 150;
            n.Height = 150;
            n.Location = new Point(20, 30);
            Assert.Equal(IntPtr.Zero, n.Handle);
            n.ShowAnimate(AnimateMode.Blend, 30);
            Assert.NotEqual(IntPtr.Zero, n.Handle);
            Assert.Equal(new Rectangle(0, 0, 150, 150), n.Bound);
            n.Invalidate();
            for (int i = 0; i < 20 && n.Peint == 0; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.True(n.Peint > 0);
            n.HideAnimate(AnimateMode.Blend, 30);
            n.Close();
            Assert.Equal(IntPtr.Zero, n.Handle);
        }

        /// <summary>
        /// The preview generates the document's pages, tells when it starts and ends, and converts
        /// a position on a page to the screen and back; a point between pages is on no page.
        /// </summary>
        [Fact]
        public void PrintPreview_ConvertsPagePositions()
        {
            PrintDocument doc = new PrintDocument();
            int page = 0;
            doc.PrintPage += (s, e) => { e.Graphics.DrawString("Page " + page, SystemFonts.DefaultFont, Brushes.Black, 10, 10); e.HasMorePages = ++page < 3; };
            using (Form f = new Form { ClientSize = new Size(600, 400) })
            using (PrintPreviewControlEx p = new PrintPreviewControlEx { Dock = DockStyle.Fill })
            {
                List<string> evts = new List<string>();
                p.PreviewStarted += (s, e) => evts.Add("start");
                p.PreviewFinished += (c, d) => evts.Add("fin");
                f.Controls.Add(p);
                p.Document = doc;
                p.Columns = 2;
                p.AutoZoom = true;
                p.AutoZoomMode = EnumAutoZoomMode.FullPage;
                p.StartPage = 1;
                f.Show();
                p.Refresh();
                Assert.Equal(new[] { "start", "fin" }, evts);
                Point px;
                Assert.True(p.ConvertPhysicalToPixel(new PointF(0.5f, 0.25f), 2, out px));
                Assert.False(p.ConvertPhysicalToPixel(new PointF(0.5f, 0.25f), 0, out _));
                int pg;
                PointF pos;
                Assert.True(p.ConvertPixelToPhysical(px, out pg, out pos));
                Assert.Equal(2, pg);
                Assert.InRange(pos.X, 0.48f, 0.52f);
                Assert.InRange(pos.Y, 0.23f, 0.27f);
                Assert.False(p.ConvertPixelToPhysical(new Point(2, 2), out pg, out pos));
                Assert.True(p.IsAtTop() && p.IsAtBottom());
            }
        }
    }
}
