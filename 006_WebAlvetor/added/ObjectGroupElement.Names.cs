// ObjectGroupElement's ContainerElement19 entry setter: stores with Element.SetElement under GetContainer's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class ObjectGroupElement {
	internal void SetChildren(ContainerElement19 value) { container = SetElement<ContainerElement19>(ManifestStrings.ResolveString(-42073682), false, null, value); }
}
