using WebAlvetor.IG.Elements;

internal sealed partial class ChartLayoutElement {
	internal PageElement3 GetLayout() { if (Layout == null) { Layout = GetElement<PageElement3>(ManifestStrings.ResolveString(-42008838), true, null); } return Layout; }
	internal DocumentInfoElement GetBorder() { if (Border == null) { Border = GetElement<DocumentInfoElement>(ManifestStrings.ResolveString(-42008872), true, null); } return Border; }
	internal StyledElement GetFormat() { if (Format == null) { Format = GetElement<StyledElement>(ManifestStrings.ResolveString(-42008847), false, global::ElementFactory.CreateNamedElement); } return Format; }
	internal AtomicArrayElement<string> GetTags() { if (Tags == null) { Tags = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42008893), true, AtomicTypes.Names); } return Tags; }
}
