// Restored for the build: missing from every copy; its members follow from the callers.
// The DoInitAction record: RecordParser.ReadDoInitAction fills Geometry (the sprite it initialises, resolved from
// its id) and Items (the actions, read and trimmed as ReadDoAction does for KindProvider3, DoAction's record: an
// ObjectListBase) and stores it as the record's ElementHolder; DiffSet queues the item of kind Shape as a
// ShapeElement2 (ForwardingProvider) and ScriptDocument.DispatchEvent runs its Items on the sprite's root.
internal sealed partial class ShapeElement2 : ObjectListBase
{
	public StubResolver Geometry;

	public override ElementKind2 Holder()
	{
		return ElementKind2.Shape;
	}
}
