// ActionElement's element getters, which its Accept calls right after announcing each key and which the code no
// longer declares (the whole element layer lost these accessors). Each reads its key with Element.GetElement
// and caches the result in the field of that type, as the older copy's Element caches its one such field
// (030 ABCpdf11 Element.bkla): the fields are declared in the order Accept reads them, Accept uses the field
// itself right after the getter (SetVisitor) and the cache hook clears them. A reference is required
// where Accept ends the open block for an inline value (the case the older copy's reader reports). No
// factory for sealed element types (only that type can be built). Left: Element-typed and base-typed
// entries (ElementFactory has a dozen creators, most now uncalled, that the lost getters passed for such
// entries: which entry used which is not shown), arrays, atomic arrays, dictionaries and string values
// (their flags - two-way, single-value wrap, nulls, name/string - are not shown).
// Arrays, atomic arrays and dictionaries are read with Element's readers (GetArrayElement, GetAtomicArrayElement,
// GetDictElement) with the flags of the one inline example, ValueElement.CreateGroupArray: a single value is wrapped,
// items need not be references, nulls are not allowed (string arrays: Names; numbers: Numbers; booleans: Booleans).
// Element-typed and base-typed entries (and items) are built with the creator the code's own uses show for that
// type, else with ElementFactory.CreateElement, the general factory.
using WebAlvetor.IG.Elements;

internal sealed partial class ActionElement {
	internal AttributeElement GetIconFit() { if (iconFit == null) { iconFit = GetElement<AttributeElement>(ManifestStrings.ResolveString(-42070669), false, null); } return iconFit; }
	internal AtomicArrayElement<double> GetBorderColor() { if (borderColor == null) { borderColor = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070775), true, AtomicTypes.Numbers); } return borderColor; }
	internal AtomicArrayElement<double> GetBackgroundColor() { if (backgroundColor == null) { backgroundColor = GetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070764), true, AtomicTypes.Numbers); } return backgroundColor; }
	internal AppearanceStream GetNormalIcon() { if (normalIcon == null) { normalIcon = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42070719), true, global::ElementFactory.CreateElement); } return normalIcon; }
	internal AppearanceStream GetRolloverIcon() { if (rolloverIcon == null) { rolloverIcon = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42070675), true, global::ElementFactory.CreateElement); } return rolloverIcon; }
	internal AppearanceStream GetAlternateIcon() { if (alternateIcon == null) { alternateIcon = GetElement<AppearanceStream>(ManifestStrings.ResolveString(-42070662), true, global::ElementFactory.CreateElement); } return alternateIcon; }
	// Set by other code under other names (the widget's appearance characteristics: Accept reads the border colour
	// array, -42070775, before the background one, -42070764, and the normal caption, -42046207):
	// SetContents = the normal caption. **Judgement** for the colour setters, by the values the callers give (a
	// form widget's usual black border and white or grey background): SetStartValues ([0], DictionaryElementHolder's
	// first) and SetOffset ([0,0,0]) = border colour; SetEndValues ([1], its second), SetScale ([1]) and SetColor
	// (ChartWidget's 0.75 grey with a caption: a push button's background) = background colour.
	internal void SetBorderColor(System.Collections.Generic.IList<double> value) { borderColor = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070775), AtomicTypes.Numbers, GetBorderColor(), value); }
	internal void SetBackgroundColor(System.Collections.Generic.IList<double> value) { backgroundColor = SetAtomicArrayElement<double>(ManifestStrings.ResolveString(-42070764), AtomicTypes.Numbers, GetBackgroundColor(), value); }
	internal void SetStartValues(System.Collections.Generic.IList<double> value) { SetBorderColor(value); }
	internal void SetEndValues(System.Collections.Generic.IList<double> value) { SetBackgroundColor(value); }
	internal void SetOffset(System.Collections.Generic.IList<double> value) { SetBorderColor(value); }
	internal void SetScale(System.Collections.Generic.IList<double> value) { SetBackgroundColor(value); }
	internal void SetColor(System.Collections.Generic.IList<double> value) { SetBackgroundColor(value); }
	internal void SetContents(string value) { SetNormalCaption(value); }
}
