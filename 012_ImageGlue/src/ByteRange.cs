/*
 * A byte Min/Max pair; Interpolate hands a ushort and both bounds to Interpolation.aiag.
 */
using System.Runtime.InteropServices;
[StructLayout(LayoutKind.Auto)]
internal struct ByteRange
{
    public byte Min;
    public byte Max;
    public double Interpolate(ushort value)
    {
        return Interpolation.aiag(value, Min, Max);
    }
}
