// GradientElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

sealed internal partial class GradientElement {
	internal AtomicArrayElement<double> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42018545), true, AtomicTypes.Numbers); } return Values; }
	internal AtomicArrayElement<double> GetChannels() { if (Channels == null) { Channels = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072924), true, AtomicTypes.Numbers); } return Channels; }
	internal AppearanceStream GetMapping() { if (Mapping == null) { Mapping = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42019570), true, global::ElementFactory.CreateElement); } return Mapping; }
	// The string entry Accept reads as GetName() right after its key (-42070989).
	internal new string GetName() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
}
