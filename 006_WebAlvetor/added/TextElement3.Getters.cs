// TextElement3's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class TextElement3 {
	internal AtomicArrayElement<string> GetNames() { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42031381), true, AtomicTypes.Names); } return Names; }
	// The `var`-local getter its Accept reads after -42031370: the Element array.
	internal ArrayElement<Element> GetChildItems() { if (ChildItems == null) { ChildItems = GetArrayElement<Element>(ManifestStrings.ResolveString(-42031370), false, true, false, global::ElementFactory.CreateElement); } return ChildItems; }
}
