/*
 * Holds a two-dimensional affine transform as six doubles, mapping a point as x' = x*M11 + y*M21 +
 * Dx and y' = x*M12 + y*M22 + Dy. Constructors start from identity, from explicit values, from a
 * six-element array in field order, or from a copy of another matrix. Translate, ScaleAxes, Rotate
 * and Multiply apply their step after the current transform, so they also move the offset.
 * ScaleBasis and RotateBack apply theirs to input coordinates first and leave Dx and Dy untouched,
 * and every mutator changes the matrix in place.
 */
using System;

internal sealed class AffineMatrix4 {
	public double M11;

	public double M12;

	public double M21;

	public double M22;

	public double Dx;

	public double Dy;

	public AffineMatrix4() {
		M11 = 1.0;
		M12 = 0.0;
		M21 = 0.0;
		M22 = 1.0;
		Dx = 0.0;
		Dy = 0.0;
	}

	public AffineMatrix4(double m11, double m12, double m21, double m22, double dx, double dy) {
		M11 = m11;
		M12 = m12;
		M21 = m21;
		M22 = m22;
		Dx = dx;
		Dy = dy;
	}

	/// <summary>
	/// Reads indices 0 through 5 in field order, so an array shorter than six elements throws
	/// IndexOutOfRangeException.
	/// </summary>
	public AffineMatrix4(double[] values) {
		M11 = values[0];
		M12 = values[1];
		M21 = values[2];
		M22 = values[3];
		Dx = values[4];
		Dy = values[5];
	}

	public AffineMatrix4(AffineMatrix4 other) {
		M11 = other.M11;
		M12 = other.M12;
		M21 = other.M21;
		M22 = other.M22;
		Dx = other.Dx;
		Dy = other.Dy;
	}

	public bool IsIdentity() {
		if (M11 == 1.0 && M12 == 0.0 && M21 == 0.0 && M22 == 1.0 && Dx == 0.0) {
			return Dy == 0.0;
		}
		return false;
	}

	/// <summary>
	/// Checks only the 2x2 linear part with exact equality and ignores the translation.
	/// </summary>
	public bool IsLinearIdentity() {
		if (M11 == 1.0 && M12 == 0.0 && M21 == 0.0) {
			return M22 == 1.0;
		}
		return false;
	}

	public void Translate(double x, double y) {
		Dx += x;
		Dy += y;
	}

	public void ScaleAxes(double x, double y) {
		M11 *= x;
		M21 *= x;
		Dx *= x;
		M12 *= y;
		M22 *= y;
		Dy *= y;
	}

	public void ScaleBasis(double x, double y) {
		M11 *= x;
		M12 *= x;
		M21 *= y;
		M22 *= y;
	}

	public void Rotate(double angle) {
		double cos = Math.Cos(angle);
		double sin = Math.Sin(angle);
		// The new values go into locals first because every output reads the old pair of fields,
		// and writing a field early would corrupt the later terms.
		double m11 = M11 * cos - M12 * sin;
		double m21 = M21 * cos - M22 * sin;
		double dx = Dx * cos - Dy * sin;
		double m12 = M11 * sin + M12 * cos;
		double m22 = M21 * sin + M22 * cos;
		double dy = Dx * sin + Dy * cos;
		M11 = m11;
		M12 = m12;
		M21 = m21;
		M22 = m22;
		Dx = dx;
		Dy = dy;
	}

	public void RotateBack(double angle) {
		double cos = Math.Cos(angle);
		double sin = Math.Sin(angle);
		double m11 = cos * M11 + sin * M21;
		double m12 = cos * M12 + sin * M22;
		double m21 = cos * M21 - sin * M11;
		double m22 = cos * M22 - sin * M12;
		M11 = m11;
		M12 = m12;
		M21 = m21;
		M22 = m22;
	}

	public void Multiply(AffineMatrix4 other) {
		// Composes this transform followed by other: for this = translate (5,0) and other = scale
		// 2, dx = 5*2 + 0*0 + 0 = 10.
		double m11 = M11 * other.M11 + M12 * other.M21;
		double m21 = M21 * other.M11 + M22 * other.M21;
		double dx = Dx * other.M11 + Dy * other.M21 + other.Dx;
		double m12 = M11 * other.M12 + M12 * other.M22;
		double m22 = M21 * other.M12 + M22 * other.M22;
		double dy = Dx * other.M12 + Dy * other.M22 + other.Dy;
		M11 = m11;
		M12 = m12;
		M21 = m21;
		M22 = m22;
		Dx = dx;
		Dy = dy;
	}
}
