using WebAlvetor.IG.Elements;

internal sealed partial class SvgDocument {
	internal StyleRule GetStyle() { if (Style == null) { Style = GetElement<StyleRule>(ManifestStrings.ResolveString(-42018473), true, null); } return Style; }
	internal NamedElement2 GetMetadata() { if (Metadata == null) { Metadata = GetElement<NamedElement2>(ManifestStrings.ResolveString(-42073443), true, null); } return Metadata; }
	internal Element GetHead() { if (Head == null) { Head = GetElement<Element>(ManifestStrings.ResolveString(-42071027), true, global::ElementFactory.CreateElement); } return Head; }
	internal ArrayElement<Element> GetDefs() { if (Defs == null) { Defs = GetArrayElement<Element>(ManifestStrings.ResolveString(-42072283), false, true, false, global::ElementFactory.CreateTypedElement); } return Defs; }
	internal Element GetExtra() { if (Extra == null) { Extra = GetElement<Element>(ManifestStrings.ResolveString(-42070798), false, global::ElementFactory.CreateElement); } return Extra; }
	internal ArrayElement<SvgDocument> GetGroups() { if (Groups == null) { Groups = GetArrayElement<SvgDocument>(ManifestStrings.ResolveString(-42023171), false, true, false, null); } return Groups; }
	internal ArrayElement<SimpleElement3> GetLinks() { if (Links == null) { Links = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42070951), false, true, false, global::ElementFactory.CreateListElement); } return Links; }
}
