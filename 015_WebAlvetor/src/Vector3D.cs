/*
 * Three-component double vector with dot, cross, length and normalization helpers. A Matrix2
 * transforms only X and Y through ahnq and leaves Z unchanged. GetBounds is a separate static
 * helper that measures a list of Point2D.
 */
using System;
using System.Collections.Generic;

internal struct Vector3D
{
	public double X;

	public double Y;

	public double Z;

	public Vector3D(double x, double y, double z)
	{
		X = x;
		Y = y;
		Z = z;
	}

	/// <summary>
	/// X and Y pass through tf.ahnq before being stored; Z is kept as given.
	/// </summary>
	public Vector3D(double x, double y, double z, Matrix2 tf)
	{
		tf.ahnq(x, y, out X, out Y);
		Z = z;
	}

	public static Vector3D Subtract(in Vector3D left, in Vector3D right)
	{
		return new Vector3D(left.X - right.X, left.Y - right.Y, left.Z - right.Z);
	}

	public double LengthSquared()
	{
		return X * X + Y * Y + Z * Z;
	}

	/// <summary>
	/// A non-positive squared length returns 0 without calling Math.Sqrt.
	/// </summary>
	public double Length()
	{
		if (LengthSquared() <= 0.0)
		{
			return 0.0;
		}
		return Math.Sqrt(LengthSquared());
	}

	/// <summary>
	/// Throws PathException for a zero-length vector, so callers must rule that out first.
	/// </summary>
	public void Normalize()
	{
		double num = Length();
		if (num == 0.0)
		{
			throw new PathException(StringTable.adwg(1990276559));
		}
		X /= num;
		Y /= num;
		Z /= num;
	}

	public double Dot(in Vector3D vector2)
	{
		return X * vector2.X + Y * vector2.Y + Z * vector2.Z;
	}

	/// <summary>
	/// Right-handed: (1,0,0) × (0,1,0) gives (0, 0·0−1·0, 1·1−0·0) = (0,0,1).
	/// </summary>
	public static Vector3D Cross(in Vector3D vectorA, in Vector3D vectorB)
	{
		return new Vector3D(vectorA.Y * vectorB.Z - vectorA.Z * vectorB.Y, vectorA.Z * vectorB.X - vectorA.X * vectorB.Z, vectorA.X * vectorB.Y - vectorA.Y * vectorB.X);
	}

	public void Transform(Matrix2 tf)
	{
		tf.ahnq(X, Y, out X, out Y);
	}

	/// <summary>
	/// An empty list returns default(BoundingBox2). Otherwise it tracks min and max of yqy and yqz
	/// and returns the minimum corner, then the two spans. The else-if is enough because min and
	/// max both start at the first point. Example: (1,5) and (3,2) give (1,2,2,3).
	/// </summary>
	public static BoundingBox2 GetBounds(IList<Point2D> contourPoints)
	{
		if (contourPoints.Count == 0)
		{
			return default(BoundingBox2);
		}
		double num = contourPoints[0].yqy;
		double num2 = contourPoints[0].yqz;
		double num3 = num;
		double num4 = num2;
		for (int i = 1; i < contourPoints.Count; i++)
		{
			Point2D point = contourPoints[i];
			if (point.yqy < num)
			{
				num = point.yqy;
			}
			else if (point.yqy > num3)
			{
				num3 = point.yqy;
			}
			if (point.yqz < num2)
			{
				num2 = point.yqz;
			}
			else if (point.yqz > num4)
			{
				num4 = point.yqz;
			}
		}
		return new BoundingBox2(num, num2, num3 - num, num4 - num2);
	}
}
