// IntegerListElement2's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class IntegerListElement2 {
	internal AtomicArrayElement<int> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42070719), true, AtomicTypes.Numbers); } return Values; }
	// FormField3.cs WriteOptions: SetElementItems(ArrayElement<Element> of strings) = the field's one ArrayElement<Element> entry
	// (CompositeElement5's ElementItems, -42024090), SetValues(int[]) = the one int array (-42070719).
	internal void SetValues(System.Collections.Generic.IList<int> value) { Values = SetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42070719), AtomicTypes.Numbers, GetValues(), value); }
}
