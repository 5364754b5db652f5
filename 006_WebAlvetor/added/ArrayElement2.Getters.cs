using WebAlvetor.IG.Elements;

internal sealed partial class ArrayElement2 {
	internal TextElement6 GetChildElement() { if (childElement == null) { childElement = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return childElement; }
	internal AtomicArrayElement<double> GetStartValues() { if (startValues == null) { startValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070976), true, AtomicTypes.Numbers); } return startValues; }
	internal AtomicArrayElement<double> GetEndValues() { if (endValues == null) { endValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return endValues; }
	internal AtomicArrayElement<double> GetMidValues() { if (midValues == null) { midValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009427), true, AtomicTypes.Numbers); } return midValues; }
	internal AtomicArrayElement<double> GetWeights() { if (weights == null) { weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009516), true, AtomicTypes.Numbers); } return weights; }
	internal AtomicArrayElement<double> GetLimits() { if (limits == null) { limits = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return limits; }
	internal AtomicArrayElement<double> GetSpacings() { if (spacings == null) { spacings = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009464), true, AtomicTypes.Numbers); } return spacings; }
	internal AtomicArrayElement<double> GetTripletValues() { if (tripletValues == null) { tripletValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return tripletValues; }
}
