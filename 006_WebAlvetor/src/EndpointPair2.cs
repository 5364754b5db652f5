/*
 * Holds a start and an end point and interpolates between them at a ushort position. A
 * ColorSpacePair converts implicitly, with each member cast to PointD.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal partial struct EndpointPair2
{
	public PointD Start;

	public PointD End;

	public EndpointPair2(PointD value)
	{
		Start = value;
		End = value;
	}

	public EndpointPair2(PointD start, PointD end)
	{
		Start = start;
		End = end;
	}

	public PointD Interpolate(ushort position)
	{
		return Interpolator.Interpolate(position, Start, End);
	}

	public static implicit operator EndpointPair2(ColorSpacePair pair)
	{
		return new EndpointPair2((PointD)pair.First, (PointD)pair.Second);
	}
}
