// GraphicElement3's getter its Accept calls right after announcing -42045578, which the code no longer declares: the
// element layer's rule (cached in the class's one field of the entry's type, innerElement; base type ColorSpaceElement2
// built with CreateColorSpace, its one creator: lead decision 2).
using WebAlvetor.IG.Elements;

sealed partial class GraphicElement3 {
	internal ColorSpaceElement2 aixk() { if (innerElement == null) { innerElement = GetElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42045578), false, global::ElementFactory.CreateColorSpace); } return innerElement; }
}
