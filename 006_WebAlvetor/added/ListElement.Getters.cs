// ListElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ListElement {
	internal ArrayElement<AnnotationElement2> GetItems() { if (Items == null) { Items = GetArrayElement<AnnotationElement2>(ManifestStrings.ResolveString(-42023943), false, true, false, null); } return Items; }
	internal Element GetNext() { if (Next == null) { Next = GetElement<Element>(ManifestStrings.ResolveString(-42008872), false, global::ElementFactory.CreateElement); } return Next; }
}
