// PatternCS (the Pattern colour space, "accepts an array or a name atom") reads its one part with aixr(), which the code
// no longer declares: the underlying colour space of an uncoloured pattern space ([/Pattern base], PDF 32000-1 8.6.6.2),
// read with Element.GetElementAt at 1 as the other array-based colour spaces' parts are (igelem-15), no reference
// required, not cached (the class keeps no field for it); factory CreateColorSpace (the one creator of
// ColorSpaceElement2), created once into the static factory cache the class keeps (ContainerStyleHolder.Style).
using WebAlvetor.IG.Elements;

sealed partial class PatternCS {
	internal ColorSpaceElement2 aixr() { Element.ElementFactory factory = ContainerStyleHolder.Style; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateColorSpace); ContainerStyleHolder.Style = factory; } return GetElementAt<ColorSpaceElement2>(1, false, factory); }
}
