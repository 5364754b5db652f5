/*
 * Grows an axis-aligned box around every point or rectangle fed to it. BBox reports that box as an
 * XRect built from the running minimums (x1, y1) and maximums (x2, y2).
 */
using System;

namespace WebAlvetor.ABCpdf8.SVG
{
	internal class BBoxConstructor
	{
		protected double x1 = double.MaxValue;
		protected double x2 = double.MinValue;
		protected double y1 = double.MaxValue;
		protected double y2 = double.MinValue;

		protected bool mbEmpty = true;
		/// <summary>
		/// Before any point arrives, the sentinel values make BBox give Left as double.MinValue and
		/// an infinite Width, so Empty is what tells that case apart.
		/// </summary>
		public bool Empty { get { return mbEmpty; } }
		public XRect BBox
		{
			get
			{
				return new XRect
					{
						Left = Math.Min(x1, x2),
						Bottom = Math.Min(y1, y2),
						Width = Math.Abs(x1 - x2),
						Height = Math.Abs(y1 - y2)
					};
			}
		}

		public BBoxConstructor() { }

		public void AddPoint(double x, double y)
		{
			mbEmpty = false;

			if (x < x1) x1 = x;
			if (y < y1) y1 = y;
			if (x > x2) x2 = x;
			if (y > y2) y2 = y;
		}

		public void AddRect(XRect rect)
		{
			if (rect != null)
			{
				AddPoint(rect.Left, rect.Bottom);
				AddPoint(rect.Right, rect.Bottom);
				AddPoint(rect.Left, rect.Top);
				AddPoint(rect.Right, rect.Top);
			}
		}
	}
}
