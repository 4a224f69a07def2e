/*
 * Draws a statistic's chart with GDI+, either as grouped bars and lines on one vertical scale or
 * as a pie of the first visible series, with an optional legend on the right. The constructor
 * loads the twelve palette colours. GenerationGraph must run before painting, because OnPaint and
 * MinRegion read the category list it fetches from the Stat. OnPaint refills the tooltip list on
 * every call, then hands the remaining zone to PaintCamembert or PaintHistoLigne. SaveXML and
 * LoadXML carry only the four display settings, not the data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using TemplateObjet.ParamsControl;
using VReport.Graphs.ObjectGraphique;
using VReport.Graphs.TypeDonnees;

namespace VReport.Graphs.Grouping
{
	/// <summary>
	/// Graphique d'une statistique : histogramme (séries côte à côte) et lignes sur une même échelle,
	/// ou camembert de la première série visible, avec sa légende.
	/// </summary>
	public class HistoLigne : AGraph
	{
		/// <summary>
		/// Palette indexed by a series' Couleur or a slice position; Couleur wraps the index, so 12
		/// reuses colour 0 and 13 colour 1.
		/// </summary>
		private readonly Color[] _Couleurs = new Color[12];
		/// <summary>
		/// Category columns of the x axis, each holding one value per series; empty until
		/// GenerationGraph runs, and then nothing is painted.
		/// </summary>
		private List<SerieLegende> _Legendes = new List<SerieLegende>();
		/// <summary>
		/// Hit areas with their text, cleared and rebuilt by each OnPaint, so they match the last
		/// painted size.
		/// </summary>
		private readonly List<InfoToolTip> _ToolTips = new List<InfoToolTip>();
		private bool _VisibleEchelle = true;
		private bool _VisibleLegende = true;
		private bool _Camembert;
		private int _Degres;

		public HistoLigne(IParamsValues UserParams, Stat Stat)
			: base(Stat)
		{
			AffectColor(UserParams);
		}

		public override bool VisibleEchelle { get { return _VisibleEchelle; } set { _VisibleEchelle = value; } }
		public override bool VisibleLegende { get { return _VisibleLegende; } set { _VisibleLegende = value; } }
		public override bool Camembert { get { return _Camembert; } set { _Camembert = value; } }
		public override int Degres { get { return _Degres; } set { _Degres = value; } }
		public override List<InfoToolTip> ListInfoToolTips { get { return _ToolTips; } }

		/// <summary>
		/// Les 12 couleurs « Graph2D » des paramètres (color0 à color11).
		/// </summary>
		public override void AffectColor(IParamsValues UserParams)
		{
			for (int i = 0; i < _Couleurs.Length; i++)
				_Couleurs[i] = UserParams.GetColor("color" + i);
		}

		public override void GenerationGraph()
		{
			_Legendes = _Stat.ReturneSeriesLegende();
		}

		public override Size MinRegion()
		{
			// Width grows with the category count: 5 categories give max(200, 270) = 270 pixels,
			// while the height stays 150.
			return new Size(Math.Max(200, 30 * _Legendes.Count + 120), 150);
		}

		public override string SaveXML()
		{
			return new XElement("HistoLigne", new XAttribute("Echelle", _VisibleEchelle), new XAttribute("Legende", _VisibleLegende),
				new XAttribute("Camembert", _Camembert), new XAttribute("Degres", _Degres)).ToString();
		}

		public override void LoadXML(string XML)
		{
			XElement x = XElement.Parse(XML);
			// Every attribute must be present, since the non-nullable XAttribute casts throw when
			// one is missing.
			_VisibleEchelle = (bool)x.Attribute("Echelle");
			_VisibleLegende = (bool)x.Attribute("Legende");
			_Camembert = (bool)x.Attribute("Camembert");
			_Degres = (int)x.Attribute("Degres");
		}

		private Color Couleur(int Index)
		{
			return _Couleurs[Index % _Couleurs.Length];
		}

		public override void OnPaint(IParamsValues UserParams, Rectangle Rectangle, Graphics Graphics)
		{
			_ToolTips.Clear();
			Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			Graphics.FillRectangle(Brushes.White, Rectangle);
			List<Serie> series = _Stat.Series.FindAll(s => s.Visible);
			// Stops after the white background when no series is visible or no category exists,
			// which also keeps series[0] valid below.
			if (series.Count == 0 || _Legendes.Count == 0)
				return;

			// Font size follows the area: 280 pixels high gives 10 px, and it never drops below 6
			// px.
			using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(6f, Rectangle.Height / 28f), GraphicsUnit.Pixel))
			{
				float lh = font.GetHeight(Graphics);
				Rectangle zone = Rectangle;
				if (_VisibleLegende)
				{
					// Légende à droite : les séries, ou les parts pour le camembert
					int lw = Rectangle.Width / 4;
					zone.Width -= lw;
					float y = Rectangle.Top + lh;
					// A pie lists its categories, one per slice coloured by position; otherwise
					// each visible series with its own Couleur.
					int n = _Camembert ? _Legendes.Count : series.Count;
					for (int i = 0; i < n; i++)
					{
						string txt = _Camembert ? _Legendes[i].Legende : series[i].Name;
						using (Brush b = new SolidBrush(Couleur(_Camembert ? i : series[i].Couleur)))
							Graphics.FillRectangle(b, zone.Right + lh / 2, y, lh * 0.8f, lh * 0.8f);
						Graphics.DrawString(txt, font, Brushes.Black, new RectangleF(zone.Right + lh * 1.6f, y - lh * 0.1f, lw - lh * 1.6f, lh));
						y += lh * 1.3f;
					}
				}
				if (_Camembert)
					PaintCamembert(series[0], zone, Graphics);
				else
					PaintHistoLigne(series, zone, Graphics, font, lh);
			}
		}

		private void PaintCamembert(Serie Serie, Rectangle Zone, Graphics Graphics)
		{
			int d = Math.Min(Zone.Width, Zone.Height) - 10;
			Rectangle r = new Rectangle(Zone.Left + (Zone.Width - d) / 2, Zone.Top + (Zone.Height - d) / 2, d, d);
			decimal total = 0;
			foreach (Donnee v in Serie)
				total += Math.Abs(v.Valeur);
			if (total == 0)
				return;
			float angle = _Degres;
			for (int i = 0; i < Serie.Count; i++)
			{
				// Values 30, -10 and 60 total 100 and give sweeps of 108, 36 and 216 degrees, each
				// starting where the previous one ended.
				float sweep = (float)(Math.Abs(Serie[i].Valeur) / total * 360);
				using (Brush b = new SolidBrush(Couleur(i)))
					Graphics.FillPie(b, r, angle, sweep);
				Graphics.DrawPie(Pens.White, r, angle, sweep);
				angle += sweep;
				_ToolTips.Add(new InfoToolTip(r, Serie[i].Legende + " : " + Serie[i].Valeur.ToString(Serie.FormatText)));
			}
		}

		private void PaintHistoLigne(List<Serie> Series, Rectangle Zone, Graphics Graphics, Font Font, float LineHeight)
		{
			// Both bounds start at zero so the scale always includes the baseline, and only
			// visible series count.
			decimal max = 0, min = 0;
			foreach (SerieLegende l in _Legendes)
				for (int i = 0; i < l.Valeurs.Length; i++)
					if (l.Series[i].Visible)
					{
						max = Math.Max(max, l.Valeurs[i]);
						min = Math.Min(min, l.Valeurs[i]);
					}
			if (max > 0)
				max = new SerieEchelle("", max, 0, "").RecalMax(max);
			if (min < 0)
				min = -new SerieEchelle("", -min, 0, "").RecalMax(-min);
			// All-zero values would leave max − min at zero, a division by zero in Y; a range of 1
			// prevents it.
			if (max == min)
				max = min + 1;

			// The left margin fits the max label in the first series' format plus 6 px, or 4 px
			// when the scale is hidden.
			float left = Zone.Left + (_VisibleEchelle ? Graphics.MeasureString(max.ToString(Series[0].FormatText), Font).Width + 6 : 4);
			RectangleF plot = new RectangleF(left, Zone.Top + LineHeight, Zone.Right - left - 4, Zone.Height - LineHeight * 3);
			// Maps a value to a pixel row: with min 0, max 100 and a 200 px plot, 25 lands 50 px
			// above the bottom.
			Func<decimal, float> Y = v => plot.Bottom - (float)((v - min) / (max - min)) * plot.Height;

			// Échelle : 5 graduations
			for (int t = 0; t <= 5; t++)
			{
				decimal v = min + (max - min) * t / 5;
				float y = Y(v);
				// The gridline at zero is black as the baseline, but only when zero falls on one
				// of the six ticks.
				Graphics.DrawLine(v == 0 ? Pens.Black : Pens.LightGray, plot.Left, y, plot.Right, y);
				if (_VisibleEchelle)
					Graphics.DrawString(v.ToString(Series[0].FormatText), Font, Brushes.Black, Zone.Left, y - LineHeight / 2);
			}
			Graphics.DrawLine(Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);

			List<Serie> barres = Series.FindAll(s => s.TypeGraph != TypeGraphSerie.Ligne);
			float slot = plot.Width / _Legendes.Count;
			// Bars share 80% of a slot with 10% left on each side: 3 bars in a 100 px slot are
			// 26.67 px wide.
			float bw = slot * 0.8f / Math.Max(1, barres.Count);
			// Last point of each line series, joined to its point in the next category.
			Dictionary<Serie, PointF> precedent = new Dictionary<Serie, PointF>();
			for (int c = 0; c < _Legendes.Count; c++)
			{
				SerieLegende l = _Legendes[c];
				float x0 = plot.Left + slot * c;
				Graphics.DrawString(l.Legende, Font, Brushes.Black, new RectangleF(x0, plot.Bottom + 2, slot, LineHeight * 2),
					new StringFormat { Alignment = StringAlignment.Center });
				for (int i = 0; i < l.Valeurs.Length; i++)
				{
					Serie s = l.Series[i];
					if (!s.Visible)
						continue;
					float y = Y(l.Valeurs[i]), y0 = Y(0);
					string tip = s.Name + " / " + l.Legende + " : " + l.Valeurs[i].ToString(s.FormatText);
					if (s.TypeGraph == TypeGraphSerie.Ligne)
					{
						PointF p = new PointF(x0 + slot / 2, y);
						using (Pen pen = new Pen(Couleur(s.Couleur), 2))
						{
							if (precedent.ContainsKey(s))
								Graphics.DrawLine(pen, precedent[s], p);
							Graphics.DrawEllipse(pen, p.X - 2, p.Y - 2, 4, 4);
						}
						precedent[s] = p;
						_ToolTips.Add(new InfoToolTip(Rectangle.Round(new RectangleF(p.X - 3, p.Y - 3, 6, 6)), tip));
					}
					else
					{
						// Bars run between the zero line and the value, so negative values hang
						// below the baseline; IndexOf gives the bar's place among the bar series.
						RectangleF b = new RectangleF(x0 + slot * 0.1f + bw * barres.IndexOf(s), Math.Min(y, y0), bw, Math.Abs(y0 - y));
						using (Brush br = new SolidBrush(Couleur(s.Couleur)))
							Graphics.FillRectangle(br, b);
						_ToolTips.Add(new InfoToolTip(Rectangle.Round(b), tip));
					}
				}
			}
		}
	}
}
