/*
 * Holds polygon vertices in insertion order together with a running bounding box, which IsInside
 * checks before running an even-odd ray-crossing test over the edges.
 */
using System.Collections.Generic;
using System.Linq;

namespace TemplateObjet.API
{
	using System.Drawing;

	public class Polygon
	{
		List<PointF> _Points = new List<PointF>();

		public void AddPoint(PointF Point)
		{
			_Points.Add(Point);
			if (Point.X > _maxX) _maxX = Point.X;
			if (Point.X < _minX) _minX = Point.X;

			if (Point.Y > _maxY) _maxY = Point.Y;
			if (Point.Y < _minY) _minY = Point.Y;
		}

		float _minX = 3.4028235E+38f;
		float _minY = 3.4028235E+38f;

		float _maxX = -3.4028235E+38f;
		float _maxY = -3.4028235E+38f;

		public PointF[] Points { get { return _Points.ToArray(); } }

		public bool IsInside(PointF test)
		{
			// With no points the box is inverted, so every test returns false.
			if (test.X < _minX || test.X > _maxX || test.Y < _minY || test.Y > _maxY) return false;

			List<PointF> points = this._Points;
			// j starts at the last point so that the first edge closes the polygon from the last
			// point to the first.
			int i, j = points.Count - 1;
			bool pointIsInPolygon = false;

			for (i = 0; i < points.Count; i++)
			{
				PointF a = points[i], b = points[j];
				if (a.Y > test.Y != b.Y > test.Y && test.X < (b.X - a.X) * (test.Y - a.Y) / (b.Y - a.Y) + a.X)
					pointIsInPolygon = !pointIsInPolygon;
				j = i;
			}

			return pointIsInPolygon;
		}

	}
}
