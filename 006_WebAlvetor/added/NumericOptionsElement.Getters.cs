using WebAlvetor.IG.Elements;

internal sealed partial class NumericOptionsElement {
	internal LabelElement2 GetInnerElement() { if (InnerElement == null) { InnerElement = GetElement<LabelElement2>(ManifestStrings.ResolveString(-42071005), false, null); } return InnerElement; }
}
