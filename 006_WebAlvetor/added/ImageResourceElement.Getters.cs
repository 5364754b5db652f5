using WebAlvetor.IG.Elements;

internal sealed partial class ImageResourceElement {
	internal StyleRule GetColorSpace() { if (ColorSpace == null) { ColorSpace = GetElement<StyleRule>(ManifestStrings.ResolveString(-42018473), true, null); } return ColorSpace; }
	internal AppearanceStream GetMask() { if (Mask == null) { Mask = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42018388), true, global::ElementFactory.CreateElement); } return Mask; }
	internal Element GetResource() { if (Resource == null) { Resource = GetElement<Element>(ManifestStrings.ResolveString(-42018374), false, global::ElementFactory.CreateElement); } return Resource; }
}
