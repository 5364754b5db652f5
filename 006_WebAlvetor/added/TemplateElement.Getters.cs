// TemplateElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class TemplateElement {
	internal string GetTypeName() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
}
