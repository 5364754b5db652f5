// DocumentSection's five name-list getters, each the string array Accept hands to VisitNames after its key.
using WebAlvetor.IG.Elements;

internal sealed partial class DocumentSection
{
	internal AtomicArrayElement<string> GetGroupNames() { if (GroupNames == null) { GroupNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42031660), true, AtomicTypes.Names); } return GroupNames; }
	internal AtomicArrayElement<string> GetFilterNames() { if (FilterNames == null) { FilterNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024203), true, AtomicTypes.Names); } return FilterNames; }
	internal AtomicArrayElement<string> GetSortNames() { if (SortNames == null) { SortNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42022410), true, AtomicTypes.Names); } return SortNames; }
	internal AtomicArrayElement<string> GetColumnNames() { if (ColumnNames == null) { ColumnNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42026435), true, AtomicTypes.Names); } return ColumnNames; }
	internal AtomicArrayElement<string> GetKeyNames() { if (KeyNames == null) { KeyNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42023050), true, AtomicTypes.Names); } return KeyNames; }
}
