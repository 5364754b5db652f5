/*
 * A colour value whose meaningful channels depend on its mode, together with a fixed-point 2D
 * affine transform. In ColorValue3, the mode decides which fields take part in equality, hashing,
 * clamping and normalizing, and switching mode resets the fields that the new mode does not use.
 * AffineTransform keeps its four matrix entries as FixedPoint values and its offsets as rounded
 * integers. It converts to and from Matrix2 and exposes its parts through ILayout.
 */
using System;
using System.ComponentModel;

/// <summary>
/// Five generic channels. Rgb uses Primary to Quaternary, Gray uses Primary and Quinary, and Cmyk
/// uses all five. Primary is used in every mode.
/// </summary>
struct	ColorValue3
{
	private ColorSpace3	mode;
	public double	Primary;
	public double	Secondary;
	public double	Tertiary;
	public double	Quaternary;
	public double	Quinary;


	/// <summary>
	/// Primary starts at 1. Quinary starts at 0 for Gray and at 1 for the other modes, to match
	/// what SetMode writes.
	/// </summary>
	public ColorValue3(ColorSpace3 aMode)
	{
		mode = aMode;
		Primary = 1.0;
		Secondary = 0.0;
		Tertiary = 0.0;
		Quaternary = 0.0;
		Quinary = aMode == ColorSpace3.Gray ? 0.0 : 1.0;
	}


	public ColorValue3(double aPrimary, double aSecondary, double aTertiary, double aQuaternary)
	{
		mode = ColorSpace3.Rgb;
		Primary = aPrimary;
		Secondary = aSecondary;
		Tertiary = aTertiary;
		Quaternary = aQuaternary;
		Quinary = 0.0;
	}


	public ColorValue3(double aPrimary, double aQuinary)
	{
		mode = ColorSpace3.Gray;
		Primary = aPrimary;
		Secondary = 0.0;
		Tertiary = 0.0;
		Quaternary = 0.0;
		Quinary = aQuinary;
	}


	public ColorValue3(double aPrimary, double aSecondary, double aTertiary, double aQuaternary, double aQuinary)
	{
		mode = ColorSpace3.Cmyk;
		Primary = aPrimary;
		Secondary = aSecondary;
		Tertiary = aTertiary;
		Quaternary = aQuaternary;
		Quinary = aQuinary;
	}


	public static ColorValue3 Black()
	{
		return new ColorValue3(1.0, 0.0, 0.0, 0.0);
	}


	public static ColorValue3 White()
	{
		return new ColorValue3(1.0, 1.0, 1.0, 1.0);
	}


	/// <summary>
	/// Each byte is divided by 255, so 255 maps to 1.0 and 51 maps to 0.2.
	/// </summary>
	public static ColorValue3 FromBytes(int a, int b, int c, int d)
	{
		return new ColorValue3(a / 255.0, b / 255.0, c / 255.0, d / 255.0);
	}


	public ColorSpace3 GetMode()
	{
		return mode;
	}


	/// <summary>
	/// Setting the current mode again does nothing. Switching to Rgb clears Secondary to Quaternary
	/// but leaves Quinary as it is. Gray clears only Quinary. Cmyk clears Secondary to Quaternary
	/// and sets Quinary to 1. An unknown mode throws before mode is changed.
	/// </summary>
	public void SetMode(ColorSpace3 aMode)
	{
		if (aMode == mode)
			return;

		switch (aMode)
		{
			case ColorSpace3.Rgb:
				Quaternary = Tertiary = Secondary = 0.0;
				break;
			case ColorSpace3.Gray:
				Quinary = 0.0;
				break;
			case ColorSpace3.Cmyk:
				Quaternary = Tertiary = Secondary = 0.0;
				Quinary = 1.0;
				break;
			default:
				throw new InvalidEnumArgumentException();
		}

		mode = aMode;
	}


	public double GetSecondary()
	{
		return Secondary;
	}


