// ElementArray's (the number-tree node's) entry getters, which its Accept calls right after announcing each key
// and NameOrNumberTree reads and writes as GetKids/SetKids, GetNumbers/SetNumbers, GetLimits/SetLimits; none is
// declared any more. As GroupElement20's (added/GroupElement20.Getters.cs): cached fields in Accept's order,
// Element's readers with the flags of ValueElement.CreateGroupArray, items built by the node's own creators
// (CreateChildNode for kids, CreateEntry for the key/value pairs, both taking the index state); the limits are
// the integer keys (Numbers). gvf/gvg (StructureTree: the parent tree's ArrayElement<Element>) = the one entry of that
// type, the pairs (GetNumbers/SetNumbers).
using System.Collections.Generic;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementArray<T>
{
    internal ArrayElement<ElementArray<T>> GetChildNodes() { if (childNodes == null) { childNodes = GetArrayElement<ElementArray<T>>(ManifestStrings.ResolveString(-42021727), false, true, false, CreateChildNode); } return childNodes; }
    internal ArrayElement<Element> GetEntries() { if (entries == null) { entries = GetArrayElement<Element>(ManifestStrings.ResolveString(-42019992), false, true, false, CreateEntry); } return entries; }
    internal AtomicArrayElement<int> GetRange() { if (range == null) { range = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42020241), true, AtomicTypes.Numbers); } return range; }
    internal ArrayElement<ElementArray<T>> GetKids() { return GetChildNodes(); }
    internal void SetKids(ArrayElement<ElementArray<T>> value) { childNodes = SetArrayElement<ElementArray<T>>(ManifestStrings.ResolveString(-42021727), false, true, false, CreateChildNode, value); }
    internal ArrayElement<Element> GetNumbers() { return GetEntries(); }
    internal void SetNumbers(ArrayElement<Element> value) { entries = SetArrayElement<Element>(ManifestStrings.ResolveString(-42019992), false, true, false, CreateEntry, value); }
    internal AtomicArrayElement<int> GetLimits() { return GetRange(); }
    internal void SetLimits(IList<int> values) { range = SetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42020241), AtomicTypes.Numbers, range, values); }
    internal ArrayElement<Element> gvf() { return GetEntries(); }
    internal void gvg(ArrayElement<Element> value) { SetNumbers(value); }
}
