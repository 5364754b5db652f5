using WebAlvetor.IG.Elements;

internal sealed partial class ReferenceNode2 {
	internal ArticleElement GetArticle() { if (content == null) { content = GetElement<ArticleElement>(ManifestStrings.ResolveString(-42012638), false, null); } return content; }
}
