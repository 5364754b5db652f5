using WebAlvetor.IG.Elements;

internal sealed partial class DataElement {
	internal TextElement6 GetNested() { if (Nested == null) { Nested = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return Nested; }
	internal AtomicArrayElement<double> GetValuesX() { if (ValuesX == null) { ValuesX = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070976), true, AtomicTypes.Numbers); } return ValuesX; }
	internal AtomicArrayElement<double> GetValuesY() { if (ValuesY == null) { ValuesY = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return ValuesY; }
	internal AtomicArrayElement<double> GetOffsets() { if (Offsets == null) { Offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009427), true, AtomicTypes.Numbers); } return Offsets; }
	internal AtomicArrayElement<double> GetWeights() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return Weights; }
	internal AtomicArrayElement<double> GetBounds() { if (Bounds == null) { Bounds = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009464), true, AtomicTypes.Numbers); } return Bounds; }
	internal AtomicArrayElement<double> GetRatios() { if (Ratios == null) { Ratios = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Ratios; }
}
