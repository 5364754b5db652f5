// StringListElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class StringListElement {
	internal AtomicArrayElement<string> GetNames() { if (nameList == null) { nameList = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42008641), true, AtomicTypes.Names); } return nameList; }
}
