// ContentElement3 (the Separation space) is an array-based colour space: its Accept announces each part under a label and reads it with a getter
// the code no longer declares. Read with Element.GetElementAt at the part's position in the PDF colour-space array
// ([/Separation name alternate tintTransform]: alternate at 2, tint transform at 3), no reference required, not cached (the class keeps no field for it); factories (lead decision 2): the
// colour-space part with CreateColorSpace (its one creator), the tint transform (SampleElement, a base type) with CreateElement; GetColorSpace hides ColorSpaceElement2.GetColorSpace() (the kind) for ContentElement3 receivers only, whose one call (its Accept) wants the alternate space (lead decision 3), each created once into
// the static factory cache the class keeps, in Accept's order (as ValueElement.CreateGroupArray fills its cache).
using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement3 {
	internal new ColorSpaceElement2 GetColorSpace() { Element.ElementFactory factory = EventHandlers.ClickHandler; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateColorSpace); EventHandlers.ClickHandler = factory; } return GetElementAt<ColorSpaceElement2>(2, false, factory); }
	internal SampleElement GetSample() { Element.ElementFactory factory = EventHandlers.ChangeHandler; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateElement); EventHandlers.ChangeHandler = factory; } return GetElementAt<SampleElement>(3, false, factory); }
}
