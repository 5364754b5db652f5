using WebAlvetor.IG.Elements;

internal sealed partial class ElementWithFlags {
	internal ExplicitDestination GetCachedState() { if (CachedState == null) { CachedState = GetElement<ExplicitDestination>(ManifestStrings.ResolveString(-42023758), false, null); } return CachedState; }
	internal Element GetCachedElement() { if (CachedElement == null) { CachedElement = GetElement<Element>(ManifestStrings.ResolveString(-42071005), false, global::ElementFactory.CreateElement); } return CachedElement; }
}
