/*
 * Wraps a native 2D affine transform handle holding six elements a through f, where the point
 * methods map x' = a*x + c*y + e and y' = b*x + d*y + f. Each public constructor creates a handle
 * and fills it from elements, an array, a parsed string, a System.Drawing matrix or a pair of
 * rectangles. Most later calls read the six elements back from the handle, do the arithmetic in
 * managed code, and, where the transform changes, write the result back. Composition through
 * Append and Prepend, point and rectangle mapping, and the tolerance comparisons all follow that
 * read-compute-write pattern. Instances built by the internal constructor borrow a handle from an
 * owner and leave its release to that owner.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

#pragma warning disable 0419 // ambiguous reference in cref attribute
#pragma warning disable 1570 // XML comment has badly formed XML
#pragma warning disable 1574 // XML comment has cref attribute that could not be resolved
#pragma warning disable 1591 // missing XML comment for publicly visible type or member
#pragma warning restore 1591

/// <summary>Provides affine transformation services.</summary>
[Category("Component")]
sealed partial class AffineTransform : IDisposable, IEquatable<AffineTransform>, IComparable<AffineTransform>
{
	/// <summary>The units in which rotation angles are given.</summary>
	public enum AngleUnit
	{
		/// <summary>
		/// Degrees is the zero value, so a new instance uses degree angles until Units is changed.
		/// </summary>
		Degrees = 0,
		Radians = 1
	}

	/// <summary>Wraps an existing native transform.</summary>
	internal AffineTransform(NativeHandle handle, object owner)
	{
		// Shares a handle already held elsewhere; keeping the owner reference stops Dispose from
		// committing a handle this instance does not own.
		this._nativeXTransform = handle;
		this._ownerMemory = owner;
	}
	/// <summary>Instantiates a new instance and initializes with the specified affine
	/// matrix.</summary>
	/// <param name="a">The element that scales x into x.</param>
	/// <param name="b">The element that maps x into y.</param>
	/// <param name="c">The element that maps y into x.</param>
	/// <param name="d">The element that scales y into y.</param>
	/// <param name="e">The x translation.</param>
	/// <param name="f">The y translation.</param>
	[Category("Settings")]
	[Description("XTransform constructor.")]
	public AffineTransform(double a, double b, double c, double d, double e, double f)
	{
		this._nativeXTransform = NativeHandle.Create();
		// When this check reports true on the freshly created handle, construction throws instead
		// of leaving an instance without a usable native transform.
		if (this._nativeXTransform.IsSatisfied())
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42398602));
		}
		this._ownerMemory = null;
		this._nativeXTransform.SetTransform(a, b, c, d, e, f);
		// Keeps the instance reachable until the native call returns, so the finalizer cannot
		// release the handle while SetTransform is still using it; the other methods end with the
		// same call for the same reason.
		GC.KeepAlive(this);
	}
	/// <summary>Instantiates a new instance and initializes with the specified affine
	/// matrix.</summary>
	[Category("Settings")]
	[Description("XTransform constructor.")]
	public AffineTransform(double[] values)
	{
		// values must hold at least six entries: indices 0 to 5 become a to f, extra entries are
		// ignored, and a shorter array throws IndexOutOfRangeException.
		this._nativeXTransform = NativeHandle.Create();
		if (this._nativeXTransform.IsSatisfied())
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42398602));
		}
		this._ownerMemory = null;
		this._nativeXTransform.SetTransform(
			values[0],
			values[1],
			values[2],
			values[3],
			values[4],
			values[5]);
		GC.KeepAlive(this);
	}
	/// <summary>Instantiates a new instance and initializes with the specified transform
	/// string.</summary>
	/// <param name="transformString">The string to parse to initialize the transform.
	/// </param>
	[Category("Settings")]
	[Description("XTransform constructor.")]
	public AffineTransform(string transformString)
	{
		this._nativeXTransform = NativeHandle.Create();
		if (this._nativeXTransform.IsSatisfied())
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42398602));
		}
		this._ownerMemory = null;
		// Setting StringForm hands the text to the native handle for parsing, so the accepted
		// format is whatever SetText accepts.
		this.StringForm = transformString;
	}
	/// <summary>Instantiates a new instance and initializes with the provided System.
	/// Drawing matrix.</summary>
	/// <param name="matrix">The System.Drawing matrix to convert to an XTransform.
	/// </param>
	[Category("Settings")]
	[Description("XTransform constructor.")]
	public AffineTransform(Matrix matrix)
	{
		this._nativeXTransform = NativeHandle.Create();
		if (this._nativeXTransform.IsSatisfied())
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42398602));
		}
		this._ownerMemory = null;
		// The Matrix setter copies the matrix's six float Elements into the handle.
		this.Matrix = matrix;
	}
	/// <summary>Instantiates a new instance and initializes with a transform that maps
	/// the source rectangle onto the destination rectangle.</summary>
	/// <param name="source">Source rectangle.</param>
	/// <param name="destination">Destination rectangle.</param>
	[Category("Settings")]
	[Description("XTransform constructor.")]
	public AffineTransform(XRect2 source, XRect2 destination)
	{
		// Scale is the ratio of sizes on each axis, and the shift lines up the left and bottom
		// edges; for a source with left 0 and width 10 and a destination with left 5 and width 20,
		// scaleX is 2 and shiftX is 5 - 0 * 2 = 5. A zero source width or height makes the double
		// division give infinity or NaN.
		double scaleX = destination.Width / source.Width;
		double scaleY = destination.Height / source.Height;
		double shiftX = destination.Left - source.Left * scaleX;
		double shiftY = destination.Bottom - source.Bottom * scaleY;
		this._nativeXTransform = NativeHandle.Create();
		if (this._nativeXTransform.IsSatisfied())
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42398602));
		}
		this._ownerMemory = null;
		// b and c are zero, so the result has no rotation or skew.
		this._nativeXTransform.SetTransform(scaleX, 0, 0, scaleY, shiftX, shiftY);
		GC.KeepAlive(this);
	}
	/// <summary>Instantiates a new instance and initializes with an identity transform.
	/// </summary>
	[Category("Settings")]
	[Description("XTransform constructor.")]
	public AffineTransform()
	{
		this._nativeXTransform = NativeHandle.Create();
		if (this._nativeXTransform.IsSatisfied())
		{
			throw IGException.Create(ManifestStrings.ResolveString(-42398602));
		}
		this._ownerMemory = null;
	}
	/// <summary>The destructor.</summary>
	[Category("Settings")]
	[Description("XTransform destructor.")]
	~AffineTransform()
	{
		// Called with false from the finalizer; the body does the same work on both paths.
		this.Dispose(false);
	}
	/// <summary>
	/// Dispose commits this handle only while the handle check is false, and then resets the field
	/// to default.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativeHandle _nativeXTransform;
	/// <summary>
	/// Non-null when the handle came through the internal constructor; Dispose then clears the
	/// reference and leaves the handle to the owner.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object _ownerMemory;
	/// <summary>
	/// Of the methods shown, only Rotate reads this value, through Units, to choose the degree or
	/// radian call.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AngleUnit _angleType;

	[Category("Settings")]
	[Description("Dispose of the XTransform.")]
	public void Dispose()
	{
		this.Dispose(true);
		// SuppressFinalize follows the explicit Dispose so the finalizer does not run the same
		// release a second time.
		GC.SuppressFinalize(this);
	}
	[Category("Settings")]
	protected void Dispose(bool disposing)
	{
		if (!this._nativeXTransform.IsSatisfied())
		{
			if (null == this._ownerMemory)
			{
				// Only handles that this instance created are committed; a borrowed handle is left
				// to its owner.
				this._nativeXTransform.Commit();
			}
			// Clearing the field drops this instance's link to the native handle.
			this._nativeXTransform = default(NativeHandle);
		}
		this._ownerMemory = null;
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	[Description("A string representation of the transform.")]
	public override string ToString()
	{
		return this.StringForm;
	}
	
	[Category("Settings")]
	[Description("A string representation of the transform.")]
	public string StringForm
	{
		get
		{
			return this.GetStringForm();
		}
		set
		{
			this._nativeXTransform.SetText(value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>The x translation.</summary>
	[Category("Settings")]
	[Description("The x translation.")]
	public double TranslateX { get; }
	
	/// <summary>The y translation.</summary>
	[Category("Settings")]
	[Description("The y translation.")]
	public double TranslateY { get; }

	[Category("Settings")]
	public void Reset()
	{
		this._nativeXTransform.Reset();
		GC.KeepAlive(this);
	}
	
	[Category("Settings")]
	public void Invert()
	{
		this._nativeXTransform.Invert();
		GC.KeepAlive(this);
	}
	
	[Category("Settings")]
	public void Translate(double x, double y)
	{
		this._nativeXTransform.Translate(x, y);
		GC.KeepAlive(this);
	}
	
	[Category("Settings")]
	public void Rotate(double angle, double x, double y)
	{
		// Units decides whether the angle goes to the radian or the degree native call; x and y
		// are passed unchanged to either call.
		if (AngleUnit.Radians == this.Units)
		{
			this._nativeXTransform.RotateRadians(angle, x, y);
		}
		else
		{
			this._nativeXTransform.Rotate(angle, x, y);
		}
		GC.KeepAlive(this);
	}
	
	[Category("Settings")]
	public void Magnify(double scaleX, double scaleY, double x, double y)
	{
		this._nativeXTransform.Magnify(scaleX, scaleY, x, y);
		GC.KeepAlive(this);
	}
	
	[Category("Settings")]
	public void Skew(double angleX, double angleY, double x, double y)
	{
		this._nativeXTransform.Skew(angleX, angleY, x, y);
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public void SetElements(
		double a,
		double b,
		double c,
		double d,
		double e,
		double f)
	{
		this._nativeXTransform.SetTransform(
			a,
			b,
			c,
			d,
			e,
			f);
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public void Assign(AffineTransform that)
	{
		// GetTransform overwrites these identity defaults, and the numbers are then copied into
		// this handle, so later changes to that do not alter this one.
		double aa = 1D;
		double ab = 0D;
		double ac = 0D;
		double ad = 1D;
		double ae = 0D;
		double af = 0D;
		that._nativeXTransform.GetTransform(
			ref aa,
			ref ab,
			ref ac,
			ref ad,
			ref ae,
			ref af);
		GC.KeepAlive(that);
		this._nativeXTransform.SetTransform(
			aa,
			ab,
			ac,
			ad,
			ae,
			af);
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	public void AppendTransform(AffineTransform that)
	{
		// The new transform maps a point through that first and then through the previous contents
		// of this.
		this.Append(that);
	}
	
	[Category("Settings")]
	public void PrependTransform(AffineTransform that)
	{
		// The new transform maps a point through the previous contents of this first and then
		// through that.
		this.Prepend(that);
	}
	
	/// <summary>
	/// Elements are compared one by one with a strict less-than, so a tolerance of 0 never matches;
	/// with tolerance 0.001, elements 1.0 and 1.0005 match but 1.0 and 1.001 do not. A null that
	/// throws NullReferenceException when its handle is read.
	/// </summary>
	[Category("Settings")]
	public bool Equals(AffineTransform that, double tolerance)
	{
		double aa = 1D;
		double ab = 0D;
		double ac = 0D;
		double ad = 1D;
		double ae = 0D;
		double af = 0D;
		that._nativeXTransform.GetTransform(
			ref aa,
			ref ab,
			ref ac,
			ref ad,
			ref ae,
			ref af);
		GC.KeepAlive(that);
		return this.Equals(
			tolerance,
			aa,
			ab,
			ac,
			ad,
			ae,
			af);
	}
	private bool Equals(
		double tolerance,
		double a,
		double b,
		double c,
		double d,
		double e,
		double f)
	{
		// Reads this transform's six elements and requires every one to lie within tolerance of
		// the matching argument; IsIdentity reuses this overload with the identity elements.
		double aa = 1D;
		double ab = 0D;
		double ac = 0D;
		double ad = 1D;
		double ae = 0D;
		double af = 0D;
		this._nativeXTransform.GetTransform(
			ref aa,
			ref ab,
			ref ac,
			ref ad,
			ref ae,
			ref af);
		GC.KeepAlive(this);
		return (
			(Math.Abs(a - aa) < tolerance) &&
			(Math.Abs(b - ab) < tolerance) &&
			(Math.Abs(c - ac) < tolerance) &&
			(Math.Abs(d - ad) < tolerance) &&
			(Math.Abs(e - ae) < tolerance) &&
			(Math.Abs(f - af) < tolerance));
	}

	/// <summary>
	/// Maps each point in place and returns the same array, so a caller holding the input sees it
	/// changed. Results pass through Math.Round with its default to-even midpoint rule before the
	/// int cast: with a = 1.5 and the other elements at identity, x = 1 gives 1.5, which rounds to
	/// 2, and x = 3 gives 4.5, which rounds to 4.
	/// </summary>
	[Category("Settings")]
	public Point[] TransformPoints(Point[] points)
	{
		double a = 1D;
		double b = 0D;
		double c = 0D;
		double d = 1D;
		double e = 0D;
		double f = 0D;
		this._nativeXTransform.GetTransform(
			ref a,
			ref b,
			ref c,
			ref d,
			ref e,
			ref f);
		GC.KeepAlive(this);
		int length = points.Length;
		for (int i = 0; i < length; ++i)
		{
			int x = points[i].X;
			int y = points[i].Y;
			points[i].X = (int)Math.Round(((a * x) + (c * y)) + e);
			points[i].Y = (int)Math.Round(((b * x) + (d * y)) + f);
		}
		return points;
	}
	
	[Category("Settings")]
	public PointF[] TransformPoints(PointF[] points)
	{
		double a = 1D;
		double b = 0D;
		double c = 0D;
		double d = 1D;
		double e = 0D;
		double f = 0D;
		this._nativeXTransform.GetTransform(
			ref a,
			ref b,
			ref c,
			ref d,
			ref e,
			ref f);
		GC.KeepAlive(this);
		int length = points.Length;
		for (int i = 0; i < length; ++i)
		{
			float x = points[i].X;
			float y = points[i].Y;
			// Arithmetic runs in double and is cast back to float, with no rounding to whole
			// numbers.
			points[i].X = (float)((a * x) + (c * y) + e);
			points[i].Y = (float)((b * x) + (d * y) + f);
		}
		return points;
	}

	[Category("Settings")]
	public PointD2[] TransformPoints(PointD2[] points)
	{
		double a = 1D;
		double b = 0D;
		double c = 0D;
		double d = 1D;
		double e = 0D;
		double f = 0D;
		this._nativeXTransform.GetTransform(
			ref a,
			ref b,
			ref c,
			ref d,
			ref e,
			ref f);
		GC.KeepAlive(this);
        int length = points.Length;
		for (int i = 0; i < length; ++i)
		{
			// Both new coordinates come from the saved x and y, so writing X first does not feed
			// the new X into the Y formula.
			double x = points[i].X;
			double y = points[i].Y;
			points[i].X = (a * x) + (c * y) + e;
			points[i].Y = (b * x) + (d * y) + f;
		}
		return points;
    }

	[Category("Settings")]
	public Point TransformPoint(Point point)
	{
		// The point is copied into a one-element array, mapped there and read back, because Point
		// is a value type.
		Point[] points = new Point[]{point};
		this.TransformPoints(points);
		return points[0];
	}
	
	[Category("Settings")]
	public PointF TransformPoint(PointF point)
	{
		PointF[] points = new PointF[]{point};
		this.TransformPoints(points);
		return points[0];
	}

	[Category("Settings")]
	public PointD2 TransformPoint(PointD2 point)
	{
		this.TransformPoints(new PointD2[]{point});
		return point;
	}

	[Category("Settings")]
	public void TransformVector(ref double x, ref double y)
	{
		double a = 1D;
		double b = 0D;
		double c = 0D;
		double d = 1D;
		double e = 0D;
		double f = 0D;
		this._nativeXTransform.GetTransform(
			ref a,
			ref b,
			ref c,
			ref d,
			ref e,
			ref f);
		GC.KeepAlive(this);
		// e serves as a temporary for the new x because y is overwritten next and the new x needs
		// the old y. Translation e and f are included, so this maps a position.
		e = (((a * x) + (c * y)) + e);
		y = (((b * x) + (d * y)) + f);
		x = e;
	}

	public bool IsIdentity()
	{
		return this.Equals(
			RuntimeSettings.GetScale(),
			1D,
			0D,
			0D,
			1D,
			0D,
			0D);
	}
	
	public bool HasSkew()
	{
		// The tolerance comes from RuntimeSettings.GetScale; the result is true when either of the
		// two values returned by GetElement reaches it in absolute value.
		double tolerance = RuntimeSettings.GetScale();
		double second = 0D;
		double first = this._nativeXTransform.GetElement(2, 0, 2, 1, ref second);
		GC.KeepAlive(this);
		return ((Math.Abs(first) >= tolerance) ||
			    (Math.Abs(second) >= tolerance));
	}
	
	/// <summary>
	/// Applies only the linear part a through d, leaving out e and f, and returns the length of the
	/// result; with a = d = 2 and b = c = 0, the vector (3, 4) becomes (6, 8) and the length is 10.
	/// </summary>
	internal double MeasureVector(double x, double y)
	{
		double a = 1D;
		double b = 0D;
		double c = 0D;
		double d = 1D;
		double e = 0D;
		double f = 0D;
		this._nativeXTransform.GetTransform(
			ref a,
			ref b,
			ref c,
			ref d,
			ref e,
			ref f);
		GC.KeepAlive(this);
		e = (a * x) + (c * y);
		f = (b * x) + (d * y);
		return Math.Sqrt((e * e) + (f * f));
	}
	
	internal void TransformCoordinates(
		double x,
		double y,
		out double x0,
		out double y0)
	{
		double a = 1D;
		double b = 0D;
		double c = 0D;
		double d = 1D;
		double e = 0D;
		double f = 0D;
		this._nativeXTransform.GetTransform(
			ref a,
			ref b,
			ref c,
			ref d,
			ref e,
			ref f);
		GC.KeepAlive(this);
		// Full mapping including translation, written to the out parameters without changing x and
		// y.
		x0 = (a * x) + (c * y) + e;
		y0 = (b * x) + (d * y) + f;
	}
	
	internal PointD GetMatrixNorm()
	{
		PointD result = default(PointD);
		// GetElement returns one value and writes the other through the ref argument, which lands
		// directly in result.Y.
		result.X = this._nativeXTransform.GetElement(2, 0, 2, 1, ref result.Y);
		GC.KeepAlive(this);
		return result;
	}
	
	internal void GetTransformedBounds(
		double left,
		double top,
		double right,
		double bottom,
		out double x,
		out double y,
		out double x0,
		out double y0)
	{
		// Each of a*x, b*x, c*y and d*y is linear in its coordinate, so its smallest and largest
		// values over the range come from the two edges; each pair is sorted, the minima are
		// summed for the first corner and the maxima for the second. With a = -1, the other linear
		// elements at identity, left 0 and right 10, temp1 and temp3 start as 0 and -10 and are
		// swapped, so x runs from -10 + e to 0 + e.
		double temp1, temp2, temp3, temp4, temp5, temp6, temp7, temp8;
		double a = 1D;
		double b = 0D;
		double c = 0D;
		double d = 1D;
		double e = 0D;
		double f = 0D;
		this._nativeXTransform.GetTransform(
			ref a,
			ref b,
			ref c,
			ref d,
			ref e,
			ref f);
		GC.KeepAlive(this);
		temp1 = (a * left);
		temp2 = (b * left);
		temp3 = (a * right);
		temp4 = (b * right);
		if (temp3 < temp1)
		{
			double temp = temp1;
			temp1 = temp3;
			temp3 = temp;
		}
		if (temp4 < temp2)
		{
			double temp = temp2;
			temp2 = temp4;
			temp4 = temp;
		}
		temp5 = (c * top);
		temp6 = (d * top);
		temp7 = (c * bottom);
		temp8 = (d * bottom);
		if (temp7 < temp5)
		{
			double temp = temp5;
			temp5 = temp7;
			temp7 = temp;
		}
		if (temp8 < temp6)
		{
			double temp = temp6;
			temp6 = temp8;
			temp8 = temp;
		}
		x = (temp1 + temp5 + e);
		y = (temp2 + temp6 + f);
		x0 = (temp3 + temp7 + e);
		y0 = (temp4 + temp8 + f);
	}
	
	internal void TransformRectTo(
		double left,
		double top,
		double right,
		double bottom,
		XRect2 bounds)
	{
		// The edge parameters are reused as out targets for the mapped bounds, which SetEdges then
		// stores into bounds.
		this.GetTransformedBounds(
			left,
			top,
			right,
			bottom,
			out left,
			out top,
			out right,
			out bottom);
		bounds.SetEdges(left, top, right, bottom);
	}

	internal void TransformRect(XRect2 bounds, XRect2 result)
	{
		// When either rectangle is null, the method returns and changes nothing.
		if (null == bounds || null == result) return;

		this.TransformRectTo(
			bounds.Left,
			bounds.Bottom,
			bounds.Right,
			bounds.Top,
			result);
	}
	
	internal void Append(AffineTransform that)
	{
		// Reads the six elements of that and passes them to the element overload.
		double a = 1D;
		double b = 0D;
		double c = 0D;
		double d = 1D;
		double e = 0D;
		double f = 0D;
		that._nativeXTransform.GetTransform(
			ref a,
			ref b,
			ref c,
			ref d,
			ref e,
			ref f);
		GC.KeepAlive(that);
		this.Append(
			a,
			b,
			c,
			d,
			e,
			f);
	}
	
	internal void Append(
		double a,
		double b,
		double c,
		double d,
		double e,
		double f)
	{
		// The new elements are the product of the current matrix and the given one, so a point
		// goes through the given elements first and the previous contents second: new x =
		// alpha*(a*x + c*y + e) + gamma*(b*x + d*y + f) + epsilon. With this a translation epsilon
		// = 5 and a given scale a = 2, x = 1 becomes 2 and then 7.
		double alpha = 1D;
		double beta = 0D;
		double gamma = 0D;
		double delta = 1D;
		double epsilon = 0D;
		double zeta = 0D;
		this._nativeXTransform.GetTransform(
			ref alpha,
			ref beta,
			ref gamma,
			ref delta,
			ref epsilon,
			ref zeta);
		this._nativeXTransform
			.SetTransform(
				((alpha * a) + (gamma * b)),
				((beta * a) + (delta * b)),
				((alpha * c) + (gamma * d)),
				((beta * c) + (delta * d)),
				((e * alpha) + (f * gamma) + epsilon),
				((e * beta) + (f * delta) + zeta));
		GC.KeepAlive(this);
	}
	
	internal void Prepend(AffineTransform that)
	{
		double a = 1D;
		double c = 0D;
		double e = 0D;
		double b = 1D;
		double d = 0D;
		double f = 0D;
		// The locals are filled and passed on in the same positions, so the six elements reach the
		// overload in their stored order.
		that._nativeXTransform.GetTransform(
			ref a,
			ref c,
			ref e,
			ref b,
			ref d,
			ref f);
		GC.KeepAlive(that);
		this.Prepend(
			a,
			c,
			e,
			b,
			d,
			f);
	}
	
	internal void Prepend(
		double a,
		double b,
		double c,
		double d,
		double e,
		double f)
	{
		// The order is the reverse of Append: the previous contents map a point first and the
		// given elements second, so the new e is epsilon*a + zeta*c + e. With this a translation
		// epsilon = 5 and a given scale a = 2, x = 1 becomes 6 and then 12.
		double alpha = 1D;
		double beta = 0D;
		double gamma = 0D;
		double delta = 1D;
		double epsilon = 0D;
		double zeta = 0D;
		this._nativeXTransform.GetTransform(
			ref alpha,
			ref beta,
			ref gamma,
			ref delta,
			ref epsilon,
			ref zeta);
		this._nativeXTransform
			.SetTransform(
				((alpha * a) + (beta * c)),
				((alpha * b) + (beta * d)),
				((gamma * a) + (delta * c)),
				((gamma * b) + (delta * d)),
				((epsilon * a) + (zeta * c) + e),
				((epsilon * b) + (zeta * d) + f));
		GC.KeepAlive(this);
	}

	[Category("Settings")]
	[Description("The transform as an array of floating-point values.")]
	public double[] Values
	{
		get
		{
			// Returns a new array in a-through-f order, so changing it does not change the
			// transform.
			double[] values = new double[6];
			this._nativeXTransform.GetTransform(
				ref values[0],
				ref values[1],
				ref values[2],
				ref values[3],
				ref values[4],
				ref values[5]);
			GC.KeepAlive(this);
			return values;
		}
		set
		{
			this._nativeXTransform.SetTransform(
				0==value.Length ? 0: value[0],
				1>=value.Length ? 0: value[1],
				2>=value.Length ? 0: value[2],
				3>=value.Length ? 0: value[3],
				4>=value.Length ? 0: value[4],
				5>=value.Length ? 0: value[5]);
			GC.KeepAlive(this);
		}
	}
	
	[Category("Settings")]
	[Description("The transform as a System.Drawing Matrix.")]
	public Matrix Matrix
	{
		get
		{
			// Elements are narrowed to float for System.Drawing, so precision beyond float is
			// lost, and each read builds a new Matrix.
			double a = 0D;
			double b = 0D;
			double c = 0D;
			double d = 0D;
			double e = 0D;
			double f = 0D;
			this._nativeXTransform.GetTransform(ref a, ref b, ref c, ref d, ref e, ref f);
			GC.KeepAlive(this);
			return new Matrix((float)a, (float)b, (float)c, (float)d, (float)e, (float)f);
		}
		set
		{
			// Elements gives m11, m12, m21, m22, dx, dy, which line up with a through f.
			float[] values = value.Elements;
			this._nativeXTransform.SetTransform(values[0], values[1], values[2], values[3], values[4], values[5]);
			GC.KeepAlive(this);
		}
	}

	public static implicit operator AffineTransform(Matrix matrix)
	{
		// Starts from the parameterless constructor's identity transform and then copies the
		// matrix elements in.
		return new AffineTransform{Matrix=matrix};
	}

	[Category("Settings")]
	[Description("The angle units, degrees or radians.")]
	public AngleUnit Units
	{
		get { return this._angleType; }
		set { this._angleType = value; }
	}

	[Category("Settings")]
	[Description("Test whether the two transforms are the same.")]
	public bool Equals(AffineTransform that)
	{
		// Equality is decided by the native IsEqualTo rather than by a tolerance; a null argument
		// gives false.
		bool result = ((null != that) && this._nativeXTransform.IsEqualTo(that._nativeXTransform));
		GC.KeepAlive(this);
		GC.KeepAlive(that);
		return result;
	}
	
	[Category("Settings")]
	[Description("Test whether the two transforms are the same.")]
	public override bool Equals(object o)
	{
		// Any object that is not an AffineTransform becomes null through as, so it compares
		// unequal.
		return this.Equals(o as AffineTransform);
	}

	public int CompareTo(AffineTransform that)
	{
		// A null argument sorts after this instance; otherwise the order comes from the native
		// Compare.
		int result = (null == that)
			? 1
			: this._nativeXTransform.Compare(that._nativeXTransform);
		GC.KeepAlive(this);
		GC.KeepAlive(that);
		return result;
	}
}
