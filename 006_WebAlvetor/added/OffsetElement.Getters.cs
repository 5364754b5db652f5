// OffsetElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class OffsetElement {
	internal TypedArrayElement GetChildElement() { if (Child == null) { Child = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42018462), true, global::ElementFactory.CreateElement); } return Child; }
}
