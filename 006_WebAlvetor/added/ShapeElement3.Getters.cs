using WebAlvetor.IG.Elements;

internal sealed partial class ShapeElement3 {
	internal LinkElement3 GetMatrix() { if (Matrix == null) { Matrix = GetElement<LinkElement3>(ManifestStrings.ResolveString(-42022914), false, null); } return Matrix; }
	internal LinkElement3 GetBounds() { if (Bounds == null) { Bounds = GetElement<LinkElement3>(ManifestStrings.ResolveString(-42023898), false, null); } return Bounds; }
	internal AtomicArrayElement<double> GetCoordinates() { if (Coordinates == null) { Coordinates = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42022955), true, AtomicTypes.Numbers); } return Coordinates; }
	internal AtomicArrayElement<string> GetNames() { if (Names == null) { Names = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42023876), true, AtomicTypes.Names); } return Names; }
	internal AtomicArrayElement<double> GetOffsets() { if (Offsets == null) { Offsets = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42022924), true, AtomicTypes.Numbers); } return Offsets; }
	internal AtomicArrayElement<double> GetScales() { if (Scales == null) { Scales = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42022973), true, AtomicTypes.Numbers); } return Scales; }
	internal AtomicArrayElement<double> GetFactors() { if (Factors == null) { Factors = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42022946), true, AtomicTypes.Numbers); } return Factors; }
}
