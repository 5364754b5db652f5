// ColorCalibrationElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class ColorCalibrationElement {
	internal AtomicArrayElement<double> GetWhitePoint() { if (WhitePoint == null) { WhitePoint = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42074077), true, AtomicTypes.Numbers); } return WhitePoint; }
	internal AtomicArrayElement<double> GetBlackPoint() { if (BlackPoint == null) { BlackPoint = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42074064), true, AtomicTypes.Numbers); } return BlackPoint; }
	internal AtomicArrayElement<double> GetCoefficients() { if (Coefficients == null) { Coefficients = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42064412), true, AtomicTypes.Numbers); } return Coefficients; }
}
