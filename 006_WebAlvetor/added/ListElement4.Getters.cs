using WebAlvetor.IG.Elements;

internal sealed partial class ListElement4 {
	internal SimpleElement3 GetPrefix() { if (Prefix == null) { Prefix = GetElement<SimpleElement3>(ManifestStrings.ResolveString(-42070790), false, global::ElementFactory.CreateListElement); } return Prefix; }
	internal AtomicArrayElement<string> GetNames() { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42008893), true, AtomicTypes.Names); } return Names; }
}
