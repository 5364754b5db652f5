// LabelledElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class LabelledElement2 {
	internal TypedArrayElement GetTarget() { if (Target == null) { Target = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42019758), true, global::ElementFactory.CreateElement); } return Target; }
}
