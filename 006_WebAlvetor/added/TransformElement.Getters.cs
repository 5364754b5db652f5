// TransformElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class TransformElement {
	internal AtomicArrayElement<double> GetFirstValues() { if (firstValues == null) { firstValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42074077), true, AtomicTypes.Numbers); } return firstValues; }
	internal AtomicArrayElement<double> GetSecondValues() { if (secondValues == null) { secondValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42074064), true, AtomicTypes.Numbers); } return secondValues; }
	internal AtomicArrayElement<double> GetThirdValues() { if (thirdValues == null) { thirdValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42051099), true, AtomicTypes.Numbers); } return thirdValues; }
	internal AtomicArrayElement<double> GetMatrix() { if (matrix == null) { matrix = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42045357), true, AtomicTypes.Numbers); } return matrix; }
}
