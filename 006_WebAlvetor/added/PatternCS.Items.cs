using WebAlvetor.IG.Elements;

sealed partial class PatternCS {
	internal ColorSpaceElement2 GetBaseColorSpace() { Element.ElementFactory factory = ContainerStyleHolder.Style; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateColorSpace); ContainerStyleHolder.Style = factory; } return GetElementAt<ColorSpaceElement2>(1, false, factory); }
}
