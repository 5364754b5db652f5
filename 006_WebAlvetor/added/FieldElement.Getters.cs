using WebAlvetor.IG.Elements;

sealed partial class FieldElement {
	internal GroupElement14 GetScript() { if (Script == null) { Script = GetElement<GroupElement14>(ManifestStrings.ResolveString(-42017262), true, null); } return Script; }
}
