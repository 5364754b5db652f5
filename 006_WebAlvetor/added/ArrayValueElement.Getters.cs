using WebAlvetor.IG.Elements;

internal sealed partial class ArrayValueElement {
	internal ColorSpaceElement2 GetLayoutNode() { if (layoutNode == null) { layoutNode = GetElement<ColorSpaceElement2>(ManifestStrings.ResolveString(-42023442), false, global::ElementFactory.CreateColorSpace); } return layoutNode; }
	internal AtomicArrayElement<double> GetValueArray() { if (valueArray == null) { valueArray = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064412), true, AtomicTypes.Numbers); } return valueArray; }
}
