// ArrayElement3's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ArrayElement3 {
	internal AtomicArrayElement<int> GetIntValues() { if (IntValues == null) { IntValues = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42071005), true, AtomicTypes.Numbers); } return IntValues; }
	internal AtomicArrayElement<string> GetTextValues() { if (TextValues == null) { TextValues = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024870), true, AtomicTypes.Names); } return TextValues; }
}
