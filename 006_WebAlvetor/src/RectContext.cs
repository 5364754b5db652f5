/*
 * Packed with no padding: four doubles then an int flag, 36 bytes in all.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal partial struct RectContext
{
	public double Left;
	public double Top;
	public double Right;
	public double Bottom;
	public int Flags;
}
