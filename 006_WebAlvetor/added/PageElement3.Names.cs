// PageElement3's entries read and written by other code under other names; each is the one field of its
// element type (FormDocument's GetAcroForm/SetAcroForm = the GroupElement12 entry; ElementTransformHelper's
// GetStructRoot and StructureTree's umd = the ValueElement entry, whose key is the type name StructureTree
// gives the new ValueElement; StructureTree's ulk/ull = the CollectionElement entry, ume/umf = the
// MarkInfoDictionary entry). Setters store with Element.SetElement under the getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class PageElement3 {
	internal GroupElement12 GetAcroForm() { return GetPageActions(); }
	internal void SetAcroForm(GroupElement12 value) { PageActions = SetElement<GroupElement12>(ManifestStrings.ResolveString(-42073731), false, null, value); }
	internal ValueElement GetStructRoot() { return GetPageTransitions(); }
	internal void umd(ValueElement value) { PageTransitions = SetElement<ValueElement>(ManifestStrings.ResolveString(-42073717), false, null, value); }
	internal CollectionElement ulk() { return GetPageBounds(); }
	internal void ull(CollectionElement value) { PageBounds = SetElement<CollectionElement>(ManifestStrings.ResolveString(-42073845), false, null, value); }
	internal MarkInfoDictionary ume() { return GetPageRotation(); }
	internal void umf(MarkInfoDictionary value) { PageRotation = SetElement<MarkInfoDictionary>(ManifestStrings.ResolveString(-42073761), false, null, value); }
}
