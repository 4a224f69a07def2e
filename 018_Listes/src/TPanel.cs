/*
 * Paints the totals row of the parent BListView, placing each total cell under its column and
 * shifting everything by the horizontal scroll bar. It also tracks which column the mouse is over.
 * Like the bottom search panel, it draws nothing while the parent's _ImediateModification is off.
 * It requires the parent to be a BListView.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Listes
{
	[DesignTimeVisible(false)]
	internal class TPanel : Panel
	{

		public TPanel()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, false);
		}

		private void InitializeComponent()
		{
			this.MouseMove += new MouseEventHandler(this.TPanel_MouseMove);
		}


		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			if (!((BListView)Parent)._ImediateModification)
				return;
			base.OnPaintBackground(pevent);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			BListView l = ((BListView)Parent);
			if (!l._ImediateModification)
				return;
			l.InitTotal();
			SolidBrush SolidFont = new SolidBrush(l._ColorFondTotal);
			pe.Graphics.FillRectangle(SolidFont, pe.ClipRectangle);
			// A _PosLigneTotal of 0 puts the row at the top: the contour is drawn at y=1 and the
			// cells start at y=3. Any other value draws the contour at the bottom.
			if (l._PosLigneTotal == 0)
				pe.Graphics.DrawLine(l._PenContour, 0, 1, Width, 1);
			else
				pe.Graphics.DrawLine(l._PenContour, 0, Height - 2, Width, Height - 2);
			// The start x is minus the scroll value, so with a scroll of 50 the first column is
			// drawn at x=-50 and stays aligned with the scrolled body.
			OnPaintLigne(pe.Graphics, -l.bhScrollBar.Value, 0, SolidFont);
		}

		private void OnPaintLigne(Graphics pe, int X, int W, SolidBrush Fond)
		{
			BListView l = ((BListView)Parent);
			l._ForceNondouble = false;
			int Value = 0;
			if (l._PosLigneTotal == 0)
				Value = 3;
			StringFormat sf = new StringFormat();
			sf.Trimming = StringTrimming.EllipsisCharacter;
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			int x = X;
			// _PrintTotal is set only for the duration of the _PrintCase calls so the shared cell
			// painter knows it is drawing totals.
			l._PrintTotal = true;
			// In multi-select mode the check-box column comes first, so every total cell is
			// shifted right by its width.
			if (l._MultiSelect)
				x += l.benColumnCheck0.Width;
			foreach (BColumnHeader c in l._Columns)
			{
				// Only columns that reach the visible area are drawn. A column at x=-50 with width
				// 40 ends at -10 and is skipped, but x still advances past it.
				if (x + c.Width > 0 && x < Width)
				{
					Rectangle r = new Rectangle(x, Value, c.Width, l._Tailleligne);
					// Columns with no matching entry in the total data are left blank.
					if (c.Index < l.donneeTotal.data.Length)
						l._PrintCase(pe, r, l.donneeTotal, c, sf, -3, false, Fond);
				}
				x += c.Width;
			}
			l._PrintTotal = false;
			if (l._GrillVertical)
			{
				x = X;
				Pen SolidColor = new Pen(l._ColorGrille);
				if (l._MultiSelect)
				{
					pe.DrawLine(SolidColor, x + l.benColumnCheck0.Width - l.bPanel._Decalageligne, Value,
					x + l.benColumnCheck0.Width - l.bPanel._Decalageligne, Value + l._Tailleligne - 1);
					x += l.benColumnCheck0.Width;
				}
				foreach (BColumnHeader c in l._Columns)
				{
					if (x + c.Width > 0 && x < Width)
						pe.DrawLine(SolidColor, x + c.Width - l.bPanel._Decalageligne, Value,
							x + c.Width - l.bPanel._Decalageligne, Value + l._Tailleligne - 1);
					x += c.Width;
				}
			}
		}

		private void TPanel_MouseMove(object sender, MouseEventArgs e)
		{
			BListView l = ((BListView)Parent);
			Point p = this.PointToClient(Control.MousePosition);
			// When the pointer is outside the panel, the hovered column is reset to -1.
			if ((p.X < 0) || (p.X > this.ClientRectangle.Width) || (p.Y < 0) || (p.Y > this.ClientRectangle.Height))
			{
				l._PreColSelect = -1;
				return;
			}
			// Hit test: with a scroll of 30 and column widths of 100 and 80, the columns span
			// -30..70 and 70..150, so a pointer at x=90 selects the second one.
			int l1 = -l.bhScrollBar.Value;
			int l2 = -1;
			foreach (BColumnHeader c in l._Columns)
			{
				if (p.X >= l1 && p.X < l1 + c.Width)
				{
					l2 = c.Index;
					// The panel is repainted only when the hovered column changes and totals
					// exist.
					if (l2 != l.PreColSelect && l.donneeTotal != null)
						this.Invalidate();
					l._PreColSelect = l2;
					break;
				}
				l1 += c.Width;
			}
			// When no column is under the pointer, l2 is still -1 and that value is stored.
			l._PreColSelect = l2;
		}
	}
}
