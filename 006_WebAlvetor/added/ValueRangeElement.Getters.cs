// ValueRangeElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ValueRangeElement {
	internal string GetTypeName() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
	internal GroupElement16 GetOutline() { if (outline == null) { outline = GetElement<GroupElement16>(ManifestStrings.ResolveString(-42072913), false, null); } return outline; }
	internal AtomicArrayElement<double> GetValues() { if (valueCache == null) { valueCache = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), true, AtomicTypes.Numbers); } return valueCache; }
	internal ShapeElement GetStyleRef() { if (styleRef == null) { styleRef = GetElement<ShapeElement>(ManifestStrings.ResolveString(-42072899), false, null); } return styleRef; }
	internal RectangleElement GetTag() { if (tag == null) { tag = GetElement<RectangleElement>(ManifestStrings.ResolveString(-42074090), false, null); } return tag; }
}
