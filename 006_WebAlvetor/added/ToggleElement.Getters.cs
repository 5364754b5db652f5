// ToggleElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ToggleElement {
	internal NamedElement3 GetChildContent() { if (ChildContent == null) { ChildContent = GetElement<NamedElement3>(ManifestStrings.ResolveString(-42070382), true, null); } return ChildContent; }
}
