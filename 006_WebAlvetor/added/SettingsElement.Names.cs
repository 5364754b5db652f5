// SettingsElement.duo(FlagElement) (WidgetAnnotation: the pop-up annotation PropertyHolderElement builds for it, whose
// Parent is this annotation and whose Open flag is set) = the markup annotation's Popup entry. No class declares that
// entry (the markup annotation base, ElementBase3, was restored member-less), so it is written from the caller: the
// pop-up annotation stored under the key "Popup", whose hidden id is the one the code resolves for that name
// (-42070821: the subtype FlagElement's Accept and Annotation's kind switch compare with the pop-up's subtype).
// Not required to be a reference (the caller's pop-up is an indirect annotation already).
using WebAlvetor.IG.Elements;

internal sealed partial class SettingsElement {
	internal void duo(FlagElement value) { SetElement<FlagElement>(ManifestStrings.ResolveString(-42070821), false, null, value); }
}
