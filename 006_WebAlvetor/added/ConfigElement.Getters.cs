// ConfigElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ConfigElement {
	internal SampleElement GetKind() { if (Kind == null) { Kind = GetElement<SampleElement>(ManifestStrings.ResolveString(-42070764), false, global::ElementFactory.CreateElement); } return Kind; }
	internal Element GetLabel() { if (Label == null) { Label = GetElement<Element>(ManifestStrings.ResolveString(-42023622), false, global::ElementFactory.CreateElement); } return Label; }
	internal SampleElement GetStyle() { if (Style == null) { Style = GetElement<SampleElement>(ManifestStrings.ResolveString(-42023632), false, global::ElementFactory.CreateElement); } return Style; }
	internal Element GetHeader() { if (Header == null) { Header = GetElement<Element>(ManifestStrings.ResolveString(-42023797), false, global::ElementFactory.CreateElement); } return Header; }
	internal Element GetFooter() { if (Footer == null) { Footer = GetElement<Element>(ManifestStrings.ResolveString(-42054917), false, global::ElementFactory.CreateElement); } return Footer; }
	internal Element GetPrefix() { if (Prefix == null) { Prefix = GetElement<Element>(ManifestStrings.ResolveString(-42023666), false, global::ElementFactory.CreateElement); } return Prefix; }
	internal Element GetSuffix() { if (Suffix == null) { Suffix = GetElement<Element>(ManifestStrings.ResolveString(-42023743), false, global::ElementFactory.CreateElement); } return Suffix; }
	internal Element GetBody() { if (Body == null) { Body = GetElement<Element>(ManifestStrings.ResolveString(-42045480), false, global::ElementFactory.CreateElement); } return Body; }
	// The four entries Accept reads: keys as announced, fields in declaration order.
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42071005), false, true, false, global::ElementFactory.CreateElement); } return Children; }
	internal ArrayElement<Element> GetExtras() { if (Extras == null) { Extras = GetArrayElement<Element>(ManifestStrings.ResolveString(-42072043), false, true, false, global::ElementFactory.CreateElement); } return Extras; }
	internal AtomicArrayElement<string> GetTags() { if (Tags == null) { Tags = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42045463), true, AtomicTypes.Names); } return Tags; }
	internal AtomicArrayElement<double> GetWeights() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42023676), true, AtomicTypes.Numbers); } return Weights; }
}
