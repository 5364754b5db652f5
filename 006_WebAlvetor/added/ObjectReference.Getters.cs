// ObjectReference's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ObjectReference {
	internal TypedArrayElement GetTarget() { if (target == null) { target = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42018054), true, global::ElementFactory.CreateElement); } return target; }
}
