// ColorSpaceElement3's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ColorSpaceElement3 {
	internal AtomicArrayElement<string> GetStringArray() { if (StringArray == null) { StringArray = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42020374), true, AtomicTypes.Names); } return StringArray; }
	internal ArrayElement<SimpleElement3> GetElementArray() { if (ElementArray == null) { ElementArray = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42019283), false, true, false, global::ElementFactory.CreateListElement); } return ElementArray; }
}
