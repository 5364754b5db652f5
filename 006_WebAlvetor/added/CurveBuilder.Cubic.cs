using System;

internal sealed partial class CurveBuilder
{
	public static void SplitCubic(double start, double control0, double control1, double end,
		out double outControl0, out double outControl1, out double outControl2, out double outControl3)
	{
		double x1 = (control0 + control1) / 2.0;
		double x0 = (start + control0) / 2.0;
		double p0 = (x0 + x1) / 2.0;
		outControl0 = (start + x0 * 3.0) / 4.0;
		double x2 = (end + control1) / 2.0;
		double x3 = (x2 + x1) / 2.0;
		outControl3 = (end + x2 * 3.0) / 4.0;
		outControl1 = (p0 * 7.0 + x3) / 8.0;
		outControl2 = (x3 * 7.0 + p0) / 8.0;
	}

	public static void ApproximateCubic(double start, double control0, double control1, double end,
		out double outControl0, out double outControl1, out double outControl2, out double outControl3)
	{
		SplitCubic(start, control0, control1, end, out outControl0, out outControl1, out outControl2, out outControl3);
	}

	public double GetEpsilon(PointD point, double translateX, double translateY)
	{
		double min = point.X + translateX;
		double max = Math.Abs(min);
		NumericHelper.TrackExtremum(ref min, ref max, point.Y + translateY);
		if (isLine)
		{
			NumericHelper.TrackExtremum(ref min, ref max, x - point.X);
			NumericHelper.TrackExtremum(ref min, ref max, y - point.Y);
		}
		else
		{
			NumericHelper.TrackExtremum(ref min, ref max, controlX - point.X);
			NumericHelper.TrackExtremum(ref min, ref max, controlY - point.Y);
			NumericHelper.TrackExtremum(ref min, ref max, x - controlX);
			NumericHelper.TrackExtremum(ref min, ref max, y - controlY);
		}
		return NumericHelper.CeilingLog2Scale(min, max);
	}
}
