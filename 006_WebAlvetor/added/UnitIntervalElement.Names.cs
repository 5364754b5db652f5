// UnitIntervalElement's entries as other code writes them.
using WebAlvetor.IG.Elements;

internal sealed partial class UnitIntervalElement {
	// SetBorderColor/SetBackgroundColor (AtomBinding: a square/circle annotation's border and fill colours) = C (the
	// annotation's colour, PageElement2) and IC (-42072924, the interior colour). SetRect is PageElement2's (Rect):
	// the RectangleElement entry here (-42074090) is the one ValueRangeElement holds after BS, IC, BE (RD).
	internal void SetBorderColor(System.Collections.Generic.IList<double> value) { SetColor(value); }
	internal void SetBackgroundColor(System.Collections.Generic.IList<double> value) { Values = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), AtomicTypes.Numbers, GetValues(), value); }
}
