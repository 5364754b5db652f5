// FormElement2 (the DeviceN space; its names are read at 1 by the code: GetNames) is an array-based colour space: its Accept announces each part under a label and reads it with a getter
// the code no longer declares. Read with Element.GetElementAt at the part's position in the PDF colour-space array
// ([/DeviceN names alternate tintTransform attributes]: alternate at 2, tint transform at 3, attributes at 4), no reference required, not cached (the class keeps no field for it); factories (lead decision 2): the
// colour-space part with CreateColorSpace (its one creator), the tint transform (SampleElement, a base type) with CreateElement, the attributes (sealed) with none, each created once into
// the static factory cache the class keeps, in Accept's order (as ValueElement.CreateGroupArray fills its cache).
using WebAlvetor.IG.Elements;

internal sealed partial class FormElement2 {
	internal ColorSpaceElement2 GetAlternate() { Element.ElementFactory factory = DescriptorStore.Primary; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateColorSpace); DescriptorStore.Primary = factory; } return GetElementAt<ColorSpaceElement2>(2, false, factory); }
	internal SampleElement GetSample() { Element.ElementFactory factory = DescriptorStore.Secondary; if (factory == null) { factory = new Element.ElementFactory(global::ElementFactory.CreateElement); DescriptorStore.Secondary = factory; } return GetElementAt<SampleElement>(3, false, factory); }
	internal ContainerElement22 GetContainer() { return GetElementAt<ContainerElement22>(4, false, null); }
}
