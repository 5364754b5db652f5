// ContainerElement11's entries as other code reads and writes them under other names: each name pair is the one
// field of its element type (GetGroup/SetGroup = GroupElement20<SimpleElement3>); the getter is the one Accept uses, setters store with Element.SetElement
// under that getter's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement11 {
	internal GroupElement20<SimpleElement3> GetGroup() { return Primary(); }
	internal void SetGroup(GroupElement20<SimpleElement3> value) { primary = SetElement<GroupElement20<SimpleElement3>>(ManifestStrings.ResolveString(-42030212), false, null, value); }
}
