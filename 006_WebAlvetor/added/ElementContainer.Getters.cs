using WebAlvetor.IG.Elements;

internal sealed partial class ElementContainer {
	internal GroupElement20<Element> GetBaseElement() { if (BaseElement == null) { BaseElement = GetElement<GroupElement20<Element>>(ManifestStrings.ResolveString(-42073821), false, null); } return BaseElement; }
	internal GroupElement20<AppearanceStream> GetDescriptors() { if (Descriptors == null) { Descriptors = GetElement<GroupElement20<AppearanceStream>>(ManifestStrings.ResolveString(-42070976), false, null); } return Descriptors; }
	internal GroupElement20<ContentElement4> GetHeaders() { if (Headers == null) { Headers = GetElement<GroupElement20<ContentElement4>>(ManifestStrings.ResolveString(-42070255), false, null); } return Headers; }
	internal GroupElement20<StyleRule> GetPrimaryLink() { if (PrimaryLink == null) { PrimaryLink = GetElement<GroupElement20<StyleRule>>(ManifestStrings.ResolveString(-42074039), false, null); } return PrimaryLink; }
	internal GroupElement20<StyleRule> GetSecondaryLink() { if (SecondaryLink == null) { SecondaryLink = GetElement<GroupElement20<StyleRule>>(ManifestStrings.ResolveString(-42023943), false, null); } return SecondaryLink; }
	internal GroupElement20<GroupElement17> GetPrimaryDict() { if (PrimaryDict == null) { PrimaryDict = GetElement<GroupElement20<GroupElement17>>(ManifestStrings.ResolveString(-42016898), false, null); } return PrimaryDict; }
	internal GroupElement20<GroupElement17> GetSecondaryDict() { if (SecondaryDict == null) { SecondaryDict = GetElement<GroupElement20<GroupElement17>>(ManifestStrings.ResolveString(-42016908), false, null); } return SecondaryDict; }
	internal GroupElement20<SimpleElement3> GetTagItem() { if (TagItem == null) { TagItem = GetElement<GroupElement20<SimpleElement3>>(ManifestStrings.ResolveString(-42016957), false, null); } return TagItem; }
	internal GroupElement20<EmbeddedSlideShow> GetExtras() { if (Extras == null) { Extras = GetElement<GroupElement20<EmbeddedSlideShow>>(ManifestStrings.ResolveString(-42016937), false, null); } return Extras; }
	internal GroupElement20<GroupElement> GetEntries() { if (Entries == null) { Entries = GetElement<GroupElement20<GroupElement>>(ManifestStrings.ResolveString(-42016919), false, null); } return Entries; }
	internal GroupElement20<TypedArrayElement> GetFooter() { if (Footer == null) { Footer = GetElement<GroupElement20<TypedArrayElement>>(ManifestStrings.ResolveString(-42016848), false, null); } return Footer; }
}
