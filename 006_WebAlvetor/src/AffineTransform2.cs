/*
 * A two-dimensional axis-aligned mapping that scales each axis and adds an offset, optionally
 * exchanging the axes. An output is (x*scaleX+OffsetX, y*scaleY+OffsetY), or (y*scaleX+OffsetX,
 * x*scaleY+OffsetY) when swapped. The forward methods map points, vectors and rectangles, while
 * Convert, InverseTransformBounds and TryInvert undo the mapping by subtracting offsets and
 * dividing by the scales. TryReadMatrix and ToMatrix move between this form and AffineMatrix2,
 * where a swapped transform occupies the shear slots. Concatenate and ConcatenateBefore compose
 * two transforms and combine their swap flags by XOR, and the two static Apply methods fold a
 * transform into a matrix.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable CA1980

[StructLayout(LayoutKind.Auto)]
internal partial struct AffineTransform2 : IGeometry
{
	/// <summary>
	/// When true the axes cross: input y drives output X and input x drives output Y, and every
	/// mapping method branches on this.
	/// </summary>
	private bool swapped;
	/// <summary>
	/// Multiplier for the input coordinate that becomes output X, which is input x normally and
	/// input y when swapped; scaleY works the same way for output Y.
	/// </summary>
	private double scaleX;
	private double scaleY;
	public double OffsetX;
	public double OffsetY;

	/// <summary>
	/// Sets both scales to 1 but keeps the offsets and the swap flag, unlike Reset.
	/// </summary>
	public void ResetScale()
	{
		scaleX = 1.0;
		scaleY= 1.0;
		return;
	}

	public void SetScaleAndOffset(double newScaleX, double newScaleY, double offsetX, double offsetY)
	{
		this.swapped = false;
		this.scaleX = newScaleX;
		this.scaleY = newScaleY;
		this.OffsetX = offsetX;
		this.OffsetY = offsetY;
		return;
	}

	/// <summary>
	/// Same as SetScaleAndOffset except that the swap flag is set, so newScaleX then multiplies
	/// input y.
	/// </summary>
	public void SetSwappedScaleAndOffset(double newScaleX, double newScaleY, double offsetX, double offsetY)
	{
		this.swapped = true;
		this.scaleX = newScaleX;
		this.scaleY = newScaleY;
		this.OffsetX = offsetX;
		this.OffsetY = offsetY;
		return;
	}

	public bool TryReadMatrix(
		[In] ref AffineMatrix2 matrix)
	{
		// Only two matrix shapes fit. With near-zero shear terms the scales are taken directly;
		// with near-zero scale terms the shear terms become the scales of a swapped transform. For
		// example, ShearX 2 and ShearY 3 with zero scales read as swapped with scaleX 2 and scaleY
		// 3.
		if (MathUtil.IsNearZero(matrix.ShearY) && MathUtil.IsNearZero(matrix.ShearX))
		{
			//	Scale or Rotate & Scale

			this.swapped = false;
			this.scaleX = matrix.ScaleX;
			this.scaleY = matrix.ScaleY;
		}
		else if (MathUtil.IsNearZero(matrix.ScaleX) && MathUtil.IsNearZero(matrix.ScaleY))
		{
			//	Rotate or Flip & Scale

			this.swapped = true;
			this.scaleX = matrix.ShearX;
			this.scaleY = matrix.ShearY;
		}
		else
		{
			// Any other matrix returns false before any field is written, so the transform keeps
			// its previous state.
			return false;
		}

		this.OffsetX = matrix.OffsetX;
		this.OffsetY = matrix.OffsetY;

		return true;
	}

	[SpecialName]
	public double GetLeft()
	{
		return swapped ? 0.0 : scaleX;
	}

	[SpecialName]
	public double GetTop()
	{
		return swapped ? scaleY : 0.0;
	}

	[SpecialName]
	public double GetRight()
	{
		return swapped ? scaleX : 0.0;
	}

	[SpecialName]
	public double GetBottom()
	{
		return swapped ? 0.0 : scaleY;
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
		return true;
	}

	[SpecialName]
	public bool IsRotated()
	{
		return !swapped && MathUtil.IsNearOne(scaleX) && MathUtil.IsNearOne(scaleY);
	}

	[SpecialName]
	public bool IsFlipped()
	{
		return MathUtil.IsNearMinimum(OffsetX) && MathUtil.IsNearMinimum(OffsetY) && IsRotated();
	}

	[SpecialName]
	public bool IsValid()
	{
		// Requires each scale to reach the threshold in magnitude and to have a finite reciprocal,
		// and both offsets to be finite; Convert and TryInvert divide by these scales.
		return System.Math.Abs(scaleX) >= 2.220446049250313E-16 && System.Math.Abs(scaleY) >= 2.220446049250313E-16 && MathUtil.IsFiniteValue(1.0 / scaleX) && MathUtil.IsFiniteValue(1.0 / scaleY) && MathUtil.IsFiniteValue(OffsetX) && MathUtil.IsFiniteValue(OffsetY);
	}

	public bool ScaleEquals(
		[In] ref AffineTransform2 other)
	{
		// With different swap flags the scales can only match when all four are near zero;
		// otherwise the comparison is exact, with no tolerance.
		if (swapped != other.swapped)
		{
			return MathUtil.IsNearZero(scaleX) && MathUtil.IsNearZero(scaleY) && MathUtil.IsNearZero(other.scaleX) && MathUtil.IsNearZero(other.scaleY);
		}

		return scaleX == other.scaleX && scaleY == other.scaleY;
	}

	public bool IsSameTransform(
		[In] ref AffineTransform2 other)
	{
		// Offsets are compared exactly, then the scales and swap flags are compared through
		// ScaleEquals.
		return OffsetX == other.OffsetX && OffsetY == other.OffsetY && ScaleEquals(
		ref other);
	}

	public void TransformPoint(double x, double y, out double resultX, out double resultY)
	{
		// Example, not swapped, with scaleX 2 and OffsetX 10: x 3 maps to 16. When swapped, the
		// same scale and offset apply to y instead.
		if (swapped)
		{
			resultX = y * scaleX + OffsetX;
			resultY = x * scaleY + OffsetY;
		}
		else
		{
			resultX = x * scaleX + OffsetX;
			resultY = y * scaleY + OffsetY;
		}

		return;
	}

	public void TransformPoint(
		Point2D point, out Point2D result)
	{
		if (swapped)
		{
			result.X = point.Y * scaleX + OffsetX;
			result.Y = point.X * scaleY + OffsetY;
		}
		else
		{
			result.X = point.X * scaleX + OffsetX;
			result.Y = point.Y * scaleY + OffsetY;
		}

		return;
	}

	public void TransformVector(
	double x, double y, out double resultX, out double resultY)
	{
		// Same as TransformPoint but without the offsets, so it maps differences between points
		// rather than positions.
		if (swapped)
		{
			resultX = y * scaleX;
			resultY = x * scaleY;
		}
		else
		{
			resultX = x * scaleX;
			resultY = y * scaleY;
		}

		return;
	}

	public RectangleD Multiply(
	RectangleD rect)
	{
		return TransformBounds(
		rect);
	}

	public RectangleD TransformBounds(
		RectangleD rect)
	{
		// The result starts at the offset with zero size. Each axis is then filled from the input
		// axis that feeds it, which is Y and Height for output X when swapped.
		RectangleD result = new RectangleD(OffsetX, OffsetY, 0.0, 0.0);
		if (swapped)
		{
			MathUtil.OffsetPoint(ref result.X, ref result.Width, rect.Y, rect.Height, scaleX);
			MathUtil.OffsetPoint(ref result.Y, ref result.Height, rect.X, rect.Width, scaleY);
		}
		else
		{
			MathUtil.OffsetPoint(ref result.X, ref result.Width, rect.X, rect.Width, scaleX);
			MathUtil.OffsetPoint(ref result.Y, ref result.Height, rect.Y, rect.Height, scaleY);
		}

		return result;
	}

	public void Convert(double x, double y, out double resultX, out double resultY)
	{
		// Inverse of TransformPoint: subtract the offset, then divide by the scale of the same
		// output axis. With scaleX 2 and OffsetX 10, x 16 returns 3. A zero scale gives infinity
		// or NaN rather than an exception.
		if (swapped)
		{
			resultX = (y - OffsetY) / scaleY;
			resultY = (x - OffsetX) / scaleX;
		}
		else
		{
			resultX = (x - OffsetX) / scaleX;
			resultY = (y - OffsetY) / scaleY;
		}

		return;
	}

	public void Convert(
		Point2D point, out Point2D result)
	{
		if (swapped)
		{
			result.X = (point.Y - OffsetY) / scaleY;
			result.Y = (point.X - OffsetX) / scaleX;
		}
		else
		{
			result.X = (point.X - OffsetX) / scaleX;
			result.Y = (point.Y - OffsetY) / scaleY;
		}

		return;
	}

	public RectangleD Invert(
	RectangleD rect)
	{
		return InverseTransformBounds(
		rect);
	}

	public RectangleD InverseTransformBounds(
		RectangleD rect)
	{
		RectangleD result;
		// Mirrors TransformBounds: each result axis starts at the negated offset of the output
		// axis that feeds it, and the matching source axis and scale are passed in.
		if (swapped)
		{
			result = new RectangleD(-OffsetY, -OffsetX, 0.0, 0.0);
			MathUtil.ScaleOffset(ref result.X, out result.Width, rect.Y, rect.Height, scaleY);
			MathUtil.ScaleOffset(ref result.Y, out result.Height, rect.X, rect.Width, scaleX);
		}
		else
		{
			result = new RectangleD(-OffsetX, -OffsetY, 0.0, 0.0);
			MathUtil.ScaleOffset(ref result.X, out result.Width, rect.X, rect.Width, scaleX);
			MathUtil.ScaleOffset(ref result.Y, out result.Height, rect.Y, rect.Height, scaleY);
		}

		return result;
	}

	public void Reset()
	{
		this.swapped = false;
		this.scaleX = 1.0;
		this.scaleY = 1.0;
		this.OffsetX = 0.0;
		this.OffsetY = 0.0;


		return;
	}

	public void ToMatrix(
		out AffineMatrix2 matrix)
	{
		// Starting from the default matrix leaves the unused pair, shear or scale, at zero, which
		// is the shape TryReadMatrix accepts back.
		matrix = default(AffineMatrix2);
		if (swapped)
		{
			matrix.ShearY = scaleY;
			matrix.ShearX = scaleX;
		}
		else
		{
			matrix.ScaleX = scaleX;
			matrix.ScaleY = scaleY;
		}

		matrix.OffsetX = OffsetX;
		matrix.OffsetY = OffsetY;
		return;
	}

	/// <summary>
	/// The inverse keeps the same swap flag. When swapped, the new X scale is 1/scaleY because
	/// output Y came from input x. Example, not swapped, with scaleX 2 and OffsetX 10: scaleX
	/// becomes 0.5 and OffsetX becomes -5.
	/// </summary>
	public bool TryInvert()
	{
		double newScaleX;
		double newScaleY;

		if (swapped)
		{
			newScaleX = 1.0 / scaleY;
			newScaleY = 1.0 / scaleX;
		}
		else
		{
			newScaleX = 1.0 / scaleX;
			newScaleY = 1.0 / scaleY;
		}

		// Nothing is written until both scales and both offsets are known to be finite, so a false
		// return leaves the transform unchanged.
		if (!MathUtil.IsFiniteValue(newScaleX) || !MathUtil.IsFiniteValue(newScaleY))
		{
			return false;
		}

		double newOffsetX;
		double newOffsetY;
		if (swapped)
		{
			newOffsetX = -OffsetY / scaleY;
			newOffsetY = -OffsetX / scaleX;
		}
		else
		{
			newOffsetX = -OffsetX / scaleX;
			newOffsetY = -OffsetY / scaleY;
		}

		if (!MathUtil.IsFiniteValue(newOffsetX) || !MathUtil.IsFiniteValue(newOffsetY))
		{
			return false;
		}

		this.scaleX = newScaleX;
		this.scaleY = newScaleY;
		this.OffsetX = newOffsetX;
		this.OffsetY = newOffsetY;

		return true;
	}

	public void SetOffset(
		double x, double y)
	{
		// The new offset is where the current transform sends (x, y). Writing straight into the
		// offset fields works because each output reads its old offset before that field is
		// overwritten.
		TransformPoint(x, y, out this.OffsetX, out this.OffsetY);
	}

	public void Translate(
		double x, double y)
	{
		// Adds to the output offset without scaling, unlike SetOffset, which maps the point first.
		this.OffsetX = this.OffsetX + x;
		this.OffsetY = this.OffsetY + y;
	}

	public void Scale(
		double x, double y)
	{
		// Scales the input coordinates before the mapping, so when swapped the factor for input y
		// goes to scaleX.
		if (swapped)
		{
			scaleX *= y;
			scaleY *= x;
		}
		else
		{
			scaleX *= x;
			scaleY *= y;
		}

		return;
	}

	public void ScaleWithOffset(
		double x, double y)
	{
		// Scales the output instead: multiplying both scale and offset multiplies the whole output
		// X by x, so the swap flag does not matter here.
		scaleX *= x;
		OffsetX *= x;
		scaleY *= y;
		OffsetY *= y;


		return;
	}

	public void InverseScale(
	double x, double y)
	{
		if (swapped)
		{
			scaleX /= y;
			scaleY /= x;
		}
		else
		{
			scaleX /= x;
			scaleY /= y;
		}
	}

	public void InverseScaleWithOffset(
		double x, double y)
	{
		// Divides the output the same way as ScaleWithOffset multiplies it; a zero argument yields
		// infinite or NaN fields.
		scaleX /= x;
		OffsetX /= x;
		scaleY /= y;
		OffsetY /= y;
	}

	public void Concatenate(
		[In] ref AffineTransform2 other)
	{
		// The result applies other first and then the previous transform. Other's offset is mapped
		// through this, the scales multiply along the path each coordinate takes, and the swap
		// flags XOR. The offset must be set first because SetOffset reads the old scales.
		SetOffset(other.OffsetX, other.OffsetY);
		if (swapped)
		{
			double otherScaleX = other.scaleX;
			scaleX *= other.scaleY;
			scaleY *= otherScaleX;
		}
		else
		{
			scaleX *= other.scaleX;
			scaleY *= other.scaleY;
		}

		swapped ^= other.swapped;
		return;
	}

	public void ConcatenateBefore(
		[In] ref AffineTransform2 other)
	{
		// Opposite order: this runs first and other after. This offset is mapped through other,
		// and when other swaps, this transform's scales exchange places before multiplying.
		other.TransformPoint(OffsetX, OffsetY, out OffsetX, out OffsetY);
		if (other.swapped)
		{
			// newScaleX is held in a local because scaleX is still needed to compute scaleY.
			double newScaleX = scaleY * other.scaleX;
			scaleY = scaleX * other.scaleY;
			scaleX = newScaleX;
		}
		else
		{
			scaleX *= other.scaleX;
			scaleY *= other.scaleY;
		}

		swapped ^= other.swapped;

		return;
	}

	internal static void ApplyToMatrix(
		ref AffineMatrix2 matrix, [In] ref AffineTransform2 transform)
	{
		// All four products are computed into locals before any is stored, because each one reads
		// the matrix's old scale or shear terms.
		matrix.SetTranslation(transform.OffsetX, transform.OffsetY);
		double newScaleX, newShearX, newShearY, newScaleY;
		if (transform.swapped)
		{
			newScaleX = matrix.ShearX * transform.scaleY;
			newShearX = matrix.ScaleX * transform.scaleX;
			newShearY = matrix.ScaleY * transform.scaleY;
			newScaleY = matrix.ShearY * transform.scaleX;
		}
		else
		{
			newScaleX = matrix.ScaleX * transform.scaleX;
			newShearX = matrix.ShearX * transform.scaleY;
			newShearY = matrix.ShearY * transform.scaleX;
			newScaleY = matrix.ScaleY * transform.scaleY;
		}

		matrix.ScaleY = newScaleY;
		matrix.ShearY = newShearY;
		matrix.ShearX = newShearX;
		matrix.ScaleX = newScaleX;

		return;
	}

	internal static void ApplyReverseToMatrix(
		ref AffineMatrix2 matrix, [In] ref AffineTransform2 transform)
	{
		// The matrix offset is passed through the transform first. The linear terms are then
		// multiplied by the transform's scales, and when swapped the scale and shear terms cross.
		transform.TransformPoint(matrix.OffsetX, matrix.OffsetY, out matrix.OffsetX, out matrix.OffsetY);
		double newScaleX, newShearY, newShearX, newScaleY;
		if (transform.swapped)
		{
			newScaleX = transform.scaleX * matrix.ShearY;
			newShearY = transform.scaleY * matrix.ScaleX;
			newShearX = transform.scaleX * matrix.ScaleY;
			newScaleY = transform.scaleY * matrix.ShearX;
		}
		else
		{
			newScaleX = transform.scaleX * matrix.ScaleX;
			newShearY = transform.scaleY * matrix.ShearY;
			newShearX = transform.scaleX * matrix.ShearX;
			newScaleY = transform.scaleY * matrix.ScaleY;
		}

		matrix.ScaleY = newScaleY;
		matrix.ShearX = newShearX;
		matrix.ShearY = newShearY;
		matrix.ScaleX = newScaleX;

		return;
	}
}

[StructLayout(LayoutKind.Auto)]
internal partial struct ObjectHandle
{
	public IntPtr Pointer;
	public uint Index;
	public uint Slot;

	public ObjectHandle(IntPtr matrixPtr,
		uint index, uint slot)
	{
		this.Pointer = matrixPtr;
		this.Index = index;
		this.Slot = slot;
	}
}
