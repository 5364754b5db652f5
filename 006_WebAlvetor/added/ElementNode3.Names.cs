// ElementNode3's entry setters that other code calls.
using WebAlvetor.IG.Elements;

internal sealed partial class ElementNode3 {
	// The polygon annotation's entries that OpacityElement sets: SetWeights = the vertices (the numbers the rectangle
	// is then built from), SetFractions = IC, SetStyle = the border effect (ShapeElement, read with GetStyle).
	internal void SetWeights(System.Collections.Generic.IList<double> value) { Weights = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42019827), AtomicTypes.Numbers, GetWeights(), value); }
	internal void SetFractions(System.Collections.Generic.IList<double> value) { Fractions = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), AtomicTypes.Numbers, GetFractions(), value); }
	internal void SetStyle(ShapeElement value) { Style = SetElement<ShapeElement>(ManifestStrings.ResolveString(-42072899), false, null, value); }
}
