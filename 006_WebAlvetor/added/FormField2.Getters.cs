// FormField2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal partial class FormField2 {
	internal ArrayElement<SimpleElement3> GetChildArray() { if (Children == null) { Children = GetArrayElement<SimpleElement3>(ManifestStrings.ResolveString(-42070951), false, true, false, global::ElementFactory.CreateListElement); } return Children; }
}
