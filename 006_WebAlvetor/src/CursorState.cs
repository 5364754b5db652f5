/*
 * Mutable cursor record of position, tint, index and active flag; Index starts at -1, and the
 * one-argument SetPosition sets both coordinates.
 */
using System;

internal sealed partial class CursorState
{
	public double X;
	public double Y;
	public Colour Tint;
	public int Index;
	public bool IsActive;

	public CursorState()
	{
		this.Index = -1;
	}

	public void SetPosition(double value)
	{
		this.SetPosition(value, value);
	}

	public void SetPosition(double x, double y)
	{
		this.X = x;
		this.Y = y;
	}
}
