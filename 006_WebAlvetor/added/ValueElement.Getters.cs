// ValueElement (the structure tree root: StructureTree keeps it, StructureTree/ElementTransformHelper/WriteContext
// read and write its kids, ID tree, parent tree, role map and class map) has no Accept and its entry accessors are
// declared nowhere. Fields, obfuscated accessor pairs and GetKeyKind's "shown" keys all follow one order, the PDF
// structure tree root's (Type, K, IDTree, ParentTree, ParentTreeNextKey, RoleMap, ClassMap): nkt/nku = Items (K, the
// key SvgDocument reads its kids under, -42072283), IDTree = Sequence (-42032802), nkx/nky = Children (ParentTree,
// -42032725: LinkIndex stores the parent-tree map under it with the next key -42032759 beside it, the key GetIndex
// reads; nkz/nla are that int pair), nlb/nlc = Owner (RoleMap, -42032751: ElementTransformHelper merges role names
// under it), nld/nle = Groups (ClassMap, -42032669, the last shown key). The class map's values
// are built by the root's own CreateGroupArray (it takes the key DictElement's reader passes as state and builds
// exactly the dictionary's value type, ArrayElement<AnnotatedElement>); the role map is Element-typed (CreateElement:
// no creator is shown for it). Arrays/dictionaries with the flags of CreateGroupArray (lead decision 1).
// GetRoleElement/GetClassElement (WriteContext: the role map's and class map's dictionaries) = nlb/nld.
using WebAlvetor.IG.Elements;

internal sealed partial class ValueElement
{
    internal ArrayElement<SvgDocument> nkt() { if (Items == null) { Items = GetArrayElement<SvgDocument>(ManifestStrings.ResolveString(-42072283), false, true, false, null); } return Items; }
    internal void nku(ArrayElement<SvgDocument> value) { Items = SetArrayElement<SvgDocument>(ManifestStrings.ResolveString(-42072283), false, true, false, null, value); }
    internal GroupElement20<SvgDocument> GetIdTree() { if (Sequence == null) { Sequence = GetElement<GroupElement20<SvgDocument>>(ManifestStrings.ResolveString(-42032802), false, null); } return Sequence; }
    internal void SetIdTree(GroupElement20<SvgDocument> value) { Sequence = SetElement<GroupElement20<SvgDocument>>(ManifestStrings.ResolveString(-42032802), false, null, value); }
    internal ElementArray<Element> nkx() { if (Children == null) { Children = GetElement<ElementArray<Element>>(ManifestStrings.ResolveString(-42032725), false, null); } return Children; }
    internal void nky(ElementArray<Element> value) { Children = SetElement<ElementArray<Element>>(ManifestStrings.ResolveString(-42032725), false, null, value); }
    internal Element nlb() { if (Owner == null) { Owner = GetElement<Element>(ManifestStrings.ResolveString(-42032751), false, global::ElementFactory.CreateElement); } return Owner; }
    internal void nlc(Element value) { Owner = SetElement<Element>(ManifestStrings.ResolveString(-42032751), false, null, value); }
    internal Element GetRoleElement() { return nlb(); }
    internal DictElement<ArrayElement<AnnotatedElement>> nld() { if (Groups == null) { Groups = GetDictElement<ArrayElement<AnnotatedElement>>(ManifestStrings.ResolveString(-42032669), false, new Element.ElementFactory(CreateGroupArray)); } return Groups; }
    internal void nle(DictElement<ArrayElement<AnnotatedElement>> value) { Groups = SetDictElement<ArrayElement<AnnotatedElement>>(ManifestStrings.ResolveString(-42032669), false, new Element.ElementFactory(CreateGroupArray), value); }
    internal DictElement<ArrayElement<AnnotatedElement>> GetClassMap() { return nld(); }
    internal void SetClassMap(DictElement<ArrayElement<AnnotatedElement>> value) { nle(value); }
    internal Element GetClassElement() { return nld(); }
}
