// PageContainer's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class PageContainer {
	internal ArrayElement<CompositeElement5> GetEntries() { if (Entries == null) { Entries = GetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42021727), false, true, false, global::ElementFactory.CreateElementOrDefault); } return Entries; }
	internal Element GetContent() { if (Content == null) { Content = GetElement<Element>(ManifestStrings.ResolveString(-42073366), false, global::ElementFactory.CreateElement); } return Content; }
	internal SequenceElement2 GetHeader() { if (Header == null) { Header = GetElement<SequenceElement2>(ManifestStrings.ResolveString(-42070976), false, null); } return Header; }
	internal SequenceElement2 GetFooter() { if (Footer == null) { Footer = GetElement<SequenceElement2>(ManifestStrings.ResolveString(-42024025), false, null); } return Footer; }
	internal AttributeElement GetBorder() { if (Border == null) { Border = GetElement<AttributeElement>(ManifestStrings.ResolveString(-42070669), false, null); } return Border; }
	internal ArrayElement<Element> GetItems() { if (Items == null) { Items = GetArrayElement<Element>(ManifestStrings.ResolveString(-42024090), false, true, false, global::ElementFactory.CreateElement); } return Items; }
	internal GroupElement15 GetShading() { if (Shading == null) { Shading = GetElement<GroupElement15>(ManifestStrings.ResolveString(-42067397), false, global::ElementFactory.CreateElement); } return Shading; }
	internal ChildGroupElement2 GetTextStyle() { if (TextStyle == null) { TextStyle = GetElement<ChildGroupElement2>(ManifestStrings.ResolveString(-42073682), false, null); } return TextStyle; }
	internal Element GetCaption() { if (Caption == null) { Caption = GetElement<Element>(ManifestStrings.ResolveString(-42024122), false, global::ElementFactory.CreateElement); } return Caption; }
}
