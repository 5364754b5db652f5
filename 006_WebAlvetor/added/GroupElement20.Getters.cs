// GroupElement20's (the name-tree node's) entry getters, which its Accept calls right after announcing each key
// (the three keys GetKeyKind lists: kids, names, limits) and NameOrNumberTree reads and writes as GetKids/SetKids,
// GetNames/SetNames, GetLimits/SetLimits; none is declared any more. Cached in the field of each entry's type
// (declared in Accept's order), read with Element's readers and the flags of ValueElement.CreateGroupArray (a
// single value wrapped, items need not be references, no nulls). Items are built by the node's own creators,
// which take the index state ArrayElement's reader passes: CreateGroupItem for kids (passes the node's value
// factory on), CreatePairItem for the key/value pairs. The limits are Strings: the keys they bound are the
// string atoms Accept checks with GetName() (and a name tree's keys and limits are strings in the PDF spec).
// GetItems/SetItems (aic: a key string and its value added in turn) = the one ArrayElement<Element> entry, the pairs.
using System.Collections.Generic;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement20<TValue>
{
    internal ArrayElement<GroupElement20<TValue>> GetGroups() { if (Groups == null) { Groups = GetArrayElement<GroupElement20<TValue>>(ManifestStrings.ResolveString(-42021727), false, true, false, CreateGroupItem); } return Groups; }
    internal ArrayElement<Element> GetPairs() { if (Pairs == null) { Pairs = GetArrayElement<Element>(ManifestStrings.ResolveString(-42073897), false, true, false, CreatePairItem); } return Pairs; }
    internal AtomicArrayElement<string> GetRange() { if (Range == null) { Range = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42020241), true, AtomicTypes.Strings); } return Range; }
    internal ArrayElement<GroupElement20<TValue>> GetKids() { return GetGroups(); }
    internal void SetKids(ArrayElement<GroupElement20<TValue>> value) { Groups = SetArrayElement<GroupElement20<TValue>>(ManifestStrings.ResolveString(-42021727), false, true, false, CreateGroupItem, value); }
    internal ArrayElement<Element> GetNames() { return GetPairs(); }
    internal void SetNames(ArrayElement<Element> value) { Pairs = SetArrayElement<Element>(ManifestStrings.ResolveString(-42073897), false, true, false, CreatePairItem, value); }
    internal AtomicArrayElement<string> GetLimits() { return GetRange(); }
    internal void SetLimits(IList<string> values) { Range = SetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42020241), AtomicTypes.Strings, Range, values); }
    internal ArrayElement<Element> GetItems() { return GetPairs(); }
    internal void SetItems(ArrayElement<Element> value) { SetNames(value); }
}
