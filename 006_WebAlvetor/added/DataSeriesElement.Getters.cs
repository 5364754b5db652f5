// DataSeriesElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class DataSeriesElement {
	internal AtomicArrayElement<double> GetValues() { if (values == null) { values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070976), true, AtomicTypes.Numbers); } return values; }
	internal AtomicArrayElement<double> GetWeights() { if (weights == null) { weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return weights; }
	internal AtomicArrayElement<double> GetOffsets() { if (offsets == null) { offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009427), true, AtomicTypes.Numbers); } return offsets; }
	internal AtomicArrayElement<double> GetMinBounds() { if (minBounds == null) { minBounds = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42011921), true, AtomicTypes.Numbers); } return minBounds; }
	internal AtomicArrayElement<double> GetMaxBounds() { if (maxBounds == null) { maxBounds = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42011932), true, AtomicTypes.Numbers); } return maxBounds; }
	internal AtomicArrayElement<double> GetTicks() { if (ticks == null) { ticks = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return ticks; }
	internal AtomicArrayElement<double> GetIntervals() { if (intervals == null) { intervals = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009421), true, AtomicTypes.Numbers); } return intervals; }
	internal AtomicArrayElement<double> GetSizes() { if (sizes == null) { sizes = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009464), true, AtomicTypes.Numbers); } return sizes; }
	internal AtomicArrayElement<double> GetRatios() { if (ratios == null) { ratios = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return ratios; }
	internal TextElement6 GetStyleBlock() { if (styleBlock == null) { styleBlock = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return styleBlock; }
}
