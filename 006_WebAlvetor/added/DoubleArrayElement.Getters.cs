using WebAlvetor.IG.Elements;

internal partial class DoubleArrayElement {
	internal RectangleElement GetStyle() { if (styleRef == null) { styleRef = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null); } return styleRef; }
	internal ColorSpaceElement2 GetContent() { if (contentRef == null) { contentRef = GetElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42065587), false, global::ElementFactory.CreateColorSpace); } return contentRef; }
	internal AtomicArrayElement<double> GetNumericValues() { if (numericValues == null) { numericValues = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072953), true, AtomicTypes.Numbers); } return numericValues; }
}
