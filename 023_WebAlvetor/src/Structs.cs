/*
 * Plain value structs; ShapeBounds uses auto layout, while PackedMetrics is sequential with Pack =
 * 1, giving 36 bytes with no padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
struct ShapeBounds {
	public bool IsClosed;
	public double Left;
	public double Top;
	public double Right;
	public double Bottom;
}

struct IntQuad {
	public int X;
	public int Y;
	public int Width;
	public int Height;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
struct PackedMetrics {
	public double ScaleX;
	public double ScaleY;
	public double OffsetX;
	public double OffsetY;
	public int Flags;
}