	public void SetSecondary(double value)
	{
		Secondary = value;
	}


	public double GetTertiary()
	{
		return Tertiary;
	}


	public void SetTertiary(double value)
	{
		Tertiary = value;
	}


	public double GetQuaternary()
	{
		return Quaternary;
	}


	public void SetQuaternary(double value)
	{
		Quaternary = value;
	}


	public byte GetPrimaryByte()
	{
		return AngleConverter.ToByte(Primary);
	}


	public void SetPrimaryByte(byte value)
	{
		Primary = value / 255.0;
	}


	public byte GetSecondaryByte()
	{
		return AngleConverter.ToByte(Secondary);
	}


	public void SetSecondaryByte(byte value)
	{
		Secondary = value / 255.0;
	}


	public byte GetTertiaryByte()
	{
		return AngleConverter.ToByte(Tertiary);
	}


	public void SetTertiaryByte(byte value)
	{
		Tertiary = value / 255.0;
	}


	public byte GetQuaternaryByte()
	{
		return AngleConverter.ToByte(Quaternary);
	}


	public void SetQuaternaryByte(byte value)
	{
		Quaternary = value / 255.0;
	}


	/// <summary>
	/// Unlike the other byte accessors, this one works on a 0..100 scale. For example,
	/// SetQuinaryByte(50) stores 0.5, just as the Percent setters do.
	/// </summary>
	public byte GetQuinaryByte()
	{
		return AngleConverter.ToPercent(Quinary);
	}


	public void SetQuinaryByte(byte value)
	{
		Quinary = value / 100.0;
	}


	public byte GetSecondaryPercent()
	{
		return AngleConverter.ToPercent(Secondary);
	}


	public void SetSecondaryPercent(byte value)
	{
		Secondary = value / 100.0;
	}


	public byte GetTertiaryPercent()
	{
		return AngleConverter.ToPercent(Tertiary);
	}


	public void SetTertiaryPercent(byte value)
	{
		Tertiary = value / 100.0;
	}


	public byte GetQuaternaryPercent()
	{
		return AngleConverter.ToPercent(Quaternary);
	}


	public void SetQuaternaryPercent(byte value)
	{
		Quaternary = value / 100.0;
	}


	/// <summary>
	/// Delegates to EqualsValue, which compares only the fields of the current mode. Fields that
	/// the mode does not use may therefore differ between two equal values.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj is ColorValue3)
		{
			ColorValue3	aOther = (ColorValue3)obj;
			return EqualsValue(ref aOther);
		}

