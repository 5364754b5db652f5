// SequenceElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class SequenceElement {
	internal FormField2 GetPageImportInst() { if (Target == null) { Target = GetElement<FormField2>(ManifestStrings.ResolveString(-42045504), true, global::ElementFactory.CreateElement); } return Target; }
	internal AtomicArrayElement<double> GetMatrix() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070775), true, AtomicTypes.Numbers); } return Values; }
	internal Element GetPageTransformer() { if (Source == null) { Source = GetElement<Element>(ManifestStrings.ResolveString(-42054917), false, global::ElementFactory.CreateElement); } return Source; }
}
