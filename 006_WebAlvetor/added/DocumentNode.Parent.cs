using WebAlvetor.IG.Elements;

internal sealed partial class DocumentNode {
	internal new DocumentNode GetParent() { if (parent == null) { parent = GetElement<DocumentNode>(ManifestStrings.ResolveString(-42071005), false, null); } return parent; }
}
