using WebAlvetor.IG.Elements;

internal sealed partial class UnitIntervalElement {
	internal GroupElement16 GetMetadata() { if (Metadata == null) { Metadata = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return Metadata; }
	internal RectangleElement GetStyle() { if (Style == null) { Style = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42074090), false, null); } return Style; }
	internal string GetSubtype() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	internal AtomicArrayElement<double> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), true, AtomicTypes.Numbers); } return Values; }
	internal ShapeElement GetLayout() { if (Layout == null) { Layout = GetElement<ShapeElement>(ManifestStrings.ResolveString(-42072899), false, null); } return Layout; }
}
