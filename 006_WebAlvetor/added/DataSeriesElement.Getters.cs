// DataSeriesElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class DataSeriesElement {
	internal AtomicArrayElement<double> wuh() { if (values == null) { values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070976), true, AtomicTypes.Numbers); } return values; }
	internal AtomicArrayElement<double> wuj() { if (weights == null) { weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return weights; }
	internal AtomicArrayElement<double> wul() { if (offsets == null) { offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009427), true, AtomicTypes.Numbers); } return offsets; }
	internal AtomicArrayElement<double> wup() { if (minBounds == null) { minBounds = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42011921), true, AtomicTypes.Numbers); } return minBounds; }
	internal AtomicArrayElement<double> wur() { if (maxBounds == null) { maxBounds = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42011932), true, AtomicTypes.Numbers); } return maxBounds; }
	internal AtomicArrayElement<double> wut() { if (ticks == null) { ticks = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return ticks; }
	internal AtomicArrayElement<double> wuv() { if (intervals == null) { intervals = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009421), true, AtomicTypes.Numbers); } return intervals; }
	internal AtomicArrayElement<double> wux() { if (sizes == null) { sizes = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009464), true, AtomicTypes.Numbers); } return sizes; }
	internal AtomicArrayElement<double> wvd() { if (ratios == null) { ratios = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return ratios; }
	internal TextElement6 wvr() { if (styleBlock == null) { styleBlock = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return styleBlock; }
}
