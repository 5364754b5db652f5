// WrapperElement (the Indexed space; its hival is read at 2 by the code: GetAlpha) is an array-based colour space: its Accept announces each part under a label and reads it with a getter
// the code no longer declares. Read with Element.GetElementAt at the part's position in the PDF colour-space array
// ([/Indexed base hival lookup]: base at 1, lookup at 3), no reference required, not cached (the class keeps no field for it); factories (lead decision 2): the
// colour-space part with CreateColorSpace (its one creator), the lookup with CreateReferenceElement (its outputs are exactly the lookup table's two forms: a string gives an Element, a stream a TypedArrayElement), each created once into
// the static factory cache the class keeps, in Accept's order (as ValueElement.CreateGroupArray fills its cache).
using WebAlvetor.IG.Elements;

sealed internal partial class WrapperElement {
	internal ColorSpaceElement2 GetInner() { Element.ElementFactory factory = DelegateHolder.OpenHandler; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateColorSpace); DelegateHolder.OpenHandler = factory; } return GetElementAt<ColorSpaceElement2>(1, false, factory); }
	internal Element GetLookup() { Element.ElementFactory factory = DelegateHolder.CloseHandler; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateReferenceElement); DelegateHolder.CloseHandler = factory; } return GetElementAt<Element>(3, false, factory); }
}
