using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement2 {
	internal void SetContent(Element value) { container = SetElement<Element>(ManifestStrings.ResolveString(-42018067), false, null, value); }
	internal void SetParent(ObjectGroupElement value) { annotation = SetElement<ObjectGroupElement>(ManifestStrings.ResolveString(-42011870), true, null, value); }
}
