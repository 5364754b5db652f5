// ColorValue2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ColorValue2 {
	internal AtomicArrayElement<double> GetComponents() { if (Components == null) { Components = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Components; }
	internal AtomicArrayElement<double?> GetOptionalComponents() { if (OptionalComponents == null) { OptionalComponents = GetAtomicArrayElement<double?>(ManifestStrings.ResolveString(-42070639), true, AtomicTypes.Numbers); } return OptionalComponents; }
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42070075), false, true, false, global::ElementFactory.CreateElement); } return Children; }
	internal ArrayElement<Element> GetAnnotations() { if (Annotations == null) { Annotations = GetArrayElement<Element>(ManifestStrings.ResolveString(-42072924), false, true, false, global::ElementFactory.CreateElement); } return Annotations; }
}
