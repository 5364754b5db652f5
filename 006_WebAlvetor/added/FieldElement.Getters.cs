using WebAlvetor.IG.Elements;

sealed partial class FieldElement {
	internal GroupElement14 phf() { if (Script == null) { Script = GetElement<GroupElement14>(ManifestStrings.ResolveString(-42017262), true, null); } return Script; }
}
