/*
 * Accumulates the axis-aligned rectangle enclosing every point and rectangle added. EmptyFlag
 * records whether anything was added, because the starting extremes are only sentinels.
 */
#nullable enable

using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Linq;

using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

sealed class BoundsTracker
{
	protected double MinX = Double.MaxValue, MaxX = Double.MinValue, MinY = Double.MaxValue, MaxY = Double.MinValue;
	protected bool EmptyFlag = true;

	public BoundsTracker()
	{
	}

	public bool IsEmpty()
	{
		return EmptyFlag;
	}

	/// <summary>
	/// Points (2,5) and (-1,3) give Left -1, Bottom 3, Width 3 and Height 2.
	/// </summary>
	public XRect2 GetBounds()
	{
		XRect2 result = new()
		{
			Left = Math.Min(MinX, MaxX),
			Bottom = Math.Min(MinY, MaxY),
			Width = Math.Abs(MinX - MaxX),
			Height = Math.Abs(MinY - MaxY),
		};
		return result;

	}

	public void IncludePoint(double a, double b)
	{
		EmptyFlag = false;
		if (a < MinX)
			MinX = a;
		if (b < MinY)
			MinY = b;
		if (a > MaxX)
			MaxX = a;
		if (b > MaxY)
			MaxY = b;
	}

	/// <summary>
	/// Adding all four corners covers the box. A null box changes nothing, not even EmptyFlag.
	/// </summary>
	public void IncludeBox(XRect2 a)
	{
		if (a != null)
		{
			IncludePoint(a.Left, a.Bottom);
			IncludePoint(a.Right, a.Bottom);
			IncludePoint(a.Left, a.Top);
			IncludePoint(a.Right, a.Top);
		}
	}
}
