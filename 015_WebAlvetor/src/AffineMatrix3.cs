/*
 * Stores a 2D affine transform as six doubles and edits it in place, mapping a point as x' =
 * x*ScaleX + y*SkewX + TranslateX and y' = x*SkewY + y*ScaleY + TranslateY. Multiply, Rotate and
 * ScaleAxes append an operation after the current transform, so they also move the translation.
 * RotateInverse and ScaleColumns prepend one and leave the translation unchanged.
 */
using System;

internal sealed class AffineMatrix3
{
	public AffineMatrix3()
	{
		this.ScaleX = 1.0;
		this.SkewY = 0.0;
		this.SkewX = 0.0;
		this.ScaleY = 1.0;
		this.TranslateX = 0.0;
		this.TranslateY = 0.0;
	}

	public AffineMatrix3(double scaleX, double skewY, double skewX, double scaleY, double translateX, double translateY)
	{
		this.ScaleX = scaleX;
		this.SkewY = skewY;
		this.SkewX = skewX;
		this.ScaleY = scaleY;
		this.TranslateX = translateX;
		this.TranslateY = translateY;
	}

	/// <summary>
	/// Reads indices 0 to 5 in field order. A shorter array throws IndexOutOfRangeException, and
	/// any extra elements are ignored.
	/// </summary>
	public AffineMatrix3(double[] values)
	{
		this.ScaleX = values[0];
		this.SkewY = values[1];
		this.SkewX = values[2];
		this.ScaleY = values[3];
		this.TranslateX = values[4];
		this.TranslateY = values[5];
	}

	public AffineMatrix3(AffineMatrix3 other)
	{
		this.ScaleX = other.ScaleX;
		this.SkewY = other.SkewY;
		this.SkewX = other.SkewX;
		this.ScaleY = other.ScaleY;
		this.TranslateX = other.TranslateX;
		this.TranslateY = other.TranslateY;
	}

	public override string ToString()
	{
		return string.Format(StringTable.adwg(1990334235), new object[]
		{
			NumberFormatter.aegf(this.ScaleX),
			NumberFormatter.aegf(this.SkewY),
			NumberFormatter.aegf(this.SkewX),
			NumberFormatter.aegf(this.ScaleY),
			NumberFormatter.aegf(this.TranslateX),
			NumberFormatter.aegf(this.TranslateY)
		});
	}

	/// <summary>
	/// Uses exact equality, so rounding noise counts: after Rotate(2 * Math.PI) the sine is about
	/// -2.4e-16, SkewY is nonzero, and this returns false.
	/// </summary>
	public bool IsIdentity()
	{
		return this.ScaleX == 1.0 && this.SkewY == 0.0 && this.SkewX == 0.0 && this.ScaleY == 1.0 && this.TranslateX == 0.0 && this.TranslateY == 0.0;
	}

	/// <summary>
	/// Like IsIdentity but ignores the translation, so a pure move still passes.
	/// </summary>
	public bool IsLinearIdentity()
	{
		return this.ScaleX == 1.0 && this.SkewY == 0.0 && this.SkewX == 0.0 && this.ScaleY == 1.0;
	}

	public void Translate(double x, double y)
	{
		this.TranslateX += x;
		this.TranslateY += y;
	}

	/// <summary>
	/// Appends the scale. For identity with TranslateX 5, ScaleAxes(2, 3) gives ScaleX 2, ScaleY 3
	/// and TranslateX 10, whereas ScaleColumns(2, 3) keeps TranslateX at 5.
	/// </summary>
	public void ScaleAxes(double x, double y)
	{
		this.ScaleX *= x;
		this.SkewX *= x;
		this.TranslateX *= x;
		this.SkewY *= y;
		this.ScaleY *= y;
		this.TranslateY *= y;
	}

	public void ScaleColumns(double x, double y)
	{
		this.ScaleX *= x;
		this.SkewY *= x;
		this.SkewX *= y;
		this.ScaleY *= y;
	}

	/// <summary>
	/// The angle is in radians. Results go to locals first because every new value reads the old
	/// fields; writing ScaleX early would corrupt the SkewY formula.
	/// </summary>
	public void Rotate(double angle)
	{
		double cos = Math.Cos(angle);
		double sin = Math.Sin(angle);
		double scaleX = this.ScaleX * cos - this.SkewY * sin;
		double skewX = this.SkewX * cos - this.ScaleY * sin;
		double translateX = this.TranslateX * cos - this.TranslateY * sin;
		double skewY = this.ScaleX * sin + this.SkewY * cos;
		double scaleY = this.SkewX * sin + this.ScaleY * cos;
		double translateY = this.TranslateX * sin + this.TranslateY * cos;
		this.ScaleX = scaleX;
		this.SkewY = skewY;
		this.SkewX = skewX;
		this.ScaleY = scaleY;
		this.TranslateX = translateX;
		this.TranslateY = translateY;
	}

	/// <summary>
	/// Prepends the same rotation that Rotate appends, so it acts on the input point before the
	/// existing linear part.
	/// </summary>
	public void RotateInverse(double angle)
	{
		double cos = Math.Cos(angle);
		double sin = Math.Sin(angle);
		double scaleX = cos * this.ScaleX + sin * this.SkewX;
		double skewY = cos * this.SkewY + sin * this.ScaleY;
		double skewX = cos * this.SkewX - sin * this.ScaleX;
		double scaleY = cos * this.ScaleY - sin * this.SkewY;
		this.ScaleX = scaleX;
		this.SkewY = skewY;
		this.SkewX = skewX;
		this.ScaleY = scaleY;
	}

	/// <summary>
	/// Sets this to this followed by other: the old translation is mapped through other's linear
	/// part and other's translation is added, so A.Multiply(B) generally differs from
	/// B.Multiply(A).
	/// </summary>
	public void Multiply(AffineMatrix3 other)
	{
		double scaleX = this.ScaleX * other.ScaleX + this.SkewY * other.SkewX;
		double skewX = this.SkewX * other.ScaleX + this.ScaleY * other.SkewX;
		double translateX = this.TranslateX * other.ScaleX + this.TranslateY * other.SkewX + other.TranslateX;
		double skewY = this.ScaleX * other.SkewY + this.SkewY * other.ScaleY;
		double scaleY = this.SkewX * other.SkewY + this.ScaleY * other.ScaleY;
		double translateY = this.TranslateX * other.SkewY + this.TranslateY * other.ScaleY + other.TranslateY;
		this.ScaleX = scaleX;
		this.SkewY = skewY;
		this.SkewX = skewX;
		this.ScaleY = scaleY;
		this.TranslateX = translateX;
		this.TranslateY = translateY;
	}

	public double ScaleX;

	public double SkewY;

	public double SkewX;

	public double ScaleY;

	public double TranslateX;

	public double TranslateY;
}
