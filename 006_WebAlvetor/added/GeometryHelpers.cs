internal static class GeometryHelpers
{
	public static Point2D[] ParsePoints(string text)
	{
		PointD[] values = WebAlvetor.ImageGlue.Internal.Utilities.ParsePointArray(text);
		Point2D[] points = new Point2D[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			points[i] = new Point2D(values[i].X, values[i].Y);
		}
		return points;
	}

	public static void TransformPoints(AffineMatrix3 matrix, Point2D[] points)
	{
		for (int i = 0; i < points.Length; i++)
		{
			matrix.TransformPoint(points[i].X, points[i].Y, out points[i].X, out points[i].Y);
		}
	}

	public static void TransformPoints(NativeHandle transform, Point2D[] points)
	{
		TransformPoints(new AffineMatrix3(transform, null), points);
	}

	public static Point2D Scale(Point2D point, double factor)
	{
		return new Point2D(point.X * factor, point.Y * factor);
	}
}
