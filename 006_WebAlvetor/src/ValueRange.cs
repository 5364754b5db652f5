/*
 * Byte low/high pair whose Interpolate passes a position and both bounds to Interpolator.
 */
using System.Runtime.InteropServices;



[StructLayout(LayoutKind.Auto)]
internal partial struct ValueRange
{
	public byte Low;
	public byte High;
	public double Interpolate(ushort position)
		=> Interpolator.Interpolate(position, Low, (double)High);
}
