// IndexedListElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

sealed internal partial class IndexedListElement {
	internal AtomicArrayElement<int> GetPrimaryInts() { if (primaryInts == null) { primaryInts = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42054987), true, AtomicTypes.Numbers); } return primaryInts; }
	internal AtomicArrayElement<int> GetSecondaryInts() { if (secondaryInts == null) { secondaryInts = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42072751), true, AtomicTypes.Numbers); } return secondaryInts; }
	internal AtomicArrayElement<string> GetLabels() { if (labels == null) { labels = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42019662), true, AtomicTypes.Names); } return labels; }
}
