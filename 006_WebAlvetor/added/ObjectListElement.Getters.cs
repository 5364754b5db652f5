// ObjectListElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ObjectListElement {
	internal SimpleElement3 GetHeader() { if (header == null) { header = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return header; }
	internal ArrayElement<CompositeElement5> GetChildItems() { if (children2 == null) { children2 = GetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42024209), false, true, false, global::ElementFactory.CreateElementOrDefault); } return children2; }
}
