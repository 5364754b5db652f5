/*
 * Stores an integer rectangle as origin plus size in a Margins value whose Right and Bottom fields
 * hold width and height rather than edges.
 */
using System.Diagnostics;

internal struct ElementBounds
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Margins bounds;
	public ElementBounds (int left, int top, int width, int height)
	{
		bounds = new Margins (left, top, width, height);
	}
	public ElementBounds (IntPoint6 origin, IntPoint3 size)
	{
		bounds = new Margins (origin.X (), origin.Y (), size.GetX (), size.GetY ());
	}
	public int Left ()
	{
		return bounds.Left;
	}
	public int Top ()
	{
		return bounds.Top;
	}
	public int Right ()
	{
		// Edges are derived: left 10 and width 30 give Right() 40.
		return bounds.Left + bounds.Right;
	}
	public int Bottom ()
	{
		return bounds.Top + bounds.Bottom;
	}
	public int Width ()
	{
		return bounds.Right;
	}
	public int Height ()
	{
		return bounds.Bottom;
	}
	public static implicit operator DoubleRect (ElementBounds value)
	{
		// Passes width and height, not edges, as the last two values.
		return new DoubleRect (value.bounds.Left, value.bounds.Top, value.bounds.Right, value.bounds.Bottom);
	}
}
