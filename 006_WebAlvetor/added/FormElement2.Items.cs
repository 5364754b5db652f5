// FormElement2 is an array-based colour space.
using WebAlvetor.IG.Elements;

internal sealed partial class FormElement2 {
	internal ColorSpaceElement2 GetAlternate() { Element.ElementFactory factory = DescriptorStore.Primary; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateColorSpace); DescriptorStore.Primary = factory; } return GetElementAt<ColorSpaceElement2>(2, false, factory); }
	internal SampleElement GetSample() { Element.ElementFactory factory = DescriptorStore.Secondary; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateElement); DescriptorStore.Secondary = factory; } return GetElementAt<SampleElement>(3, false, factory); }
	internal ContainerElement22 GetContainer() { return GetElementAt<ContainerElement22>(4, false, null); }
}
