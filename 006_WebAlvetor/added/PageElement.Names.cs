// PageElement's entries set by other code under other names (its Accept reads them in the PDF spec's order for its
// annotation subtype; keys shared with the other annotation elements).
using WebAlvetor.IG.Elements;

internal sealed partial class PageElement {
	// SetSource: the subtype (its Accept accepts exactly the name ImageJob sets, -42021265, and reports any other);
	// SetPixelSize: the one number array (-42019827, the required vertices: ImageJob builds the rectangle from the
	// same numbers); SetBackgroundColor: IC (-42072924).
	internal void SetPixelSize(System.Collections.Generic.IList<double> value) { NumberBuffer = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42019827), AtomicTypes.Numbers, GetNumberBuffer(), value); }
	internal void SetBackgroundColor(System.Collections.Generic.IList<double> value) { Ratios = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), AtomicTypes.Numbers, GetRatios(), value); }
}
