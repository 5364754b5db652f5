using WebAlvetor.IG.Elements;

internal sealed partial class SheetElement {
	internal AtomicArrayElement<int> GetSizes() { if (Sizes == null) { Sizes = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42072690), true, AtomicTypes.Numbers); } return Sizes; }
	internal AtomicArrayElement<double> GetWeights() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031188), true, AtomicTypes.Numbers); } return Weights; }
	internal AtomicArrayElement<double> GetMargins() { if (Margins == null) { Margins = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018245), true, AtomicTypes.Numbers); } return Margins; }
}
