using WebAlvetor.IG.Elements;

internal sealed partial class SampledFunction {
	internal RectangleElement GetDomain() { if (domainArray == null) { domainArray = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42024726), false, null); } return domainArray; }
	internal GroupElement5 GetEncode() { if (encodeArray == null) { encodeArray = GetElement<GroupElement5>(ManifestStrings.ResolveString(-42022160), false, null); } return encodeArray; }
	internal GraphicElement2 GetMatrix() { if (matrix == null) { matrix = GetElement<GraphicElement2>(ManifestStrings.ResolveString(-42073340), true, null); } return matrix; }
	internal ContainerElement8 GetFlags() { if (flags == null) { flags = GetElement<ContainerElement8>(ManifestStrings.ResolveString(-42045604), false, null); } return flags; }
	internal AtomicArrayElement<double> GetSamples() { if (samples == null) { samples = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031779), true, AtomicTypes.Numbers); } return samples; }
	internal DictElement<TypedArrayElement> GetEntries() { if (entries == null) { entries = GetDictElement<TypedArrayElement>(ManifestStrings.ResolveString(-42031710), false, global::ElementFactory.CreateElement); } return entries; }
	internal AtomicArrayElement<double> GetRange() { if (rangeArray == null) { rangeArray = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031339), true, AtomicTypes.Numbers); } return rangeArray; }
	// The TypedArrayElement entry Accept reads as GetName() right after its key; a reference is required.
	internal new TypedArrayElement GetName() { if (name == null) { name = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42031258), true, global::ElementFactory.CreateElement); } return name; }
}
