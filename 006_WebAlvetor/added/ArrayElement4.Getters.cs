// ArrayElement4's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayElement4 {
	internal AtomicArrayElement<string> GetKids() { if (_kids == null) { _kids = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42019647), true, AtomicTypes.Names); } return _kids; }
}
