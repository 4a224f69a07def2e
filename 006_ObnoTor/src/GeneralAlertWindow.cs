/*
 * Shows small translucent notification tiles along the bottom of the primary screen's working
 * area, each with an optional 64-pixel icon above an outlined message. Each new tile joins a
 * static list shared by all instances, under a lock, and every listed tile is then re-placed side
 * by side in list order, so the newest sits rightmost. Close removes the tile from that list, and
 * an optional timer closes it after a number of seconds. PerformPaint fills the rounded
 * background, then calls the overridable DrawContains for the icon and text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LoadResources;
using AvForm.VirtualForms;

namespace ObnoTor
{
    public class GeneralAlertWindow : VVirtualForm
    {
        protected Image _Icon;
        protected string _Message;
        private static List<GeneralAlertWindow> Alerts = new List<GeneralAlertWindow>();

        public GeneralAlertWindow(string Icon, string Message, int AutoClose)
            : base()
        {
            // The tile is 150 pixels square; this first location is replaced by Reposition below.
            Width = 150;
            Height = Width;
            Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - Width - 8, Screen.PrimaryScreen.WorkingArea.Height - Height - 8);
            _Message = Message;
            // With an empty icon name, _Icon stays null and DrawContains gives the text the whole
            // tile.
            if (Icon != "")
            {
                _Icon = LoadPack.Images(Icon, 64);
            }

            // Zero or a negative value leaves the tile open until Close is called.
            if (AutoClose > 0)
            {
                PlanCloseTo(AutoClose);
            }
            // Each tile's index in the shared list becomes its slot, including this one just
            // added.
            lock (Alerts)
            {
                Alerts.Add(this);
                int i = 0;
                foreach (GeneralAlertWindow Sstr in Alerts)
                {
                    Sstr.Reposition(i++);
                }
            }
        }

        protected void PlanCloseTo(int Second)
        {
            Timer t = new Timer();
            // Seconds become milliseconds, e.g. 5 gives 5000.
            t.Interval = Second * 1000;
            t.Tick += new EventHandler(time_to_close_Tick);
            t.Start();
        }

        private void Reposition(int i)
        {
            HideAnimate(AnimateMode.Blend, 300);
            // Example with 3 tiles and a 1920-pixel-wide work area: StartX = 1920 - (8 + 3 * 158)
            // = 1438, so slots 0, 1 and 2 sit at 1438, 1596 and 1754.
            int StartX = Screen.PrimaryScreen.WorkingArea.Width - (8 + (Alerts.Count) * (Width + 8));

            this.Location = new Point(StartX + ((Width + 8) * i), Screen.PrimaryScreen.WorkingArea.Height - Height - 8);
            ShowAnimate(AnimateMode.Blend, 300);
        }

        private void time_to_close_Tick(object sender, EventArgs e)
        {
            (sender as Timer).Stop();
            HideAnimate(AnimateMode.Blend, 300);
            Close();
        }

        public void ChangeMsg(string Message)
        {
            _Message = Message;
            // Invalidate queues a repaint so the new text is drawn.
            Invalidate();
        }

        public override void Close()
        {
            base.Close();
            lock (Alerts)
            {
                // Removing under the same lock keeps the slot count used by later Reposition calls
                // consistent.
                Alerts.Remove(this);
            }
        }

        /// <summary>
        /// Each corner is a 90-degree arc in a radius-sized square, starting from the top-right
        /// (270) and going clockwise.
        /// </summary>
        void DrawRoundRect(Graphics g, Brush br, int x, int y, int width, int height, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddLine(x + radius, y, x + width - radius, y);
            gp.AddArc(x + width - radius, y, radius, radius, 270, 90);
            gp.AddLine(x + width, y + radius, x + width, y + height - radius);
            gp.AddArc(x + width - radius, y + height - radius, radius, radius, 0, 90);
            gp.AddLine(x + width - radius, y + height, x + radius, y + height);
            gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
            gp.AddLine(x, y + height - radius, x, y + radius);
            gp.AddArc(x, y, radius, radius, 180, 90);
            gp.CloseFigure();
            g.FillPath(br, gp);
            gp.Dispose();
        }

        protected virtual void DrawContains(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Brush brush = Brushes.Black;
            Font f = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.Character;

            Rectangle r = new Rectangle(8, 0, Width - 16, Height);
            // Measures the wrapped height of the message at the text width, used to size the text
            // band.
            SizeF size = g.MeasureString(_Message, f, r.Width, sf);
            if (_Icon != null)
            {
                // With an icon, the text is pushed to the bottom: height 150 and a measured height
                // of 32 give r.Y = 108, r.Height = 34, leaving a 100-pixel-high icon area.
                r.Y = (int)(Height - 8 - size.Height - 2);
                r.Height = Height - 8 - r.Y;
                Rectangle r2 = new Rectangle(4, 4, Width - 8, r.Y - 8);

                int x = (r2.Width - _Icon.Width) / 2;
                int y = (r2.Height - _Icon.Height) / 2;
                g.DrawImageUnscaled(_Icon, x, y);
            }
            else
            {
                r.Y = 8;
                r.Height = Height - 16;
            }
            // Four black copies offset one pixel diagonally form an outline, and the white copy
            // drawn last sits on top.
            Rectangle r3 = r;
            r3.X = r.X - 1;
            r3.Y = r.Y - 1;
            g.DrawString(_Message, f, brush, r3, sf);
            r3.X = r.X + 1;
            r3.Y = r.Y - 1;
            g.DrawString(_Message, f, brush, r3, sf);
            r3.X = r.X + 1;
            r3.Y = r.Y + 1;
            g.DrawString(_Message, f, brush, r3, sf);
            r3.X = r.X - 1;
            r3.Y = r.Y + 1;
            g.DrawString(_Message, f, brush, r3, sf);

            g.DrawString(_Message, f, Brushes.White, r, sf);
        }

        protected override void PerformPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

            // An alpha of 60 out of 255 gives a mostly transparent dark background.
            SolidBrush br = new SolidBrush(Color.FromArgb(60, Color.Black));
            DrawRoundRect(g, br, 0, 0, Width - 1, Height, 10);

            DrawContains(e);
        }
    }
}
