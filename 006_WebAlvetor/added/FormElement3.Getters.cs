using WebAlvetor.IG.Elements;

internal sealed partial class FormElement3 {
	internal ChildGroupElement GetLabel() { if (labelNode == null) { labelNode = GetElement<ChildGroupElement>(ManifestStrings.ResolveString(-42018415), false, null); } return labelNode; }
	internal NumericOptionsElement GetLeft() { if (leftNode == null) { leftNode = GetElement<NumericOptionsElement>(ManifestStrings.ResolveString(-42018322), false, null); } return leftNode; }
	internal NumericOptionsElement GetRight() { if (rightNode == null) { rightNode = GetElement<NumericOptionsElement>(ManifestStrings.ResolveString(-42072899), false, null); } return rightNode; }
}
