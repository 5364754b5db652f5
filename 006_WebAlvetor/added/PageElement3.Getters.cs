using WebAlvetor.IG.Elements;

internal sealed partial class PageElement3 {
	internal Extensions GetPageResources() { if (PageResources == null) { PageResources = GetElement<Extensions>(ManifestStrings.ResolveString(-42073951), false, null); } return PageResources; }
	internal GroupElement13 GetPageContents() { if (PageContents == null) { PageContents = GetElement<GroupElement13>(ManifestStrings.ResolveString(-42074039), true, null); } return PageContents; }
	internal ElementContainer GetPageExtensions() { if (PageExtensions == null) { PageExtensions = GetElement<ElementContainer>(ManifestStrings.ResolveString(-42073897), false, null); } return PageExtensions; }
	internal CollectionElement GetPageBounds() { if (PageBounds == null) { PageBounds = GetElement<CollectionElement>(ManifestStrings.ResolveString(-42073845), false, null); } return PageBounds; }
	internal ContainerElement10 GetPageCrop() { if (PageCrop == null) { PageCrop = GetElement<ContainerElement10>(ManifestStrings.ResolveString(-42073758), true, null); } return PageCrop; }
	internal CompositeElement3 GetPageLinks() { if (PageLinks == null) { PageLinks = GetElement<CompositeElement3>(ManifestStrings.ResolveString(-42073682), false, null); } return PageLinks; }
	internal FormFieldElement3 GetPageGroup() { if (PageGroup == null) { PageGroup = GetElement<FormFieldElement3>(ManifestStrings.ResolveString(-42070235), false, null); } return PageGroup; }
	internal GroupElement12 GetPageActions() { if (PageActions == null) { PageActions = GetElement<GroupElement12>(ManifestStrings.ResolveString(-42073731), false, null); } return PageActions; }
	internal ValueElement GetPageTransitions() { if (PageTransitions == null) { PageTransitions = GetElement<ValueElement>(ManifestStrings.ResolveString(-42073717), false, null); } return PageTransitions; }
	internal MarkInfoDictionary GetPageRotation() { if (PageRotation == null) { PageRotation = GetElement<MarkInfoDictionary>(ManifestStrings.ResolveString(-42073761), false, null); } return PageRotation; }
	internal ContainerBlock GetPageLabels() { if (PageLabels == null) { PageLabels = GetElement<ContainerBlock>(ManifestStrings.ResolveString(-42073883), false, null); } return PageLabels; }
	internal ArrayContainerElement GetPageFilter() { if (PageFilter == null) { PageFilter = GetElement<ArrayContainerElement>(ManifestStrings.ResolveString(-42073643), false, null); } return PageFilter; }
	internal CompositeElement4 GetPageStructure() { if (PageStructure == null) { PageStructure = GetElement<CompositeElement4>(ManifestStrings.ResolveString(-42073893), false, null); } return PageStructure; }
	internal FieldSetElement GetPageColorSpace() { if (PageColorSpace == null) { PageColorSpace = GetElement<FieldSetElement>(ManifestStrings.ResolveString(-42073910), false, null); } return PageColorSpace; }
	internal ContainerElement4 GetPageLayout() { if (PageLayout == null) { PageLayout = GetElement<ContainerElement4>(ManifestStrings.ResolveString(-42073689), false, null); } return PageLayout; }
	internal StringListElement2 GetPageMatrix() { if (PageMatrix == null) { PageMatrix = GetElement<StringListElement2>(ManifestStrings.ResolveString(-42073659), false, null); } return PageMatrix; }
	internal ContentElement2 GetPageOutline() { if (PageOutline == null) { PageOutline = GetElement<ContentElement2>(ManifestStrings.ResolveString(-42073667), false, null); } return PageOutline; }
	internal ElementArray<FormattedValueElement> GetPageFonts() { if (PageFonts == null) { PageFonts = GetElement<ElementArray<FormattedValueElement>>(ManifestStrings.ResolveString(-42073930), false, null); } return PageFonts; }
	internal DictElement<Element> GetPageEntries() { if (PageEntries == null) { PageEntries = GetDictElement<Element>(ManifestStrings.ResolveString(-42073821), false, global::ElementFactory.CreateElement); } return PageEntries; }
	internal ArrayElement<ReferenceElement> GetPageBoxes() { if (PageBoxes == null) { PageBoxes = GetArrayElement<ReferenceElement>(ManifestStrings.ResolveString(-42074025), false, true, false, null); } return PageBoxes; }
	internal Element GetPageParent() { if (PageParent == null) { PageParent = GetElement<Element>(ManifestStrings.ResolveString(-42073964), false, global::ElementFactory.CreateElement); } return PageParent; }
	internal ArrayElement<FormField> GetPageAnnotations() { if (PageAnnotations == null) { PageAnnotations = GetArrayElement<FormField>(ManifestStrings.ResolveString(-42073631), false, true, false, null); } return PageAnnotations; }
	internal Element GetPageMetadata() { if (PageMetadata == null) { PageMetadata = GetElement<Element>(ManifestStrings.ResolveString(-42073611), false, global::ElementFactory.CreateElement); } return PageMetadata; }
	internal Element GetPageTabOrder() { if (PageTabOrder == null) { PageTabOrder = GetElement<Element>(ManifestStrings.ResolveString(-42073793), false, global::ElementFactory.CreateElement); } return PageTabOrder; }
	internal ArrayElement<PageElement4> GetPageImages() { if (PageImages == null) { PageImages = GetArrayElement<PageElement4>(ManifestStrings.ResolveString(-42072520), false, true, false, null); } return PageImages; }
	internal ArrayElement<SimpleElement3> GetPageShadings() { if (PageShadings == null) { PageShadings = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42070951), false, true, false, global::ElementFactory.CreateListElement); } return PageShadings; }
}
