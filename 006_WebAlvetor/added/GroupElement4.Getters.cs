// GroupElement4's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
// Base-typed entries are built by the one ElementFactory creator that builds exactly that type's subclasses
// (SimpleElement3: CreateListElement, as GroupElement20/ElementArray build SimpleElement3 values;
// SimpleElement2: CreateIndirectElement; StyledElement: CreateNamedElement; ColorSpaceElement2: CreateColorSpace).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement4 {
	internal FieldElement3 GetRange() { if (Range == null) { Range = GetElement<FieldElement3>(ManifestStrings.ResolveString(-42011870), false, null); } return Range; }
	internal ColorSpaceElement2 GetExtent() { if (Extent == null) { Extent = GetElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42065587), false, global::ElementFactory.CreateColorSpace); } return Extent; }
	internal ArrayElement<GraphicElement> GetChildren() { if (Children == null) { Children = GetArrayElement<GraphicElement>(ManifestStrings.ResolveString(-42011940), false, true, false, null); } return Children; }
	internal TypedArrayElement GetContextElement() { if (Context == null) { Context = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42011845), true, global::ElementFactory.CreateElement); } return Context; }
	// The Accept locals declared `var`: the Element entry (-42011947, a number, name or string: CreateElement) and the
	// name tree (-42045604, GroupElement20<Element>, sealed). AxisGizmo reads and writes the GraphicElement array as
	// GetItems/SetItems and the Element entry as SetTitle; Accept's own call of the name tree, also GetItems(), could
	// not share that name (return types differ): renamed GetItemTree at the call (1 line, lead decision 3's rule).
	internal Element GetLink() { if (Link == null) { Link = GetElement<Element>(ManifestStrings.ResolveString(-42011947), false, global::ElementFactory.CreateElement); } return Link; }
	internal GroupElement20<Element> GetItemTree() { if (Items == null) { Items = GetElement<GroupElement20<Element>>(ManifestStrings.ResolveString(-42045604), false, null); } return Items; }
	internal ArrayElement<GraphicElement> GetItems() { return GetChildren(); }
	internal void SetItems(ArrayElement<GraphicElement> value) { Children = SetArrayElement<GraphicElement>(ManifestStrings.ResolveString(-42011940), false, true, false, null, value); }
	internal void SetTitle(Element value) { Link = SetElement<Element>(ManifestStrings.ResolveString(-42011947), false, null, value); }
}
