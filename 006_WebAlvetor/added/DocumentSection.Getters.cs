// DocumentSection's five name-list getters, each the string array Accept hands to VisitNames after its key.
using WebAlvetor.IG.Elements;

internal sealed partial class DocumentSection
{
	internal AtomicArrayElement<string> lpa() { if (GroupNames == null) { GroupNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42031660), true, AtomicTypes.Names); } return GroupNames; }
	internal AtomicArrayElement<string> lpg() { if (FilterNames == null) { FilterNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024203), true, AtomicTypes.Names); } return FilterNames; }
	internal AtomicArrayElement<string> lpi() { if (SortNames == null) { SortNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42022410), true, AtomicTypes.Names); } return SortNames; }
	internal AtomicArrayElement<string> lpk() { if (ColumnNames == null) { ColumnNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42026435), true, AtomicTypes.Names); } return ColumnNames; }
	internal AtomicArrayElement<string> lpm() { if (KeyNames == null) { KeyNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42023050), true, AtomicTypes.Names); } return KeyNames; }
}
