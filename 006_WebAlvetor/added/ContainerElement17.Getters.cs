// ContainerElement17's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement17 {
	internal IndexedListElement GetKeyList() { if (keyList == null) { keyList = GetElement<IndexedListElement>(ManifestStrings.ResolveString(-42017223), false, null); } return keyList; }
	internal Element GetFirstElement() { if (firstElement == null) { firstElement = GetElement<Element>(ManifestStrings.ResolveString(-42018322), false, global::ElementFactory.CreateElement); } return firstElement; }
	internal Element GetSecondElement() { if (secondElement == null) { secondElement = GetElement<Element>(ManifestStrings.ResolveString(-42072899), false, global::ElementFactory.CreateElement); } return secondElement; }
}
