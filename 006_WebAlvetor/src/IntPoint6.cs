/*
 * Wraps an IntPoint2 as a mutable integer point with method accessors, equality on both
 * coordinates and implicit conversions to Point2D2 and Point2D.
 */
using System.Diagnostics;

internal struct IntPoint6
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal IntPoint2 point;
	public IntPoint6 ()
	{
		point = default(IntPoint2);
	}
	public IntPoint6 (int x, int y)
	{
		point.X = x;
		point.Y = y;
	}
	/// <summary>
	/// Empty is (0, 0), the same point IsEmpty tests for.
	/// </summary>
	public static readonly IntPoint6 Empty = new IntPoint6 ();
	public int X ()
	{
		return point.X;
	}
	public void SetX (int value)
	{
		point.X = value;
	}
	public int Y ()
	{
		return point.Y;
	}
	public void SetY (int value)
	{
		point.Y = value;
	}
	public bool IsEmpty ()
	{
		return X () == 0 && Y () == 0;
	}
	public override bool Equals (object obj)
	{
		// Only another IntPoint6 can compare equal; an IntPoint2 with the same coordinates does
		// not.
		return obj is IntPoint6 && ((IntPoint6)obj).point.X == point.X && ((IntPoint6)obj).point.Y == point.Y;
	}
	public override int GetHashCode ()
	{
		return point.GetHashCode ();
	}
	public static implicit operator Point2D2 (IntPoint6 value)
	{
		return new Point2D2 (value.X(), value.Y());
	}
	public static implicit operator Point2D (IntPoint6 value)
	{
		return new Point2D (value.X (), value.Y ());
	}
}
