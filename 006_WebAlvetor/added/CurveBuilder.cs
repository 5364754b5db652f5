using System;

internal sealed partial class CurveBuilder : PathSegment
{
	private double x;
	private double y;
	private double controlX;
	private double controlY;
	private bool isLine = true;

	public double GetX() { return x; }
	public double GetY() { return y; }
	public void SetX(double value) { x = value; }
	public void SetY(double value) { y = value; }
	public void SetControlX(double value) { controlX = value; }
	public void SetControlY(double value) { controlY = value; }
	public void SetIsLine(bool value) { isLine = value; }

	public PointD GetPoint()
	{
		return new PointD(x, y);
	}

	public void SetStraight(bool value) { isLine = value; }

	public void SetPoint(PointD point)
	{
		x = point.X;
		y = point.Y;
	}

	public override PointD GetEndPoint()
	{
		return new PointD(x, y);
	}

	public override int Write(PackedBitWriter writer, ref AffineMap scale, ref IntPair cursor)
	{
		int endX = NumericHelper.ClampToInt32(scale.ApplyX(x));
		int endY = NumericHelper.ClampToInt32(scale.ApplyY(y));
		if (isLine)
		{
			int dx = endX - cursor.First;
			int dy = endY - cursor.Second;
			int needed = Math.Max(2, Math.Max(PackedBitWriter.GetSignedBitLength(dx), PackedBitWriter.GetSignedBitLength(dy)));
			int bits = Math.Min(17, needed);
			writer.WriteFixedBits(3, 2);
			writer.WriteFixedBits(bits - 2, 4);
			if (dx != 0 && dy != 0)
			{
				writer.WriteFixedBits(1, 1);
				writer.WriteBounded(ref dx, ref dy, needed);
				cursor.First += dx;
				cursor.Second += dy;
				return 7 + 2 * bits;
			}
			writer.WriteFixedBits(0, 1);
			if (dx == 0)
			{
				writer.WriteFixedBits(1, 1);
				writer.WriteBounded(ref dy, needed);
				cursor.Second += dy;
			}
			else
			{
				writer.WriteFixedBits(0, 1);
				writer.WriteBounded(ref dx, needed);
				cursor.First += dx;
			}
			return 8 + bits;
		}
		int cx = NumericHelper.ClampToInt32(scale.ApplyX(controlX));
		int cy = NumericHelper.ClampToInt32(scale.ApplyY(controlY));
		int controlDx = cx - cursor.First;
		int controlDy = cy - cursor.Second;
		int anchorDx = endX - cx;
		int anchorDy = endY - cy;
		int width = Math.Max(Math.Max(PackedBitWriter.GetSignedBitLength(controlDx), PackedBitWriter.GetSignedBitLength(controlDy)), Math.Max(PackedBitWriter.GetSignedBitLength(anchorDx), PackedBitWriter.GetSignedBitLength(anchorDy)));
		width = Math.Max(2, width);
		writer.WriteFixedBits(2, 2);
		writer.WriteFixedBits(Math.Min(17, width) - 2, 4);
		writer.WriteBounded(ref controlDx, ref controlDy, ref anchorDx, ref anchorDy, width);
		cursor.First += controlDx + anchorDx;
		cursor.Second += controlDy + anchorDy;
		return 6 + 4 * Math.Min(17, width);
	}

	public override Rectangle2 GetBounds(PointD start)
	{
		Rectangle2 bounds = new Rectangle2(start.X, start.Y, 0, 0);
		bounds.ExpandToInclude(x, y);
		if (!isLine)
		{
			// A quadratic's extremes along each axis lie at its end points or where its derivative is zero.
			double t = QuadraticExtremum(start.X, controlX, x);
			if (t > 0 && t < 1)
				bounds.ExpandToInclude(QuadraticAt(start.X, controlX, x, t), QuadraticAt(start.Y, controlY, y, t));
			t = QuadraticExtremum(start.Y, controlY, y);
			if (t > 0 && t < 1)
				bounds.ExpandToInclude(QuadraticAt(start.X, controlX, x, t), QuadraticAt(start.Y, controlY, y, t));
		}
		return bounds;
	}

	private static double QuadraticExtremum(double p0, double p1, double p2)
	{
		double denominator = p0 - 2 * p1 + p2;
		return denominator == 0 ? -1 : (p0 - p1) / denominator;
	}

	private static double QuadraticAt(double p0, double p1, double p2, double t)
	{
		double u = 1 - t;
		return u * u * p0 + 2 * u * t * p1 + t * t * p2;
	}
}
