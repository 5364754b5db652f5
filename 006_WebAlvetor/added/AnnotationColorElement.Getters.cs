using WebAlvetor.IG.Elements;

internal sealed partial class AnnotationColorElement {
	internal RectangleElement AppearanceElement() { if (Appearance == null) { Appearance = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null); } return Appearance; }
	internal AtomicArrayElement<double> ColorComponentList() { if (ColorComponents == null) { ColorComponents = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42029908), true, AtomicTypes.Numbers); } return ColorComponents; }
	internal AtomicArrayElement<double?> OptionalComponentList() { if (OptionalComponents == null) { OptionalComponents = GetAtomicArrayElement<double?>(ManifestStrings.ResolveString(-42030032), true, AtomicTypes.Numbers); } return OptionalComponents; }
	internal AtomicArrayElement<string> ColorSpaceNameList() { if (ColorSpaceNames == null) { ColorSpaceNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42030074), true, AtomicTypes.Names); } return ColorSpaceNames; }
	internal AtomicArrayElement<double?> OptionalLevelList() { if (OptionalLevels == null) { OptionalLevels = GetAtomicArrayElement<double?>(ManifestStrings.ResolveString(-42029898), true, AtomicTypes.Numbers); } return OptionalLevels; }
	internal AtomicArrayElement<double> CoordinateList() { if (Coordinates == null) { Coordinates = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42029928), true, AtomicTypes.Numbers); } return Coordinates; }
	internal AtomicArrayElement<double> TintList() { if (Tint == null) { Tint = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42048983), true, AtomicTypes.Numbers); } return Tint; }
	internal AtomicArrayElement<string> ModeList() { if (Modes == null) { Modes = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42029778), true, AtomicTypes.Names); } return Modes; }
	internal AtomicArrayElement<int> IndexList() { if (Indices == null) { Indices = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42029702), true, AtomicTypes.Numbers); } return Indices; }
	internal AtomicArrayElement<double> ExtentList() { if (Extents == null) { Extents = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42029735), true, AtomicTypes.Numbers); } return Extents; }
	internal AtomicArrayElement<double> WeightList() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42029102), true, AtomicTypes.Numbers); } return Weights; }
	internal AtomicArrayElement<double> OffsetList() { if (Offsets == null) { Offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42029801), true, AtomicTypes.Numbers); } return Offsets; }
}
