/*
 * Maps coordinates by adding an x or y offset and then multiplying by one shared scale, so
 * ApplyX(2) with offset 3 and scale 2 gives 10. Transform applies the same translation and scale
 * to the matrix's Clone and returns it as a TransformState.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct AffineMap
{
	public double Scale;

	public double OffsetX;

	public double OffsetY;

	public AffineMap(double scale, double offsetX, double offsetY)
	{
		Scale = scale;
		OffsetX = offsetX;
		OffsetY = offsetY;
	}

	public bool IsIdentity()
	{
		if (Scale == 1.0 && OffsetX == 0.0)
		{
			return OffsetY == 0.0;
		}
		return false;
	}

	public double ApplyX(double x)
	{
		return Scale * (OffsetX + x);
	}

	public double ApplyY(double y)
	{
		return Scale * (OffsetY + y);
	}

	public void Transform(AffineMatrix3 matrix, out TransformState state)
	{
		matrix = matrix.Clone();
		matrix.Translate(OffsetX, OffsetY);
		matrix.ScaleWithOffset(Scale, Scale);
		state = new TransformState(matrix);
	}
}
