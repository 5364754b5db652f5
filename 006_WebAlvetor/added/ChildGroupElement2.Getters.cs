using WebAlvetor.IG.Elements;

internal sealed partial class ChildGroupElement2 {
	internal ContentElement4 GetFirstChild() { if (FirstChild == null) { FirstChild = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42072283), false, null); } return FirstChild; }
	internal ContentElement4 GetSecondChild() { if (SecondChild == null) { SecondChild = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42070790), false, null); } return SecondChild; }
	internal ContentElement4 GetThirdChild() { if (ThirdChild == null) { ThirdChild = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42073366), false, null); } return ThirdChild; }
	internal ContentElement4 GetFourthChild() { if (FourthChild == null) { FourthChild = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42070798), false, null); } return FourthChild; }
}
