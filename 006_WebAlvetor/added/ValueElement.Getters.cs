using WebAlvetor.IG.Elements;

internal sealed partial class ValueElement
{
    internal ArrayElement<SvgDocument> GetItems() { if (Items == null) { Items = GetArrayElement<SvgDocument>(ManifestStrings.ResolveString(-42072283), false, true, false, null); } return Items; }
    internal void SetItems(ArrayElement<SvgDocument> value) { Items = SetArrayElement<SvgDocument>(ManifestStrings.ResolveString(-42072283), false, true, false, null, value); }
    internal GroupElement20<SvgDocument> GetIdTree() { if (Sequence == null) { Sequence = GetElement<GroupElement20<SvgDocument>>(ManifestStrings.ResolveString(-42032802), false, null); } return Sequence; }
    internal void SetIdTree(GroupElement20<SvgDocument> value) { Sequence = SetElement<GroupElement20<SvgDocument>>(ManifestStrings.ResolveString(-42032802), false, null, value); }
    internal ElementArray<Element> GetChildren() { if (Children == null) { Children = GetElement<ElementArray<Element>>(ManifestStrings.ResolveString(-42032725), false, null); } return Children; }
    internal void SetChildren(ElementArray<Element> value) { Children = SetElement<ElementArray<Element>>(ManifestStrings.ResolveString(-42032725), false, null, value); }
    internal Element GetRoleElement() { if (Owner == null) { Owner = GetElement<Element>(ManifestStrings.ResolveString(-42032751), false, global::ElementFactory.CreateElement); } return Owner; }
    internal void SetRoleElement(Element value) { Owner = SetElement<Element>(ManifestStrings.ResolveString(-42032751), false, null, value); }
    internal DictElement<ArrayElement<AnnotatedElement>> GetClassMap() { if (Groups == null) { Groups = GetDictElement<ArrayElement<AnnotatedElement>>(ManifestStrings.ResolveString(-42032669), false, new Element.ElementFactory(CreateGroupArray)); } return Groups; }
    internal void SetClassMap(DictElement<ArrayElement<AnnotatedElement>> value) { Groups = SetDictElement<ArrayElement<AnnotatedElement>>(ManifestStrings.ResolveString(-42032669), false, new Element.ElementFactory(CreateGroupArray), value); }
    internal Element GetClassElement() { return GetClassMap(); }
}