		return false;
	}


	/// <summary>
	/// Hashes the same fields that EqualsValue compares for each mode, so equal values always
	/// produce equal hashes. For an unknown mode, only the mode and Primary are hashed.
	/// </summary>
	public override int GetHashCode()
	{
		int	aHash = 17;

		HashCombiner.Combine(ref aHash, mode.GetHashCode());
		HashCombiner.Combine(ref aHash, Primary.GetHashCode());

		switch (mode)
		{
			case ColorSpace3.Rgb:
				HashCombiner.Combine(ref aHash, Secondary.GetHashCode());
				HashCombiner.Combine(ref aHash, Tertiary.GetHashCode());
				HashCombiner.Combine(ref aHash, Quaternary.GetHashCode());
				break;
			case ColorSpace3.Gray:
				HashCombiner.Combine(ref aHash, Quinary.GetHashCode());
				break;
			case ColorSpace3.Cmyk:
				HashCombiner.Combine(ref aHash, GetSecondary().GetHashCode());
				HashCombiner.Combine(ref aHash, GetTertiary().GetHashCode());
				HashCombiner.Combine(ref aHash, GetQuaternary().GetHashCode());
				HashCombiner.Combine(ref aHash, Quinary.GetHashCode());
				break;
		}

		return aHash;
	}


	public bool EqualsValue([System.Runtime.InteropServices.In] ref ColorValue3 c)
	{
		if (mode != c.mode || Primary != c.Primary)
			return false;

		switch (mode)
		{
			case ColorSpace3.Rgb:
				return Secondary == c.Secondary && Tertiary == c.Tertiary && Quaternary == c.Quaternary;
			case ColorSpace3.Gray:
				return Quinary == c.Quinary;
			case ColorSpace3.Cmyk:
				return Secondary == c.Secondary && Tertiary == c.Tertiary && Quaternary == c.Quaternary && Quinary == c.Quinary;
			default:
				return true;
		}
	}


	/// <summary>
	/// Primary goes through Normalize while the other fields are clamped. An unknown mode is turned
	/// into Gray with Quinary set to 0.
	/// </summary>
	public void Transform(INumericGuard guard)
	{
		Primary = guard.Normalize(Primary);

		switch (mode)
		{
			case ColorSpace3.Rgb:
				Secondary = guard.Clamp(Secondary);
				Tertiary = guard.Clamp(Tertiary);
				Quaternary = guard.Clamp(Quaternary);
				return;
			case ColorSpace3.Gray:
				Quinary = guard.Clamp(Quinary);
				return;
			case ColorSpace3.Cmyk:
				SetSecondary(guard.Clamp(GetSecondary()));
				SetTertiary(guard.Clamp(GetTertiary()));
				SetQuaternary(guard.Clamp(GetQuaternary()));
				Quinary = guard.Clamp(Quinary);
				return;
			default:
				mode = ColorSpace3.Gray;
				Quinary = 0.0;
				return;
		}
	}


	/// <summary>
	/// Limits Primary and the fields of the current mode to [0, 1] and leaves the unused fields as
	/// they are.
	/// </summary>
	public void Clamp()
	{
		AngleConverter.Clamp01(ref Primary);

		switch (mode)
		{
			case ColorSpace3.Rgb:
				AngleConverter.Clamp01(ref Secondary);
				AngleConverter.Clamp01(ref Tertiary);
				AngleConverter.Clamp01(ref Quaternary);
				break;
			case ColorSpace3.Gray:
				AngleConverter.Clamp01(ref Quinary);
				break;
			case ColorSpace3.Cmyk:
				AngleConverter.Clamp01(ref Secondary);
				AngleConverter.Clamp01(ref Tertiary);
				AngleConverter.Clamp01(ref Quaternary);
				AngleConverter.Clamp01(ref Quinary);
				break;
		}
	}
}


/// <summary>
/// An affine matrix with fixed-point entries and whole-number offsets. A point (x, y) is mapped to
/// (x*M11 + y*M21 + OffsetX, x*M12 + y*M22 + OffsetY).
/// </summary>
struct	AffineTransform : ILayout
{
	public FixedPoint	M11;
	public FixedPoint	M22;
	public FixedPoint	M12;
	public FixedPoint	M21;
	public int	OffsetX;
	public int	OffsetY;


	public AffineTransform(Matrix2 matrix)
	{
		M11 = FixedPoint.FromNumber(matrix.M11);
		M22 = FixedPoint.FromNumber(matrix.M22);
		M12 = FixedPoint.FromNumber(matrix.M12);
		M21 = FixedPoint.FromNumber(matrix.M21);
		// The offsets are rounded to integers, so the fractional part of a translation is lost.
		OffsetX = MathHelper.Round(matrix.OffsetX);
		OffsetY = MathHelper.Round(matrix.OffsetY);
	}


	public void Assign(Matrix2 matrix)
	{
		M11.SetNumber(matrix.M11);
		M22.SetNumber(matrix.M22);
		M12.SetNumber(matrix.M12);
		M21.SetNumber(matrix.M21);
		OffsetX = MathHelper.Round(matrix.OffsetX);
		OffsetY = MathHelper.Round(matrix.OffsetY);
	}


