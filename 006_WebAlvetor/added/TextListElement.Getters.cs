// TextListElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class TextListElement {
	internal AtomicArrayElement<string> GetItems() { if (listItems == null) { listItems = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024209), true, AtomicTypes.Names); } return listItems; }
}
