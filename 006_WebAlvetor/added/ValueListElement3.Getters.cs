// ValueListElement3's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ValueListElement3 {
	internal string GetSource() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	internal AtomicArrayElement<double> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018545), true, AtomicTypes.Numbers); } return Values; }
	internal string GetText() { return GetStringValue(ManifestStrings.ResolveString(-42074012)); }
}
