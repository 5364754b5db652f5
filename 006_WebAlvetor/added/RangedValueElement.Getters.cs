using WebAlvetor.IG.Elements;

internal sealed partial class RangedValueElement {
	internal Element StartValue { get { if (Start == null) { Start = GetElement<Element>(ManifestStrings.ResolveString(-42010681), false, global::ElementFactory.CreateElement); } return Start; } }
	internal Element FinishValue { get { if (Finish == null) { Finish = GetElement<Element>(ManifestStrings.ResolveString(-42017192), false, global::ElementFactory.CreateElement); } return Finish; } }
	internal AtomicArrayElement<int> BoundsList { get { if (Bounds == null) { Bounds = GetAtomicArrayElement<int>(ManifestStrings.ResolveString(-42017053), true, AtomicTypes.Numbers); } return Bounds; } }
	internal AtomicArrayElement<double> ValueList { get { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42017027), true, AtomicTypes.Numbers); } return Values; } }
}
