// PlaceObjectElement's entries set by other code under other names (its Accept reads them in the PDF spec's order for its
// annotation subtype; keys shared with the other annotation elements).
using WebAlvetor.IG.Elements;

internal sealed partial class PlaceObjectElement {
	// The line annotation: L (the first number array, -42054987), LE (the name array), IC (-42072924, the interior
	// colour key of every annotation element holding one).
	internal void SetLineCoordinates(System.Collections.Generic.IList<double> value) { scaleValues = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42054987), AtomicTypes.Numbers, GetScaleValues(), value); }
	internal void SetLineEndings(System.Collections.Generic.IList<string> value) { labels = SetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42023202), AtomicTypes.Names, GetLabels(), value); }
	internal void SetInteriorColor(System.Collections.Generic.IList<double> value) { ratioValues = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), AtomicTypes.Numbers, GetRatioValues(), value); }
	// AddContent (LineElement.AddTextElement: `SetEnabled(text != null)`, i.e. Cap, the line annotation's show-caption
	// flag, -42018587, then the text as a string atom). Judgement: Contents (PageElement2's -42058550), because Cap
	// replicates "the text of Contents or RC" and the argument is the caller's plain text (RC holds a rich-text XHTML
	// body), as the other annotation builders set plain text through SetContents; alternative: RC.
	internal void AddContent(Element value) { SetElement<Element>(ManifestStrings.ResolveString(-42058550), false, null, value); }
}
