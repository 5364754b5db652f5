// SheetElement's number-array getters, which its Accept calls (under their obfuscated names) right after announcing each
// key and which the code no longer declares (the whole element layer lost these accessors): cached field of the entry's
// type (declaration order = Accept order), key = the one Accept announces before the call, read with
// GetAtomicArrayElement and the flags of ValueElement.CreateGroupArray (Numbers), as in the other *.Getters.cs files.
using WebAlvetor.IG.Elements;

internal sealed partial class SheetElement {
	internal AtomicArrayElement<int> pzq() { if (Sizes == null) { Sizes = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42072690), true, AtomicTypes.Numbers); } return Sizes; }
	internal AtomicArrayElement<double> pzw() { if (Weights == null) { Weights = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42031188), true, AtomicTypes.Numbers); } return Weights; }
	internal AtomicArrayElement<double> pzy() { if (Margins == null) { Margins = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018245), true, AtomicTypes.Numbers); } return Margins; }
}
