/*
 * Wraps a native point handle in a disposable managed object with settable X and Y coordinates, a
 * text form and a System.Drawing Point view. Points made by the public constructors allocate their
 * own handle and throw if allocation fails. Points made with an owner object leave freeing the
 * handle to that owner. When bounds are set, Location mirrors the vertical axis against
 * bounds.amzp. Static helpers copy points to and from flat X,Y double arrays.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Represents a 2D X/Y point in space.
/// </summary>
[Category("Component")]
internal sealed class PagePoint: IDisposable, IEquatable<PagePoint>, IComparable<PagePoint>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NativePoint nativePoint;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object owner;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Rectangle2 bounds;
	/// <summary>
	/// Adopts an existing handle without checking it. A non-null doc means disposing this point
	/// will not free the handle.
	/// </summary>
	internal PagePoint(NativePoint val, Rectangle2 box, object doc) { nativePoint = val; owner = doc; bounds = box; }

	/// <summary>
	/// XPoint constructor.
	/// </summary>
	[Category("Settings")]
	[Description("XPoint constructor.")]
	public PagePoint()
	{
		nativePoint = NativePoint.agbh();
		if (nativePoint.__na25910a241a999fe74b2ba2b()) { throw IGException.Create(StringTable.adwg(1990436547)); }
		owner = null;
		bounds = null;
	}

	/// <summary>
	/// XPoint constructor.
	/// </summary>
	[Category("Settings")]
	[Description("XPoint constructor.")]
	public PagePoint(string val)
	{
		nativePoint = NativePoint.agbh();
		if (nativePoint.__na25910a241a999fe74b2ba2b()) { throw IGException.Create(StringTable.adwg(1990436547)); }
		owner = null;
		bounds = null;
		nativePoint.agbn(val);
		// GC.KeepAlive stops the finalizer from freeing nativePoint while the native call is still
		// using it.
		GC.KeepAlive(this);
	}

	/// <summary>
	/// XPoint constructor.
	/// </summary>
	[Category("Settings")]
	[Description("XPoint constructor.")]
	public PagePoint(double horz, double vert)
	{
		nativePoint = NativePoint.agbh();
		if (nativePoint.__na25910a241a999fe74b2ba2b()) { throw IGException.Create(StringTable.adwg(1990436547)); }
		owner = null;
		bounds = null;
		nativePoint.agbp(horz);
		nativePoint.agbr(vert);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// XPoint destructor.
	/// </summary>
	[Category("Settings")]
	[Description("XPoint destructor.")]
	~PagePoint()
	{
		// The disposing flag is not read by ReleaseNative, so finalization releases exactly as
		// Dispose does.
		ReleaseNative(false);
	}

	/// <summary>
	/// Dispose of the XPoint.
	/// </summary>
	[Category("Settings")]
	[Description("Dispose of the XPoint.")]
	public void Dispose()
	{
		ReleaseNative(true);
		GC.SuppressFinalize(this);
	}

	[Category("Settings")]
	protected void ReleaseNative(bool disposing)
	{
		// Frees the handle only when no owner is set. In either case the handle is reset to
		// default and the owner reference is cleared.
		if (!nativePoint.__na25910a241a999fe74b2ba2b())
		{
			if (owner == null) { nativePoint.__n6029f74b2bef518f5fc5f6ec(); }
			nativePoint = default(NativePoint);
		}
		owner = null;
		GC.KeepAlive(this);
	}

	internal void SetNativePoint(PointSpec coord, bool p, Rectangle2 box, bool split)
	{
		// Passes the coordinate as text together with the box's vlr.qlb() value. The box is kept
		// alive until the native call returns.
		nativePoint.agbs(coord.ToString(), p, box.vlr.qlb(), split);
		GC.KeepAlive(box);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// A string representation of the point.
	/// </summary>
	[Category("Settings")]
	[Description("A string representation of the point.")]
	public override string ToString()
	{
		return this.Text;
	}

	/// <summary>
	/// A string representation of the point.
	/// </summary>
	[Category("Settings")]
	[Description("A string representation of the point.")]
	public string Text
	{
		set { nativePoint.agbn(value); GC.KeepAlive(this); }
	}

	/// <summary>
	/// The horizontal offset of the point from the bottom left.
	/// </summary>
	[Category("Settings")]
	[Description("The horizontal offset of the point from the bottom left.")]
	public double X
	{
		set { nativePoint.agbp(value); GC.KeepAlive(this); }
	}

	/// <summary>
	/// The vertical offset of the point from the bottom left.
	/// </summary>
	[Category("Settings")]
	[Description("The vertical offset of the point from the bottom left.")]
	public double Y
	{
		set { nativePoint.agbr(value); GC.KeepAlive(this); }
	}

	/// <summary>
	/// The point as a System.Drawing Point.
	/// </summary>
	[Category("Settings")]
	[Description("The point as a System.Drawing Point.")]
	public Point Location
	{
		// Convert.ToInt32 rounds halves to even. For example, with bounds.amzp 792 and Y 100.5, y
		// is 691.5 and becomes 692.
		get { double y = bounds != null ? bounds.amzp - Y : Y; return new Point(Convert.ToInt32(X), Convert.ToInt32(y)); }
		// The setter applies the same mirror, so an integer point set through Location reads back
		// unchanged.
		set { X = value.X; Y = bounds != null ? bounds.amzp - value.Y : value.Y; }
	}

	/// <summary>
	/// Each conversion allocates a new native handle with no bounds, so Y is taken unmirrored. The
	/// caller must dispose the result.
	/// </summary>
	public static implicit operator PagePoint(Point p)
	{
		PagePoint v = new PagePoint();
		v.Location = p;
		return v;
	}

	[Category("Settings")]
	public void CopyFrom(PagePoint val)
	{
		// Copies native state from val's handle into this one, so val must be non-null.
		NativePoint.agbt(nativePoint, val.nativePoint);
		GC.KeepAlive(this);
		GC.KeepAlive(val);
	}

	/// <summary>
	/// Test whether the two points are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two points are the same.")]
	public bool Equals(PagePoint val)
	{
		// A null argument compares unequal without a native call. Otherwise the native side
		// decides equality.
		bool r = val != null && nativePoint.agbj(val.nativePoint);
		GC.KeepAlive(this);
		GC.KeepAlive(val);
		return r;
	}

	/// <summary>
	/// Test whether the two points are the same.
	/// </summary>
	[Category("Settings")]
	[Description("Test whether the two points are the same.")]
	public override bool Equals(object val)
	{
		return this.Equals(val as PagePoint);
	}

	[Category("Settings")]
	public bool IsNear(PagePoint pos, double res)
	{
		// The tolerance is applied per axis, giving a square rather than a circle. For example,
		// (0,0) and (1,1) count as near with res 1, although their distance is about 1.41.
		return Math.Abs(this.X - pos.X) <= res && Math.Abs(this.Y - pos.Y) <= res;
	}

	public int CompareTo(PagePoint fm)
	{
		// A null argument sorts before this point, so the result is 1.
		int r = fm == null ? 1 : nativePoint.agbk(fm.nativePoint);
		GC.KeepAlive(this);
		GC.KeepAlive(fm);
		return r;
	}

	public static void ToCoordinates(PagePoint[] points, double[] values, int pointsLength)
	{
		ToCoordinates(points, 0, values, 0, pointsLength);
	}

	public static void ToCoordinates(PagePoint[] points, int offset, double[] values, int valuesOffset, int pointsLength)
	{
		// All bounds are checked before any write, so a failed call leaves values untouched. Each
		// point takes two slots: for example, 3 points starting at valuesOffset 4 need
		// values.Length of at least 10.
		if (offset < 0 || valuesOffset < 0 || pointsLength < 0) { throw new ArgumentOutOfRangeException(); }
		if (offset + pointsLength > points.Length) { throw new ArgumentException(); }
		if (valuesOffset + pointsLength * 2 > values.Length) { throw new ArgumentException(); }
		for (int ix = 0; ix < pointsLength; ++ix)
		{
			PagePoint p = points[offset++];
			// Null entries are written as (0, 0).
			values[valuesOffset++] = p != null ? p.X : 0;
			values[valuesOffset++] = p != null ? p.Y : 0;
		}
	}
	public static void FromCoordinates(double[] values, PagePoint[] points, int pointsLength)
	{
		FromCoordinates(values, 0, points, 0, pointsLength);
	}

	public static void FromCoordinates(double[] values, int valuesOffset, PagePoint[] points, int pointsOffset, int numPoints)
	{
		if (valuesOffset < 0 || pointsOffset < 0 || numPoints < 0) { throw new ArgumentOutOfRangeException(); }
		if (valuesOffset + numPoints * 2 > values.Length) { throw new ArgumentException(); }
		if (pointsOffset + numPoints > points.Length) { throw new ArgumentException(); }
		// C# evaluates arguments left to right, so X comes from the first slot of each pair and Y
		// from the second. Existing entries in points are overwritten, not disposed.
		for (int ix = 0; ix < numPoints; ++ix) { PagePoint p = new PagePoint(values[valuesOffset++], values[valuesOffset++]); points[pointsOffset++] = p; }
	}
}
