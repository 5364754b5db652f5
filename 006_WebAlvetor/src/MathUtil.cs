/*
 * Static numeric helpers with no shared state: angle wrapping, tolerance tests near zero and one,
 * clamping, overflow-aware sums, bit-level frexp and ldexp on IEEE 754 doubles, and conversions to
 * bytes. NormalizePair builds on Frexp and Ldexp, and the double MinExtent and MaxExtent build on
 * AdjustedDifference.
 */
using System;

internal static class MathUtil {

	/// <summary>
	/// Converts value from degrees to radians.
	/// </summary>
	public static double DegreesToRadians(double degrees){
		return degrees*Math.PI / 180.0;
	}

	/// <summary>
	/// Wraps an angle in radians into the range [0, 2*PI).
	/// </summary>
	public static double NormalizeAngleTwoPi(double angle){
		// The cast truncates toward zero, so a negative angle subtracts one extra turn: 7 gives
		// 0.717, and -1 gives 2*PI-1, about 5.283.
		int turns = (int)(angle/(2*Math.PI));
		if (angle < 0) turns --;
		return angle - turns*(2*Math.PI);
	}

	/// <summary>
	/// Wraps an angle in radians into the range [0, PI].
	/// </summary>
	public static double NormalizeAngle(double angle) {
		angle = NormalizeAngleTwoPi(angle);
		if (angle <= Math.PI) return angle;
		return angle = angle-Math.PI;
	}

	public static bool IsNearZero(double value)
	{
		// 2.220446049250313E-16 is double machine epsilon (2^-52). IsTiny uses its square, and the
		// near-one tests use 1 plus or minus it.
		return value >= -2.220446049250313E-16 && value <= 2.220446049250313E-16;
	}

	public static bool IsTiny(double value)
	{
		return value >= -4.9303806576313238E-32 && value <= 4.9303806576313238E-32;
	}

	public static bool IsNearOne(double value)
	{
		return value >= 0.99999999999999978 && value <= 1.0000000000000002;
	}

	public static bool IsNearOneOrAbove(double value)
	{
		return value >= 0.99999999999999978;
	}

	public static bool IsNearUnit(double value)
	{
		return value >= 0.99999999999999978 && value <= 1.0000000000000002
		       || value <= -0.99999999999999978 && value >= -1.0000000000000002;
	}


	public static bool IsNearMinimum(double value)
	{
		return value >= -5E-324 && value <= 4.9406564584124654E-324;
	}

	public static bool IsGreaterThanEpsilon(double value)
	{
		return value > 4.9406564584124654E-324;
	}

	public static bool IsBelowMinimum(double value)
	{
		return value < -4.9406564584124654E-324;
	}

	public static bool IsFiniteValue(double value)
	{
		return double.IsFinite(value);
	}

	public static void ExpandRange(ref double min, ref double max, double value)
	{
		// Expects min <= max and moves at most one bound: with min 5 and max 9, value 3 sets min,
		// 12 sets max, and 7 changes nothing.
		if (value < min) min = value; else if (value > max) max = value;
	}

	public static int ClampValue (int value, int from,int to) {
			return value > to?to: value >= from?value:from;
	}
	public static double ClampValue (double value, double min,double max) {
		return value > max? max : value >= min? value : min;
	}
	
	/// <summary>
	/// Scales x and y by one power of two so that their length lies in [1, 2), and returns that
	/// power. (3, 4) has length 5 = 1.25*2^2, giving (0.75, 1) and 2. A zero or overflowing length
	/// leaves them unchanged.
	/// </summary>
	public static int NormalizePair(ref double x, ref double y) {
		int exponent;
		Frexp(Math.Sqrt(x *x + y*y),out exponent);
		if (exponent != 0) {
			x = (Ldexp(x,-exponent));
			y = (Ldexp(y,-exponent));
		}
		return exponent;
	}

	public static double RemainderByStep(double value, double step)
	{
		return value-Math.Round(value*step) / step;
	}

