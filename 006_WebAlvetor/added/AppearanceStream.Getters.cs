// AppearanceStream's element getters, which its Accept calls right after announcing each key and which the code no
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

partial class AppearanceStream {
	internal RectangleElement GetAlternate() { if (Alternate == null) { Alternate = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42045524), false, null); } return Alternate; }
	internal ContainerElement8 GetSub() { if (Sub == null) { Sub = GetElement<ContainerElement8>(ManifestStrings.ResolveString(-42045604), false, null); } return Sub; }
	internal GraphicElement3 GetSequence() { if (Sequence == null) { Sequence = GetElement<GraphicElement3>(ManifestStrings.ResolveString(-42045574), false, null); } return Sequence; }
	internal ListElement4 GetChannel() { if (Channel == null) { Channel = GetElement<ListElement4>(ManifestStrings.ResolveString(-42023171), false, null); } return Channel; }
	internal PageContentElement GetStream() { if (Stream == null) { Stream = GetElement<PageContentElement>(ManifestStrings.ResolveString(-42023221), false, null); } return Stream; }
	internal ContainerElement2 GetRange() { if (Range == null) { Range = GetElement<ContainerElement2>(ManifestStrings.ResolveString(-42022370), false, null); } return Range; }
	internal SimpleElement2 GetTint() { if (Tint == null) { Tint = GetElement<SimpleElement2>(ManifestStrings.ResolveString(-42023296), false, global::ElementFactory.CreateIndirectElement); } return Tint; }
	internal AtomicArrayElement<double> GetMatrix() { if (Matrix == null) { Matrix = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42045357), true, AtomicTypes.Numbers); } return Matrix; }
	internal DictElement<StringValueElement2> GetEntries() { if (Entries == null) { Entries = GetDictElement<StringValueElement2>(ManifestStrings.ResolveString(-42073611), false, null); } return Entries; }
	internal DictElement<ColorSpaceElement2> GetResources() { if (Resources == null) { Resources = GetDictElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42012446), false, global::ElementFactory.CreateColorSpace); } return Resources; }
	// The Element entry Accept reads as GetParent() right after its key, which compiled against Element's wrapper
	// parent: hidden here for AppearanceStream/TextElement3 receivers only, none of which calls GetParent() for the
	// wrapper parent (lead decision 3); Element's own calls stay on its member.
	internal new Element GetParent() { if (Parent == null) { Parent = GetElement<Element>(ManifestStrings.ResolveString(-42070047), false, global::ElementFactory.CreateElement); } return Parent; }
	// FormDocument's GetBBox (a new form XObject's bounding box, set with SetRect) = the one RectangleElement entry.
	internal RectangleElement GetBBox() { return GetAlternate(); }
}
