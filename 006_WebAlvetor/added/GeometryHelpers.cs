// Written from its one user, PathDataReader.BuildPath (the path text of a loaded page: 'M'/'L'/'C'/'Z' commands, each
// followed by its points): ParsePoints reads a command's numbers pairwise as points with the code's own number-list
// reader (Utilities.ParsePointArray: spaces, commas and semicolons, invariant culture; an empty text gives none);
// TransformPoints maps them in place through the parsed transform or the page's native transform (its six values as
// AffineMatrix3(NativeHandle, owner) reads them); Scale multiplies both coordinates ("coordinates are multiplied by
// 100 before they are stored in the builder").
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
