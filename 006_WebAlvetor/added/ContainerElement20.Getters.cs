using WebAlvetor.IG.Elements;

internal sealed partial class ContainerElement20 {
	internal FrameElement2 GetTailPart() { if (TailPart == null) { TailPart = GetElement<FrameElement2>(ManifestStrings.ResolveString(-42067436), false, null); } return TailPart; }
	internal PdfAuxObject14 GetLeftPart() { if (LeftPart == null) { LeftPart = GetElement<PdfAuxObject14>(ManifestStrings.ResolveString(-42065499), false, null); } return LeftPart; }
	internal PdfAuxObject14 GetRightPart() { if (RightPart == null) { RightPart = GetElement<PdfAuxObject14>(ManifestStrings.ResolveString(-42065487), false, null); } return RightPart; }
}
