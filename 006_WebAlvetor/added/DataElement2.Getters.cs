using WebAlvetor.IG.Elements;

internal sealed partial class DataElement2 {
	internal TextElement6 GetSource() { if (Source == null) { Source = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return Source; }
	internal AtomicArrayElement<double> GetMinimums() { if (Minimums == null) { Minimums = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070976), true, AtomicTypes.Numbers); } return Minimums; }
	internal AtomicArrayElement<double> GetMaximums() { if (Maximums == null) { Maximums = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return Maximums; }
	internal AtomicArrayElement<double> GetOffsets() { if (Offsets == null) { Offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009516), true, AtomicTypes.Numbers); } return Offsets; }
	internal AtomicArrayElement<double> GetScales() { if (Scales == null) { Scales = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009427), true, AtomicTypes.Numbers); } return Scales; }
	internal AtomicArrayElement<double> GetGains() { if (Gains == null) { Gains = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009414), true, AtomicTypes.Numbers); } return Gains; }
	internal AtomicArrayElement<double> GetBiases() { if (Biases == null) { Biases = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return Biases; }
	internal AtomicArrayElement<double> GetThresholds() { if (Thresholds == null) { Thresholds = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009421), true, AtomicTypes.Numbers); } return Thresholds; }
	internal AtomicArrayElement<double> GetTolerances() { if (Tolerances == null) { Tolerances = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009464), true, AtomicTypes.Numbers); } return Tolerances; }
	internal AtomicArrayElement<double> GetRanges() { if (Ranges == null) { Ranges = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Ranges; }
}
