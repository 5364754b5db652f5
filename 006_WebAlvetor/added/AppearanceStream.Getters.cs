using WebAlvetor.IG.Elements;

partial class AppearanceStream {
	internal RectangleElement GetAlternate() { if (Alternate == null) { Alternate = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null); } return Alternate; }
	internal ContainerElement8 GetSub() { if (Sub == null) { Sub = GetElement<ContainerElement8>(ManifestStrings.ResolveString(-42045604), false, null); } return Sub; }
	internal GraphicElement3 GetSequence() { if (Sequence == null) { Sequence = GetElement<GraphicElement3>(ManifestStrings.ResolveString(-42045574), false, null); } return Sequence; }
	internal ListElement4 GetChannel() { if (Channel == null) { Channel = GetElement<ListElement4>(ManifestStrings.ResolveString(-42023171), false, null); } return Channel; }
	internal PageContentElement GetStream() { if (Stream == null) { Stream = GetElement<PageContentElement>(ManifestStrings.ResolveString(-42023221), false, null); } return Stream; }
	internal ContainerElement2 GetRange() { if (Range == null) { Range = GetElement<ContainerElement2>(ManifestStrings.ResolveString(-42022370), false, null); } return Range; }
	internal SimpleElement2 GetTint() { if (Tint == null) { Tint = GetElement<SimpleElement2>(ManifestStrings.ResolveString(-42023296), false, global::ElementFactory.CreateIndirectElement); } return Tint; }
	internal AtomicArrayElement<double> GetMatrix() { if (Matrix == null) { Matrix = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42045357), true, AtomicTypes.Numbers); } return Matrix; }
	internal DictElement<StringValueElement2> GetEntries() { if (Entries == null) { Entries = GetDictElement<StringValueElement2>(ManifestStrings.ResolveString(-42073611), false, null); } return Entries; }
	internal DictElement<ColorSpaceElement2> GetResources() { if (Resources == null) { Resources = GetDictElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42012446), false, global::ElementFactory.CreateColorSpace); } return Resources; }
	// The Element entry Accept reads as GetParent() right after its key; Element's own calls stay on its member.
	internal new Element GetParent() { if (Parent == null) { Parent = GetElement<Element>(ManifestStrings.ResolveString(-42070047), false, global::ElementFactory.CreateElement); } return Parent; }
}
