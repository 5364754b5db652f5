// WrapperElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class WrapperElement2 {
	internal ExplicitDestination GetContent() { if (Content == null) { Content = GetElement<ExplicitDestination>(ManifestStrings.ResolveString(-42071005), false, null); } return Content; }
}
