using System.Runtime.InteropServices;

// Restored for the build: missing from every copy; its members follow from the callers.
// The morph pair of a gradient's/bitmap fill's transform (RecordSet.Host, LayerSourceBase.Grid): ShapeReader reads
// the start and end matrices into First and Second (ref, as RecordParser.ReadMatrix takes them), the rows/entries
// take the transform at their ratio (GetTransform, read as jny by RecordSet.RecordRow), as the other morph pairs
// (ElementPair, ColorSpacePair, EndpointPair2) interpolate through Interpolator. Nobody creates one: a struct.
[StructLayout(LayoutKind.Auto)]
internal partial struct RecordSource
{
	public TransformState First;
	public TransformState Second;

	public AffineMatrix3 GetTransform(ushort position)
	{
		return Interpolator.Interpolate(position, ref First, ref Second);
	}

	public AffineMatrix3 jny(ushort position)
	{
		return GetTransform(position);
	}
}
