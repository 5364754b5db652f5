// ReferenceNode2's ArticleElement entry (its one element field) as Annotation's file attachment builder
// writes it: SetArticle stores with Element.SetElement under GetArticle's key.
using WebAlvetor.IG.Elements;

internal sealed partial class ReferenceNode2 {
	internal void SetArticle(ArticleElement value) { content = SetElement<ArticleElement>(ManifestStrings.ResolveString(-42012638), false, null, value); }
}
