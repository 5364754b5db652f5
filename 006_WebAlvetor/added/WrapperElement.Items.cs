// WrapperElement is an array-based colour space.
using WebAlvetor.IG.Elements;

sealed internal partial class WrapperElement {
	internal ColorSpaceElement2 GetInner() { Element.ElementFactory factory = DelegateHolder.OpenHandler; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateColorSpace); DelegateHolder.OpenHandler = factory; } return GetElementAt<ColorSpaceElement2>(1, false, factory); }
	internal Element GetLookup() { Element.ElementFactory factory = DelegateHolder.CloseHandler; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateReferenceElement); DelegateHolder.CloseHandler = factory; } return GetElementAt<Element>(3, false, factory); }
}
