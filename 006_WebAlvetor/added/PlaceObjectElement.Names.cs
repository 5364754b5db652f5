// PlaceObjectElement's entries set by other code under other names (its Accept reads them in the PDF spec's order for its
// annotation subtype; keys shared with the other annotation elements).
using WebAlvetor.IG.Elements;

internal sealed partial class PlaceObjectElement {
	// The line annotation: L (the first number array, -42054987), LE (the name array), IC (-42072924, the interior
	// colour key of every annotation element holding one).
	internal void SetLineCoordinates(System.Collections.Generic.IList<double> value) { scaleValues = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42054987), AtomicTypes.Numbers, GetScaleValues(), value); }
	internal void SetLineEndings(System.Collections.Generic.IList<string> value) { labels = SetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42023202), AtomicTypes.Names, GetLabels(), value); }
	internal void SetInteriorColor(System.Collections.Generic.IList<double> value) { ratioValues = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), AtomicTypes.Numbers, GetRatioValues(), value); }
	// AddContent: the annotation's Contents (plain text).
	internal void AddContent(Element value) { SetElement<Element>(ManifestStrings.ResolveString(-42058550), false, null, value); }
}
