/*
 * Plain size record whose Index starts at -1; the one-argument SetSize gives equal width and
 * height.
 */
using System;

internal sealed class SizeInfo
{
	public double Width;
	public double Height;
	public Box Bounds;
	public int Index;
	public bool IsVisible;

	public SizeInfo()
	{
		Index = -1;
	}

	public void SetSize(double size)
	{
		SetSize(size, size);
	}

	public void SetSize(double width, double height)
	{
		Width = width;
		Height = height;
	}
}