	/// <summary>
	/// Unlike C frexp, the mantissa lies in [1, 2) and keeps the sign: 10 gives 1.25 with exponent
	/// 3. Zero, infinity and NaN come back unchanged with exponent 0.
	/// </summary>
	public static double Frexp(double value, out int exponent)
	{
		const long ExpMask = 0x7FF0000000000000;
		const long SignMask = long.MinValue;
		const long MantMask = 0x000FFFFFFFFFFFFF;
		const long UnitExponent = 0x3FF0000000000000;

		if (value == 0) {
			exponent = 0;
			return value;
		}

		long bits = BitConverter.DoubleToInt64Bits(value);

		// Extract the 11 bit biased exponent.
		long biased = bits & ExpMask;

		// Value is Inf or NaN so just return it.
		if (biased == ExpMask)
		{
			exponent = 0;
			return value;
		}

		if (biased == 0)						// Denormalized
		{
			// The loop shifts by 32, 16, 8, 4, 2 and 1 while the probed top bits are zero, until
			// the leading 1 reaches bit 51; that bit then becomes the implicit one. The smallest
			// subnormal gives 1.0 and exponent -1074.
			exponent = -1023;
			long mantissa = bits & MantMask;
			int shift = 32;
			long probe = 0x000FFFFFFFF00000;

			while (true) {
				if ((mantissa & probe) == 0)
				{
					mantissa <<= shift;
					exponent -= shift;
				}
				shift >>= 1;
				if (shift == 0) break;
				probe <<= shift;
			}
			bits = (bits & SignMask) | UnitExponent | ((mantissa << 1) & MantMask);
		} else {
			exponent = (int)(biased >> 52) - 1023;
			bits = (bits & ~ExpMask) | UnitExponent;
		}

		return BitConverter.Int64BitsToDouble(bits);
	}

	/// <summary>
	/// Computes value * 2^shift by editing exponent bits; for example, 1.0 with shift 3 gives 8.0.
	/// Zero, infinity and NaN come back unchanged.
	/// </summary>
	public static double Ldexp(double value, int shift)
	{
		const long ExpMask = 0x7FF0000000000000;
		const long SignMask = long.MinValue;
		const long MantMask = 0x000FFFFFFFFFFFFF;

		if (shift == 0 || value == 0) return value;

		long bits = BitConverter.DoubleToInt64Bits(value);
		long exp = bits & ExpMask;
		if (exp == ExpMask) return value;

		// Subnormal input: a negative shift moves the mantissa right and truncates. A positive
		// shift normalizes the mantissa first, and any shift left over becomes the biased
		// exponent, giving infinity from 2047 up.
		if (exp == 0) {
			exp = bits & MantMask;
			if (shift < 0) {
				exp = shift <= -52 ? 0 : exp >> -shift;
			} else {
				if (shift < 2098) {
					int step = 32;
					long probe = 0x000FFFFFFFF00000;
					while (true) {
						if ((exp & probe) == 0) {
							int amount = Math.Min(step,shift);
							exp <<= amount;
							shift -= amount;
							if (shift <= 0) break;
						}
						step >>= 1;
						if (step == 0) break;
						probe <<= step;
					}
				}
				if (shift >= 2047)
				{
					shift = 2047;
					exp = 0;
				}
			}
			bits = (bits & SignMask) | (shift <= 0 ? exp : (((long)shift) << 52) | ((exp << 1) & MantMask));
		} else {
			int exponent = (int)(exp >> 52);
			// A new biased exponent above 2047 overflows to signed infinity. At or below 0 the
			// result is subnormal: the mantissa with its implicit bit is shifted right, and it
			// becomes zero past 53 places.
			if (shift > 2047 - exponent) {
				bits = (bits & SignMask) | ExpMask;
			} else if (shift > -exponent) {
				bits = (bits & ~ExpMask) | (((long)(exponent + shift)) << 52);
			} else {
				int count = 1 - (exponent + shift);
				exp = count > 53 ? 0 : ((bits & MantMask) | (MantMask + 1)) >> count;
				bits = (bits & SignMask) | exp;
			}
		}
		return BitConverter.Int64BitsToDouble(bits);
	}

	public static bool IsNearZeroSingle(double value)
	{
		return IsNearZeroSingle((float)value);
	}

	public static bool IsNearZeroSingle(float value)
	{
		return value >= -1.1920929E-07f && value <= 1.1920929E-07f;
	}

