// SetGroup stores ContainerElement11's one GroupElement20<SimpleElement3> entry (the one Primary reads) under Primary's key and flags.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement11 {
	internal void SetGroup(GroupElement20<SimpleElement3> value) { primary = SetElement<GroupElement20<SimpleElement3>>(ManifestStrings.ResolveString(-42030212), false, null, value); }
}
