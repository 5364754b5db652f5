/*
 * Accumulates points and rectangles into one axis-aligned bounding box by keeping a running
 * minimum and maximum for x and y; Empty stays true until a point is added.
 */
using System;

namespace WebAlvetor.ABCpdf7.SVG {
	internal class BBoxConstructor {
		public bool Empty {
			get { return mbEmpty; }
		}

		public XRect BBox {
			get {
				return new XRect {
					Left = Math.Min(x1, x2),
					Bottom = Math.Min(y1, y2),
					Width = Math.Abs(x1 - x2),
					Height = Math.Abs(y1 - y2)
				};
			}
		}

		/// <summary>
		/// The bounds start inverted, with the minimum at MaxValue and the maximum at the most
		/// negative double, so the first AddPoint sets all four bounds to that point.
		/// </summary>
		protected double x1 = double.MaxValue, x2 = double.MinValue;
		protected double y1 = double.MaxValue, y2 = double.MinValue;

		protected bool mbEmpty = true;

		public BBoxConstructor() {
		}

		public void AddPoint(double x, double y) {
			mbEmpty = false;

			if (x < x1)
				x1 = x;
			if (y < y1)
				y1 = y;
			if (x > x2)
				x2 = x;
			if (y > y2)
				y2 = y;
		}
		
		public void AddRect(XRect rect) {
			// A null rect adds nothing and leaves Empty unchanged.
			if (rect != null) {
				AddPoint(rect.Left, rect.Bottom);
				AddPoint(rect.Right, rect.Bottom);
				AddPoint(rect.Left, rect.Top);
				AddPoint(rect.Right, rect.Top);
			}
		}
	}
}
