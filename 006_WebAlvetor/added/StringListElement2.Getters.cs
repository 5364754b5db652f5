using WebAlvetor.IG.Elements;

sealed internal partial class StringListElement2 {
	internal CompositeElement2 GetChild() { if (Child == null) { Child = GetElement<CompositeElement2>(ManifestStrings.ResolveString(-42011598), true, null); } return Child; }
	internal AtomicArrayElement<string> GetItems() { if (Items == null) { Items = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42011628), true, AtomicTypes.Names); } return Items; }
}
