using WebAlvetor.IG.Elements;

internal sealed partial class ActionElement {
	internal AttributeElement GetIconFit() { if (iconFit == null) { iconFit = GetElement<AttributeElement>(ManifestStrings.ResolveString(-42070669), false, null); } return iconFit; }
	internal AtomicArrayElement<double> GetBorderColor() { if (borderColor == null) { borderColor = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070775), true, AtomicTypes.Numbers); } return borderColor; }
	internal AtomicArrayElement<double> GetBackgroundColor() { if (backgroundColor == null) { backgroundColor = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070764), true, AtomicTypes.Numbers); } return backgroundColor; }
	internal AppearanceStream GetNormalIcon() { if (normalIcon == null) { normalIcon = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42070719), true, global::ElementFactory.CreateElement); } return normalIcon; }
	internal AppearanceStream GetRolloverIcon() { if (rolloverIcon == null) { rolloverIcon = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42070675), true, global::ElementFactory.CreateElement); } return rolloverIcon; }
	internal AppearanceStream GetAlternateIcon() { if (alternateIcon == null) { alternateIcon = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42070662), true, global::ElementFactory.CreateElement); } return alternateIcon; }
	internal void SetBorderColor(System.Collections.Generic.IList<double> value) { borderColor = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070775), AtomicTypes.Numbers, GetBorderColor(), value); }
	internal void SetBackgroundColor(System.Collections.Generic.IList<double> value) { backgroundColor = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070764), AtomicTypes.Numbers, GetBackgroundColor(), value); }
}
