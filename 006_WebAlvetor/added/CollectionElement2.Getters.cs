// CollectionElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class CollectionElement2 {
	internal Element GetHeader() { if (Header == null) { Header = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return Header; }
	internal Element GetFooter() { if (Footer == null) { Footer = GetElement<Element>(ManifestStrings.ResolveString(-42018342), false, global::ElementFactory.CreateElement); } return Footer; }
	internal ArrayElement<IndexedListElement> GetItems() { if (Items == null) { Items = GetArrayElement<IndexedListElement>(ManifestStrings.ResolveString(-42073366), false, true, false, null); } return Items; }
	internal AtomicArrayElement<string> GetTags() { if (Tags == null) { Tags = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42071027), true, AtomicTypes.Names); } return Tags; }
	internal AtomicArrayElement<string> GetKeys() { if (Keys == null) { Keys = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42054987), true, AtomicTypes.Names); } return Keys; }
}
