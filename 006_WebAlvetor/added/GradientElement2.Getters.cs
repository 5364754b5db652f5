using WebAlvetor.IG.Elements;

internal sealed partial class GradientElement2 {
	internal TextElement6 GetExtension() { if (Extension == null) { Extension = GetElement<TextElement6>(ManifestStrings.ResolveString(-42045496), true, null); } return Extension; }
	internal WebAlvetor.IG.Elements.AtomicArrayElement<double> GetSamples() { if (Samples == null) { Samples = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42009505), true, AtomicTypes.Numbers); } return Samples; }
	internal WebAlvetor.IG.Elements.AtomicArrayElement<double> GetVector() { if (Vector == null) { Vector = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070712), true, AtomicTypes.Numbers); } return Vector; }
	internal WebAlvetor.IG.Elements.AtomicArrayElement<int> GetRange() { if (Range == null) { Range = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42009566), true, AtomicTypes.Numbers); } return Range; }
	internal WebAlvetor.IG.Elements.AtomicArrayElement<double> GetColor() { if (Color == null) { Color = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return Color; }
}
