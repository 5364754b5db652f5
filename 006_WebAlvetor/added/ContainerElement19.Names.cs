// ContainerElement19 is the annotation additional-actions dictionary.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement19 {
	internal void Add(GroupElement15 value) { ChildElementFour = SetElement<GroupElement15>(ManifestStrings.ResolveString(-42070981), false, global::ElementFactory.CreateElement, value); }
}
