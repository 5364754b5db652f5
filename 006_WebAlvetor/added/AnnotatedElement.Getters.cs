using WebAlvetor.IG.Elements;

internal partial class AnnotatedElement {
	internal NamedElement2 GetContent() { if (contentNode == null) { contentNode = GetElement<NamedElement2>(ManifestStrings.ResolveString(-42073443), true, null); } return contentNode; }
}
