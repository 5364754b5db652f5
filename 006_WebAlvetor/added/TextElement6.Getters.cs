// TextElement6's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class TextElement6 {
	internal string GetInfo() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
}
