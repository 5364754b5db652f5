// ElementNode3's entries set by other code under other names.
using WebAlvetor.IG.Elements;

internal sealed partial class ElementNode3 {
	// The polygon annotation's entries set by OpacityElement under their obfuscated pair names, which follow this
	// Accept's entry order (afer/afes Vertices, afet/afeu LE, afev/afew BS, afex/afey IC, afez/affa BE): afes = the
	// vertices (the numbers the rectangle is then built from), afey = IC, affa = the border effect (ShapeElement, read with GetStyle).
	internal void afes(System.Collections.Generic.IList<double> value) { Weights = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42019827), AtomicTypes.Numbers, GetWeights(), value); }
	internal void afey(System.Collections.Generic.IList<double> value) { Fractions = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), AtomicTypes.Numbers, GetFractions(), value); }
	internal void affa(ShapeElement value) { Style = SetElement<ShapeElement>(ManifestStrings.ResolveString(-42072899), false, null, value); }
}
