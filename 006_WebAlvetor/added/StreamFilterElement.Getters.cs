// StreamFilterElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class StreamFilterElement {
	internal AtomicArrayElement<string> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42019647), true, AtomicTypes.Names); } return Values; }
}
