using WebAlvetor.IG.Elements;

sealed partial class Line2 {
	internal TypedElement GetChildGroup() { if (childGroup == null) { childGroup = GetElement<TypedElement>(ManifestStrings.ResolveString(-42011999), true, null); } return childGroup; }
	internal Element GetChildElement() { if (childElement == null) { childElement = GetElement<Element>(ManifestStrings.ResolveString(-42011984), false, global::ElementFactory.CreateElement); } return childElement; }
}
