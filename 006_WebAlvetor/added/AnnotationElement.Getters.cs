// AnnotationElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal partial class AnnotationElement {
	internal AtomicArrayElement<string> GetNames() { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42032315), true, AtomicTypes.Names); } return Names; }
}
