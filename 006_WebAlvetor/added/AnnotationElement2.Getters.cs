using WebAlvetor.IG.Elements;

internal sealed partial class AnnotationElement2 {
	internal LabeledContentElement GetHeader() { if (Header == null) { Header = GetElement<LabeledContentElement>(ManifestStrings.ResolveString(-42023991), false, null); } return Header; }
	internal ArrayElement<CompositeElement5> GetEntries() { if (Entries == null) { Entries = GetArrayElement<CompositeElement5>(ManifestStrings.ResolveString(-42024209), false, true, false, global::ElementFactory.CreateElementOrDefault); } return Entries; }
}
