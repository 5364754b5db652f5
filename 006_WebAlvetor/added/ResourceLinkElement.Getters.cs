using WebAlvetor.IG.Elements;

internal sealed partial class ResourceLinkElement {
	internal TemplateElement2 GetChild() { if (Child == null) { Child = GetElement<TemplateElement2>(ManifestStrings.ResolveString(-42019850), false, null); } return Child; }
}
