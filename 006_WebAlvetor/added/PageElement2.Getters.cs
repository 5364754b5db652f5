using WebAlvetor.IG.Elements;

internal partial class PageElement2 {
	internal RectangleElement GetFrame() { if (Frame == null) { Frame = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42059854), false, null); } return Frame; }
	internal StyleRule GetBody() { if (Body == null) { Body = GetElement<StyleRule>(ManifestStrings.ResolveString(-42071027), true, null); } return Body; }
	internal SequenceElement2 GetTable() { if (Table == null) { Table = GetElement<SequenceElement2>(ManifestStrings.ResolveString(-42070976), false, null); } return Table; }
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42070954), false, true, false, global::ElementFactory.CreateElement); } return Children; }
	internal AtomicArrayElement<double> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Values; }
	internal Element GetLegend() { if (Legend == null) { Legend = GetElement<Element>(ManifestStrings.ResolveString(-42070047), false, global::ElementFactory.CreateElement); } return Legend; }
	internal ArrayElement<SimpleElement3> GetEntries() { if (Entries == null) { Entries = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42070951), false, true, false, global::ElementFactory.CreateListElement); } return Entries; }
}
