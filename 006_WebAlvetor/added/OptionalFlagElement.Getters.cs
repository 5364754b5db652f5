using WebAlvetor.IG.Elements;

internal sealed partial class OptionalFlagElement {
	internal ImageElement2 GetInner() { if (Inner == null) { Inner = GetElement<ImageElement2>(ManifestStrings.ResolveString(-42070132), true, null); } return Inner; }
	internal ResourceLinkElement GetExtra() { if (Extra == null) { Extra = GetElement<ResourceLinkElement>(ManifestStrings.ResolveString(-42070047), false, null); } return Extra; }
}
