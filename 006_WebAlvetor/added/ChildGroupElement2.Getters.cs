// ChildGroupElement2's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
using WebAlvetor.IG.Elements;

internal sealed partial class ChildGroupElement2 {
	internal ContentElement4 GetFirstChild() { if (FirstChild == null) { FirstChild = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42072283), false, null); } return FirstChild; }
	internal ContentElement4 GetSecondChild() { if (SecondChild == null) { SecondChild = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42070790), false, null); } return SecondChild; }
	internal ContentElement4 GetThirdChild() { if (ThirdChild == null) { ThirdChild = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42073366), false, null); } return ThirdChild; }
	internal ContentElement4 GetFourthChild() { if (FourthChild == null) { FourthChild = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42070798), false, null); } return FourthChild; }
}
