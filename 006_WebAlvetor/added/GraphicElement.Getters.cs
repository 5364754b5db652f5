using WebAlvetor.IG.Elements;

internal sealed partial class GraphicElement {
	internal FormFieldElement2 GetField() { if (Field == null) { Field = GetElement<FormFieldElement2>(ManifestStrings.ResolveString(-42071027), false, null); } return Field; }
	internal NumericArrayElement2 GetBackground() { if (Background == null) { Background = GetElement<NumericArrayElement2>(ManifestStrings.ResolveString(-42070764), false, null); } return Background; }
	internal ContainerElement12 GetNames() { if (Names == null) { Names = GetElement<ContainerElement12>(ManifestStrings.ResolveString(-42012017), false, null); } return Names; }
	internal NamedElement6 GetLink() { if (Link == null) { Link = GetElement<NamedElement6>(ManifestStrings.ResolveString(-42011671), false, null); } return Link; }
	internal ImageElement2 GetAnchor() { if (Anchor == null) { Anchor = GetElement<ImageElement2>(ManifestStrings.ResolveString(-42011693), true, null); } return Anchor; }
	internal AtomicArrayElement<double> GetDoubleValues() { if (DoubleValues == null) { DoubleValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42011725), true, AtomicTypes.Numbers); } return DoubleValues; }
	internal AtomicArrayElement<string> GetStringValues() { if (StringValues == null) { StringValues = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42011767), true, AtomicTypes.Names); } return StringValues; }
	internal AppearanceStream GetBorder() { if (Border == null) { Border = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42070639), true, global::ElementFactory.CreateElement); } return Border; }
	internal ArrayElement<ColorValue2> GetSegments() { if (Segments == null) { Segments = GetArrayElement<ColorValue2>(ManifestStrings.ResolveString(-42011674), false, true, false, null); } return Segments; }
	internal ArrayElement<ImageRecordElement> GetMarkers() { if (Markers == null) { Markers = GetArrayElement<ImageRecordElement>(ManifestStrings.ResolveString(-42011649), false, true, false, null); } return Markers; }
	internal ArrayElement<MetadataElement> GetAnnotations() { if (Annotations == null) { Annotations = GetArrayElement<MetadataElement>(ManifestStrings.ResolveString(-42011686), false, true, false, global::ElementFactory.CreateElement); } return Annotations; }
	internal ArrayElement<Line2> GetLines() { if (Lines == null) { Lines = GetArrayElement<Line2>(ManifestStrings.ResolveString(-42012638), false, true, false, null); } return Lines; }
	// AxisGizmo's SetMatrix (12 numbers) = the one number array (-42011725).
	internal void SetMatrix(System.Collections.Generic.IList<double> value) { DoubleValues = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42011725), AtomicTypes.Numbers, GetDoubleValues(), value); }
}
