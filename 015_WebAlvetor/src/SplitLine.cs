/*
 * Tests whether a segment crosses the ray that leaves origin along the given angle. It returns 1
 * or -1 depending on which side of the line the segment starts on, and 0 when it misses the ray or
 * only touches the line.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct SplitLine
{
	public Double Cos;
	public Double Sin;
	public Double Threshold;
	public Double Bias;

	public SplitLine(PointD2 origin, Double angle)
	{
		Cos = Math.Cos(angle);
		Sin = Math.Sin(angle);
		Threshold = origin.X * Cos + origin.Y * Sin;
		Bias = origin.Y * Cos - origin.X * Sin;
	}

	public Double GetNegatedSin()
	{
		return -Sin;
	}

	public Double GetCos()
	{
		return Cos;
	}

	public Int32 ClassifySegment(PointD2 start, PointD2 end)
	{
		// Signed distance along the normal (-Sin, Cos) from the line through origin; an endpoint
		// exactly on the line yields 0.
		Double startDistance = start.X * GetNegatedSin() + start.Y * GetCos() - Bias;
		if (startDistance == 0d)
			return 0;
		Double endDistance = end.X * GetNegatedSin() + end.Y * GetCos() - Bias;
		Int32 side = 0;
		if (startDistance > 0d)
		{
			if (!(endDistance < 0d))
				return 0;
			side = 1;
			endDistance = -endDistance;
		}
		else if (startDistance < 0d)
		{
			if (!(endDistance > 0d))
				return 0;
			side = -1;
			startDistance = -startDistance;
		}
		else
		{
			return 0;
		}
		// Example: origin (0,0), angle 0, segment (1,1) to (1,-1) gives distances 1 and 1 after
		// negation. If neither ratio is negligible, crossing is (1+1)/2 = 1, which is greater than
		// Threshold 0, so the result is 1.
		Double crossing;
		if (AngleConverter.IsNegligible(startDistance / endDistance))
			crossing = start.X * Cos + start.Y * Sin;
		else if (AngleConverter.IsNegligible(endDistance / startDistance))
			crossing = end.X * Cos + end.Y * Sin;
		else
			crossing = ((start.X * Cos + start.Y * Sin) * endDistance + (end.X * Cos + end.Y * Sin) * startDistance) / (startDistance + endDistance);
		return crossing > Threshold ? side : 0;
	}
}
