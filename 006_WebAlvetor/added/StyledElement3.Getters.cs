using WebAlvetor.IG.Elements;

internal sealed partial class StyledElement3 {
	internal ContainerElement16 GetInnerElement() { if (innerElement == null) { innerElement = GetElement<ContainerElement16>(ManifestStrings.ResolveString(-42024013), false, null); } return innerElement; }
	internal AtomicArrayElement<string> GetLeadingNames() { if (leadingNames == null) { leadingNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42024437), true, AtomicTypes.Names); } return leadingNames; }
	internal AtomicArrayElement<string> GetExcludedNames() { if (excludedNames == null) { excludedNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42029459), true, AtomicTypes.Names); } return excludedNames; }
	internal AtomicArrayElement<string> GetMiddleNames() { if (middleNames == null) { middleNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42029497), true, AtomicTypes.Names); } return middleNames; }
	internal Element GetParentElement() { if (parentElement == null) { parentElement = GetElement<Element>(ManifestStrings.ResolveString(-42029487), false, global::ElementFactory.CreateElement); } return parentElement; }
	internal ArrayHolder GetSubElement() { if (subElement == null) { subElement = GetElement<ArrayHolder>(ManifestStrings.ResolveString(-42029539), false, null); } return subElement; }
	internal AtomicArrayElement<string> GetTrailingNames() { if (trailingNames == null) { trailingNames = GetAtomicArrayElement<string>(ManifestStrings.ResolveString(-42029393), true, AtomicTypes.Names); } return trailingNames; }
}
