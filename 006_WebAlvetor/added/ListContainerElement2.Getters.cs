// ListContainerElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ListContainerElement2 {
	internal ArrayElement<Element> GetChildElements() { if (childElements == null) { childElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42074043), false, true, false, global::ElementFactory.CreateElement); } return childElements; }
	internal AtomicArrayElement<string> GetNameList() { if (nameList == null) { nameList = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42031431), true, AtomicTypes.Names); } return nameList; }
	internal ArrayElement<CaptionElement3> GetItemElements() { if (itemElements == null) { itemElements = GetArrayElement<CaptionElement3>(ManifestStrings.ResolveString(-42031473), false, true, false, global::ElementFactory.CreateElement); } return itemElements; }
}
