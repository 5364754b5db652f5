using WebAlvetor.IG.Elements;

internal sealed partial class SingleChildElement {
	internal SimpleElement3 GetChild() { if (Child == null) { Child = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return Child; }
}
