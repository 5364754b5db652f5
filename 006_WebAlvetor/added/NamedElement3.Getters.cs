using WebAlvetor.IG.Elements;

internal sealed partial class NamedElement3 {
	internal Element LinkedElement() { if (innerElement == null) { innerElement = GetElement<Element>(ManifestStrings.ResolveString(-42018666), false, global::ElementFactory.CreateElement); } return innerElement; }
}
