using WebAlvetor.IG.Elements;

internal sealed partial class CompositeElement3 {
	internal ContentElement4 GetLeadPart() { if (LeadPart == null) { LeadPart = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42010851), false, null); } return LeadPart; }
	internal ContentElement4 GetSecondPart() { if (SecondPart == null) { SecondPart = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42010774), false, null); } return SecondPart; }
	internal ContentElement4 GetThirdPart() { if (ThirdPart == null) { ThirdPart = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42010781), false, null); } return ThirdPart; }
	internal ContentElement4 GetFourthPart() { if (FourthPart == null) { FourthPart = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42010760), false, null); } return FourthPart; }
	internal ContentElement4 GetFifthPart() { if (FifthPart == null) { FifthPart = GetElement<ContentElement4>(ManifestStrings.ResolveString(-42060254), false, null); } return FifthPart; }
}
