using WebAlvetor.IG.Elements;

internal sealed partial class PlaceObjectElement {
	internal GroupElement16 GetMatrix() { if (matrix == null) { matrix = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return matrix; }
	internal SimpleElement2 GetColorTransform() { if (colorTransform == null) { colorTransform = GetElement<SimpleElement2>(ManifestStrings.ResolveString(-42023296), false, global::ElementFactory.CreateIndirectElement); } return colorTransform; }
	internal string GetSource() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	internal AtomicArrayElement<double> GetScaleValues() { if (scaleValues == null) { scaleValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42054987), true, AtomicTypes.Numbers); } return scaleValues; }
	internal AtomicArrayElement<string> GetLabels() { if (labels == null) { labels = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42023202), true, AtomicTypes.Names); } return labels; }
	internal AtomicArrayElement<double> GetRatioValues() { if (ratioValues == null) { ratioValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), true, AtomicTypes.Numbers); } return ratioValues; }
	internal AtomicArrayElement<double> GetScaleLimits() { if (scaleLimits == null) { scaleLimits = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42011760), true, AtomicTypes.Numbers); } return scaleLimits; }
}
