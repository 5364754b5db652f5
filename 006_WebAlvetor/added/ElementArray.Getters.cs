// ElementArray's (the number-tree node's) entry getters: kids, numbers and limits, cached in Accept's order.
using System.Collections.Generic;
using WebAlvetor.IG.Elements;

internal sealed partial class ElementArray<T>
{
    internal ArrayElement<ElementArray<T>> GetChildNodes() { if (childNodes == null) { childNodes = GetArrayElement<ElementArray<T>>(ManifestStrings.ResolveString(-42021727), false, true, false, CreateChildNode); } return childNodes; }
    internal ArrayElement<Element> GetEntries() { if (entries == null) { entries = GetArrayElement<Element>(ManifestStrings.ResolveString(-42019992), false, true, false, CreateEntry); } return entries; }
    internal AtomicArrayElement<int> GetRange() { if (range == null) { range = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42020241), true, AtomicTypes.Numbers); } return range; }
    internal void SetKids(ArrayElement<ElementArray<T>> value) { childNodes = SetArrayElement<ElementArray<T>>(ManifestStrings.ResolveString(-42021727), false, true, false, CreateChildNode, value); }
    internal void SetNumbers(ArrayElement<Element> value) { entries = SetArrayElement<Element>(ManifestStrings.ResolveString(-42019992), false, true, false, CreateEntry, value); }
    internal void SetLimits(IList<int> values) { range = SetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42020241), AtomicTypes.Numbers, range, values); }
}
