using WebAlvetor.IG.Elements;

internal sealed partial class ImageRecordElement {
	internal TypedElement GetDescriptor() { if (Descriptor == null) { Descriptor = GetElement<TypedElement>(ManifestStrings.ResolveString(-42011999), true, null); } return Descriptor; }
	internal Element GetBody() { if (Body == null) { Body = GetElement<Element>(ManifestStrings.ResolveString(-42011984), false, global::ElementFactory.CreateElement); } return Body; }
	internal ContainerElement12 GetTrailer() { if (Trailer == null) { Trailer = GetElement<ContainerElement12>(ManifestStrings.ResolveString(-42012017), false, null); } return Trailer; }
	internal AtomicArrayElement<double> GetValues() { if (Values == null) { Values = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42046231), true, AtomicTypes.Numbers); } return Values; }
}
