// GroupElement20's (the name-tree node's) entry getters: kids, names and limits, cached in Accept's order.
using System.Collections.Generic;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement20<TValue>
{
    internal ArrayElement<GroupElement20<TValue>> GetGroups() { if (Groups == null) { Groups = GetArrayElement<GroupElement20<TValue>>(ManifestStrings.ResolveString(-42021727), false, true, false, CreateGroupItem); } return Groups; }
    internal ArrayElement<Element> GetPairs() { if (Pairs == null) { Pairs = GetArrayElement<Element>(ManifestStrings.ResolveString(-42073897), false, true, false, CreatePairItem); } return Pairs; }
    internal AtomicArrayElement<string> GetRange() { if (Range == null) { Range = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42020241), true, AtomicTypes.Strings); } return Range; }
    internal void SetKids(ArrayElement<GroupElement20<TValue>> value) { Groups = SetArrayElement<GroupElement20<TValue>>(ManifestStrings.ResolveString(-42021727), false, true, false, CreateGroupItem, value); }
    internal void SetNames(ArrayElement<Element> value) { Pairs = SetArrayElement<Element>(ManifestStrings.ResolveString(-42073897), false, true, false, CreatePairItem, value); }
    internal void SetLimits(IList<string> values) { Range = SetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42020241), AtomicTypes.Strings, Range, values); }
}
