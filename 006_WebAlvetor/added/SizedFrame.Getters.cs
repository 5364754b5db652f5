using WebAlvetor.IG.Elements;

internal sealed partial class SizedFrame {
	internal GraphicElement2 StyleRef() { if (styleRef == null) { styleRef = GetElement<GraphicElement2>(ManifestStrings.ResolveString(-42073340), true, null); } return styleRef; }
	internal AtomicArrayElement<double> Values() { if (values == null) { values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031339), true, AtomicTypes.Numbers); } return values; }
	internal Element Child() { if (child == null) { child = GetElement<Element>(ManifestStrings.ResolveString(-42022160), false, global::ElementFactory.CreateElement); } return child; }
	internal TypedArrayElement Handler() { if (handler == null) { handler = GetElement<TypedArrayElement>(ManifestStrings.ResolveString(-42031258), true, global::ElementFactory.CreateElement); } return handler; }
}
