// ContainerElement16's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement16 {
	internal AtomicArrayElement<string> GetNames() { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42073034), true, AtomicTypes.Names); } return Names; }
	internal ArrayElement<Element> GetChildren() { if (Children == null) { Children = GetArrayElement<Element>(ManifestStrings.ResolveString(-42073070), false, true, false, global::ElementFactory.CreateElement); } return Children; }
	internal AtomicArrayElement<string> GetTags() { if (Tags == null) { Tags = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42072990), true, AtomicTypes.Names); } return Tags; }
	internal AtomicArrayElement<string> GetLabels() { if (Labels == null) { Labels = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42072963), true, AtomicTypes.Names); } return Labels; }
	internal AtomicArrayElement<string> GetNotes() { if (Notes == null) { Notes = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42073010), true, AtomicTypes.Names); } return Notes; }
	internal AtomicArrayElement<string> GetExtras() { if (Extras == null) { Extras = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42072123), true, AtomicTypes.Names); } return Extras; }
}
