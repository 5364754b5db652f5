using WebAlvetor.IG.Elements;

sealed partial class NamedElement {
	internal GroupElement4 GetInnerNode() { if (innerNode == null) { innerNode = GetElement<GroupElement4>(ManifestStrings.ResolveString(-42009317), true, null); } return innerNode; }
}
