internal abstract partial class PathSegment
{
	public abstract int Write(PackedBitWriter writer, ref AffineMap scale, ref IntPair cursor);

	public abstract Rectangle2 GetBounds(PointD start);

	public abstract PointD GetEndPoint();
}
