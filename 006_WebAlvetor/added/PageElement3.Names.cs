// PageElement3's entry setters; each stores with Element.SetElement under its getter's key and flags
// (SetAcroForm: GetPageActions'; SetPageTransitions: GetPageTransitions', the ValueElement entry, whose key is the type name
// StructureTree gives the new ValueElement; SetPageBounds: GetPageBounds'; SetPageRotation: GetPageRotation').
using WebAlvetor.IG.Elements;

internal sealed partial class PageElement3 {
	internal void SetAcroForm(GroupElement12 value) { PageActions = SetElement<GroupElement12>(ManifestStrings.ResolveString(-42073731), false, null, value); }
	internal void SetPageTransitions(ValueElement value) { PageTransitions = SetElement<ValueElement>(ManifestStrings.ResolveString(-42073717), false, null, value); }
	internal void SetPageBounds(CollectionElement value) { PageBounds = SetElement<CollectionElement>(ManifestStrings.ResolveString(-42073845), false, null, value); }
	internal void SetPageRotation(MarkInfoDictionary value) { PageRotation = SetElement<MarkInfoDictionary>(ManifestStrings.ResolveString(-42073761), false, null, value); }
}
