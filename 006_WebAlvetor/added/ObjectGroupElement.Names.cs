// ObjectGroupElement's entries as other code reads and writes them under other names: each name pair is the one
// field of its element type (GetChildren/SetChildren = ContainerElement19); the getter is the one Accept uses, setters store with Element.SetElement
// under that getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class ObjectGroupElement {
	internal ContainerElement19 GetChildren() { return GetContainer(); }
	internal void SetChildren(ContainerElement19 value) { container = SetElement<ContainerElement19>(ManifestStrings.ResolveString(-42073682), false, null, value); }
}
