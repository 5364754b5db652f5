// ObjectGroupElement's additional-actions entry setter: stores with Element.SetElement under GetAdditionalActions' key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class ObjectGroupElement {
	internal void SetAdditionalActions(ContainerElement19 value) { container = SetElement<ContainerElement19>(ManifestStrings.ResolveString(-42073682), false, null, value); }
}
