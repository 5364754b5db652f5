/*
 * Holds a 2D affine transform as six doubles that map (x, y) to (x*ScaleX + y*ShearX + OffsetX,
 * x*ShearY + y*ScaleY + OffsetY), so (ScaleX, ShearY) and (ShearX, ScaleY) are the images of the x
 * and y unit vectors. Query methods map points, vectors and rectangles forward or back and test
 * the matrix's shape. ScaleLocal, DivideLocal, ApplySkew and Rotate mix columns and keep the
 * offset, so they act before the existing transform. ScaleAll, DivideAll, ApplySkewWithOffset and
 * RotateWithOffset mix rows including the offset, so they act after it.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal partial struct AffineMatrix2 : IGeometry
{
	public double ScaleX;
	public double ShearY;
	public double ShearX;
	public double ScaleY;
	public double OffsetX;
	public double OffsetY;

	public AffineMatrix2(double a, double b, double e, double g, double i, double m)
	{
		ScaleX = a;
		ShearY = b;
		ShearX = e;
		ScaleY = g;
		OffsetX = i;
		OffsetY = m;
	}

	/// <summary>
	/// Builds the product a·b: b acts first, so p maps to a(b(p)), and b's offset passes through
	/// a's linear part before a's offset is added.
	/// </summary>
	public AffineMatrix2([In] ref AffineMatrix2 a, [In] ref AffineMatrix2 b)
	{
		ScaleX = a.ScaleX * b.ScaleX + a.ShearX * b.ShearY;
		ShearY = a.ShearY * b.ScaleX + a.ScaleY * b.ShearY;
		ShearX = a.ScaleX * b.ShearX + a.ShearX * b.ScaleY;
		ScaleY = a.ShearY * b.ShearX + a.ScaleY * b.ScaleY;
		OffsetX = a.ScaleX * b.OffsetX + a.ShearX * b.OffsetY + a.OffsetX;
		OffsetY = a.ShearY * b.OffsetX + a.ScaleY * b.OffsetY + a.OffsetY;
	}

	public static readonly AffineMatrix2 Identity = new AffineMatrix2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);

	public void ResetScale()
	{
		ScaleX = 1.0;
		ScaleY = 1.0;
	}

	/// <summary>
	/// Fits the matrix so the origin maps to b, (a.Right, 0) maps to e and (0, a.Bottom) maps to g;
	/// a zero Right or Bottom gives infinite or NaN coefficients. Example: b=(10,20), e=(110,20),
	/// g=(10,70), Right=50, Bottom=25 give ScaleX=ScaleY=2 and no shear. A nonzero Left or Top
	/// shifts the offset so that (Left, Top) lands on b.
	/// </summary>
	public void InitFromFrame(Margins a, IntPoint2 b, IntPoint2 e, IntPoint2 g)
	{
		ScaleX = (e.X - (double)b.X) / a.Right;
		ShearY = (e.Y - (double)b.Y) / a.Right;
		ShearX = (g.X - (double)b.X) / a.Bottom;
		ScaleY = (g.Y - (double)b.Y) / a.Bottom;
		OffsetX = b.X;
		OffsetY = b.Y;
		if (a.Left != 0 || a.Top != 0)
		{
			SetTranslation(-a.Left, -a.Top);
		}
	}

	public void InitFromBounds(RectangleD a, Point2D b, Point2D e, Point2D g)
	{
		ScaleX = (e.X - b.X) / a.Width;
		ShearY = (e.Y - b.Y) / a.Width;
		ShearX = (g.X - b.X) / a.Height;
		ScaleY = (g.Y - b.Y) / a.Height;
		OffsetX = b.X;
		OffsetY = b.Y;
		if (a.X != 0.0 || a.Y != 0.0)
		{
			SetTranslation(-a.X, -a.Y);
		}
	}

	/// <summary>
	/// double.Equals treats NaN as equal to NaN, unlike the exact == tests in HasSameLinearPart and
	/// HasSameTransform.
	/// </summary>
	public override bool Equals(object a)
	{
		if (!(a is AffineMatrix2))
		{
			return false;
		}
		AffineMatrix2 b = (AffineMatrix2)a;
		if (!ScaleX.Equals(b.ScaleX))
		{
			return false;
		}
		if (!ShearY.Equals(b.ShearY))
		{
			return false;
		}
		if (!ShearX.Equals(b.ShearX))
		{
			return false;
		}
		if (!ScaleY.Equals(b.ScaleY))
		{
			return false;
		}
		if (!OffsetX.Equals(b.OffsetX))
		{
			return false;
		}
		if (!OffsetY.Equals(b.OffsetY))
		{
			return false;
		}
		return true;
	}

	public override int GetHashCode()
	{
		int a = 0;
		HashCodeHelper.CombineHash(ref a, ScaleX.GetHashCode());
		HashCodeHelper.CombineHash(ref a, ShearY.GetHashCode());
		HashCodeHelper.CombineHash(ref a, ShearX.GetHashCode());
		HashCodeHelper.CombineHash(ref a, ScaleY.GetHashCode());
		HashCodeHelper.CombineHash(ref a, OffsetX.GetHashCode());
		HashCodeHelper.CombineHash(ref a, OffsetY.GetHashCode());
		return a;
	}

	double IGeometry.GetLeft()
	{
		return ScaleX;
	}

	double IGeometry.GetTop()
	{
		return ShearY;
	}

	double IGeometry.GetRight()
	{
		return ShearX;
	}

	double IGeometry.GetBottom()
	{
		return ScaleY;
	}

	double IGeometry.GetWidth()
	{
		return OffsetX;
	}

	double IGeometry.GetHeight()
	{
		return OffsetY;
	}

	bool IGeometry.IsClosed()
	{
		return false;
	}

	/// <summary>
	/// Tests only the linear part against identity within MathUtil's tolerance; the offset is not
	/// read.
	/// </summary>
	public bool IsRotated()
	{
		return MathUtil.IsNearOne(ScaleX) && MathUtil.IsNearOne(ScaleY) && MathUtil.IsNearZero(ShearY) && MathUtil.IsNearZero(ShearX);
	}

	public bool IsFlipped()
	{
		return MathUtil.IsNearMinimum(OffsetX) && MathUtil.IsNearMinimum(OffsetY) && IsRotated();
	}

	/// <summary>
	/// Accepts an axis-aligned matrix whose diagonal entries both pass IsNearUnit, or an
	/// axis-swapping one with a near-zero diagonal whose shears both pass IsNearUnit.
	/// </summary>
	public bool IsQuarterTurn()
	{
		if (MathUtil.IsNearZero(ShearY) && MathUtil.IsNearZero(ShearX))
		{
			return MathUtil.IsNearUnit(ScaleX) && MathUtil.IsNearUnit(ScaleY);
		}
		return MathUtil.IsNearZero(ScaleX) && MathUtil.IsNearZero(ScaleY) && MathUtil.IsNearUnit(ShearY) && MathUtil.IsNearUnit(ShearX);
	}

	public bool IsInvertible()
	{
		if (!MathUtil.IsFiniteValue(OffsetX) || !MathUtil.IsFiniteValue(OffsetY))
		{
			return false;
		}
		double a = Determinant();
		// Fails on a non-finite offset, a tiny determinant or an overflowing
		// coefficient/determinant ratio, and also needs both diagonal or both shear magnitudes to
		// be at least 2.22e-16, the double machine epsilon.
		return !MathUtil.IsTiny(a) && MathUtil.IsFiniteValue(ScaleX / a) && MathUtil.IsFiniteValue(ShearY / a) && MathUtil.IsFiniteValue(ShearX / a) && MathUtil.IsFiniteValue(ScaleY / a) && ((Math.Abs(ScaleX) >= 2.220446049250313E-16 && Math.Abs(ScaleY) >= 2.220446049250313E-16) || (Math.Abs(ShearY) >= 2.220446049250313E-16 && Math.Abs(ShearX) >= 2.220446049250313E-16));
	}

	/// <summary>
	/// Drops a negligible cross term: near-zero shears give ScaleX*ScaleY and a near-zero diagonal
	/// gives -ShearY*ShearX, so a 90° rotation (0, 1, -1, 0) yields -(1*-1) = 1.
	/// </summary>
	public double Determinant()
	{
		if (MathUtil.IsNearZero(ShearY) && MathUtil.IsNearZero(ShearX))
		{
			return ScaleX * ScaleY;
		}
		if (MathUtil.IsNearZero(ScaleX) && MathUtil.IsNearZero(ScaleY))
		{
			return 0.0 - ShearY * ShearX;
		}
		return ScaleX * ScaleY - ShearY * ShearX;
	}

	public bool HasSameLinearPart([In] ref AffineMatrix2 a)
	{
		return ScaleX == a.ScaleX && ShearY == a.ShearY && ShearX == a.ShearX && ScaleY == a.ScaleY;
	}

	public bool HasSameTransform([In] ref AffineMatrix2 a)
	{
		return OffsetX == a.OffsetX && OffsetY == a.OffsetY && HasSameLinearPart(ref a);
	}

	/// <summary>
	/// Succeeds only when both axes scale by the same length, writing their mean to a, and writes 0
	/// on failure. Axis-aligned matrices compare the signed diagonal, so a mirror (2, 0, 0, -2)
	/// fails; axis-swapped ones compare shear magnitudes.
	/// </summary>
	public bool TryGetUniformScale(out double a)
	{
		double b;
		double e;
		if (MathUtil.IsNearZero(ShearY) && MathUtil.IsNearZero(ShearX))
		{
			b = ScaleX;
			e = ScaleY;
		}
		else if (MathUtil.IsNearZero(ScaleX) && MathUtil.IsNearZero(ScaleY))
		{
			b = Math.Abs(ShearX);
			e = Math.Abs(ShearY);
		}
		else
		{
			// Otherwise the columns must be perpendicular and of equal squared length: a 45°
			// rotation scaled by 2, (√2, √2, -√2, √2), gives dot product 0, squared lengths 4 and
			// 4, and a = 2.
			if (!MathUtil.IsNearMinimum(ScaleX * ShearX + ShearY * ScaleY))
			{
				a = 0.0;
				return false;
			}
			b = ScaleX * ScaleX + ShearY * ShearY;
			e = ShearX * ShearX + ScaleY * ScaleY;
			if (!MathUtil.IsNearMinimum(b - e))
			{
				a = 0.0;
				return false;
			}
			b = Math.Sqrt(b);
			e = Math.Sqrt(e);
		}
		if (!MathUtil.IsNearMinimum(b - e))
		{
			a = 0.0;
			return false;
		}
		a = (b + e) / 2.0;
		return true;
	}

	public void TransformPointInt(int a, int b, out double e, out double g)
	{
		e = a * ScaleX + b * ShearX + OffsetX;
		g = a * ShearY + b * ScaleY + OffsetY;
	}

	public void TransformPointDouble(double a, double b, out double e, out double g)
	{
		e = a * ScaleX + b * ShearX + OffsetX;
		g = a * ShearY + b * ScaleY + OffsetY;
	}

	public void TransformPointF(Point2D a, out Point2D b)
	{
		b.X = a.X * ScaleX + a.Y * ShearX + OffsetX;
		b.Y = a.X * ShearY + a.Y * ScaleY + OffsetY;
	}

	public void TransformVectorInt(int a, int b, out double e, out double g)
	{
		e = a * ScaleX + b * ShearX;
		g = a * ShearY + b * ScaleY;
	}

	public void TransformVectorDouble(double a, double b, out double e, out double g)
	{
		e = a * ScaleX + b * ShearX;
		g = a * ShearY + b * ScaleY;
	}

	/// <summary>
	/// Starts from the offset with zero size; each OffsetPoint call folds in one source extent
	/// weighted by its coefficient, pairing inputs and coefficients as the point formula does.
	/// </summary>
	public RectangleD Multiply(RectangleD a)
	{
		RectangleD result = new RectangleD(OffsetX, OffsetY, 0.0, 0.0);
		MathUtil.OffsetPoint(ref result.X, ref result.Width, a.X, a.Width, ScaleX);
		MathUtil.OffsetPoint(ref result.X, ref result.Width, a.Y, a.Height, ShearX);
		MathUtil.OffsetPoint(ref result.Y, ref result.Height, a.X, a.Width, ShearY);
		MathUtil.OffsetPoint(ref result.Y, ref result.Height, a.Y, a.Height, ScaleY);
		return result;
	}

	/// <summary>
	/// Maps back by Cramer's rule without changing the matrix, and nothing checks for a zero
	/// determinant. Example: ScaleX=2, ScaleY=4, offset (10, 20) send (14, 28) to ((4*4 - 0)/8,
	/// (8*2 - 0)/8) = (2, 2).
	/// </summary>
	public void Convert(double a, double b, out double e, out double g)
	{
		double num = Determinant();
		e = ((a - OffsetX) * ScaleY - (b - OffsetY) * ShearX) / num;
		g = ((b - OffsetY) * ScaleX - (a - OffsetX) * ShearY) / num;
	}

	public void Convert(Point2D a, out Point2D b)
	{
		double num = Determinant();
		b.X = ((a.X - OffsetX) * ScaleY - (a.Y - OffsetY) * ShearX) / num;
		b.Y = ((a.Y - OffsetY) * ScaleX - (a.X - OffsetX) * ShearY) / num;
	}

	/// <summary>
	/// Rectangle form of Convert: subtracting the offset changes only the by-value copy of a, and
	/// the determinant divides all four results last.
	/// </summary>
	public RectangleD Invert(RectangleD a)
	{
		RectangleD result = default(RectangleD);
		a.X -= OffsetX;
		a.Y -= OffsetY;
		MathUtil.OffsetPoint(ref result.X, ref result.Width, a.X, a.Width, ScaleY);
		MathUtil.OffsetPoint(ref result.X, ref result.Width, a.Y, a.Height, -ShearX);
		MathUtil.OffsetPoint(ref result.Y, ref result.Height, a.X, a.Width, -ShearY);
		MathUtil.OffsetPoint(ref result.Y, ref result.Height, a.Y, a.Height, ScaleX);
		double num = Determinant();
		result.X /= num;
		result.Y /= num;
		result.Width /= num;
		result.Height /= num;
		return result;
	}

	public void SetIdentity()
	{
		ScaleX = 1.0;
		ShearY = 0.0;
		ShearX = 0.0;
		ScaleY = 1.0;
		OffsetX = 0.0;
		OffsetY = 0.0;
	}

	/// <summary>
	/// Fields are written only after both finiteness checks pass, so a false result leaves the
	/// matrix unchanged. The first two branches take shortcuts for near-zero shears or a near-zero
	/// diagonal. Example: ScaleX=2, ScaleY=4, offset (10, 20) become 0.5, 0.25 and offset (-5, -5).
	/// </summary>
	public bool TryInvert()
	{
		double num;
		double num2;
		double num3;
		double num4;
		double num5;
		if (MathUtil.IsNearMinimum(ShearY) || MathUtil.IsNearMinimum(ShearX))
		{
			num = ScaleX * ScaleY;
			num2 = 1.0 / ScaleX;
			num5 = 1.0 / ScaleY;
			num3 = -ShearY / num;
			num4 = -ShearX / num;
		}
		else if (MathUtil.IsNearMinimum(ScaleX) || MathUtil.IsNearMinimum(ScaleY))
		{
			num = ShearY * ShearX;
			num5 = -ScaleX / num;
			num2 = -ScaleY / num;
			num4 = 1.0 / ShearY;
			num3 = 1.0 / ShearX;
		}
		else
		{
			num = ScaleX * ScaleY - ShearY * ShearX;
			num5 = ScaleX / num;
			num2 = ScaleY / num;
			num3 = -ShearY / num;
			num4 = -ShearX / num;
		}
		if (!MathUtil.IsFiniteValue(num2) || !MathUtil.IsFiniteValue(num3) || !MathUtil.IsFiniteValue(num4) || !MathUtil.IsFiniteValue(num5))
		{
			return false;
		}
		double num6 = (0.0 - OffsetX) * num2 - OffsetY * num4;
		double num7 = (0.0 - OffsetX) * num3 - OffsetY * num5;
		if (!MathUtil.IsFiniteValue(num6) || !MathUtil.IsFiniteValue(num7))
		{
			return false;
		}
		ScaleX = num2;
		ShearY = num3;
		ShearX = num4;
		ScaleY = num5;
		OffsetX = num6;
		OffsetY = num7;
		return true;
	}

	/// <summary>
	/// The offset becomes the image of (a, b) under the current matrix, which composes a
	/// translation before the transform; Translate instead adds in output space. The y formula does
	/// not read OffsetX, so writing OffsetX first does not disturb it.
	/// </summary>
	public void SetTranslation(double a, double b)
	{
		TransformPointDouble(a, b, out OffsetX, out OffsetY);
	}

	public void Translate(double a, double b)
	{
		OffsetX += a;
		OffsetY += b;
	}

	public void ScaleLocal(double a, double b)
	{
		ScaleX *= a;
		ShearY *= a;
		ShearX *= b;
		ScaleY *= b;
	}

	public void ScaleAll(double a, double b)
	{
		ScaleX *= a;
		ShearX *= a;
		OffsetX *= a;
		ShearY *= b;
		ScaleY *= b;
		OffsetY *= b;
	}

	public void DivideLocal(double a, double b)
	{
		ScaleX /= a;
		ShearY /= a;
		ShearX /= b;
		ScaleY /= b;
	}

	public void DivideAll(double a, double b)
	{
		ScaleX /= a;
		ShearX /= a;
		OffsetX /= a;
		ShearY /= b;
		ScaleY /= b;
		OffsetY /= b;
	}

	/// <summary>
	/// Right-multiplies by [[1, a], [b, 1]]; num keeps the new ScaleX because the ShearX update
	/// still needs the old value.
	/// </summary>
	public void ApplySkew(double a, double b)
	{
		double num = ScaleX + b * ShearX;
		ShearX += a * ScaleX;
		ScaleX = num;
		num = ShearY + b * ScaleY;
		ScaleY += a * ShearY;
		ShearY = num;
	}

	public void ApplySkewWithOffset(double a, double b)
	{
		double num = ScaleX + a * ShearY;
		ShearY += b * ScaleX;
		ScaleX = num;
		num = ShearX + a * ScaleY;
		ScaleY += b * ShearX;
		ShearX = num;
		num = OffsetX + a * OffsetY;
		OffsetY += b * OffsetX;
		OffsetX = num;
	}

	public void Rotate(double a)
	{
		double num = Math.Cos(a);
		double num2 = Math.Sin(a);
		double num3 = num * ScaleX + num2 * ShearX;
		ShearX = num * ShearX - num2 * ScaleX;
		ScaleX = num3;
		num3 = num * ShearY + num2 * ScaleY;
		ScaleY = num * ScaleY - num2 * ShearY;
		ShearY = num3;
	}

	public void RotateWithOffset(double a)
	{
		double num = Math.Cos(a);
		double num2 = Math.Sin(a);
		double num3 = num * ScaleX - num2 * ShearY;
		ShearY = num * ShearY + num2 * ScaleX;
		ScaleX = num3;
		num3 = num * ShearX - num2 * ScaleY;
		ScaleY = num * ScaleY + num2 * ShearX;
		ShearX = num3;
		num3 = num * OffsetX - num2 * OffsetY;
		OffsetY = num * OffsetY + num2 * OffsetX;
		OffsetX = num3;
	}

	/// <summary>
	/// Rotates by a radians about the input-space point (b, e). The offset first takes the
	/// translation (b, e) - R(b, e) using the unrotated columns, and then the columns rotate as in
	/// Rotate; the translation has to come first because it needs the old columns.
	/// </summary>
	public void PreRotateAbout(double a, double b, double e)
	{
		double num = Math.Cos(a);
		double num2 = Math.Sin(a);
		SetTranslation((0.0 - b) * num + e * num2 + b, (0.0 - b) * num2 - e * num + e);
		double num3 = num * ScaleX + num2 * ShearX;
		ShearX = num * ShearX - num2 * ScaleX;
		ScaleX = num3;
		num3 = num * ShearY + num2 * ScaleY;
		ScaleY = num * ScaleY - num2 * ShearY;
		ShearY = num3;
	}

	/// <summary>
	/// Output-space version: rows rotate as in RotateWithOffset, and the offset turns about p = (b,
	/// e) as R(offset - p) + p.
	/// </summary>
	public void RotateAboutPoint(double a, double b, double e)
	{
		double num = Math.Cos(a);
		double num2 = Math.Sin(a);
		double num3 = num * ScaleX - num2 * ShearY;
		ShearY = num * ShearY + num2 * ScaleX;
		ScaleX = num3;
		num3 = num * ShearX - num2 * ScaleY;
		ScaleY = num * ScaleY + num2 * ShearX;
		ShearX = num3;
		num3 = (OffsetX - b) * num - (OffsetY - e) * num2 + b;
		OffsetY = (OffsetX - b) * num2 + (OffsetY - e) * num + e;
		OffsetX = num3;
	}

	/// <summary>
	/// Composes this·a, so a acts first, as in the two-matrix constructor. The offset is mapped
	/// before the linear part changes because the mapping needs the old coefficients.
	/// </summary>
	public void AppendMatrix([In] ref AffineMatrix2 a)
	{
		SetTranslation(a.OffsetX, a.OffsetY);
		double num = ScaleX * a.ScaleX + ShearX * a.ShearY;
		double num2 = ScaleX * a.ShearX + ShearX * a.ScaleY;
		double num3 = ShearY * a.ScaleX + ScaleY * a.ShearY;
		ScaleY = ShearY * a.ShearX + ScaleY * a.ScaleY;
		ShearY = num3;
		ShearX = num2;
		ScaleX = num;
	}

	public void PrependMatrix([In] ref AffineMatrix2 a)
	{
		a.TransformPointDouble(OffsetX, OffsetY, out OffsetX, out OffsetY);
		double num = a.ScaleX * ScaleX + a.ShearX * ShearY;
		double num2 = a.ShearY * ScaleX + a.ScaleY * ShearY;
		double num3 = a.ScaleX * ShearX + a.ShearX * ScaleY;
		ScaleY = a.ShearY * ShearX + a.ScaleY * ScaleY;
		ShearX = num3;
		ShearY = num2;
		ScaleX = num;
	}

	public void AppendMatrixData([In] ref AffineTransform2 a)
	{
		AffineTransform2.ApplyToMatrix(ref this, ref a);
	}

	public void PrependMatrixData([In] ref AffineTransform2 a)
	{
		AffineTransform2.ApplyReverseToMatrix(ref this, ref a);
	}
}
