// One button record of a button definition.
internal partial class SourceEntry
{
	public StateFlags Info;
	public GeometryBase Parent;
	public ushort Flags;
	public TransformState Content;
	public ColorTransform2 ColorTransform;
	public IDocumentHolder[] Filters;
	public FilterMode BlendMode;

	public ColorTransform2 Snapshot { get { return ColorTransform; } }
	public IDocumentHolder[] Children { get { return Filters; } }
	public FilterMode Owner { get { return BlendMode; } }
}
