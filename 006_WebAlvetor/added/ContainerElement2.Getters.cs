// ContainerElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement2 {
	internal AtomicArrayElement<string> GetStrings() { if (StringCache == null) { StringCache = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42073897), true, AtomicTypes.Names); } return StringCache; }
	internal ArrayElement<Element> GetElements() { if (ElementCache == null) { ElementCache = GetArrayElement<Element>(ManifestStrings.ResolveString(-42018860), false, true, false, global::ElementFactory.CreateElement); } return ElementCache; }
}
