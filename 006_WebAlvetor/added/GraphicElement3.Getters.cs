using WebAlvetor.IG.Elements;

sealed partial class GraphicElement3 {
	internal ColorSpaceElement2 GetInnerElement() { if (innerElement == null) { innerElement = GetElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42045578), false, global::ElementFactory.CreateColorSpace); } return innerElement; }
}
