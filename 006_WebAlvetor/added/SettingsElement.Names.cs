using WebAlvetor.IG.Elements;

internal sealed partial class SettingsElement {
	internal void SetHolder(FlagElement value) { SetElement<FlagElement>(ManifestStrings.ResolveString(-42070821), false, null, value); }
}
