// StitchingFunction's element getters, which its Accept calls right after announcing each key.
using WebAlvetor.IG.Elements;

internal sealed partial class StitchingFunction {
	internal AtomicArrayElement<double> GetBounds() { if (boundsArray == null) { boundsArray = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070798), true, AtomicTypes.Numbers); } return boundsArray; }
	internal ArrayElement<Element> GetFunctions() { if (functions == null) { functions = GetArrayElement<Element>(ManifestStrings.ResolveString(-42071005), false, true, false, global::ElementFactory.CreateElement); } return functions; }
}
