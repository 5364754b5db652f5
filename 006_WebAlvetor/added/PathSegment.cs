// Restored for the build: missing from every copy; its members follow from the callers.
// One edge of a glyph outline as ChunkEncoder.AppendOperator writes it into a font shape record: Write emits the
// edge at the given scale relative to the cursor (the last written integer position) and returns the bits it
// wrote, GetBounds gives the edge's extent from its start point, GetEndPoint where the next edge starts.
// cep's CurveBuilder is the one kind of edge the code builds.
internal abstract partial class PathSegment
{
	public abstract int Write(PackedBitWriter writer, ref AffineMap scale, ref IntPair cursor);

	public abstract Rectangle2 GetBounds(PointD start);

	public abstract PointD GetEndPoint();
}
