// BindingElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class BindingElement {
	internal ArrayElement<StyleRule> GetEntries() { if (Entries == null) { Entries = GetArrayElement<StyleRule>(ManifestStrings.ResolveString(-42074039), false, true, false, null); } return Entries; }
	internal ArrayElement<ColorSpaceElement2> GetNodes() { if (Nodes == null) { Nodes = GetArrayElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42065587), false, true, false, global::ElementFactory.CreateColorSpace); } return Nodes; }
}