	public static bool IsFiniteSingle(double value)
	{
		// A double beyond float range, such as 1e39, casts to infinity and so returns false.
		return IsFiniteSingle((float)value);
	}

	public static bool IsFiniteSingle(float value)
	{
		return float.IsFinite(value);
	}

	public static double CubeRoot(double value)
	{
		return	value < 0? -Math.Pow(-value,1.0/3.0):Math.Pow(value,1.0/3.0);
	}


	public static double ClampUnit(double value)
	{
		return value > 1? 1 : value >= 0? value : 0;
	}

	public static void ClampUnitInPlace(ref double value)
	{
		if (!(value > 1)) {
			if (!(value >= 0))value = 0;
		} else value = 1;
	}

	public static int TruncateToShort(int value) 
	{
		return (short)value;
	}

	public static int HighWord(int value) 
	{
		return value>>16;
	}
	public static byte ToByteUnit(double value)
	{
		// NaN gives 0. Convert.ToByte rounds half to even, so 0.5 maps to 128.
		if (!(value >= 1.0))
		{
			if (value > 0.0) {
				return Convert.ToByte(value*0xff);
			} else return 0;
		}
		return 0xff;
	}
	public static byte ToByteHundred(double value)
	{
		if (!(value >= 1.0))
		{
			if (value > 0.0) {
				return Convert.ToByte(value*100.0);
			} else return 0;
		}
		return 100;
	}

	public static bool IsApproxEqual(double a, double b)
	{
		// True when the difference is subnormal-sized, when both values are at least 1, or when
		// neither is above 0 (NaN included). So 2 and 100 count as equal, but 0.2 and 0.3 do not.
		return (IsNearMinimum(a - b) || ((a >= 1 && b >= 1) || (!(a > 0) && !(b > 0))));
	}

	public static bool IsApproxEqual(double a, double b, double tolerance)
	{
		return Math.Abs(a - b) < tolerance;
	}

	public static int MinExtent(int a, int b, int c, int d, int offset)
	{
		// The sums are taken in long so they do not wrap before comparing: (10, 5, 3, 4, offset 2)
		// gives 7 - 2 = 5.
		return (int )Math.Min(
            a + (long)b,
            c + (long)d) - offset;
	}

	public static int MaxExtent(int a, int b, int c, int d, int offset)
	{
		return (int )Math.Max(a + (long)b,
            c + (long)d) - offset;
	}

	/// <summary>
	/// Returns a + b - c, subtracting same-signed values first where it can. When a equals c, or
	/// both are NaN, b is returned as is, so a = b = c = 1e308 gives 1e308, not infinity.
	/// </summary>
	public static double AdjustedDifference(double a, double b, double c)
	{
		if (a == c || (double.IsNaN(a) && double.IsNaN(c))) return b;
		if ((a >= 0) == (c>= 0))
			return a - c + b;
		if ((b >= 0) == (c >= 0))
            return b - c + a;
		return a + b - c;
	}

	public static double MinExtent(double a, double b, double c, double d, double offset)
	{
		return Math.Min (AdjustedDifference(a,b,offset), AdjustedDifference(c,d,offset));
	}
	public static double MaxExtent(double a, double b, double c, double d, double offset)
	{
		return Math.Max (AdjustedDifference(a,b,offset), AdjustedDifference(c,d,offset));
	}

	public static void OffsetPoint(ref double x, ref double y, double offset, double size, double scale)
	{
		// From (0, 0) with offset 2 and size 3, scale 2 gives (4, 6) and scale -2 gives (-10, 6).
		if (scale < 0)
		{
			x = x + (offset + size) * scale;
			y  = y - size *scale;
		} else {
			x = x + offset * scale;
			y  = y + size *scale;
		}
	}

	public static void ScaleOffset(ref double x, out double y, double offset, double size, double scale) {
		if (scale < 0)
		{
			x = (x + (offset + size)) / scale;
			y  = -(size ) / scale;
		} else {
			x = (x + (offset)) / scale;
			y  = (size) / scale;
		}
	}

	public static bool FitsInt32(double value)
	{
		if (double.IsNaN(value)) return false;
		if (double.IsInfinity(value)) return false;
		if (value >= 2147483647) return false;
		if (value <= -2147483648) return false;
		return true;
	}
}
