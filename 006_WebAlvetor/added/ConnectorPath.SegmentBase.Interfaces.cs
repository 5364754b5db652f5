// ConnectorPath.SegmentBase implements IEndpointProvider.GetPoint under another name: its one PointD(ushort)
// member, GetEndPointAt.
internal sealed partial class ConnectorPath
{
	internal abstract partial class SegmentBase
	{
		PointD IEndpointProvider<ColorSpacePair>.GetPoint(ushort index) { return GetEndPointAt(index); }
	}
}
