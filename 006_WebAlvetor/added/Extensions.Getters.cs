using WebAlvetor.IG.Elements;

internal sealed partial class Extensions {
	internal FieldElement2 GetFieldElement() { if (fieldElement == null) { fieldElement = GetElement<FieldElement2>(ManifestStrings.ResolveString(-42024260), false, null); } return fieldElement; }
}