	public bool EqualsTransform(ref AffineTransform t)
	{
		return M11 == t.M11 && M22 == t.M22 && M12 == t.M12 && M21 == t.M21 && OffsetX == t.OffsetX && OffsetY == t.OffsetY;
	}


	public void Reset()
	{
		M11.SetOne();
		M22.SetOne();
		M12.SetZero();
		M21.SetZero();
		OffsetX = 0;
		OffsetY = 0;
	}


	/// <summary>
	/// Works directly on the raw fixed-point values. M11 and M12 are scaled by sx, and M22 and M21
	/// by sy, with each result rounded. The offsets are left unchanged.
	/// </summary>
	public void Scale(double sx, double sy)
	{
		M11.RawValue = MathHelper.Round(M11.RawValue * sx);
		M12.RawValue = MathHelper.Round(M12.RawValue * sx);
		M22.RawValue = MathHelper.Round(M22.RawValue * sy);
		M21.RawValue = MathHelper.Round(M21.RawValue * sy);
	}


	public Matrix2 ToData()
	{
		return new Matrix2(M11.ToSingle(), M12.ToSingle(), M21.ToSingle(), M22.ToSingle(), OffsetX, OffsetY);
	}


	/// <summary>
	/// True only for the identity: no offset, ones on the diagonal, and zeros elsewhere.
	/// </summary>
	public bool IsClipped()
	{
		return OffsetX == 0 && OffsetY == 0 && M11.IsOne() && M22.IsOne() && M12.IsZero() && M21.IsZero();
	}


	/// <summary>
	/// The determinant is checked on raw values that are widened to long so the products cannot
	/// overflow int. In addition, either both diagonal entries or both off-diagonal entries must
	/// have a magnitude of at least 0.0001.
	/// </summary>
	public bool IsInvertible()
	{
		return (long)M11.RawValue * (long)M22.RawValue != (long)M12.RawValue * (long)M21.RawValue &&
			(Math.Abs(M11.ToDouble()) >= 0.0001 && Math.Abs(M22.ToDouble()) >= 0.0001 ||
			 Math.Abs(M12.ToDouble()) >= 0.0001 && Math.Abs(M21.ToDouble()) >= 0.0001);
	}


	/// <summary>
	/// For example, with M11 = 2, M22 = 1, no skew and OffsetX = 10, the point (3, 4) maps to (16,
	/// 4).
	/// </summary>
	public void TransformPoint(double x, double y, out double tx, out double ty)
	{
		tx = x * M11.ToDouble() + y * M21.ToDouble() + OffsetX;
		ty = x * M12.ToDouble() + y * M22.ToDouble() + OffsetY;
	}


	double ILayout.GetOffsetX()
	{
		return OffsetX;
	}


	double ILayout.GetOffsetY()
	{
		return OffsetY;
	}


	double ILayout.GetM11()
	{
		return M11.ToDouble();
	}


	double ILayout.GetM22()
	{
		return M22.ToDouble();
	}


	double ILayout.GetM12()
	{
		return M12.ToDouble();
	}


	double ILayout.GetM21()
	{
		return M21.ToDouble();
	}


	/// <summary>
	/// The length of the vector (M11, M21). GetScaleY is the same for (M22, M12).
	/// </summary>
	double ILayout.GetScaleX()
	{
		double	aM11 = M11.ToDouble();
		double	aM21 = M21.ToDouble();
		return Math.Sqrt(aM11 * aM11 + aM21 * aM21);
	}


	double ILayout.GetScaleY()
	{
		double	aM22 = M22.ToDouble();
		double	aM12 = M12.ToDouble();
		return Math.Sqrt(aM22 * aM22 + aM12 * aM12);
	}


	double ILayout.GetAngle()
	{
		return MathHelper.GetAngle(M11.ToDouble(), M12.ToDouble(), M21.ToDouble(), M22.ToDouble());
	}
}
