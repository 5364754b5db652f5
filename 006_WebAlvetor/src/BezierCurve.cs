/*
 * Represents a cubic Bézier curve and answers geometric questions about it. Each axis keeps its
 * four coordinates in a BezierAxis. ProjectToPolynomial combines both axes along a chosen
 * direction into a power-basis CubicPolynomial in t. The intersection, segment and crossing tests
 * all solve that polynomial for t, then reproject along the line to see where each hit lies on it.
 * GetBounds adds per-axis derivative extrema for a tight box. Subdivide splits the curve at its
 * worst-bulging sample until every piece meets a flatness tolerance.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;


    [StructLayout(LayoutKind.Auto)]
    internal struct BezierCurve
    {
		/// <summary>
		/// _x holds the four X coordinates and _y the four Y coordinates, ordered start, control 1,
		/// control 2, end.
		/// </summary>
		private BezierAxis _x, _y;
        public BezierCurve(Point2D start, Point2D control1, Point2D control2, Point2D end)
        {
            _x = new BezierAxis(start.X, control1.X, control2.X, end.X);
            _y = new BezierAxis(start.Y, control1.Y, control2.Y, end.Y);
        }
        public Point2D GetStartPoint() { return new Point2D(_x.Value0, _y.Value0); }
        public Point2D GetControlPoint1() { return new Point2D(_x.Value1, _y.Value1); }
        public Point2D GetControlPoint2() { return new Point2D(_x.Value2, _y.Value2); }
        public Point2D GetEndPoint() { return new Point2D(_x.Value3, _y.Value3); }
        public override string ToString()
        {
			return ManifestStrings.ResolveString(-42185866) + GetStartPoint() + ManifestStrings.ResolveString(-42185908) + GetControlPoint1() + ManifestStrings.ResolveString(-42185893) + GetControlPoint2() + ManifestStrings.ResolveString(-42185898) + GetEndPoint();
		}
        /// <summary>
        /// Gives tight bounds of the curve itself rather than of its control points, because
        /// GetRange adds any interior extremum of each axis to the endpoint range.
        /// </summary>
        public RectangleD GetBounds()
        {
            double minX;
            double maxX;
            _x.GetRange(out minX, out maxX);
            double minY;
            double maxY;
            _y.GetRange(out minY, out maxY);
            RectangleD bounds = new RectangleD(minX, minY, maxX - minX, maxY - minY);
            return bounds;
        }
        /// <summary>
        /// The Transform methods overwrite one point in place. BezierCurve is a struct, so the
        /// change affects only the instance the call is made on, and a curve read out of a list
        /// must be stored back to keep it.
        /// </summary>
        public void TransformStartPoint([In] ref AffineMatrix2 matrix)
        {
            matrix.TransformPointDouble(_x.Value0, _y.Value0, out _x.Value0, out _y.Value0);
        }
        public void TransformControlPoint1([In] ref AffineMatrix2 matrix)
        {
            matrix.TransformPointDouble(_x.Value1, _y.Value1, out _x.Value1, out _y.Value1);
        }
        public void TransformControlPoint2([In] ref AffineMatrix2 matrix)
        {
            matrix.TransformPointDouble(_x.Value2, _y.Value2, out _x.Value2, out _y.Value2);
        }
        public void TransformEndPoint([In] ref AffineMatrix2 matrix)
        {
            matrix.TransformPointDouble(_x.Value3, _y.Value3, out _x.Value3, out _y.Value3);
        }
		/// <summary>
		/// Takes the dot product of each point with (xFactor, yFactor), which gives the curve's
		/// coordinate along that direction as a cubic in t.
		/// </summary>
		private CubicPolynomial ProjectToPolynomial(double xFactor, double yFactor)
		{
			BezierAxis projected = new BezierAxis(_x.Value0 * xFactor + _y.Value0 * yFactor, _x.Value1 * xFactor + _y.Value1 * yFactor, _x.Value2 * xFactor + _y.Value2 * yFactor, _x.Value3 * xFactor + _y.Value3 * yFactor);
			return projected.ToPolynomial();
		}
		/// <summary>
		/// Finds where the curve meets the infinite line through from and to. Projecting on (-dy,
		/// dx) gives the cross product of the direction with each curve point. Adding from.X*to.Y -
		/// from.Y*to.X turns that into the signed offset from the line, which is zero exactly on
		/// it; Ldexp scales this term by the exponent NormalizePair returned, to match dx and dy.
		/// The roots come back through the ref arguments and the count is returned.
		/// </summary>
		public int FindLineIntersections(Point2D from, Point2D to, ref double root1, ref double root2, ref double root3)
		{
			double dx = to.X - from.X;
			double dy = to.Y - from.Y;
			int exponent = MathUtil.NormalizePair(ref dx, ref dy);
			CubicPolynomial poly = ProjectToPolynomial(-dy, dx);
			poly.Constant += MathUtil.Ldexp(from.X * to.Y - from.Y * to.X, -exponent);
			// When the constant is nonzero and no coefficient has the opposite sign, the
			// polynomial keeps that sign for every t ≥ 0, so there is nothing to solve.
			if (poly.Constant > 0.0 && poly.Linear >= 0.0 && poly.Quadratic >= 0.0 && poly.Cubic >= 0.0
				|| poly.Constant < 0.0 && poly.Linear <= 0.0 && poly.Quadratic <= 0.0 && poly.Cubic <= 0.0)
			{
				return 0;
			}
			int count = poly.SolveRoots(false, ref root1, ref root2, ref root3);
			return count;
		}
		/// <summary>
		/// True only when a root lies in 0..1 and that point's position along (dx, dy) falls
		/// between the positions of from and to; both bounds are inclusive.
		/// </summary>
		public bool IntersectsSegment(Point2D from, Point2D to)
		{
			double dx = to.X - from.X;
			double dy = to.Y - from.Y;
			int exponent = MathUtil.NormalizePair(ref dx, ref dy);
			CubicPolynomial poly = ProjectToPolynomial(-dy, dx);
			poly.Constant += MathUtil.Ldexp(from.X * to.Y - from.Y * to.X, -exponent);
			if (poly.Constant > 0.0 && poly.Linear >= 0.0 && poly.Quadratic >= 0.0 && poly.Cubic >= 0.0 || poly.Constant < 0.0 && poly.Linear <= 0.0 && poly.Quadratic <= 0.0 && poly.Cubic <= 0.0) { return false; }
			double root1, root2, root3;
			root1 = root2 = root3 = 0.0;
			int count = poly.SolveRoots(false, ref root1, ref root2, ref root3);
			if (count > 0)
			{
				double start = from.X * dx + from.Y * dy;
				double end = to.X * dx + to.Y * dy;
				// The along-line projection is built lazily, at most once, by the first root that
				// needs it; projected records whether poly already holds it.
				bool projected = false;
				if (root1 >= 0.0 && root1 <= 1.0)
				{
					projected = true;
					poly = ProjectToPolynomial(dx, dy);
					double value1 = poly.Evaluate(root1);
					if (value1 >= start && value1 <= end)
					{
						return true;
					}
				}
				if (count > 1 && root2 >= 0.0 && root2 <= 1.0)
				{
					if (!projected)
					{
						projected = true;
						poly = ProjectToPolynomial(dx, dy);
					}
					double value2 = poly.Evaluate(root2);
					if (value2 >= start && value2 <= end)
					{
						return true;
					}
				}
				if (count > 2 && root3 >= 0.0 && root3 <= 1.0)
				{
					if (!projected)
					{
						poly = ProjectToPolynomial(dx, dy);
					}
					double value3 = poly.Evaluate(root3);
					if (value3 >= start && value3 <= end)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Ray-crossing test against a half-line described by axis. The polynomial is the curve's
		/// signed offset from axis's line, and a root strictly inside 0..1 counts only when its
		/// along-line position exceeds axis.Projection. An odd count returns the start point's
		/// side, which is the sign of the value at t = 0; an even count returns 0. For example, a
		/// curve starting on the positive side that crosses once beyond Projection returns 1, and
		/// one that crosses twice returns 0.
		/// </summary>
		public int CountLineCrossings([In] ref RotatedAxis axis)
		{
			CubicPolynomial poly = ProjectToPolynomial(axis.GetNegatedSin(), axis.GetCos());
			poly.Constant -= axis.Cross;
			int sign = poly.Constant > 0.0 ? 1 : poly.Constant < 0.0 ? -1 : 0;
			// A start point lying exactly on the line contributes no crossing.
			if (sign == 0) { return 0; }
			if (poly.Constant > 0.0 && poly.Linear >= 0.0 && poly.Quadratic >= 0.0 && poly.Cubic >= 0.0
				|| poly.Constant < 0.0 && poly.Linear <= 0.0 && poly.Quadratic <= 0.0 && poly.Cubic <= 0.0)
			{
				return 0;
			}
			double root1, root2, root3;
			root1 = root2 = root3 = 0.0;
			int count = poly.SolveRoots(true, ref root1, ref root2, ref root3);
			if (count > 0)
			{
				int crossings = 0;
				bool projected = false;
				// Unlike IntersectsSegment, the bounds here are exclusive, so a hit exactly at t =
				// 0 or t = 1 is not counted.
				if (root1 > 0.0 && root1 < 1.0)
				{
					projected = true;
					poly = ProjectToPolynomial(axis.Cos, axis.Sin);
					if (poly.Evaluate(root1) > axis.Projection) { ++crossings; }
				}
				if (count > 1 && root2 > 0.0 && root2 < 1.0)
				{
					if (!projected)
					{
						projected = true;
						poly = ProjectToPolynomial(axis.Cos, axis.Sin);
					}
					if (poly.Evaluate(root2) > axis.Projection) { ++crossings; }
				}
				if (count > 2 && root3 > 0.0 && root3 < 1.0)
				{
					if (!projected)
					{
						poly = ProjectToPolynomial(axis.Cos, axis.Sin);
					}
					if (poly.Evaluate(root3) > axis.Projection) { ++crossings; }
				}
				return (crossings & 1) == 0 ? 0 : sign;
			}
			return 0;
		}
		/// <summary>
		/// Returns (a + 2b)/3, the point two thirds of the way from a to b; for a = (0, 0) and b =
		/// (3, 0) that is (2, 0).
		/// </summary>
		public static Point2D GetOneThirdPoint(Point2D a, Point2D b)
		{
			return new Point2D((a.X + 2.0 * b.X) / 3.0, (a.Y + 2.0 * b.Y) / 3.0);
		}
		/// <summary>
		/// u compares control 1 with the point one third of the way along the chord from the start,
		/// and v compares control 2 with the point one third from the end, each scaled by 3 and
		/// squared per axis. The larger value on each axis is kept and the two are summed. A
		/// straight curve with evenly spaced controls scores 0: for (0,0), (1,0), (2,0), (3,0), ux
		/// = 3 - 0 - 3 = 0 and vx = 6 - 6 - 0 = 0.
		/// </summary>
		public double ComputeFlatness()
		{
			double ux = 3.0 * GetControlPoint1().X - 2.0 * GetStartPoint().X - GetEndPoint().X;
			double uxSquared = ux * ux;
			double uy = 3.0 * GetControlPoint1().Y - 2.0 * GetStartPoint().Y - GetEndPoint().Y;
			uy *= uy;
			double vx = 3.0 * GetControlPoint2().X - 2.0 * GetEndPoint().X - GetStartPoint().X;
			vx *= vx;
			double vy = 3.0 * GetControlPoint2().Y - 2.0 * GetEndPoint().Y - GetStartPoint().Y;
			vy *= vy;
			return Math.Max(uxSquared, vx) + Math.Max(uy, vy);
		}
		/// <summary>
		/// Returns pieces in order from start to end, each with flatness at most tolerance. Each
		/// pass walks the list backwards, so inserting a second half after index leaves the lower
		/// indices still to visit unchanged, and passes repeat until one adds nothing. tolerance
		/// must not be negative: flatness is a sum of squares, so every piece would split forever.
		/// </summary>
		public List<BezierCurve> Subdivide(double tolerance)
		{
			List<BezierCurve> parts = new List<BezierCurve>();
			parts.Add(this);
			int index;
			int count;
			do
			{
				count = parts.Count;
				for (index = parts.Count - 1; index >= 0; index--)
				{
					BezierCurve part = parts[index];
					if (part.ComputeFlatness() > tolerance)
					{
						// The split parameter comes from the piece being split, not from this
						// curve.
						double t = this.FindSplitParameter(parts[index], 4);
						BezierCurve.BezierSplit split = parts[index].SplitAt(t);
						parts[index] = split.First;
						parts.Insert(index + 1, split.Second);
					}
				}
			} while (count != parts.Count);
			return parts;
		}
		/// <summary>
		/// Samples t = 1/steps up to (steps-1)/steps and returns the t where the curve lies
		/// farthest from the chord point at the same t. With steps = 4 the samples are 0.25, 0.5
		/// and 0.75, and a tie keeps the earlier one. Fewer than two steps returns 0.5.
		/// </summary>
		private double FindSplitParameter(in BezierCurve curve, int steps)
		{
			if (steps < 2)
			{
				return 0.5;
			}
			double maxDistance = double.MinValue;
			double best = 0.5;
			for (int step = 1; step < steps; step++)
			{
				double t = step / (double)steps;
				Point2D onCurve = curve.PointAt(t);
				Point2D onChord = Point2D.Lerp(curve.GetStartPoint(), curve.GetEndPoint(), t);
				double distance = onCurve.DistanceTo(onChord);
				if (distance > maxDistance)
				{
					maxDistance = distance;
					best = t;
				}
			}
			return best;
		}
		/// <summary>
		/// De Casteljau split: three rounds of interpolation at t give the shared point mid and the
		/// inner controls of both halves. t is clamped to 0..1, so 0 or 1 yields one half collapsed
		/// to a single point.
		/// </summary>
		public BezierSplit SplitAt(double t)
		{
			t = Math.Max(0.0, Math.Min(1.0, t));
			Point2D p01 = Point2D.Lerp(this.GetStartPoint(), this.GetControlPoint1(), t);
			Point2D p12 = Point2D.Lerp(this.GetControlPoint1(), this.GetControlPoint2(), t);
			Point2D p23 = Point2D.Lerp(this.GetControlPoint2(), this.GetEndPoint(), t);
			Point2D p012 = Point2D.Lerp(p01, p12, t);
			Point2D p123 = Point2D.Lerp(p12, p23, t);
			Point2D mid = Point2D.Lerp(p012, p123, t);
			BezierCurve left = new BezierCurve(this.GetStartPoint(), p01, p012, mid);
			BezierCurve right = new BezierCurve(mid, p123, p23, this.GetEndPoint());
			return new BezierSplit(left, right);
		}
		/// <summary>
		/// Bernstein form with weights (1-t)^3, 3(1-t)^2 t, 3(1-t) t^2 and t^3, which always sum to
		/// 1; t is clamped to 0..1.
		/// </summary>
		public Point2D PointAt(double t)
		{
			t = Math.Max(0.0, Math.Min(1.0, t));
			double u = 1.0 - t;
			double b0 = u * u * u;
			double b1 = 3.0 * u * u * t;
			double b2 = 3.0 * u * t * t;
			double b3 = t * t * t;
			return new Point2D(
				b0 * this.GetStartPoint().X + b1 * this.GetControlPoint1().X + b2 * this.GetControlPoint2().X + b3 * this.GetEndPoint().X,
				b0 * this.GetStartPoint().Y + b1 * this.GetControlPoint1().Y + b2 * this.GetControlPoint2().Y + b3 * this.GetEndPoint().Y);
		}
		/// <summary>
		/// First covers the original curve from 0 to the split parameter and Second covers the
		/// rest.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct BezierSplit
		{
			public BezierCurve First, Second;
			public BezierSplit(in BezierCurve first, in BezierCurve second)
			{
				First = first;
				Second = second;
			}
		}
		[StructLayout(LayoutKind.Auto)]
        private struct BezierAxis
        {
            public double Value0;
            public double Value1;
            public double Value2;
            public double Value3;

            public BezierAxis(double value0, double value1, double value2, double value3)
            {
                Value0 = value0;
                Value1 = value1;
                Value2 = value2;
                Value3 = value3;
            }
            /// <summary>
            /// Horner evaluation of the same power-basis coefficients that ToPolynomial produces,
            /// so both give the axis value at t.
            /// </summary>
            public double EvaluateAt(double t)
            {
                return Value0 + t * (3.0 * (Value1 - Value0) + t * (3.0 * (Value2 - 2.0 * Value1 + Value0) + t * (Value3 - 3.0 * (Value2 - Value1) - Value0)));
            }
            public CubicPolynomial ToPolynomial()
            {
                return new CubicPolynomial(Value0, 3.0 * (Value1 - Value0), 3.0 * (Value2 - 2.0 * Value1 + Value0), Value3 - 3.0 * (Value2 - Value1) - Value0);
            }
            /// <summary>
            /// Starts from the two endpoint values and widens by any extremum strictly inside 0..1.
            /// The derivative is a quadratic in t, with b and a as its scaled linear and quadratic
            /// terms, so its roots are (b ± sqrt(discriminant)) / a.
            /// </summary>
            public void GetRange(out double min, out double max)
            {
				if (Value0 > Value3)
				{
					min = Value3;
					max = Value0;
				}
				else
				{
					min = Value0;
					max = Value3;
				}
				double t;
				double b = -6.0 * (Value2 - 2.0 * Value1 + Value0);
				double a = 6.0 * (Value3 - 3.0 * (Value2 - Value1) - Value0);
				// When the quadratic term is negligible, the derivative is treated as linear and t
				// = 3(V1 - V0) / b. For values 0, 1, 1, 0, a is 0 and b is 6, so t = 0.5 and the
				// axis reaches 0.75 there. If b is exactly zero, the quotient is infinite or NaN
				// and the range test rejects it.
				if (MathUtil.IsNearMinimum(a) || !MathUtil.IsNearMinimum(b) && MathUtil.IsNearZero(a / b))
				{
					t = 3.0 * (Value1 - Value0) / b;
					if (t > 0.0 && t < 1.0)
					{
						MathUtil.ExpandRange(ref min, ref max, this.EvaluateAt(t));
					}
				}
				else
				{
					double discriminant = b * b - 6.0 * a * (Value1 - Value0);
					if (discriminant >= 0.0)
					{
						// A zero discriminant means a double root at b / a.
						if (discriminant == 0.0)
						{
							t = b / a;
							if (t > 0.0 && t < 1.0)
							{
								MathUtil.ExpandRange(ref min, ref max, this.EvaluateAt(t));
							}
						}
						else
						{
							CubicPolynomial poly = this.ToPolynomial();
							discriminant = Math.Sqrt(discriminant);
							t = (b + discriminant) / a;
							if (t > 0.0 && t < 1.0)
							{
								MathUtil.ExpandRange(ref min, ref max, poly.Evaluate(t));
							}
							t = (b - discriminant) / a;
							if (t > 0.0 && t < 1.0)
							{
								MathUtil.ExpandRange(ref min, ref max, poly.Evaluate(t));
							}
						}
					}
				}
			}
        }
    }
