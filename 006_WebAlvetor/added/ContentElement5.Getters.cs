using WebAlvetor.IG.Elements;

internal sealed partial class ContentElement5 {
	internal NamedElement3 GetTarget() { if (target == null) { target = GetElement<NamedElement3>(ManifestStrings.ResolveString(-42070382), true, null); } return target; }
	internal string GetOperator() { return GetStringValue(ManifestStrings.ResolveString(-42070989)); }
}
