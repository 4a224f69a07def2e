/*
 * Draws a pie chart with relief and shows a tooltip for the slice under the mouse. _Parts turns
 * Values into a start angle and a sweep for each slice, and _Zone gives the ellipse after the
 * margins and the relief. _Decale moves a slice outward along its middle angle. OnPaint and
 * _PartSous share this geometry, so drawing and hit testing agree. Setting a property does not
 * repaint on its own.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace System.Drawing.PieChart
{
	/// <summary>
	/// Couleur des bords des parts : celle de la part, ou contrastée (plus sombre ou plus claire).
	/// </summary>
	public enum EdgeColorType
	{
		SurfaceColor,
		FullContrast
	}

	public enum ShadowStyle
	{
		NoShadow,
		GradualShadow
	}

	/// <summary>
	/// Camembert en relief : une part par valeur (Values), avec sa couleur, son texte, son infobulle
	/// et son décalage (fraction du rayon) ; il remplit le contrôle moins ses marges.
	/// </summary>
	public class PieChartControl : Control
	{
		public decimal[] Values { get; set; }
		public Color[] Colors { get; set; }
		public string[] Texts { get; set; }
		public string[] ToolTips { get; set; }
		public float[] SliceRelativeDisplacements { get; set; }
		public EdgeColorType EdgeColorType { get; set; }
		public ShadowStyle ShadowStyle { get; set; }
		public float EdgeLineWidth { get; set; } = 1f;
		/// <summary>
		/// Le camembert prend toute la place (sinon il reste rond).
		/// </summary>
		public bool FitChart { get; set; }
		/// <summary>
		/// Angle de départ de la première part, en degrés.
		/// </summary>
		public float InitialAngle { get; set; }
		/// <summary>
		/// Épaisseur du relief, en fraction de la hauteur.
		/// </summary>
		public float SliceRelativeHeight { get; set; }
		public float LeftMargin { get; set; }
		public float RightMargin { get; set; }
		public float TopMargin { get; set; }
		public float BottomMargin { get; set; }

		private readonly ToolTip _ToolTip = new ToolTip();
		private string _ToolTipShown;

		public PieChartControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
		}

		private RectangleF _Zone()
		{
			RectangleF r = new RectangleF(LeftMargin, TopMargin, Width - LeftMargin - RightMargin, Height - TopMargin - BottomMargin);
			// The relief is taken off the height so the lower copies stay inside the control. For
			// example, a height of 200 with no margins and a relative height of 0.1 gives an
			// ellipse 180 high and a relief of 20.
			r.Height -= r.Height * SliceRelativeHeight;
			if (!FitChart)
			{
				// Without FitChart the chart is a centered square. For example, 300 by 180 gives a
				// 180 square moved 60 to the right.
				float d = Math.Min(r.Width, r.Height);
				r = new RectangleF(r.X + (r.Width - d) / 2, r.Y + (r.Height - d) / 2, d, d);
			}
			return r;
		}

		/// <summary>
		/// Angles de départ et d'étendue de chaque part.
		/// </summary>
		private float[][] _Parts()
		{
			decimal[] values = Values ?? new decimal[0];
			decimal total = 0;
			foreach (decimal v in values)
				total += Math.Max(0, v);
			float[][] parts = new float[values.Length][];
			float angle = InitialAngle;
			for (int i = 0; i < values.Length; i++)
			{
				// For example, values 1 and 3 from angle 0 give a total of 4 and the parts [0, 90]
				// and [90, 270]. A total of zero gives every slice a sweep of 0.
				float sweep = total == 0 ? 0 : (float)(Math.Max(0, values[i]) / total * 360);
				parts[i] = new[] { angle, sweep };
				angle += sweep;
			}
			return parts;
		}

		private RectangleF _Decale(RectangleF Zone, int Index, float[] Part)
		{
			// A missing or absent displacement counts as 0.
			float d = SliceRelativeDisplacements != null && Index < SliceRelativeDisplacements.Length ? SliceRelativeDisplacements[Index] : 0;
			double milieu = (Part[0] + Part[1] / 2) * Math.PI / 180;
			// The offset follows the middle angle, clockwise because y grows downward. For
			// example, a middle angle of 90°, d = 0.2 and a height of 100 move the slice 10 pixels
			// down.
			Zone.Offset((float)(Math.Cos(milieu) * d * Zone.Width / 2), (float)(Math.Sin(milieu) * d * Zone.Height / 2));
			return Zone;
		}

		private Color _Couleur(int Index)
		{
			// Colors repeat in a cycle: with 3 colors, slice 5 takes Colors[2].
			return Colors != null && Colors.Length > 0 ? Colors[Index % Colors.Length] : SystemColors.Highlight;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			RectangleF zone = _Zone();
			// Margins larger than the control leave nothing to draw.
			if (zone.Width <= 0 || zone.Height <= 0)
				return;
			float[][] parts = _Parts();
			// This is the same pixel relief that _Zone took off the height.
			float relief = (Height - TopMargin - BottomMargin) * SliceRelativeHeight;
			for (int i = 0; i < parts.Length; i++)
			{
				// Empty slices get no relief, edge or label.
				if (parts[i][1] <= 0)
					continue;
				RectangleF r = _Decale(zone, i, parts[i]);
				Color c = _Couleur(i);
				// Copies are drawn from the deepest one upward, each shifted down by h, so the top
				// face covers them. A relief of 20 draws the slice 20 extra times.
				for (float h = relief; h > 0; h--)
				{
					RectangleF bas = r;
					bas.Offset(0, h);
					// With a gradual shadow the darkening grows with depth, up to 0.5 at the
					// bottom copy. Otherwise every copy gets the same dark shade.
					Color ombre = ShadowStyle == ShadowStyle.GradualShadow ? ControlPaint.Dark(c, h / Math.Max(1, relief) * 0.5f) : ControlPaint.Dark(c);
					using (Brush b = new SolidBrush(ombre))
						g.FillPie(b, bas.X, bas.Y, bas.Width, bas.Height, parts[i][0], parts[i][1]);
				}
				using (Brush b = new SolidBrush(c))
					g.FillPie(b, r.X, r.Y, r.Width, r.Height, parts[i][0], parts[i][1]);
				// In full contrast mode, light colors get a darker edge and dark colors a lighter
				// one, with 0.5 brightness as the threshold.
				using (Pen p = new Pen(EdgeColorType == EdgeColorType.FullContrast ? (c.GetBrightness() > 0.5f ? ControlPaint.Dark(c) : ControlPaint.Light(c)) : c, EdgeLineWidth))
					g.DrawPie(p, r.X, r.Y, r.Width, r.Height, parts[i][0], parts[i][1]);
				if (Texts != null && i < Texts.Length && !string.IsNullOrEmpty(Texts[i]))
				{
					double milieu = (parts[i][0] + parts[i][1] / 2) * Math.PI / 180;
					// The label is centred at one third of the radius along the middle angle.
					PointF centre = new PointF(r.X + r.Width / 2 + (float)(Math.Cos(milieu) * r.Width / 3), r.Y + r.Height / 2 + (float)(Math.Sin(milieu) * r.Height / 3));
					SizeF taille = g.MeasureString(Texts[i], Font);
					g.DrawString(Texts[i], Font, Brushes.Black, centre.X - taille.Width / 2, centre.Y - taille.Height / 2);
				}
			}
		}

		/// <summary>
		/// La part sous le point ; -1 hors du camembert.
		/// </summary>
		private int _PartSous(Point Point)
		{
			RectangleF zone = _Zone();
			float[][] parts = _Parts();
			for (int i = 0; i < parts.Length; i++)
			{
				RectangleF r = _Decale(zone, i, parts[i]);
				// The point is scaled to the slice's own ellipse and counts as inside when dx² +
				// dy² ≤ 1. Only the top face is tested, not the relief.
				double dx = (Point.X - (r.X + r.Width / 2)) / (r.Width / 2), dy = (Point.Y - (r.Y + r.Height / 2)) / (r.Height / 2);
				if (dx * dx + dy * dy > 1)
					continue;
				double a = Math.Atan2(dy, dx) * 180 / Math.PI - parts[i][0];
				// The angle is measured from the slice start and brought into 0 to 360. For
				// example, a start of 350 and a point at 10° give -340, which becomes 20.
				a = ((a % 360) + 360) % 360;
				// Slices are tried in order and the first match wins.
				if (a <= parts[i][1])
					return i;
			}
			return -1;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int i = _PartSous(e.Location);
			string texte = ToolTips != null && i >= 0 && i < ToolTips.Length ? ToolTips[i] : null;
			// The tooltip is reset only when the slice under the mouse changes. A null text clears
			// it.
			if (texte != _ToolTipShown)
			{
				_ToolTipShown = texte;
				_ToolTip.SetToolTip(this, texte);
			}
		}
	}
}
