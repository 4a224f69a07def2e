using System.Drawing;
using System.Windows.Forms;

namespace ObnoTor
{
    /// <summary>
    /// Notice d'avancement d'une opération du service : le message et une barre de progression ;
    /// elle se ferme d'elle-même quelques secondes après 100 %.
    /// </summary>
    public class ProgressAlertWindow : GeneralAlertWindow
    {
        private int _PercentMade;

        public ProgressAlertWindow(string Message) : base("", Message, 0)
        {
        }

        public int PercentMade
        {
            get { return _PercentMade; }
            set
            {
                bool fin = _PercentMade <= 99 && value > 99;
                _PercentMade = value;
                Invalidate();
                if (fin)
                    PlanCloseTo(3);
            }
        }

        protected override void DrawContains(PaintEventArgs e)
        {
            base.DrawContains(e);
            Rectangle r = new Rectangle(8, Height - 14, Width - 16, 6);
            e.Graphics.FillRectangle(Brushes.DimGray, r);
            r.Width = r.Width * System.Math.Max(0, System.Math.Min(100, _PercentMade)) / 100;
            e.Graphics.FillRectangle(Brushes.LimeGreen, r);
        }
    }
}
