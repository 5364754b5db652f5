using WebAlvetor.IG.Elements;

internal sealed partial class ThresholdElement {
	internal ArrayElement3 GetContext() { if (Context == null) { Context = GetElement<ArrayElement3>(ManifestStrings.ResolveString(-42070790), false, null); } return Context; }
	internal AtomicArrayElement<double> GetLevels() { if (Levels == null) { Levels = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42055011), true, AtomicTypes.Numbers); } return Levels; }
}
