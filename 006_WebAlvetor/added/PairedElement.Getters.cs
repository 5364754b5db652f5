// PairedElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class PairedElement {
	internal NamedTextElement GetStartElement() { if (StartElement == null) { StartElement = GetElement<NamedTextElement>(ManifestStrings.ResolveString(-42055011), false, global::ElementFactory.CreateElement); } return StartElement; }
	internal NamedTextElement GetEndElement() { if (EndElement == null) { EndElement = GetElement<NamedTextElement>(ManifestStrings.ResolveString(-42055399), false, global::ElementFactory.CreateElement); } return EndElement; }
}
