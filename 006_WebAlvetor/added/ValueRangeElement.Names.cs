// ValueRangeElement's entries set by other code under other names (its Accept reads them in the PDF spec's order for its
// annotation subtype; keys shared with the other annotation elements).
using WebAlvetor.IG.Elements;

internal sealed partial class ValueRangeElement {
	internal void SetInteriorColor(System.Collections.Generic.IList<double> value) { valueCache = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), AtomicTypes.Numbers, GetValues(), value); }
}
