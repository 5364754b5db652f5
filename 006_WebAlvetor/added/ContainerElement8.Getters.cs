// ContainerElement8's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement8 {
	internal DictElement<ConfigElement> GetShapeChildren() { if (ShapeChildren == null) { ShapeChildren = GetDictElement<ConfigElement>(ManifestStrings.ResolveString(-42021927), false, null); } return ShapeChildren; }
	internal DictElement<ColorSpaceElement2> GetTextChildren() { if (TextChildren == null) { TextChildren = GetDictElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42065587), false, global::ElementFactory.CreateColorSpace); } return TextChildren; }
	internal DictElement<CaptionElement2> GetImageChildren() { if (ImageChildren == null) { ImageChildren = GetDictElement<CaptionElement2>(ManifestStrings.ResolveString(-42067327), false, global::ElementFactory.CreateElement); } return ImageChildren; }
	internal DictElement<DoubleArrayElement> GetFilterChildren() { if (FilterChildren == null) { FilterChildren = GetDictElement<DoubleArrayElement>(ManifestStrings.ResolveString(-42064112), false, global::ElementFactory.CreateElement); } return FilterChildren; }
	internal DictElement<FormField2> GetXObjects() { if (ColorChildren == null) { ColorChildren = GetDictElement<FormField2>(ManifestStrings.ResolveString(-42064151), false, global::ElementFactory.CreateElement); } return ColorChildren; }
	internal DictElement<CaptionElement3> GetFonts() { if (TableChildren == null) { TableChildren = GetDictElement<CaptionElement3>(ManifestStrings.ResolveString(-42072043), false, global::ElementFactory.CreateElement); } return TableChildren; }
	internal AtomicArrayElement<string> GetNameItems() { if (NameItems == null) { NameItems = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42064256), true, AtomicTypes.Names); } return NameItems; }
	internal DictElement<Element> GetElementChildren() { if (ElementChildren == null) { ElementChildren = GetDictElement<Element>(ManifestStrings.ResolveString(-42030458), false, global::ElementFactory.CreateElement); } return ElementChildren; }
	// FormDocument's GetFonts/SetFonts (a DictElement<CaptionElement3>) = the one dictionary of that value type.
	internal void SetFonts(DictElement<CaptionElement3> value) { TableChildren = SetDictElement<CaptionElement3>(ManifestStrings.ResolveString(-42072043), false, global::ElementFactory.CreateElement, value); }
	// FormDocument's GetXObjects/SetXObjects (a DictElement<FormField2> of form XObjects) = the one dictionary of that value
	// type, key <-42064151>: ImageGlue.cs sets the same key as a sub-dictionary of the <-42045604> resources dictionary.
	internal void SetXObjects(DictElement<FormField2> value) { ColorChildren = SetDictElement<FormField2>(ManifestStrings.ResolveString(-42064151), false, global::ElementFactory.CreateElement, value); }
}
