// DocumentSection's five name-list getters, called by their obfuscated names (its Accept and GetKeyKind): each is the
// AtomicArrayElement<string> field Accept hands to VisitNames right after announcing its key: lpa = GroupNames
// (-42031660), lpg = FilterNames (-42024203), lpi = SortNames (-42022410), lpk = ColumnNames (-42026435),
// lpm = KeyNames (-42023050); read as the other added/*.Getters.cs read string arrays (GetAtomicArrayElement, a
// single value wrapped, AtomicTypes.Names).
using WebAlvetor.IG.Elements;

internal sealed partial class DocumentSection
{
	internal AtomicArrayElement<string> lpa() { if (GroupNames == null) { GroupNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42031660), true, AtomicTypes.Names); } return GroupNames; }
	internal AtomicArrayElement<string> lpg() { if (FilterNames == null) { FilterNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024203), true, AtomicTypes.Names); } return FilterNames; }
	internal AtomicArrayElement<string> lpi() { if (SortNames == null) { SortNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42022410), true, AtomicTypes.Names); } return SortNames; }
	internal AtomicArrayElement<string> lpk() { if (ColumnNames == null) { ColumnNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42026435), true, AtomicTypes.Names); } return ColumnNames; }
	internal AtomicArrayElement<string> lpm() { if (KeyNames == null) { KeyNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42023050), true, AtomicTypes.Names); } return KeyNames; }
}
