using WebAlvetor.IG.Elements;

internal sealed partial class ColorMatrix2 {
	internal ConfigElement GetOutline() { if (Outline == null) { Outline = GetElement<ConfigElement>(ManifestStrings.ResolveString(-42021927), false, null); } return Outline; }
	internal DoubleArrayElement GetValues() { if (Values == null) { Values = GetElement<DoubleArrayElement>(ManifestStrings.ResolveString(-42064112), false, global::ElementFactory.CreateElement); } return Values; }
	internal AtomicArrayElement<double> GetMatrix() { if (Matrix == null) { Matrix = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42045357), true, AtomicTypes.Numbers); } return Matrix; }
}
