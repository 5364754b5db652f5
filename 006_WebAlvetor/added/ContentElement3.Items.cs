// ContentElement3 is an array-based colour space.
using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement3 {
	internal new ColorSpaceElement2 GetColorSpace() { Element.ElementFactory factory = EventHandlers.ClickHandler; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateColorSpace); EventHandlers.ClickHandler = factory; } return GetElementAt<ColorSpaceElement2>(2, false, factory); }
	internal SampleElement GetSample() { Element.ElementFactory factory = EventHandlers.ChangeHandler; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateElement); EventHandlers.ChangeHandler = factory; } return GetElementAt<SampleElement>(3, false, factory); }
}
