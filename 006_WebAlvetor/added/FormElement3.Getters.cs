// FormElement3's element getters, which its Accept calls right after announcing each key and which the code no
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

internal sealed partial class FormElement3 {
	internal ChildGroupElement GetLabel() { if (labelNode == null) { labelNode = GetElement<ChildGroupElement>(ManifestStrings.ResolveString(-42018415), false, null); } return labelNode; }
	internal NumericOptionsElement GetLeft() { if (leftNode == null) { leftNode = GetElement<NumericOptionsElement>(ManifestStrings.ResolveString(-42018322), false, null); } return leftNode; }
	internal NumericOptionsElement GetRight() { if (rightNode == null) { rightNode = GetElement<NumericOptionsElement>(ManifestStrings.ResolveString(-42072899), false, null); } return rightNode; }
}
