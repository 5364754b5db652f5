// ReferenceNode2's ArticleElement entry (its one element field) as Annotation's file attachment builder
// reads and writes it: GetArticle = GetContent; SetArticle stores with Element.SetElement under its key.
using WebAlvetor.IG.Elements;

internal sealed partial class ReferenceNode2 {
	internal ArticleElement GetArticle() { return GetContent(); }
	internal void SetArticle(ArticleElement value) { content = SetElement<ArticleElement>(ManifestStrings.ResolveString(-42012638), false, null, value); }
}
