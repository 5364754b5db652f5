// ColorProfileElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ColorProfileElement {
	internal AtomicArrayElement<double> GetFirstVector() { if (FirstVector == null) { FirstVector = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072953), true, AtomicTypes.Numbers); } return FirstVector; }
	internal AtomicArrayElement<double> GetSecondVector() { if (SecondVector == null) { SecondVector = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072940), true, AtomicTypes.Numbers); } return SecondVector; }
	internal AtomicArrayElement<double> GetThirdVector() { if (ThirdVector == null) { ThirdVector = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072839), true, AtomicTypes.Numbers); } return ThirdVector; }
	internal AtomicArrayElement<double> GetFourthVector() { if (FourthVector == null) { FourthVector = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072882), true, AtomicTypes.Numbers); } return FourthVector; }
	internal AtomicArrayElement<double> GetFifthVector() { if (FifthVector == null) { FifthVector = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42072868), true, AtomicTypes.Numbers); } return FifthVector; }
}
