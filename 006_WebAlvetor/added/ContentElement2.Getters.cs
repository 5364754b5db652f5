using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement2 {
	internal ElementGroup3 GetFooter() { if (Footer == null) { Footer = GetElement<ElementGroup3>(ManifestStrings.ResolveString(-42070255), false, null); } return Footer; }
	internal SimpleElement3 GetCaptionElement() { if (Caption == null) { Caption = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return Caption; }
	internal AtomicArrayElement<string> GetKeywords() { if (Keywords == null) { Keywords = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42008893), true, AtomicTypes.Names); } return Keywords; }
	internal ArrayElement<PageContainer> GetSections() { if (Sections == null) { Sections = GetArrayElement<PageContainer>(ManifestStrings.ResolveString(-42024209), false, true, false, null); } return Sections; }
	internal ArrayElement<ListElement> GetRows() { if (Rows == null) { Rows = GetArrayElement<ListElement>(ManifestStrings.ResolveString(-42074039), false, true, false, null); } return Rows; }
	internal ArrayElement<PageElement2> GetCells() { if (Cells == null) { Cells = GetArrayElement<PageElement2>(ManifestStrings.ResolveString(-42024203), false, true, false, global::ElementFactory.CreateElement); } return Cells; }
	internal TypedArrayElement GetOptions() { if (Options == null) { Options = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42021479), true, global::ElementFactory.CreateElement); } return Options; }
	internal ArrayElement<SimpleElement3> GetChildren() { if (Children == null) { Children = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42024250), false, true, false, global::ElementFactory.CreateListElement); } return Children; }
}
