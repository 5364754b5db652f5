// DashArrayElement's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class DashArrayElement {
	internal AtomicArrayElement<double> GetDashes() { if (Dashes == null) { Dashes = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42059099), true, AtomicTypes.Numbers); } return Dashes; }
	internal AtomicArrayElement<double> GetDashPhases() { if (DashPhases == null) { DashPhases = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42059086), true, AtomicTypes.Numbers); } return DashPhases; }
}
