using WebAlvetor.IG.Elements;

internal sealed partial class SlotElement {
	internal ReferenceNode2 GetFirstSlot() { if (FirstSlot == null) { FirstSlot = GetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42070790), true, null); } return FirstSlot; }
	internal ReferenceNode2 GetSecondSlot() { if (SecondSlot == null) { SecondSlot = GetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42021675), true, null); } return SecondSlot; }
	internal ReferenceNode2 GetThirdSlot() { if (ThirdSlot == null) { ThirdSlot = GetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42021598), true, null); } return ThirdSlot; }
	internal ReferenceNode2 GetFourthSlot() { if (FourthSlot == null) { FourthSlot = GetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42021684), true, null); } return FourthSlot; }
	internal ReferenceNode2 GetFifthSlot() { if (FifthSlot == null) { FifthSlot = GetElement<ReferenceNode2>(ManifestStrings.ResolveString(-42021576), true, null); } return FifthSlot; }
}
