/*
 * Holds a 2D affine frame as three points, an origin plus an x axis and a y axis, all set together
 * by the constructor.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct AffineMatrix
{
	public Point2D Origin;
	public Point2D XAxis;
	public Point2D YAxis;

	public AffineMatrix(double originX, double originY, double xAxisX, double xAxisY, double yAxisX, double yAxisY)
	{
		this.Origin = new Point2D(originX, originY);
		this.XAxis = new Point2D(xAxisX, xAxisY);
		this.YAxis = new Point2D(yAxisX, yAxisY);
	}
}
