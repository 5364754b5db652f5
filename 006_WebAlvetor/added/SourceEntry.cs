// Restored for the build: one button record of a button definition (RecordParser.ReadButton2 reads them into
// ElementNode5.Items; zsbnt turns each into a placed ObjectRecord). Fields as the reader fills them: the state byte
// (StateFlags, SetRaw), the character placed (GeometryBase), the depth (ushort; the list is sorted on it), the matrix
// (TransformState, by ref from ReadMatrix), the colour transform (ColorTransform2, by ref from
// ReadColorTransformWithAlpha), the filter list (IDocumentHolder[], by ref from ReadFilterList) and the blend mode
// (FilterMode). zsbnt reads the last three under other names, matched by the ObjectRecord fields it copies them into:
// Snapshot -> _fillPaint (ISystemSnapshot), Children -> Items (IDocumentHolder[]), Owner -> Parent (FilterMode).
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
