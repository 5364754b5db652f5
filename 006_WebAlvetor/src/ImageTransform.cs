/*
 * Keeps two AffineTransforms in degrees: the primary gets each operation as given, and the
 * secondary, when enabled, gets the same operation with coordinates passed through
 * CoordinateTransform helpers and rotation and skew angles negated. The secondary can be switched
 * only while the primary is identity, so both start from the same state. Combine multiplies
 * another ImageTransform into this one, while TransformBounds and CollapsesArea map boxes through
 * the primary alone. Dispose releases both transforms and sets them to null.
 */
using System;
using System.Diagnostics;
using System.Drawing.Drawing2D;

internal sealed class ImageTransform : IDisposable, ICloneable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool secondaryEnabled;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AffineTransform primary = new AffineTransform();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AffineTransform secondary = new AffineTransform();

	public ImageTransform()
	{
		primary.Units = AffineTransform.AngleUnit.Degrees;
		secondary.Units = AffineTransform.AngleUnit.Degrees;
	}

	public void Dispose()
	{
		if (primary != null)
		{
			primary.Dispose();
			primary = null;
		}
		if (secondary != null)
		{
			secondary.Dispose();
			secondary = null;
		}
	}

	public object Clone()
	{
		// The secondary flag is set before the label because SetSecondaryEnabled throws unless the
		// new primary is still identity.
		ImageTransform obj = new ImageTransform();
		obj.SetSecondaryEnabled(IsSecondaryEnabled());
		obj.SetPrimaryLabel(GetPrimaryLabel());
		if (IsSecondaryEnabled())
		{
			obj.secondary.StringForm = secondary.StringForm;
		}
		return obj;
	}

	public override string ToString()
	{
		return primary.ToString();
	}

	public void Reset()
	{
		primary.Reset();
		if (IsSecondaryEnabled())
		{
			secondary.Reset();
		}
	}

	/// <summary>
	/// Calls Invert on the primary and, when enabled, on the secondary.
	/// </summary>
	public void Flush()
	{
		primary.Invert();
		if (IsSecondaryEnabled())
		{
			secondary.Invert();
		}
	}

	public void Translate(double x, double y)
	{
		primary.Translate(x, y);
		if (IsSecondaryEnabled())
		{
			// Only the secondary gets x and y through the CoordinateTransform helpers; the primary
			// uses them raw.
			secondary.Translate(CoordinateTransform.PassX(x), CoordinateTransform.NegateY(y));
		}
	}

	public void Rotate(double angle)
	{
		Rotate(angle, 0.0, 0.0);
	}

	public void Rotate(double angle, double x, double y)
	{
		primary.Rotate(angle, x, y);
		if (IsSecondaryEnabled())
		{
			secondary.Rotate(-angle, CoordinateTransform.TransformX(x), CoordinateTransform.TransformY(y));
		}
	}

	public void Scale(double scaleX, double scaleY)
	{
		Scale(scaleX, scaleY, 0.0, 0.0);
	}

	public void Scale(double scaleX, double scaleY, double x, double y)
	{
		primary.Magnify(scaleX, scaleY, x, y);
		if (IsSecondaryEnabled())
		{
			secondary.Magnify(CoordinateTransform.Identity(scaleX), CoordinateTransform.Identity(scaleY), CoordinateTransform.TransformX(x), CoordinateTransform.TransformY(y));
		}
	}

	public void Skew(double angleX, double angleY)
	{
		Skew(angleX, angleY, 0.0, 0.0);
	}

	public void Skew(double angleX, double angleY, double x, double y)
	{
		// Only the secondary gets the negated angles, as in Rotate, since its Y axis points the
		// other way.
		primary.Skew(angleX, angleY, x, y);
		if (IsSecondaryEnabled())
		{
			secondary.Skew(CoordinateTransform.Identity(-angleX), CoordinateTransform.Identity(-angleY), CoordinateTransform.TransformX(x), CoordinateTransform.TransformY(y));
		}
	}

	public string GetPrimaryLabel()
	{
		return primary.StringForm;
	}

	public void SetPrimaryLabel(string label)
	{
		primary.StringForm = label;
	}

	/// <summary>
	/// Values holds the four linear terms then the two offsets; each must lie within 0.0001 of 1,
	/// 0, 0, 1, 0, 0, so a scale of 1.00005 still counts as identity.
	/// </summary>
	public bool IsIdentity()
	{
		double[] values = primary.Values;
		if (values[0] > 0.9999 && values[0] < 1.0001 && values[1] > -0.0001 && values[1] < 0.0001 && values[2] > -0.0001 && values[2] < 0.0001 && values[3] > 0.9999 && values[3] < 1.0001 && values[4] > -0.0001 && values[4] < 0.0001)
		{
			if (values[5] > -0.0001)
			{
				return values[5] < 0.0001;
			}
			return false;
		}
		return false;
	}

	public Matrix GetMatrix()
	{
		return primary.Matrix;
	}

	/// <summary>
	/// Sets the primary only; the secondary is not changed.
	/// </summary>
	public void SetMatrix(Matrix matrix)
	{
		primary.Matrix = matrix;
	}

	/// <summary>
	/// Throws when this has a secondary and the other does not; when only the other has one, the
	/// other's secondary is ignored.
	/// </summary>
	internal void Combine(ImageTransform other)
	{
		Combine(primary, other.primary);
		if (IsSecondaryEnabled())
		{
			if (!other.IsSecondaryEnabled())
			{
				throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340557));
			}
			Combine(secondary, other.secondary);
		}
	}

	/// <summary>
	/// Replaces target with target times source, so source is applied first: target translate
	/// [1,0,0,1,10,0] with source scale [2,0,0,2,0,0] gives [2,0,0,2,10,0], mapping (1,0) to
	/// (12,0).
	/// </summary>
	private void Combine(AffineTransform target, AffineTransform source)
	{
		double[] values = target.Values;
		double[] other = source.Values;
		double[] array = new double[values.Length];
		array[0] = values[0] * other[0] + values[2] * other[1];
		array[1] = values[1] * other[0] + values[3] * other[1];
		array[2] = values[0] * other[2] + values[2] * other[3];
		array[3] = values[1] * other[2] + values[3] * other[3];
		array[4] = other[4] * values[0] + other[5] * values[2] + values[4];
		array[5] = other[4] * values[1] + other[5] * values[3] + values[5];
		target.Values = array;
	}

	/// <summary>
	/// Both boxes go through their string form into XRect2 objects; the source is passed as left,
	/// bottom, right, top and the result is parsed back into destination.
	/// </summary>
	internal void TransformBounds(BoundingBox source, BoundingBox destination)
	{
		XRect2 from = new XRect2(source.GetString());
		XRect2 to = new XRect2(destination.GetString());
		primary.TransformRectTo(from.Left, from.Bottom, from.Right, from.Top, to);
		destination.Parse(to.Text);
		from.Dispose();
		to.Dispose();
	}

	/// <summary>
	/// An identity transform is reported as false without mapping anything; otherwise a box built
	/// from 100 and 100 is mapped and true means its width or height is exactly zero, as with a
	/// scale of 0 on either axis.
	/// </summary>
	internal bool CollapsesArea()
	{
		if (!IsIdentity())
		{
			BoundingBox unit = new BoundingBox(100.0, 100.0);
			BoundingBox result = new BoundingBox();
			TransformBounds(unit, result);
			if (!(result.GetLeft() == result.GetRight()))
			{
				return result.GetTop() == result.GetBottom();
			}
			return true;
		}
		return false;
	}

	internal string GetSecondaryLabel()
	{
		return secondary.StringForm;
	}

	internal bool IsSecondaryEnabled()
	{
		return secondaryEnabled;
	}

	/// <summary>
	/// The identity check applies to disabling as well as enabling.
	/// </summary>
	internal void SetSecondaryEnabled(bool enabled)
	{
		if (!IsIdentity())
		{
			throw WebAlvetor.ImageGlue6.IGException.Create(ManifestStrings.ResolveString(-42340588));
		}
		secondaryEnabled = enabled;
	}
}
