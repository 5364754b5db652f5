// UnitIntervalElement's entries as other code writes them.
using WebAlvetor.IG.Elements;

internal sealed partial class UnitIntervalElement {
	// SetBackgroundColor (AtomBinding: a square/circle annotation's fill colour) = IC (-42072924, the interior
	// colour); the border colour is C, PageElement2's SetColor. SetRect is PageElement2's (Rect):
	// the RectangleElement entry here (-42074090) is the one ValueRangeElement holds after BS, IC, BE (RD).
	internal void SetBackgroundColor(System.Collections.Generic.IList<double> value) { Values = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), AtomicTypes.Numbers, GetValues(), value); }
}
