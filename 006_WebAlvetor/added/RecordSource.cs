using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal partial struct RecordSource
{
	public TransformState First;
	public TransformState Second;

	public AffineMatrix3 GetTransform(ushort position)
	{
		return Interpolator.Interpolate(position, ref First, ref Second);
	}
}
