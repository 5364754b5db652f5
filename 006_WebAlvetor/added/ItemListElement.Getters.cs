using WebAlvetor.IG.Elements;

internal sealed partial class ItemListElement {
	internal ColorSpaceElement2 GetContent() { if (Content == null) { Content = GetElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42065587), false, global::ElementFactory.CreateColorSpace); } return Content; }
	internal AtomicArrayElement<string> GetNames() { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42012350), true, AtomicTypes.Names); } return Names; }
}
