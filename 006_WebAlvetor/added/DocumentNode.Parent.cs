// DocumentNode's Accept reads its DocumentNode entry as GetParent() (key -42071005, announced right before),
// which Element's own GetParent() (the wrapper's parent) answers with the wrong type: the entry getter
// under that name, hiding the base one for DocumentNode receivers, by the rule of the restored element
// getters (see added/StyleRule.Getters.cs: cached field, key announced before it, sealed type, no factory).
using WebAlvetor.IG.Elements;

internal sealed partial class DocumentNode {
	internal new DocumentNode GetParent() { if (parent == null) { parent = GetElement<DocumentNode>(ManifestStrings.ResolveString(-42071005), false, null); } return parent; }
}
