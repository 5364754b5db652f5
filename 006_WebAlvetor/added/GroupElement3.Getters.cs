using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement3 {
	internal StitchingFunction GetTitle() { if (Title == null) { Title = GetElement<StitchingFunction>(ManifestStrings.ResolveString(-42073351), false, null); } return Title; }
	internal StitchingFunction GetBody() { if (Body == null) { Body = GetElement<StitchingFunction>(ManifestStrings.ResolveString(-42073397), false, null); } return Body; }
	internal StitchingFunction GetFooter() { if (Footer == null) { Footer = GetElement<StitchingFunction>(ManifestStrings.ResolveString(-42073382), false, null); } return Footer; }
	internal StitchingFunction GetAppendix() { if (Appendix == null) { Appendix = GetElement<StitchingFunction>(ManifestStrings.ResolveString(-42073388), false, null); } return Appendix; }
}
