// ListElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ListElement2 {
	internal Element ParentElement() { if (parentElement == null) { parentElement = GetElement<Element>(ManifestStrings.ResolveString(-42012317), false, global::ElementFactory.CreateElement); } return parentElement; }
	internal AtomicArrayElement<string> Items() { if (items == null) { items = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42012385), true, AtomicTypes.Names); } return items; }
	internal Element Content() { if (content == null) { content = GetElement<Element>(ManifestStrings.ResolveString(-42012304), false, global::ElementFactory.CreateElement); } return content; }
}
