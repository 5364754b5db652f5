// TextArrayElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class TextArrayElement {
	internal AtomicArrayElement<string> GetTextItems() { if (TextItems == null) { TextItems = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42045496), true, AtomicTypes.Names); } return TextItems; }
	internal AtomicArrayElement<bool> GetBoolItems() { if (BoolItems == null) { BoolItems = GetAtomicArrayElement<bool>(ManifestStrings.ResolveString(-42067397), true, AtomicTypes.Booleans); } return BoolItems; }
}
