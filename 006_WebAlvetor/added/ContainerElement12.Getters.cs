// ContainerElement12's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement12 {
	internal ArrayElement<Element> GetChildElements() { if (childElements == null) { childElements = GetArrayElement<Element>(ManifestStrings.ResolveString(-42070753), false, true, false, global::ElementFactory.CreateElement); } return childElements; }
	internal Element GetCachedElement() { if (cachedElement == null) { cachedElement = GetElement<Element>(ManifestStrings.ResolveString(-42019563), false, global::ElementFactory.CreateElement); } return cachedElement; }
}
